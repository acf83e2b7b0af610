/*
 * Code-behind for a Xamarin.Forms ViewCell whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Cell.Document
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TestDocumentTemplate : ViewCell
    {
        public TestDocumentTemplate()
		{
            // Loads the XAML-defined views, so it must run before any are accessed.
            InitializeComponent();
        }
    }
}
