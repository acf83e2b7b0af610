/*
 * Page showing a payslip that enables the iOS safe area, sends hardware back presses to
 * App.GoBack, and opens the year picker when a label is tapped, rotating an icon while the picker
 * has focus.
 */
using MelviRix.Helpers;
using Prism.Navigation;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Payroll
{
    public partial class Payslip : ContentPage
    {
        public Payslip()
        {
            InitializeComponent();

            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this.On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
        }

        protected override bool OnBackButtonPressed()
        {
            App.GoBack();
            // Returning true marks the press as handled, so only App.GoBack navigates.
            return true;
        }
        
        private void Label_Tapped(object sender, EventArgs e)
        {
            var ClassId = ((Label)sender).ClassId;
            
                var iconLabel = this.FindByName<Label>("lblYearIcon");
                var picker = this.FindByName<Picker>("pickerYear");

                // Focus turns the year icon to -90 degrees; losing focus turns it back to 0.
                picker.Focused += (ss, ee) => {
                    iconLabel.RotateTo(-90);

                    picker.Unfocused += (ss1, ee1) =>
                    {
                        iconLabel.RotateTo(0);
                        picker.Focused -= (ss2, ee2) =>
                        {

                        };
                    };
                };

                // Focusing the picker opens its selection list and fires the handlers above.
                picker.Focus();
            

            
        }
    }
}
