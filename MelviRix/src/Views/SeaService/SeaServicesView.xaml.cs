using System;
using MelviRix.ViewModels.SeaService;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.SeaService
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SeaServicesView : ContentPage
    {
        public SeaServicesView()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
        }

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as SeaServicesViewModel).BackCommand.Execute();
            return true;
        }

        /// <summary>
        /// Each tab button's ClassId is the view model's TabIndex for it; changing the index
        /// reloads the list for that service type.
        /// </summary>
        void Tab_Clicked(object sender, EventArgs e)
        {
            (BindingContext as SeaServicesViewModel).TabIndex = Convert.ToInt32((sender as Button).ClassId);
        }
    }
}
