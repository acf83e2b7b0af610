/*
 * Xamarin.Forms list cell whose content comes entirely from its paired XAML markup.
 */
using Xamarin.Forms;

using FFImageLoading;
using FFImageLoading.Forms;

namespace MelviRix.Cell.Document
{
    public partial class EmploymentDocumentTemplate : ViewCell
    {
        #region Constructor
        public EmploymentDocumentTemplate()
        {
            // Loads the views declared in the XAML; without this call the cell shows nothing.
            InitializeComponent();
        }
        #endregion
    }
}
