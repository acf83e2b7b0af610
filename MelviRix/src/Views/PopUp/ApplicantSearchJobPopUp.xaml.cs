/*
 * Code-behind for a popup whose XAML is compiled at build time; construction only loads that
 * markup.
 */
using UXDivers.Artina.Shared;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.PopUp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicantSearchJobPopUp
    {
        public ApplicantSearchJobPopUp()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
