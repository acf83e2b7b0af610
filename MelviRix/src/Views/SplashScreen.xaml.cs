/*
 * A page that only loads its XAML layout and adds no behavior.
 */
using MelviRix.APIService;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views
{
    public partial class SplashScreen : ContentPage
    {
        public SplashScreen()
        {
            InitializeComponent();
           
        }
        
    }
}
