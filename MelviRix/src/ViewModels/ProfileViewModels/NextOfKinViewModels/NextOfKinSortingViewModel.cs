/*
 * Lets the user reorder a list of next-of-kin entries handed over by the previous page, and saves
 * that order. OnNavigatingTo shows a usage hint, then reads profile details and the username from
 * the navigation parameters. It then checks connectivity and either goes back or shows the list.
 * SaveSortingCommand turns each entry's current position into an ID/order pair, sends the pairs
 * through the user profile manager and navigates back. BackCommand asks for confirmation before
 * leaving, and HelpCommand repeats the hint while CanPopup blocks a second tap.
 */
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.Settings;
using MelviRix.Entities.SeafarerProfile.NextOfKin;
using MelviRix.Helpers;
using MelviRix.Managers.Notification;
using MelviRix.Managers.UserProfile;
using MelviRix.Models.NextOfKin;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace MelviRix.ViewModels.ProfileViewModels.NextOfKinViewModels
{
    public class NextOfKinSortingViewModel : BaseViewModel, INavigationAware
    {
        /// <summary>
        /// Services stored by the constructor; the profile manager sends the new order and the
        /// connectivity check gates loading of the list.
        /// </summary>
        IUserProfileManager _userProfileManager;
        IPinStorage _pinStorage;
        INetworkConnectivity _networkConnectivity;

        //External data
        private string userNameLocal = string.Empty;
        private string _displayName;
        public string DisplayName
        {
            get { return _displayName; }
            set { SetProperty(ref _displayName, value); }
        }

        /// <summary>
        /// Filled from the "SeafarerID" navigation parameter, not from "UserName", which goes to
        /// userNameLocal instead.
        /// </summary>
        private string _UserID;

        public string UserID
        {
            get { return _UserID; }
            set { SetProperty(ref _UserID, value); }
        }

        private string _profileImage;
        public string ProfileImage
        {
            get { return _profileImage; }
            set { SetProperty(ref _profileImage, value); }
        }

        private string _countryCode;
        public string CountryCode
        {
            get { return _countryCode; }
            set { SetProperty(ref _countryCode, value); }
        }

        /// <summary>
        /// Set from the "NextOfKinSorting" parameter by a direct cast. SortingCommand reads the
        /// item order of this collection at save time, so whatever reorders it decides the saved
        /// order.
        /// </summary>
        private ObservableCollection<NextOfKinModel> _NextOfKins;
        public ObservableCollection<NextOfKinModel> NextOfKins
        {
            get { return _NextOfKins; }
            set { SetProperty(ref _NextOfKins, value); }
        }

        /// <summary>
        /// Becomes true only once the connectivity check has passed, after the list has been
        /// assigned.
        /// </summary>
        private bool _NextOfKinsIsVisible;
        public bool NextOfKinsIsVisible
        {
            get { return _NextOfKinsIsVisible; }
            set { SetProperty(ref _NextOfKinsIsVisible, value); }
        }

        /// <summary>
        /// True while OnNavigatingTo waits and reads its parameters; cleared on both the offline
        /// and online paths.
        /// </summary>
        private bool _IsBusy;

        public bool IsBusy
        {
            get { return _IsBusy; }
            set { SetProperty(ref _IsBusy, value); }
        }

        /// <summary>
        /// Starts true so HelpCommand is enabled at first; ObservesCanExecute re-checks the command
        /// each time CanPopup changes.
        /// </summary>
        private bool _canPopup = true;
        public bool CanPopup
        {
            get
            {
                return _canPopup;
            }
            set
            {
                SetProperty(ref _canPopup, value);
            }
        }
        private DelegateCommand _helpCommand;
        public DelegateCommand HelpCommand =>
           _helpCommand ?? (_helpCommand = new DelegateCommand(ExecuteHelpCommand).ObservesCanExecute(() => CanPopup));

        /// <summary>
        /// Clearing CanPopup while the alert is open disables HelpCommand, so repeated taps can't
        /// stack hint dialogs; it is re-enabled after the user dismisses it.
        /// </summary>
        async void ExecuteHelpCommand()
        {
            CanPopup = false;
            await PageDialogService.DisplayAlertAsync(string.Empty, "Select the item you want to sort by long press, hold and move up or down.", "OK");
            CanPopup = true;
        }

        /// <summary>
        /// Looked up again on every read from the message key rather than cached.
        /// </summary>
        public string TemplateTitle
        {
            get { return MessageHelperService.GetMessage("NEXTOFKINSORTING_TITLE_001"); }
        }

        #region ICommand

        private DelegateCommand _backCommand;
        public DelegateCommand BackCommand =>
            _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));

        private DelegateCommand _saveSortingCommand;
        public DelegateCommand SaveSortingCommand =>
            _saveSortingCommand ?? (_saveSortingCommand = new DelegateCommand(SortingCommand));

        async void SortingCommand()
        {
            try
            {
                var title = MessageHelperService.GetMessage("MESSAGE_INFO_001");
                var content = MessageHelperService.GetMessage("MESSAGE_INFO_002");

                // The username comes from the "UserName" parameter and stays an empty string if
                // that parameter was never passed.
                NextOfKinSortingListEntity request = new NextOfKinSortingListEntity();
                request.username = userNameLocal;

                //Make new list because of circular reference
                ObservableCollection<NextOfKinSortingEntity> NOKList = new ObservableCollection<NextOfKinSortingEntity>();
                // Order is 1-based and follows the current position in NextOfKins, so the first
                // row gets 1 and a list of three rows gets 1, 2, 3. If no list was passed in,
                // NextOfKins is null and this loop throws, and the catch below shows an error.
                for (int i = 0; i < NextOfKins.Count(); i++)
                {
                    NOKList.Add(new NextOfKinSortingEntity
                    {
                        NexOfKinID = NextOfKins[i].NextOfKinID,
                        Order = i + 1
                    });

                }
                // Only IDs and positions are sent; no other fields of NextOfKinModel go into the
                // request.
                request.NokOrderPairs = NOKList;

                // Any exception from this call, or from building the list above, lands in the
                // catch block.
                var result = await _userProfileManager.UpdateNextOfKinSorting(request);

                // Status code 100 is a timeout: it shows an error and returns to the previous page
                // without the "UserName" parameter.
                if (result.StatusCode == 100) //Not success
                {
                    // The info message text from MESSAGE_INFO_001 is used as the dialog's button
                    // label here.
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), title);
                    // Leaves without passing "UserName" back, unlike the success path and
                    // BackCommand.
                    await NavigationService.GoBackAsync();
                    IsBusy = false;
                }
                else //Success
                {
                    // Hands the username back to the previous page along with the navigation.
                    NavigationParameters param = new NavigationParameters();
                    param.Add("UserName", userNameLocal);

                    await NavigationService.GoBackAsync(param);
                }

                title = null;
            }
            catch (Exception ex)
            {
                // The catch block does not navigate, so the user stays on this page with the list
                // as it was and can try to save again.
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), MessageHelperService.GetMessage("MESSAGE_INFO_001"));
            }
        }


        /// <summary>
        /// Execution of navigation back command.
        /// </summary>
        async void ExecuteBackCommand()
        {
            // Goes back only when the user picks YES; choosing NO returns false and keeps the page
            // open with the current order unsaved.
            if (await PageDialogService.DisplayAlertAsync("SAVE CHANGES", "Are you sure you want to discard unsaved changes?","YES","NO"))
            {
                NavigationParameters param = new NavigationParameters();
                param.Add("UserName", userNameLocal);

                await NavigationService.GoBackAsync(param);
            }
        }

        #endregion ICommand

        /// <summary>
        /// Passes the shared services to BaseViewModel and keeps the ones this page needs. The
        /// analytics event is sent each time an instance is constructed.
        /// </summary>
        public NextOfKinSortingViewModel(
            INavigationService navigationService,
            IPageDialogService pageDialogService,
            IMessageHelper messageHelperService,
            INotificationManager notificationManager,
            IPinStorage pinStorage,
            ISettings settings,
            IUserProfileManager userProfileManager,
            INetworkConnectivity networkConnectivity)
            : base(navigationService, pageDialogService, messageHelperService, notificationManager)
        {
            _userProfileManager = userProfileManager;
            _pinStorage = pinStorage;
            _networkConnectivity = networkConnectivity;

            Analytics.TrackEvent("Next Of Kin Sorting Page has been accessed");
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // HelpVisibility is declared in the base class; it is switched on once the page has
            // been shown.
            HelpVisibility = true;
        }

        /// <summary>
        /// The hint alert is awaited first, so the parameters are read and IsBusy is set only after
        /// the user dismisses it. The 200 ms delay then runs before any values are assigned.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            await PageDialogService.DisplayAlertAsync(string.Empty, "Select the item you want to sort by long press, hold and move up or down.", "OK");
            IsBusy = true;

            var title = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            var content = MessageHelperService.GetMessage("MESSAGE_INFO_002");

            await Task.Delay(200);

            #region  Set values set by previous page
            // Each value is assigned only when its key is present; a missing key leaves the field
            // as it was, for example DisplayName stays null.
            if (parameters.ContainsKey("SeafarerID"))
                UserID = (string)parameters["SeafarerID"];

            if (parameters.ContainsKey("DisplayedName"))
                DisplayName = (string)parameters["DisplayedName"];

            if (parameters.ContainsKey("ProfilePicture"))
                ProfileImage = (string)parameters["ProfilePicture"];

            if (parameters.ContainsKey("CountryCode"))
                CountryCode = (string)parameters["CountryCode"];

            if (parameters.ContainsKey("UserName"))
                userNameLocal = (string)parameters["UserName"];

            #endregion Set values set by previous page

            //Check network connection
            if (_networkConnectivity.CheckConnection() == false)
            {
                // Offline path: clears busy, shows the connection error and goes back without
                // assigning the list or making it visible.
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(content, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), title);
                await NavigationService.GoBackAsync();
            }
            else
            {
                // If this key is absent, NextOfKins keeps its previous value (null on a fresh
                // instance), yet the list is still marked visible below.
                if (parameters.ContainsKey("NextOfKinSorting"))
                {

                    // The cast needs the parameter to be an ObservableCollection<NextOfKinModel>;
                    // any other type throws InvalidCastException here.
                    NextOfKins = (ObservableCollection<NextOfKinModel>)parameters["NextOfKinSorting"];

                }

                IsBusy = false;
                NextOfKinsIsVisible = true;
            }

        }
    }
}
