// Stand-in for Prism.Navigation's lifecycle interfaces, which navigation calls on a page and on its view model.
namespace Prism.Navigation
{
    public interface INavigatingAware
    {
        /// <summary>Called on a new page before it is shown.</summary>
        void OnNavigatingTo(NavigationParameters parameters);
    }

    public interface INavigatedAware
    {
        /// <summary>Called on the page that was current when another one is shown or it is closed.</summary>
        void OnNavigatedFrom(NavigationParameters parameters);

        /// <summary>Called on the page that has become current, new or gone back to.</summary>
        void OnNavigatedTo(NavigationParameters parameters);
    }

    public interface INavigationAware : INavigatingAware, INavigatedAware
    {
    }

    public interface IDestructible
    {
        /// <summary>Called once the page has left navigation for good.</summary>
        void Destroy();
    }
}
