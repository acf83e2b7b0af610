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
            // BindingContext must be a ContactInformationEditViewModel with Countries set. Each
            // pass writes the same three labels.
            foreach (var country in (this.BindingContext as ContactInformationEditViewModel).Countries)
            {
                CountryCode.Text = country.CountryCode;
                CountryName.Text = country.CountryName;
                DialCode.Text = country.DialCode.ToString();
            }
        }
    }
}
