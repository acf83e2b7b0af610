/*
 * Code-behind for a reusable XAML content view with compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Applicant.Job
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JobApplied : ContentView
    {
        public JobApplied()
        {
            // Builds the child elements declared in the markup.
            InitializeComponent();
        }
    }
}
