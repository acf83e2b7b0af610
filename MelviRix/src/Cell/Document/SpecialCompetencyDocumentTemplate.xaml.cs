/*
 * Code-behind for a Xamarin.Forms list cell laid out in XAML.
 */
using Xamarin.Forms;

namespace MelviRix.Cell.Document
{
    public partial class SpecialCompetencyDocumentTemplate : ViewCell
    {
        public SpecialCompetencyDocumentTemplate()
        {
            // Builds the XAML-declared view; named elements stay unset until this runs.
            InitializeComponent();
        }
    }
}
