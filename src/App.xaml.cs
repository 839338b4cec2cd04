using System;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Threading;
using MelronixComponents;

namespace DalroVia
{
    public partial class App : Application
    {
        /// <summary>
        /// Creates the working folders, shows the About box as the splash screen for the
        /// SplashDurationInMicroSec setting, then the main window, whose constructor runs the
        /// Synchronizer. The main window exists before the splash closes, so the program goes on.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            GlobalModule gcGlobalConfiguration = new GlobalModule();
            try
            {
                gcGlobalConfiguration.CheckDirectoryExists();
            }
            catch (Exception ex)
            {
                ErrorLogger.LogError(ex, gcGlobalConfiguration.strErrorLoggerPath);
            }

            SplashScreen objSplashScreen = new SplashScreen();
            objSplashScreen.frmNewSplash = new AboutMelronixPro();
            objSplashScreen.ShowSplash();

            DispatcherTimer dtSplash = new DispatcherTimer();
            dtSplash.Interval = TimeSpan.FromMicroseconds(Convert.ToDouble(gcGlobalConfiguration.strSplashDuration));
            dtSplash.Tick += delegate
            {
                dtSplash.Stop();
                MainWindow = new MainWindow();
                objSplashScreen.CloseSplash();
                MainWindow.Show();
            };
            dtSplash.Start();
        }
    }
}
