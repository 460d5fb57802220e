/*
 * Window for listing, adding and removing file attachments of the Campaign passed to the
 * constructor. Browsing puts a file path into the path box, Save stores that path and the
 * description through the Repository, and Delete removes the selected row by its ID. Each change
 * ends in RefreshGrid, as loading does, so the grid reloads from the Repository.
 */
using ChocalateTruffleDAL;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;

namespace ChocalateTruffle
{
    /// <summary>
    /// Interaction logic for AttachmentsView.xaml
    /// </summary>
    public partial class AttachmentsView : Window
    {
        /// <summary>
        /// The campaign whose attachments are listed. It can be null, in which case Save does
        /// nothing.
        /// </summary>
        Campaign _campaign;
        public AttachmentsView(Campaign campaign)
        {
            InitializeComponent();
            this.ShowActivated = true;
            _campaign = campaign;
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(FilePathBox.Text) && _campaign != null)
            {
                Repository repo = new Repository();
                repo.SaveAttachement(_campaign, DescriptionTextBox.Text, FilePathBox.Text);
                RefreshGrid();
            }
        }

        private void RefreshGrid()
        {
            // Setting ItemsSource to null first makes the grid rebuild its rows even if the
            // Repository returns the same collection object.
            AttachmentsGrid.ItemsSource = null;
            Repository repo = new Repository();
            AttachmentsGrid.ItemsSource = repo.GetAllAttachments(_campaign);
        }

        private void DeleteButton_Click(object sender, RoutedEventArgs e)
        {
            // A row is deleted only if it is a DAL Attachment. Any other selection, or no
            // selection, is ignored.
            if (AttachmentsGrid.SelectedItem != null && AttachmentsGrid.SelectedItem is ChocalateTruffleDAL.DAL.Attachment)
            {
                Repository repo = new Repository();
                repo.DeleteAttachment((AttachmentsGrid.SelectedItem as ChocalateTruffleDAL.DAL.Attachment).ID);
                RefreshGrid();
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            RefreshGrid();
        }

        private void BrowseToFileButton_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();

            openFileDialog.Filter = "All Files (*.*)|*.*";
            if (openFileDialog.ShowDialog() == true)
            {
                // Only the path is taken here. Nothing is stored until Save is clicked.
                FilePathBox.Text = openFileDialog.FileName;
            }
        }
    }
}
