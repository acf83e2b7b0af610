/*
 * A popup view model that holds a display name, seafarer ID, username, profile image and country
 * code, and hands them back to the previous page when closed. Each property raises change
 * notifications through SetProperty. CloseCommand pops the popup and packs whatever values the
 * properties hold at that moment into navigation parameters.
 */
using System;
using Microsoft.AppCenter.Analytics;
using MelviRix.Helpers;
using MelviRix.Managers.Notification;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace MelviRix.ViewModels.PopUpViewModels
{
    public class NotificationPopUpIfInformationNotUpdatedViewModel : BaseViewModel, INavigationAware, INavigatedAware, INavigatingAware
    {
        #region Properties

        string _DisplayName;
        string _SeafarerID;
        string _Username;
        string _ProfileImage;
        string _CountryCode;

        DelegateCommand _CloseCommand;

        #endregion

        #region Constructor

        public NotificationPopUpIfInformationNotUpdatedViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMessageHelper messageHelper, INotificationManager notificationManager) : base(navigationService, pageDialogService, messageHelper, notificationManager)
        {
            // Logs an App Center analytics event each time an instance is constructed.
            Analytics.TrackEvent("NotificationPopUpIfInformationNotUpdated has been accessed");
        }

        #endregion

        #region Getter and Setters

        public string DisplayName
        {
            get
            {
                return _DisplayName;
            }
            set
            {
                SetProperty(ref _DisplayName, value);
            }
        }

        public string SeafarerID
        {
            get
            {
                return _SeafarerID;
            }
            set
            {
                SetProperty(ref _SeafarerID, value);
            }
        }

        public string Username
        {
            get
            {
                return _Username;
            }
            set
            {
                SetProperty(ref _Username, value);
            }
        }

        public string ProfileImage
        {
            get
            {
                return _ProfileImage;
            }
            set
            {
                SetProperty(ref _ProfileImage, value);
            }
        }

        public string CountryCode
        {
            get
            {
                return _CountryCode;
            }
            set
            {
                SetProperty(ref _CountryCode, value);
            }
        }

        public DelegateCommand CloseCommand
        {
            get { return _CloseCommand ?? (_CloseCommand = new DelegateCommand(ExecuteCloseCommand)); }
        }


        /// <summary>
        /// Three keys differ from the property names ("DisplayedName", "UserName",
        /// "ProfilePicture"), so the receiving page must read these exact keys. The second
        /// PopupGoBackAsync argument is true here, unlike the false passed by the nationality
        /// popup.
        /// </summary>
        private async void ExecuteCloseCommand()
        {
            var param = new NavigationParameters();
            param.Add("DisplayedName", DisplayName);
            param.Add("SeafarerID", SeafarerID);
            param.Add("UserName", Username);
            param.Add("ProfilePicture", ProfileImage);
            param.Add("CountryCode", CountryCode);
            await NavigationService.PopupGoBackAsync(param, true);
        }

        #endregion
    }
}
