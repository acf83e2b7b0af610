using MelviRix.ViewModels.ProfileViewModels.ContactInformationViewModels;
using Xamarin.Forms.Xaml;

namespace MelviRix.CustomControls.PopUp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CountryViewCell : CustomViewCell.CustomViewCellRenderer
    {
        public CountryViewCell()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A BindingContext other than a ContactInformationEditViewModel with Countries set
            // leaves the labels as they are. Each pass writes the same three labels.
            var viewModel = this.BindingContext as ContactInformationEditViewModel;
            if (viewModel?.Countries == null)
                return;
            foreach (var country in viewModel.Countries)
            {
                CountryCode.Text = country.CountryCode;
                CountryName.Text = country.CountryName;
                DialCode.Text = country.DialCode.ToString();
            }
        }
    }
}
