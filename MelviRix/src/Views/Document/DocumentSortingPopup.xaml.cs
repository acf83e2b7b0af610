/*
 * Popup page for picking a sort option: tapping a toggle button selects it, deselects its sibling
 * toggles and then asks the bound view model to update its sort number.
 */
using System;
using System.Linq;
using MelviRix.CustomControls.ButtonControl;
using MelviRix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace MelviRix.Views.Document
{
    public partial class DocumentSortingPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public DocumentSortingPopup()
        {
            InitializeComponent();

            On<iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the popup stays open.
            return true;
        }

        void ToggleButton_Tapped(object sender, EventArgs e)
        {
            ToggleButton tappedButton = (ToggleButton)sender;

            // Only direct children of the tapped button's StackLayout whose type is exactly
            // ToggleButton are considered.
            foreach (ToggleButton button in ((StackLayout)tappedButton.Parent).Children.Where(x => x.GetType() == typeof(ToggleButton)).Cast<ToggleButton>())
            {
                // Buttons are matched by Text, so siblings sharing the tapped label also become
                // selected.
                if (button.Text != tappedButton.Text)
                {
                    button.IsSelected = false;
                }
                else
                {
                    button.IsSelected = true;
                }
            }
            (BindingContext as DocumentSortingPopupViewModel).SetSortNumber();
        }
    }
}
