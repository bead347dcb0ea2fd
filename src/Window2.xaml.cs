/*
 * Options dialog for fullscreen: the checkbox starts from the stored value, and OK calls
 * Window1.setPropriedade only when the checkbox differs from the file.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
namespace Focus_Writer
{
    public partial class Window2 : Window
    {
        public Window2(TextBlock Close, Window1 Window1, string configpath)
        {
            this.Close = Close;
            this.Window1 = Window1;
            this.configpath = configpath;
            InitializeComponent();
            // Each leConfig call rereads the file; after a reset both return "true", so the box is
            // checked.
            if (Window1.leConfig("fullscreen", configpath) == "true")
            {
                fullscreenOpts.IsChecked = true;
            }
            if (Window1.leConfig("fullscreen", configpath) == "false")
            {
                fullscreenOpts.IsChecked = false;
            }
        }

        private TextBlock Close;
        private Window1 Window1;
        private string configpath;

        private void cancelOpts_Click(object sender, RoutedEventArgs e)
        {
            // The Close field hides the inherited method, so base.Close() is used; cancel stores
            // nothing.
            base.Close();
        }

        private void okOpts_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a bool?, so a null state matches neither branch and nothing is saved.
            if (fullscreenOpts.IsChecked == true)
            {
                if (Window1.leConfig("fullscreen", configpath) == "false")
                {
                    Window1.setPropriedade("fullscreen", "true", this.Close, this.Window1, configpath);
                }
            }
            if (fullscreenOpts.IsChecked == false)
            {
                if (Window1.leConfig("fullscreen", configpath) == "true")
                {
                    Window1.setPropriedade("fullscreen", "false", this.Close, this.Window1, configpath);
                }
            }
            
            base.Close();
        }
    }
}
