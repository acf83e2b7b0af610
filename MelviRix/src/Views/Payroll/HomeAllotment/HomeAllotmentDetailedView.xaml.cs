/*
 * Xamarin.Forms page that builds its XAML layout on construction and reads its binding context
 * through a typed view-model accessor.
 */
using MelviRix.ViewModels.Payroll.HomeAllotment;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Payroll.HomeAllotment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeAllotmentDetailedView : ContentPage
    {
        private IHomeAllotmentDetailedViewModel ViewModel
        {
            // The as cast yields null, not an exception, when BindingContext is unset or not this
            // interface.
            get => BindingContext as IHomeAllotmentDetailedViewModel;
        }

        public HomeAllotmentDetailedView()
        {
            InitializeComponent();
        }
    }
}
