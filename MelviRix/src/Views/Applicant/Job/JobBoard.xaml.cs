using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace MelviRix.Views.Applicant.Job {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class JobBoard : ContentView {
		public JobBoard() {
			// The converters referenced through StaticResource must already exist in application
			// resources.
			InitializeComponent();
		}
	}
}
