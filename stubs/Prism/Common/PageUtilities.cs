// Stand-in for Prism.Common's page helpers: the navigation lifecycle calls on a page, its view model and the pages it holds.
using System.Collections.Generic;
using System.Linq;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.Common
{
    internal static class PageUtilities
    {
        public static void OnNavigatingTo(Page page, NavigationParameters parameters, ICollection<Page> shownSeparately = null)
        {
            foreach (var target in Targets(page, shownSeparately))
                (target as INavigatingAware)?.OnNavigatingTo(parameters);
        }

        public static void OnNavigatedTo(Page page, NavigationParameters parameters, ICollection<Page> shownSeparately = null)
        {
            foreach (var target in Targets(page, shownSeparately))
                (target as INavigatedAware)?.OnNavigatedTo(parameters);
        }

        public static void OnNavigatedFrom(Page page, NavigationParameters parameters)
        {
            foreach (var target in Targets(page))
                (target as INavigatedAware)?.OnNavigatedFrom(parameters);
        }

        /// <summary>Destroys the page, every page it holds, and their view models.</summary>
        public static void Destroy(Page page)
        {
            if (page == null) return;
            var all = new List<Page>();
            Collect(page, all);
            var seen = new HashSet<object>();
            foreach (var p in all)
            {
                foreach (var target in new object[] { p.BindingContext, p })
                    if (target != null && seen.Add(target))
                        (target as IDestructible)?.Destroy();
            }
        }

        /// <summary>The page the user sees inside a container page (navigation, tabs, master-detail).</summary>
        public static Page GetCurrentPage(Page page)
        {
            for (var child = ShownChild(page); child != null; child = ShownChild(page))
                page = child;
            return page;
        }

        // The page and its view model, then the shown child of a container page and its view
        // model, and so on down; each object once (a child sharing its parent's view model adds
        // only itself). Children the same navigation shows as pages of their own are left to it.
        private static IEnumerable<object> Targets(Page page, ICollection<Page> shownSeparately = null)
        {
            var seen = new HashSet<object>();
            for (var p = page; p != null && (p == page || shownSeparately == null || !shownSeparately.Contains(p)); p = ShownChild(p))
            {
                if (seen.Add(p))
                    yield return p;
                if (p.BindingContext != null && seen.Add(p.BindingContext))
                    yield return p.BindingContext;
            }
        }

        private static Page ShownChild(Page page)
        {
            switch (page)
            {
                case NavigationPage navigation: return navigation.CurrentPage;
                case MasterDetailPage masterDetail: return masterDetail.Detail;
                case TabbedPage tabbed: return tabbed.CurrentPage;
                case CarouselPage carousel: return carousel.CurrentPage;
                default: return null;
            }
        }

        private static void Collect(Page page, List<Page> all)
        {
            all.Add(page);
            switch (page)
            {
                case NavigationPage navigation:
                    foreach (var p in navigation.Navigation.NavigationStack.Reverse()) Collect(p, all);
                    break;
                case MasterDetailPage masterDetail:
                    if (masterDetail.Master != null) Collect(masterDetail.Master, all);
                    if (masterDetail.Detail != null) Collect(masterDetail.Detail, all);
                    break;
                case TabbedPage tabbed:
                    foreach (var p in tabbed.Children) Collect(p, all);
                    break;
                case CarouselPage carousel:
                    foreach (var p in carousel.Children) Collect(p, all);
                    break;
            }
        }
    }
}
