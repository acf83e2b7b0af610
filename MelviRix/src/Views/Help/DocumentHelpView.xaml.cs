/*
 * A popup page whose whole content comes from its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Help 
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentHelpView : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Builds the XAML-defined controls when the page is constructed.
        /// </summary>
        public DocumentHelpView() => InitializeComponent();
    }
}
