/*
 * Manages the file attachments of one campaign. The user browses to a file, saves it with a
 * description or deletes the selected row, and after each change the grid is reloaded from the
 * repository. The campaign passed to the constructor is the only state, and it scopes every save
 * and query.
 */
using SocialBotDAL;
using SocialBotDAL.DAL;
using System.Windows;
using System.Windows.Controls;

namespace SocialBot
{
    /// <summary>
    /// Interaction logic for AttachmentsView.xaml
    /// </summary>
    public partial class AttachmentsView : Window
    {
        Campaign _campaign;
        public AttachmentsView(Campaign campaign)
        {
            InitializeComponent();
            ShowActivated = true;
            _campaign = campaign;
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is saved without a file path and a campaign, but the description may be
            // empty.
            if(!string.IsNullOrEmpty(FilePathBox.Text) && _campaign!=null)
            {
                new Repository().SaveAttachement(_campaign, DescriptionTextBox.Text, FilePathBox.Text);
                RefreshGrid();
            }

        }
        private void RefreshGrid() 
        {
            // Clearing ItemsSource before assigning the new list makes the grid rebind, so it
            // shows the current rows.
            AttachmentsGrid.ItemsSource = null;
            AttachmentsGrid.ItemsSource = new Repository().GetAllAttachments(_campaign);
        }
        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            // The type check also rules out null, so a selected row that is not an Attachment is
            // ignored.
            if (AttachmentsGrid.SelectedItem != null && AttachmentsGrid.SelectedItem is Attachment)
            {
                new Repository().DeleteAttachment((AttachmentsGrid.SelectedItem as Attachment).ID);
                RefreshGrid();
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            RefreshGrid();
        }

        private void BrowseToFileButton_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

            // Add file filter for all files.
            dlg.Filter = "All Files (*.*)|*.*"; // Set the file filter as needed

            // Show the OpenFileDialog
            bool? result = dlg.ShowDialog();

            // ShowDialog returns false or null when the dialog is cancelled, so the box keeps its
            // previous path.
            if (result == true)
            {
                // Get the selected file path
                string selectedFilePath = dlg.FileName;

                // Update the text box with the selected file path
                FilePathBox.Text = selectedFilePath;
            }
        }
    }
}
