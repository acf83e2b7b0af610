/*
 * A Xamarin.Forms list cell whose layout comes from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Cell.Document
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CertificateDataTemplate : ViewCell
    {
        public CertificateDataTemplate()
        {
            // Builds the cell's views from that markup; without this call the cell shows nothing.
            InitializeComponent();
        }
    }
}
