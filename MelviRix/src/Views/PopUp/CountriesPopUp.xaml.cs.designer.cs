namespace MelviRix.Views.PopUp {
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class CountriesPopUp : global::MelviRix.CustomControls.PopUp.TempPopUp {
        public CountriesPopUp() {
            InitializeComponent();
        }
    }
}
