// Stand-in for Prism.DryIoc's RegisterTypeForNavigation extensions on the DryIoc container.
using DryIoc;
using Prism.Ioc;
using Xamarin.Forms;

namespace Prism.DryIoc
{
    public static class DryIocExtensions
    {
        /// <summary>Makes the page navigable under its class name; its view model is found by name.</summary>
        public static void RegisterTypeForNavigation<TView>(this IContainer container) where TView : Page
        {
            NavigationRegistry.Register(container, typeof(TView), null, typeof(TView).Name);
        }

        /// <summary>Makes the page navigable under its class name, with TViewModel as its view model.</summary>
        public static void RegisterTypeForNavigation<TView, TViewModel>(this IContainer container) where TView : Page where TViewModel : class
        {
            NavigationRegistry.Register(container, typeof(TView), typeof(TViewModel), typeof(TView).Name);
        }
    }
}
