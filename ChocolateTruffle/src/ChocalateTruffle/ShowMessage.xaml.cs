/*
 * Displays a message in a modal window: the static Show creates a fresh window on every call,
 * keeps it in the static Instance field, sets its text and blocks in ShowDialog until OK closes
 * it.
 */
using System.Windows;
using System.Windows.Controls;

namespace ChocalateTruffle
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
            ShowActivated = true;
        }

        public static void Show(string message)
        {
            Instance = new ShowMessage();
            Instance.MessageBox.Text = message;
            Instance.ShowDialog();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            this.Close();
        }
    }
}
