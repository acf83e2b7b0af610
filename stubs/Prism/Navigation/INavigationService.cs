// Stand-in for Prism.Navigation.INavigationService and INavigationResult: page navigation by registered name.
using System;
using System.Threading.Tasks;

namespace Prism.Navigation
{
    public interface INavigationService
    {
        /// <summary>
        /// "A" shows page A on top of the current one, "/A" makes A the only page, "A/B" and "/A/B"
        /// show both in order, and "A?x=y" adds x to the parameters A receives.
        /// </summary>
        Task<INavigationResult> NavigateAsync(string name, NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);

        /// <summary>Closes the current page and hands the parameters to the one below it.</summary>
        Task<INavigationResult> GoBackAsync(NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);
    }

    public interface INavigationResult
    {
        bool Success { get; }
        Exception Exception { get; }
    }

    /// <summary>A navigation that cannot be done as asked (unknown name, nothing to go back to).</summary>
    internal class NavigationException : Exception
    {
        public NavigationException(string message) : base(message) { }
    }

    internal class NavigationResult : INavigationResult
    {
        public static readonly NavigationResult Succeeded = new NavigationResult(null);

        public NavigationResult(Exception exception)
        {
            Exception = exception;
        }

        public bool Success => Exception == null;
        public Exception Exception { get; }
    }
}
