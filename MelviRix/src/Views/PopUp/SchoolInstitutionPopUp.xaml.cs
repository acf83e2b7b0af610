/*
 * A popup page whose content comes entirely from its build-time compiled XAML, built on TempPopUp.
 */
using MelviRix.CustomControls.PopUp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XFShapeView;

namespace MelviRix.Views.PopUp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SchoolInstitutionPopUp : TempPopUp
	{
        public SchoolInstitutionPopUp()
        {
            // Builds the controls declared in the XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
