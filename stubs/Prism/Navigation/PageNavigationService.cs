// Stand-in for Prism.Navigation's page navigation service: creates registered pages with their view models and runs the navigation lifecycle.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DryIoc;
using Prism.AppModel;
using Prism.Common;
using Prism.Ioc;
using Prism.Logging;
using Prism.Mvvm;
using Prism.Navigation.Xaml;
using Prism.Plugin.Popups;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Prism.Navigation
{
    /// <summary>
    /// One per page (or per view that asked for a view model): it navigates from the pages the
    /// application shows. The application's own one has no owner.
    /// </summary>
    internal class PageNavigationService : INavigationService
    {
        internal static readonly ILoggerFacade Logger = new ConsoleLogger();

        private readonly IContainer _container;
        private readonly BindableObject _owner;

        public PageNavigationService(IContainer container, BindableObject owner = null)
        {
            _container = container;
            _owner = owner;
        }

        /// <summary>The page this service belongs to, when it belongs to one that is placed.</summary>
        internal Page OwnerPage => _owner as Page ?? ElementNavigation.GetPage(_owner as Element);

        public async Task<INavigationResult> NavigateAsync(string name, NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            try
            {
                await Navigate(name, parameters, useModalNavigation, animated);
                return NavigationResult.Succeeded;
            }
            catch (Exception e)
            {
                Logger.Log($"NavigateAsync(\"{name}\")", e);
                return new NavigationResult(e);
            }
        }

        public async Task<INavigationResult> GoBackAsync(NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            try
            {
                await GoBack(parameters, useModalNavigation, animated);
                return NavigationResult.Succeeded;
            }
            catch (Exception e)
            {
                Logger.Log("GoBackAsync", e);
                return new NavigationResult(e);
            }
        }

        /// <summary>A new page of the registered name, with its view model unless the page made its own.</summary>
        internal Page CreatePage(string name)
        {
            var page = NavigationRegistry.CreatePage(_container, name);
            if (ViewModelLocator.GetAutowireViewModel(page) == null)
                ViewModelLocator.SetAutowireViewModel(page, true);
            return page;
        }

        /// <summary>The given parameters plus a segment's query, with the navigation mode; a new set each time.</summary>
        internal static NavigationParameters Parameters(NavigationParameters given, NavigationParameters query, NavigationMode mode)
        {
            var result = new NavigationParameters();
            foreach (var entry in (IEnumerable<KeyValuePair<string, object>>)given ?? Enumerable.Empty<KeyValuePair<string, object>>())
                result.Add(entry.Key, entry.Value);
            foreach (var entry in (IEnumerable<KeyValuePair<string, object>>)query ?? Enumerable.Empty<KeyValuePair<string, object>>())
                result.Set(entry.Key, entry.Value);
            result.Set(KnownNavigationParameters.NavigationMode, mode);
            return result;
        }

        private async Task Navigate(string name, NavigationParameters parameters, bool? useModalNavigation, bool animated)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            var absolute = UriParsingHelper.IsAbsolute(name);
            var segments = UriParsingHelper.GetSegments(name);

            // Every page is made before any is shown, so an unknown name changes nothing.
            var pages = segments.Select(s => (Page: CreatePage(s.Name), Parameters: Parameters(parameters, s.Query, NavigationMode.New))).ToList();
            var previous = ApplicationProvider.CurrentPage;
            var replaced = new List<Page>();

            var shown = pages.Select(p => p.Page).ToList();
            foreach (var (page, pageParameters) in pages)
                PageUtilities.OnNavigatingTo(page, pageParameters, shown);

            if (absolute)
            {
                replaced.AddRange(ApplicationProvider.ModalStack.Reverse());
                if (ApplicationProvider.MainPage != null)
                    replaced.Add(ApplicationProvider.MainPage);
                while (ApplicationProvider.ModalStack.Count > 0)
                    await ApplicationProvider.PopModalAsync(false);
                ApplicationProvider.MainPage = pages[0].Page;
            }
            foreach (var (page, _) in absolute ? pages.Skip(1) : pages)
                await Push(page, useModalNavigation, animated);

            if (previous != null)
                PageUtilities.OnNavigatedFrom(previous, pages[0].Parameters);
            foreach (var (page, pageParameters) in pages)
                PageUtilities.OnNavigatedTo(page, pageParameters, shown);
            foreach (var page in replaced)
                PageUtilities.Destroy(page);
        }

        // A page goes into the navigation page the current page is in (or an empty one on top),
        // else it is shown modally; the first page of all becomes the main page.
        private static async Task Push(Page page, bool? useModalNavigation, bool animated)
        {
            var top = ApplicationProvider.TopPage;
            if (top == null)
            {
                ApplicationProvider.MainPage = page;
                return;
            }
            var current = PageUtilities.GetCurrentPage(top);
            if (useModalNavigation != true && current is NavigationPage empty)
                await empty.PushAsync(page, animated);
            else if (useModalNavigation != true && current.Parent is NavigationPage navigation)
                await navigation.PushAsync(page, animated);
            else
                await ApplicationProvider.PushModalAsync(page, animated);
        }

        private async Task GoBack(NavigationParameters parameters, bool? useModalNavigation, bool animated)
        {
            // As the popup plugin's navigation service does, going back from a popup closes it.
            if (OwnerPage is PopupPage)
            {
                await PopupNavigator.GoBackAsync(parameters, animated);
                return;
            }
            var top = ApplicationProvider.TopPage;
            var current = top == null ? null : PageUtilities.GetCurrentPage(top);
            var navigation = current?.Parent as NavigationPage;
            var modals = ApplicationProvider.ModalStack;
            Page closed, target;
            Func<Task> close;
            if (useModalNavigation != true && navigation != null && navigation.Navigation.NavigationStack.Count > 1)
            {
                var stack = navigation.Navigation.NavigationStack;
                closed = current;
                target = stack[stack.Count - 2];
                close = () => navigation.PopAsync(animated);
            }
            else if (modals.Count > 0)
            {
                closed = modals[modals.Count - 1];
                target = PageUtilities.GetCurrentPage(modals.Count > 1 ? modals[modals.Count - 2] : ApplicationProvider.MainPage);
                close = () => ApplicationProvider.PopModalAsync(animated);
            }
            else
            {
                throw new NavigationException("There is no page to go back to.");
            }

            var backParameters = Parameters(parameters, null, NavigationMode.Back);
            // As Prism's GoBackAsync, the page gone back to hears OnNavigatingTo before the pop.
            PageUtilities.OnNavigatingTo(target, backParameters);
            await close();
            PageUtilities.OnNavigatedFrom(closed, backParameters);
            PageUtilities.OnNavigatedTo(target, backParameters);
            PageUtilities.Destroy(closed);
        }
    }
}
