/*
 * Shows an HTML string in the window's web browser control, loaded once in the constructor after
 * InitializeComponent creates that control, and closes on the OK button or when Enter is pressed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ChocalateTruffle
{
    /// <summary>
    /// Interaction logic for PostViewer.xaml
    /// </summary>
    public partial class PostViewer : Window
    {

        public PostViewer(string htmlContent)
        {
            InitializeComponent();
            webBrowser.NavigateToString(htmlContent);
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Enter)
            {
                this.Close();
            }
        }
    }
}
