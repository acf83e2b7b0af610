using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.PopUp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForceContactUserInfoUpdatePopUp : MelviRix.CustomControls.PopUp.TempPopUp
    {
        public ForceContactUserInfoUpdatePopUp()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The update is required: the hardware back key does not close this pop-up.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }
    }
}
