using MelviRix.Entities.SeafarerProfile;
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
            // A list gives each cell its own country as BindingContext. Any other BindingContext
            // leaves the labels as they are.
            var country = this.BindingContext as CountryEntity;
            if (country != null)
            {
                CountryCode.Text = country.CountryCode;
                CountryName.Text = country.CountryName;
                DialCode.Text = country.DialCode.ToString();
            }
        }
    }
}
