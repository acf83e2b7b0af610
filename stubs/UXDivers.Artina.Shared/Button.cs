// Stand-in for UXDivers.Artina.Shared.Button: the kit's button, here a plain Xamarin.Forms Button.
namespace UXDivers.Artina.Shared
{
    public class Button : Xamarin.Forms.Button
    {
    }
}
