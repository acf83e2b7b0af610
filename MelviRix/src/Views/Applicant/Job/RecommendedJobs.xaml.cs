/*
 * Code-behind for a content view whose layout is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Applicant.Job
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecommendedJobs : ContentView
    {
        public RecommendedJobs()
        {
            // Builds the XAML-declared child elements, so it must run before they are used.
            InitializeComponent();
        }
    }
}
