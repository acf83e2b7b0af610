/*
 * A view that centres itself horizontally, fills vertically, and shows whatever its binding
 * context supplies as tab content.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace MelviRix.Views.TabMenu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TabView : ContentView
    {
        public TabView()
        {
            InitializeComponent();

            HorizontalOptions = LayoutOptions.CenterAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
            // Content follows the TabContent property of the inherited binding context, so
            // changing that property swaps the displayed view.
            this.SetBinding(ContentView.ContentProperty, "TabContent");
        }
    }
}
