using System.Windows;
using System.Windows.Controls;
using BLL_MELRONIXClient;

namespace DalroVia
{
    /// <summary>
    /// Interaction logic for ZEKSHelp.xaml
    /// </summary>
    public partial class ZeksHelp : Window
    {
        public ZeksHelp()
        {
            // Named controls such as butSubmit and richTextBox1 stay null until this call loads
            // ZEKSHelp.xaml.
            InitializeComponent();
        }
    }
}
