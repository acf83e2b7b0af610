/*
 * Backs a video playback page. Prism calls OnNavigatedTo, which copies a "VideoUrl" parameter into
 * Url; SetProperty raises change notification so a bound view can pick up the new address.
 * BackCommand pops the page through the injected navigation service. Each construction logs an
 * analytics event.
 */
#region References
using System;
using Microsoft.AppCenter.Analytics;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
#endregion

namespace MelviRix.ViewModels
{
    #region InboxVideoPlaybackViewModel
    public class InboxVideoPlaybackViewModel : BaseViewModel, INavigationAware
    {
        #region Private Variables
        INavigationService _navigationService;
        DelegateCommand _backCommand;
        string _url;
        #endregion

        #region Properties
        public string Url
        {
            get { return _url; }
            set { SetProperty(ref _url, value); }
        }
        public string TemplateBackButton { get { return "\uF111"; } }
        /// <summary>
        /// Created on first access and then cached, so every binding gets the same command
        /// instance.
        /// </summary>
        public DelegateCommand BackCommand => _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));
        #endregion

        #region Constructor
        public InboxVideoPlaybackViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            Analytics.TrackEvent("Inbox Video PlayBack page has been accessed");
        }
        #endregion

        #region INavigationAware Implementation
        public void OnNavigatedFrom(NavigationParameters parameters)
        {

        }

        public void OnNavigatedTo(NavigationParameters parameters)
        {
            // If the key is absent, Url keeps its previous value, which is null on a fresh
            // instance. A non-string value makes the cast throw.
            if (parameters.ContainsKey("VideoUrl"))
            {
                Url = (string)parameters["VideoUrl"];
            }
        }

        public void OnNavigatingTo(NavigationParameters parameters)
        {

        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Declared async void because DelegateCommand wraps a synchronous Action, so the command
        /// returns before navigation finishes.
        /// </summary>
        async void ExecuteBackCommand()
        {
            await _navigationService.GoBackAsync();
        }
        #endregion
    }
    #endregion
}
