namespace MelviRix.Views.PopUp
{
	[Xamarin.Forms.Xaml.XamlCompilationAttribute(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class ProfileStrengthHelpPopUp : global::Rg.Plugins.Popup.Pages.PopupPage
	{
		
		public ProfileStrengthHelpPopUp()
		{
			InitializeComponent();
		}
	}
}
