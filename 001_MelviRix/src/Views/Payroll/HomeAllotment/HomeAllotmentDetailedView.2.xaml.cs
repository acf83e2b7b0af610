using MelviRix.CustomRenderer;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.ViewModels.CrewMember.BankDetails;
using MelviRix.ViewModels.Payroll.HomeAllotment;
using ReactiveUI;
using System.Reactive.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Payroll.HomeAllotment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeAllotmentDetailedView : ContentPage
    {
        private IHomeAllotmentDetailedViewModel ViewModel
        {
            // Null while the binding context is unset or of another type.
            get => BindingContext as IHomeAllotmentDetailedViewModel;
        }

        public HomeAllotmentDetailedView()
        {
            // Loads the layout from markup; named elements are null before this call.
            InitializeComponent();
        }
    }
}
