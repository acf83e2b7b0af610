// Stand-in for ImageCircle.Forms.Plugin.Abstractions.CircleImage: an image shown cropped to a circle, here a plain Image (nothing is drawn).
namespace ImageCircle.Forms.Plugin.Abstractions
{
    using Xamarin.Forms;

    public class CircleImage : Image
    {
    }
}
