/*
 * A Xamarin.Forms list cell whose layout is defined in its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Cell.Inbox
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReadMessageDataTemplate : ViewCell
    {
        public ReadMessageDataTemplate()
        {
            // Builds the views defined in the XAML; without this call the cell stays empty.
            InitializeComponent();
        }
    }
}
