/*
 * A list cell whose views come from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Cell.Document
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SeamanBookDocumentTemplate : ViewCell
    {
		public SeamanBookDocumentTemplate()
		{
			// Builds the views from the markup; named elements stay null until this runs.
			InitializeComponent();
        }
    }
}
