/*
 * Backs a page that shows a video from an address passed under "VideoUrl". Its only action is a
 * back command, which returns to the previous page without sending any parameters.
 */
using Microsoft.AppCenter.Analytics;
using MelviRix.Entities;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;

namespace MelviRix.ViewModels
{
    public class InboxVideoPlaybackWvViewModel : BaseViewModel, INavigationAware
    {
        private INavigationService _navigationService;
        private string _url;

        public string Url
        {
            get => _url;
            set => SetProperty(ref _url, value);
        }

        #region -- View elements --
        public string TemplateBackButton => "\uf111";
        /// <summary>
        /// The command is created lazily and kept in the _backCommand field declared further down.
        /// </summary>
        public DelegateCommand BackCommand => _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));

        async void ExecuteBackCommand()
        {
            // Uses the navigation service stored by this class's constructor, and no parameters
            // are passed back.
            await _navigationService.GoBackAsync();
        }


        #endregion

        DelegateCommand _backCommand;

        public InboxVideoPlaybackWvViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            Analytics.TrackEvent("Inbox Video PlayBack page has been accessed");
        }

        #region -- Overrides --
        public void OnNavigatedFrom(NavigationParameters parameters)
        {

        }

        /// <summary>
        /// Url changes only when "VideoUrl" is present, so an arrival without that key keeps the
        /// previous value.
        /// </summary>
        public void OnNavigatedTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("VideoUrl"))
            {
                Url = (string)parameters["VideoUrl"];
            }
        }

        /// <summary>
        /// Left empty, as is OnNavigatedFrom, so the class only needs to react to arrival.
        /// </summary>
        public void OnNavigatingTo(NavigationParameters parameters)
        {

        }


        #endregion
    }

}
