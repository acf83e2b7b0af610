using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.TabMenu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SideBar : ContentPage
    {
        /// <summary>
        /// Bindings use x:Reference sideBar, so the XAML x:Name must stay "sideBar".
        /// </summary>
        public SideBar()
        {
            InitializeComponent();
        }
    }
}
