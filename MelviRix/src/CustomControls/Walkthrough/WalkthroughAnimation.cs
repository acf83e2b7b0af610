using System.Threading.Tasks;
using Xamarin.Forms;

namespace MelviRix.CustomControls.Walkthrough
{
    /// <summary>
    /// The entrance the walkthrough pages share: the content fades in while rising into place.
    /// </summary>
    internal static class WalkthroughAnimation
    {
        public static Task AnimateIn(View content)
        {
            content.Opacity = 0;
            content.TranslationY = 40;
            return Task.WhenAll(
                content.FadeTo(1, 400, Easing.CubicOut),
                content.TranslateTo(0, 0, 400, Easing.CubicOut));
        }
    }
}
