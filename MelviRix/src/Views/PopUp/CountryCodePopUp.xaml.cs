/*
 * Code-behind for a compiled XAML pop-up built on TempPopUp, whose constructor loads its markup.
 */
namespace MelviRix.Views.PopUp
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// Country code pop up.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CountryCodePopUp : MelviRix.CustomControls.PopUp.TempPopUp
    {
        public CountryCodePopUp()
        {
            // Builds the controls declared in the XAML; named elements stay unset until this runs.
            InitializeComponent();
        }

        private void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
        }
    }
}
