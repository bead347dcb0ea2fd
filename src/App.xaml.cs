using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
namespace Focus_Writer
{
    public partial class App : Application
    {
    }
}
