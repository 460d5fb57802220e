/*
 * Shows text in a modal dialog. Each Show call builds a new window, stores it in the static
 * Instance field and blocks until the dialog closes; OK sets DialogResult to true first.
 */
using System.Windows;
using System.Windows.Controls;

namespace SocialBot
{
    /// <summary>
    /// Interaction logic for ShowMessage.xaml
    /// </summary>
    public partial class ShowMessage : Window
    {
        private static ShowMessage Instance;

        public ShowMessage()
        {
            InitializeComponent();
            this.ShowActivated = true;
        }

        public static void Show(string message)
        {
            Instance= new ShowMessage();
            Instance.MessageBox.Text= message;
            Instance.ShowDialog();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
            this.Close();
        }
    }
}
