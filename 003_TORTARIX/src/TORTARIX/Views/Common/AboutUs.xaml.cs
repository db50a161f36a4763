/*
 * Code-behind for an about view that binds its view model, opens clicked hyperlinks through the
 * operating system and underlines the company link only while hovered.
 */
namespace TORTARIX.Views.Common
{
    /// <summary>
    /// Interaction logic for AboutUs.xaml
    /// </summary>
    public partial class AboutUs
    {
        public AboutUs()
        {
            InitializeComponent();

            DataContext = new ViewModels.AboutUsViewModel();
        }

        void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            var psi = new System.Diagnostics.ProcessStartInfo(e.Uri.AbsoluteUri);
            System.Diagnostics.Process.Start(psi);
            // Marks the navigation handled so WPF does not route it further.
            e.Handled = true;
        }

        private void OnMouseEnter(object sender, System.EventArgs e)
        {
            CompanyUrlHyperLink.TextDecorations = System.Windows.TextDecorations.Underline;
        }

        private void OnMouseLeave(object sender, System.EventArgs e)
        {
            // Null clears all decorations and restores plain text.
            CompanyUrlHyperLink.TextDecorations = null;
        }
    }
}
