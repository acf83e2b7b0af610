// Stand-in for Prism.Plugin.Popups' INavigationService extensions PushPopupPageAsync and PopupGoBackAsync.
using System;
using System.Threading.Tasks;
using Prism.Logging;
using Prism.Plugin.Popups;

namespace Prism.Navigation
{
    public static class PopupExtensions
    {
        /// <summary>Shows the popup page registered under the name above the current page.</summary>
        public static async Task<INavigationResult> PushPopupPageAsync(this INavigationService navigationService, string name, NavigationParameters parameters = null, bool animated = true)
        {
            try
            {
                await PopupNavigator.PushAsync(AsPageNavigationService(navigationService), name, parameters, animated);
                return NavigationResult.Succeeded;
            }
            catch (Exception e)
            {
                PageNavigationService.Logger.Log($"PushPopupPageAsync(\"{name}\")", e);
                return new NavigationResult(e);
            }
        }

        /// <summary>
        /// Closes the top popup and hands the parameters to what is under it. Popups are never
        /// shown modally, so useModalNavigation changes nothing.
        /// </summary>
        public static async Task<INavigationResult> PopupGoBackAsync(this INavigationService navigationService, NavigationParameters parameters = null, bool animated = true, bool? useModalNavigation = null)
        {
            try
            {
                await PopupNavigator.GoBackAsync(parameters, animated);
                return NavigationResult.Succeeded;
            }
            catch (Exception e)
            {
                PageNavigationService.Logger.Log("PopupGoBackAsync", e);
                return new NavigationResult(e);
            }
        }

        private static PageNavigationService AsPageNavigationService(INavigationService navigationService)
        {
            return navigationService as PageNavigationService
                ?? throw new NotSupportedException("Popup navigation needs the navigation service Prism hands to a page.");
        }
    }
}
