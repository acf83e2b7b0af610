/*
 * Code-behind for a popup that sets its search field's placeholder from a flag on its bound view
 * model each time it appears.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.PopUp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RankPopUp : MelviRix.CustomControls.PopUp.TempPopUp
    {
        public RankPopUp()
        {
            
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            
            // BindingContext must already hold a RankPopUpViewModel when the popup appears; when
            // the flag is true the field asks for a position instead of a rank.
            if((BindingContext as ViewModels.PopUpViewModels.RankPopUpViewModel).IsFromOtherInformation)
            {
                SearchItemField.Placeholder = "Search Position";
            }
            else
            {
                SearchItemField.Placeholder = "Search Rank";
            }
        }
        void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
        }
    
    }
}
