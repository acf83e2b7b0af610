/*
 * A page that opts into iOS safe-area insets, sets list row sizing per platform whenever a list's
 * ItemsSource is set to a non-null value, and sends the hardware back button to App.GoBack.
 */
using MelviRix.Helpers;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace MelviRix.Views.Profile
{
    public partial class NextOfKin : ContentPage
    {
        public NextOfKin()
        {
            InitializeComponent();

            this.On<Xamarin.Forms.PlatformConfiguration.iOS>()
                    .SetUseSafeArea(true);
        }

        private void ListViewCustomRenderer_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ItemsSource")
            {
                // The cast throws InvalidCastException if the handler is attached to anything that
                // is not a ListView.
                Xamarin.Forms.ListView view = (Xamarin.Forms.ListView)sender;
                if (view.ItemsSource != null)
                {
                    // iOS gets fixed 80-unit rows for phones and tablets, while other idioms keep
                    // their existing height. Android lets rows size to their content.
                    if (Device.RuntimePlatform == "iOS")
                    {
                        view.HasUnevenRows = false;
                        if (Device.Idiom == TargetIdiom.Tablet)
                        {
                            view.RowHeight = 80;
                        }
                        else if (Device.Idiom == TargetIdiom.Phone)
                        {
                            view.RowHeight = 80;
                        }
                    }
                    else if (Device.RuntimePlatform == "Android")
                    {
                        view.HasUnevenRows = true;
                    }
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            App.GoBack();
            // Returning true marks the press as handled, so the default page pop does not also
            // run.
            return true;
        }
    }
}
