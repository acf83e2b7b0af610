/*
 * Code-behind for a view deriving from TempPopUp, whose XAML is compiled at build time.
 */
using MelviRix.CustomControls.PopUp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.PopUp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VesselEngineTypePopUp : TempPopUp
    {
        public VesselEngineTypePopUp()
        {
            // Builds the controls declared in the paired XAML; call it before touching any of
            // them.
            InitializeComponent();
        }
    }
}
