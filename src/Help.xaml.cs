using System.Windows;
using System.Windows.Controls;

namespace DalroVia
{
    /// <summary>
    /// Interaction logic for Help.xaml
    /// </summary>
    public partial class Help : Window
    {
        /// <summary>
        /// All content comes from Help.xaml; this class has no logic.
        /// </summary>
        public Help()
        {
            this.InitializeComponent();
        }
    }
}
