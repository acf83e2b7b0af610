// Stand-in for Prism.Plugin.Popups' popup navigation: registered popup pages pushed on and popped off Rg.Plugins.Popup's stack with the navigation lifecycle.
using System;
using System.Linq;
using System.Threading.Tasks;
using Prism.AppModel;
using Prism.Common;
using Prism.Navigation;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Prism.Plugin.Popups
{
    internal static class PopupNavigator
    {
        /// <summary>The page under a new popup: the top popup, else the page the user sees.</summary>
        private static Page Current => (Page)PopupNavigation.Instance.PopupStack.LastOrDefault() ?? ApplicationProvider.CurrentPage;

        public static async Task PushAsync(PageNavigationService service, string name, NavigationParameters parameters, bool animated)
        {
            var segment = UriParsingHelper.GetSegments(name).Single();
            var page = service.CreatePage(segment.Name) as PopupPage;
            if (page == null)
                throw new NavigationException($"\"{segment.Name}\" is not a popup page.");
            var newParameters = PageNavigationService.Parameters(parameters, segment.Query, NavigationMode.New);
            var under = Current;
            PageUtilities.OnNavigatingTo(page, newParameters);
            await PopupNavigation.Instance.PushAsync(page, animated);
            if (under != null)
                PageUtilities.OnNavigatedFrom(under, newParameters);
            PageUtilities.OnNavigatedTo(page, newParameters);
        }

        public static async Task GoBackAsync(NavigationParameters parameters, bool animated)
        {
            var stack = PopupNavigation.Instance.PopupStack;
            if (stack.Count == 0)
                throw new NavigationException("There is no popup to close.");
            var popup = stack[stack.Count - 1];
            var backParameters = PageNavigationService.Parameters(parameters, null, NavigationMode.Back);
            await PopupNavigation.Instance.RemovePageAsync(popup, animated);
            var target = Current;
            PageUtilities.OnNavigatedFrom(popup, backParameters);
            if (target != null)
                PageUtilities.OnNavigatedTo(target, backParameters);
            PageUtilities.Destroy(popup);
        }
    }
}
