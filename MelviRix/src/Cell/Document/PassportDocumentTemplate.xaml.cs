/*
 * A Xamarin.Forms list cell whose layout is defined in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Cell.Document
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PassportDocumentTemplate : ViewCell
    {
        public PassportDocumentTemplate()
        {
            // Builds the XAML-defined views; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
