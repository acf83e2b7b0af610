// Stand-in for Prism.DryIoc.PrismApplication and IPlatformInitializer: the application base that sets up the container and navigation.
using DryIoc;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace Prism.DryIoc
{
    /// <summary>Registers the platform's own services in the application's container.</summary>
    public interface IPlatformInitializer
    {
        void RegisterTypes(IContainer container);
    }

    public abstract class PrismApplication : Application
    {
        /// <summary>
        /// Makes the container with Prism's services, lets the application and then the platform
        /// register theirs, and calls OnInitialized, all before the constructor returns.
        /// </summary>
        protected PrismApplication(IPlatformInitializer initializer = null)
        {
            Container = new Container();
            Container.Register<INavigationService, PageNavigationService>();
            Container.Register<IPageDialogService, PageDialogService>(Reuse.Singleton);
            Container.Register<IEventAggregator, EventAggregator>(Reuse.Singleton);
            var container = Container;
            // A view model gets a navigation service of its own view's page.
            ViewModelLocator.ViewModelFactory = (view, type) => container.Resolve(type, new object[] { new PageNavigationService(container, view) });
            NavigationService = new PageNavigationService(Container);

            RegisterTypes();
            initializer?.RegisterTypes(Container);
            OnInitialized();
        }

        protected IContainer Container { get; }

        /// <summary>Navigates from whatever page is current.</summary>
        protected INavigationService NavigationService { get; }

        protected abstract void RegisterTypes();

        protected abstract void OnInitialized();
    }
}
