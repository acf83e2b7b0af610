// Stand-in for RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView: a box with rounded corners, here Xamarin.Forms' BoxView, whose CornerRadius does that.
namespace RoundedBoxView.Forms.Plugin.Abstractions
{
    using Xamarin.Forms;

    public class RoundedBoxView : BoxView
    {
    }
}
