/*
 * Shows a popup with a user's contact details and passes them on to the contact-editing page.
 * OnNavigatedTo copies the incoming navigation parameters into the bindable properties. GoCommand
 * then packs the same values back under the same keys, adds a flag marking the forced-update path,
 * and navigates on. These properties are the only state linking arrival and departure, so a key
 * missing on arrival keeps the property's previous value (null for a new instance) and is
 * forwarded as that.
 */
using System;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Prism.Navigation;
using MelviRix.Managers.Notification;
using MelviRix.Helpers;
using Prism.Services;
using Microsoft.AppCenter.Analytics;
using Prism.Commands;

namespace MelviRix.ViewModels.PopUpViewModels
{
    public class ForceContactUserInfoUpdatePopUpViewModel : BaseViewModel, INavigationAware
    {
        #region Private Varaibales 

        private string _DisplayName;
        private string _SeafarerID;
        private string _Username;
        private string _ProfileImage;
        private string _CountryCode;
        private DelegateCommand _GoCommand;
        #endregion

        #region Public Properties
        public string DisplayName { get { return _DisplayName; } set { SetProperty(ref _DisplayName, value); } }
        public string SeafarerID 
        {
            get { return _SeafarerID; }  
            set { SetProperty(ref _SeafarerID, value); }
        }
        public string Username
        {
            get { return _Username; }
            set { SetProperty(ref _Username, value); }
        }
        public string ProfileImage
        {
            get { return _ProfileImage; }
            set { SetProperty(ref _ProfileImage, value); }
        }
        public string CountryCode
        {
            get { return _CountryCode; }
            set { SetProperty(ref _CountryCode, value); }
        }
        #endregion
        #region Constructors
        public ForceContactUserInfoUpdatePopUpViewModel(INavigationService navigationService, IPageDialogService pageDialogService,
           IMessageHelper messageHelper, INotificationManager notificationManager)
           : base(navigationService, pageDialogService, messageHelper, notificationManager)
        {
            // Logs one analytics event for each instance created, not for each time the popup is
            // shown.
            Analytics.TrackEvent("ForceContactUserInfoUpdatePopUp has been accessed");
        }
        #endregion

        #region Public Command
        /// <summary>
        /// The command is created on first read and the same instance is returned after that.
        /// </summary>
        public DelegateCommand GoCommand => _GoCommand ?? (_GoCommand = new DelegateCommand(async () => await ExecuteGoCommand()));
        async Task ExecuteGoCommand()
        {
            NavigationParameters navigationparams = new NavigationParameters();
            // Lets the edit page tell this forced entry path apart from an ordinary edit.
            navigationparams.Add("IsFromForceUpdateContactInfo", true);
            // Keys match the ones read in OnNavigatedTo, so values pass through unchanged.
            navigationparams.Add("DisplayedName", DisplayName);
            navigationparams.Add("SeafarerID", SeafarerID);
            navigationparams.Add("UserName", Username);
            navigationparams.Add("ProfilePicture", ProfileImage);
            navigationparams.Add("CountryCode", CountryCode);
            await NavigationService.NavigateAsync("EditContactInformationView", navigationparams);
            // The popup is closed only after the navigation to the edit page has completed.
            await NavigationService.PopupGoBackAsync();
        }
        #endregion
        #region -- Overrides --
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Each key is applied only when present; a non-string value makes its cast throw
            // InvalidCastException, while a null value is simply assigned.
            if (parameters.ContainsKey("DisplayedName"))
                DisplayName =(string) parameters["DisplayedName"];
            if (parameters.ContainsKey("SeafarerID"))
                SeafarerID = (string) parameters["SeafarerID"];
            if (parameters.ContainsKey("UserName"))
                Username =(string)  parameters["UserName"];
            if (parameters.ContainsKey("ProfilePicture"))
                ProfileImage = (string) parameters["ProfilePicture"];
            if (parameters.ContainsKey("CountryCode"))
                CountryCode = (string) parameters["CountryCode"];
        }
        #endregion
    }
}
