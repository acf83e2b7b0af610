/*
 * Defines a popup page whose whole content comes from its compiled XAML markup.
 */
using MelviRix;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Help
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExperienceHelp : PopupPage
    {
        public ExperienceHelp()
        {
            // Builds the controls declared in the XAML; without this call the popup would be
            // empty.
            InitializeComponent();
        }
    }
}
