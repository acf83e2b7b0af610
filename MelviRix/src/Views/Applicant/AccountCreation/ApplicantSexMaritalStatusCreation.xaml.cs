/*
 * Code-behind for a page where tapping a row opens its picker (sex or marital status) and turns
 * that row's icon label while the picker has focus. The constructor fades the page in and hides
 * the navigation bar. The tap handler picks the label and picker from the tapped row's ClassId and
 * attaches focus handlers before focusing the picker.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Applicant.AccountCreation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicantSexMaritalStatusCreation : ContentPage
    {
        public ApplicantSexMaritalStatusCreation()
        {
            InitializeComponent();
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            // Opacity starts at 0 so FadeTo can animate it to fully visible over 1000 ms.
            ParentLayout.Opacity = 0;
            ParentLayout.FadeTo(1, 1000);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
        }
        private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            // The ClassId on the tapped StackLayout picks the row: "1" means sex, "2" means
            // marital status, and any other value keeps the sex controls found below.
            string stackClassId = ((StackLayout)sender).ClassId;
            Label iconLabel = this.FindByName<Label>("lblSexIcon");
            Xamarin.Forms.Picker picker = this.FindByName<Xamarin.Forms.Picker>("pickerSexOptions");
            if (stackClassId == "1")
            {
                iconLabel = this.FindByName<Label>("lblSexIcon");
                picker = this.FindByName<Xamarin.Forms.Picker>("pickerSexOptions");
            }
            else if (stackClassId == "2")
            {
                iconLabel = this.FindByName<Label>("lblMaritalStatusIcon");
                picker = this.FindByName<Xamarin.Forms.Picker>("pickerMaritalStatus");
            }
            // On focus the icon rotates to -90 degrees, and on losing focus it rotates back to 0.
            picker.Focused += (ss, ee) =>
            {
                iconLabel.RotateTo(-90);
                picker.Unfocused += (ss1, ee1) =>
                {
                    iconLabel.RotateTo(0);
                    picker.Focused -= (ss2, ee2) =>
                    {
                    };
                };
            };
            // Focusing the picker raises Focused, which starts the rotation set up above.
            picker.Focus();
        }
    }
}
