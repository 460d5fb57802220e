/*
 * Shows the window defined in its XAML markup and closes it when the Close button is clicked;
 * InitializeComponent in the constructor loads that markup and wires up the handlers.
 */
using System.Windows;

namespace ChocolateTruffle.AmazonProduct
{
    /// <summary>
    /// Interaction logic for AmazonProductReview.xaml
    /// </summary>
    public partial class AmazonProductReview : Window
    {
        public AmazonProductReview()
        {
            InitializeComponent();
        }

        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {

        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
