/*
 * A list cell whose layout comes entirely from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Cell.Document
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MedicalDocumentTemplate : ViewCell
    {
        public MedicalDocumentTemplate()
        {
            // Builds the XAML-defined views; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
