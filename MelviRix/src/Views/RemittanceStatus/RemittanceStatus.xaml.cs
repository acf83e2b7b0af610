/*
 * Runs a page whose tapped label opens a year picker, rotating an icon label while the picker is
 * focused, and sends the back button through App.GoBack.
 */
using MelviRix.CustomControls.Picker;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.RemittanceStatus
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RemittanceStatus : ContentPage
    {
        public RemittanceStatus()
        {
            InitializeComponent();
            // Keeps content within the iOS safe area insets.
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            App.GoBack();
            // Returning true marks the back press handled, so the platform does not pop the page
            // again.
            return true;
        }

        void Label_Tapped(object sender, System.EventArgs e)
        {
            var classId = ((Label)sender).ClassId;
            var iconLabel = this.FindByName<Label>("lblRemittanceIcon");
            var picker = this.FindByName<PickerYear>("remittancePicker");

            // Handlers are attached before Focus is called so the opening itself rotates the icon
            // to -90; unfocusing rotates it back to 0.
            picker.Focused += new System.EventHandler<FocusEventArgs>((ss, ee) =>
            {
                iconLabel.RotateTo(-90);
                picker.Unfocused += new System.EventHandler<FocusEventArgs>((ss1, ee1) =>
                {
                    iconLabel.RotateTo(0);

                    picker.Focused -= new System.EventHandler<FocusEventArgs>((ss2, ee2) =>
                    {

                    });
                });
            });
            picker.Focus();
        }
    }
}
