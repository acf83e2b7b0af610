using System.Threading.Tasks;
using Xamarin.Forms;

namespace MelviRix.CustomControls.Walkthrough
{
    /// <summary>
    /// A walkthrough page whose content is a picture.
    /// </summary>
    public class WalkthroughFlatImageItemTemplate : ContentPage
    {
        public Task AnimateIn()
        {
            return Content != null ? WalkthroughAnimation.AnimateIn(Content) : Task.CompletedTask;
        }
    }
}
