/*
 * Hosts a document filter popup in which tapping a requirement toggle keeps it as the only
 * selected toggle in its layout, then asks the popup's view model to recompute the status type.
 */
using System;
using Rg.Plugins.Popup.Pages;
using MelviRix.ViewModels.DocumentViewModels;
using MelviRix.CustomControls.ButtonControl;
using AiForms.Layouts;
using System.Linq;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace MelviRix.Views.Document
{
    public partial class DocumentFilterPopup : PopupPage
    {
        public DocumentFilterPopup()
        {
            InitializeComponent();

            Page.SetUseSafeArea(this.On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so it does not close the popup.
            return true;
        }

        void ToggleButtonRequirement_Tapped(object sender, EventArgs e)
        {
			ToggleButton selectedButton = (ToggleButton)sender;
            // The sender's parent must be a WrapLayout. Siblings with the same text as the tapped
            // button are not deselected.
            foreach (ToggleButton toggleButton in ((WrapLayout)selectedButton.Parent).Children.Where(x => x.GetType() == typeof(ToggleButton)).Cast<ToggleButton>())
            {
                if (toggleButton.Text != selectedButton.Text)
                    toggleButton.IsSelected = false;
            }

            (this.BindingContext as DocumentFilterPopupViewModel).SetStatusType();
        }

        void ToggleButton_Tapped(object sender, EventArgs e)
        {

        }
    }
}
