/*
 * Language settings page that swallows the back button; tapping a label opens the language picker
 * and rotates an icon while the picker is open.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace MelviRix.Views.Settings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectLanguage : ContentPage
    {
        public SelectLanguage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the page stays open.
            return true;
        }

		private void Label_Tapped(object sender, System.EventArgs e)
		{
			var tappedLabel = (Label)sender;
			string value = tappedLabel.ClassId;
			var iconLabel = this.FindByName<Label>("lblLanguageIcon");


			var picker = this.FindByName<Picker>("pickerLanguage");
			// On focus the icon turns to -90 degrees over 250 ms, and the nested Unfocused handler
			// turns it back to 0.
			picker.Focused += (ss, ee) =>
			{
				iconLabel.RotateTo(-90, 250, null);
				picker.Unfocused += (ss1, ee1) =>
				{
					iconLabel.RotateTo(0, 250, null);
					picker.Focused -= (ss2, ee2) => { };
				};
			};
			// Focusing the picker opens its list and fires the Focused handler above.
			picker.Focus();

		}
	}
}
