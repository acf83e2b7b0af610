/*
 * Page that hides its navigation bar, keeps content within the iOS safe area, and sends the
 * hardware back button to the view model's back command when it is in applicant mode, or to
 * app-level back navigation otherwise.
 */
using Xamarin.Forms;
using MelviRix.CustomControls.IconRenderer;
using Prism.Mvvm;
using MelviRix.ViewModels;
using Prism.Navigation;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
namespace MelviRix.Views.PersonalDetails
{
    public partial class PersonalDetails : ContentPage
    {
        public PersonalDetails()
        {
            InitializeComponent();
            this.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);


        }
        protected override bool OnBackButtonPressed()
        {

            var model = this.BindingContext as PersonalDetailsViewModel;


            if (model.IsApplicant)
            {
                model.BackCommand.Execute();
            }
            else
            {

                App.GoBack();
            }

            // Returning true marks the press as handled, so Xamarin.Forms does not also run its
            // own default back navigation.
            return true;
        }
    }

}
