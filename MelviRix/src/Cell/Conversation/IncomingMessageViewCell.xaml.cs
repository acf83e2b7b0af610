/*
 * Xamarin.Forms ViewCell whose layout is defined in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace MelviRix.Cell.Conversation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncomingMessageViewCell : ViewCell
    {
        public IncomingMessageViewCell()
        {
            // Must run first, since it builds the XAML-defined content.
            InitializeComponent();
        }
    }
}
