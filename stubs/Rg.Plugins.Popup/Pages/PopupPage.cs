// Stand-in for Rg.Plugins.Popup.Pages.PopupPage: a content page shown above the app's pages by PopupNavigation.
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty = BindableProperty.Create(
            nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);

        /// <summary>Whether a tap on the dimmed background outside the content closes the popup.</summary>
        public bool CloseWhenBackgroundIsClicked
        {
            get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty);
            set => SetValue(CloseWhenBackgroundIsClickedProperty, value);
        }

        /// <summary>
        /// Called by the platform (or a test) when the background outside the content is tapped:
        /// the popup is told, and removed from the popup stack if CloseWhenBackgroundIsClicked.
        /// </summary>
        public async Task SendBackgroundClick()
        {
            var close = OnBackgroundClicked();
            if (close && CloseWhenBackgroundIsClicked && PopupNavigation.Instance.PopupStack.Contains(this))
                await PopupNavigation.Instance.RemovePageAsync(this);
        }

        /// <summary>Returns whether the popup may be closed by this background tap.</summary>
        protected virtual bool OnBackgroundClicked()
        {
            return CloseWhenBackgroundIsClicked;
        }
    }
}
