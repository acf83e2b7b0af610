/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.SeaService
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TestTabGrialPage : ContentPage
	{
		public TestTabGrialPage()
		{
			// Builds the XAML-declared controls; they can't be used before this runs.
			InitializeComponent();
		}
	}
}
