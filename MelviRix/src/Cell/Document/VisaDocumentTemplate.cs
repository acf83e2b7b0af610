/*
 * Xamarin.Forms list cell whose views are built from its paired XAML markup.
 */
using Xamarin.Forms;

namespace MelviRix.Cell.Document
{
    public partial class VisaDocumentTemplate : ViewCell
    {
        public VisaDocumentTemplate()
        {
            InitializeComponent();
        }
    }
}
