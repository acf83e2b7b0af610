/*
 * Shows a language page without a navigation bar, sends the back button to the app's own
 * navigation, and opens a language picker on label tap while rotating its icon.
 */
using MelviRix.Common;
using MelviRix.Helpers;
using MelviRix.Repository;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectLanguageDashboard : ContentPage
    {
        public SelectLanguageDashboard()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true stops the platform's default back handling.
            App.GoBack();
            return true;
        }
       
        void Label_Tapped(object sender, EventArgs e)
        {
            string ss = ((Label)sender).ClassId;
            
            Label iconLabel=this.FindByName<Label>("lblLanguageIcon");
            Picker picker = this.FindByName<Picker>("pickerLanguage");
            // The icon turns to -90 degrees over 250 ms when the picker gains focus, and back to 0
            // once it loses focus.
            picker.Focused += (object s, FocusEventArgs x) => {
                iconLabel.RotateTo(-90, 250);
                picker.Unfocused += (object s1, FocusEventArgs x1) =>
                {
                    iconLabel.RotateTo(0, 250);
                    picker.Focused -= (object s2, FocusEventArgs x2) => { }; };
            };

            // Focusing opens the picker's list and raises Focused.
            picker.Focus();
        }      
    }
}
