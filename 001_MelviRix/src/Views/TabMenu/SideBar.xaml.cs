using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.TabMenu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SideBar : ContentPage
    {
        /// <summary>
        /// Bindings use x:Reference SideBar, so the XAML x:Name must stay "SideBar".
        /// </summary>
        public SideBar()
        {
            InitializeComponent();
        }
    }
}
