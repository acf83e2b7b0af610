/*
 * Backs the statement of account page. It only records an analytics event when constructed; its
 * navigation callbacks are empty, so it loads and exposes no data.
 */
using MvvmHelpers;
using Plugin.Media.Abstractions;
using Plugin.Permissions.Abstractions;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;

namespace MelviRix.ViewModels
{
    public class StatementofAccountViewModel : BindableBase, INavigationAware
    {
        public StatementofAccountViewModel()
        {
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent("Statement of Account Page has been accessed");
        }

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {
        }
    }
}
