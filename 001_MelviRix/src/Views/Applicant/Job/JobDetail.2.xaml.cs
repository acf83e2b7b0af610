using MelviRix.CustomControls.CustomLabel;
using MelviRix.CustomControls.CustomViewCell;
using MelviRix.CustomControls.IconRenderer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.Applicant.Job
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JobDetail : ContentPage
    {
        public JobDetail()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds one cell per required document. Each bound item must expose DocumentName and
        /// DocumentColor.
        /// </summary>
        DataTemplate CreateDocumentTemplate()
        {
            return new DataTemplate(() =>
            {
                var bullet = new Label
                {
                    Text = "•",
                    FontSize = 14,
                    TextColor = Color.Black,
                    HorizontalTextAlignment = TextAlignment.Start
                };

                var documentName = new MultiLineLabel
                {
                    FontSize = 13,
                    LineBreakMode = LineBreakMode.WordWrap
                };
                documentName.SetBinding(Label.TextProperty, "DocumentName");
                documentName.SetBinding(Label.TextColorProperty, "DocumentColor", BindingMode.TwoWay);

                var documentLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical
                };
                documentLayout.Children.Add(documentName);

                // The bullet and the name sit in separate columns of a horizontal row, so a
                // wrapped name stays indented under its first line. The right margin keeps the
                // text from reaching the edge.
                var row = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(0),
                    Margin = new Thickness(0, 0, 40, 0)
                };
                row.Children.Add(bullet);
                row.Children.Add(documentLayout);

                // Disabled so rows cannot be selected. The list only displays documents.
                return new CustomViewCellRenderer
                {
                    IsEnabled = false,
                    View = row
                };
            });
        }
    }
}
