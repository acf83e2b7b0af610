/*
 * A Xamarin.Forms ViewCell whose layout is defined in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Cell.Document
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InternalDocumentTemplate : ViewCell
    {
        public InternalDocumentTemplate()
        {
            // Builds the XAML-declared views; they are unavailable until this call runs.
            InitializeComponent();
        }
    }
}
