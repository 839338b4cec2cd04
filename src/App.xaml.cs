using Microsoft.Win32;
using System.Windows;

namespace DalroVia
{
    public partial class App : Application
    {
    }
}
