using System.Windows;

namespace DalroVia
{
    /// <summary>
    /// Interaction logic for AboutMelronixPro.xaml: the About box, also shown as the splash screen.
    /// </summary>
    public partial class AboutMelronixPro : Window
    {
        GlobalModule gcGlobalConfiguration = new GlobalModule();

        public AboutMelronixPro()
        {
            InitializeComponent();
            lblProjectName.Content = gcGlobalConfiguration.strProjectName;
            lblVersionInfo.Content = gcGlobalConfiguration.strVersionInfo;
            lblCopyright1.Content = gcGlobalConfiguration.strCopyright1;
            lblCopyright2.Content = gcGlobalConfiguration.strCopyright2;
        }
    }
}
