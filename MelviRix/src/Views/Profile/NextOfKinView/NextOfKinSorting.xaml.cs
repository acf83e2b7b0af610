/*
 * Fixes a list's row sizing per platform each time its ItemsSource is set to a non-null value, and
 * stops the hardware back button from leaving the page.
 */
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Profile.NextOfKinView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NextOfKinSorting : ContentPage
    {
        public NextOfKinSorting()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the page is not popped.
            return true;
        }

        private void ListViewCustomRenderer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The handler runs for every property change, but only an ItemsSource change reapplies
            // sizing.
            if (e.PropertyName == "ItemsSource")
            {
                ListView listView = (ListView)sender;
                if (listView.ItemsSource != null)
                {
                    if (Device.RuntimePlatform == "iOS")
                    {
                        listView.HasUnevenRows = false;
                        // Tablets and phones both get 80-unit rows; other iOS idioms keep their
                        // existing RowHeight.
                        if (Device.Idiom == TargetIdiom.Tablet)
                        {
                            listView.RowHeight = 80;
                        }
                        else if (Device.Idiom == TargetIdiom.Phone)
                        {
                            listView.RowHeight = 80;
                        }
                    }
                    else if (Device.RuntimePlatform == "Android")
                    {
                        // Android sizes each row to its content instead.
                        listView.HasUnevenRows = true;
                    }
                }
            }
        }
    }
}
