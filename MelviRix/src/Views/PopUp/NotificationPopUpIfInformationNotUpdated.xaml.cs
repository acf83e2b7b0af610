/*
 * Code-behind for a TempPopUp-based pop-up; its constructor only builds the XAML layout, which is
 * compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.PopUp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationPopUpIfInformationNotUpdated : MelviRix.CustomControls.PopUp.TempPopUp
    {
        public NotificationPopUpIfInformationNotUpdated()
        {
            InitializeComponent();
        }
    }
}
