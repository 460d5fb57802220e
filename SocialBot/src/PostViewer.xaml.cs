/*
 * Shows a given HTML string in a window's web browser control, and closes the window when OK is
 * clicked or Enter is pressed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SocialBot
{
    /// <summary>
    /// Interaction logic for PostViewer.xaml
    /// </summary>
    public partial class PostViewer : Window
    {
        public PostViewer( string htmlContent)
        {
            InitializeComponent();
            // Runs after InitializeComponent so that webBrowser exists; the markup is rendered
            // directly, without a URL.
            webBrowser.NavigateToString(htmlContent);
        }


        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                this.Close();
            }
        }
    }
}
