/*
 * Code-behind for a XAML-compiled content page whose constructor only loads the layout declared in
 * its markup.
 */
namespace MelviRix.Views.Applicant.Menus
{
    using Prism.Mvvm;
    using Prism.AppModel;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using MelviRix.ViewModels;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicantSideBar : ContentPage
    {
        public ApplicantSideBar()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
