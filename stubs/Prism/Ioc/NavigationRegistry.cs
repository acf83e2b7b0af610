// Stand-in for Prism.Ioc's registration of pages for navigation: a page is kept in the container under its navigation name.
using System;
using DryIoc;
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.Ioc
{
    internal static class NavigationRegistry
    {
        public static void Register(IContainer container, Type viewType, Type viewModelType, string name)
        {
            container.Register(typeof(object), viewType, null, name ?? viewType.Name);
            if (viewModelType != null)
                ViewModelLocator.Register(viewType, viewModelType);
        }

        /// <summary>Makes a new page of the type registered under the name.</summary>
        public static Page CreatePage(IContainer container, string name)
        {
            if (!container.IsRegistered(typeof(object), name))
                throw new NavigationException($"No page is registered for navigation under the name \"{name}\".");
            var page = container.Resolve(typeof(object), name) as Page;
            if (page == null)
                throw new NavigationException($"The type registered for navigation under \"{name}\" is not a page.");
            return page;
        }
    }
}
