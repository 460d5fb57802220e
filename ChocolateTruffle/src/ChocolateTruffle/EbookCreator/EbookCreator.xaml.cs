using System.Windows;

namespace ChocolateTruffle.EbookCreator
{
    /// <summary>
    /// Interaction logic for EbookCreator.xaml
    /// </summary>
    public partial class EbookCreator : Window
    {
        public EbookCreator()
        {
            // Loads the XAML layout; constructing the window does not show it.
            InitializeComponent();
        }
    }
}
