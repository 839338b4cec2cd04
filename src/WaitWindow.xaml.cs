using System.Windows;
using System.Windows.Controls;
using BLL_MELRONIXClient;

namespace DalroVia
{
    /// <summary>
    /// Interaction logic for WaitWindow.xaml
    /// </summary>
    public partial class WaitWindow : Window
    {
        public WaitWindow()
        {
            // lblStatus stays null until this call loads WaitWindow.xaml, so set status text only
            // afterwards.
            InitializeComponent();
        }
    }
}
