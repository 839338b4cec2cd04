/*
 * Shows and closes an AboutMelronixPro window used as a splash screen. The window must first be
 * assigned through frmNewSplash, because ShowSplash and CloseSplash do nothing while it is null.
 * Any exception in either method is logged rather than thrown.
 */
using System;
using System.Windows;
namespace DalroVia
{
    class SplashScreen
    {
        private AboutMelronixPro frmSplash;

        GlobalModule gcGlobalConfiguration = new GlobalModule();

        public AboutMelronixPro frmNewSplash
        {
            get { return frmSplash; }
            set { frmSplash = value; }
        }

        public void ShowSplash()
        {
            try
            {
                if (frmSplash != null)
                {
                    // The splash shows without a title bar or border but keeps a resize grip.
                    frmSplash.WindowStyle = WindowStyle.None;
                    frmSplash.ResizeMode = ResizeMode.CanResizeWithGrip;
                    frmSplash.AllowsTransparency = false;
                    frmSplash.Show();
                }
            }
            catch (Exception excep)
            {
              MelronixComponents.ErrorLogger.LogError(excep, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }

        public void CloseSplash()
        {
            try
            {
                if (frmSplash != null)
                {
                    frmSplash.Close();
                    // Disposed only if the window type implements IDisposable; the field keeps its
                    // reference after closing.
                    if (frmSplash is IDisposable)
                        ((IDisposable)frmSplash).Dispose();
                }
            }
            catch (Exception excep)
            {
                MelronixComponents.ErrorLogger.LogError(excep, gcGlobalConfiguration.strErrorLoggerPath);
            }
        }
    }
}
