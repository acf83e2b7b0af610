/*
 * A Prism view model for a payslip screen that reads the user's identity values from navigation
 * parameters, loads that user's payslip years through the payslip manager, and lists the months of
 * the chosen year. On first navigation, connectivity and status code decide the outcome: an alert
 * and a step back, a logout, an empty-state message, or a filled year list whose first entry is
 * selected. Setting SelectedYearIndex rebuilds PayslipMonths from the matching year, newest month
 * first. The detail, back and feedback commands each send the same identity values onward so the
 * next page can rebuild its state. IsBusy is raised while each async flow runs and cleared when it
 * ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Syncfusion.SfCalendar.XForms;
using Xamarin.Forms;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using MelviRix.Common.Network;
using MelviRix.Entities;
using MelviRix.Entities.User;
using AutoMapper;
using Prism.Commands;
using MelviRix.Managers;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Payroll;
using MelviRix.Models;
using MelviRix.Common.Settings;
using Rg.Plugins.Popup.Services;
using MelviRix.Managers.Feedback;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.PushNotification.Services;
using MelviRix.Managers.Notification;
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Helpers;

namespace MelviRix.ViewModels
{
    public partial class PayslipViewModel : BaseViewModel, INavigationAware
    {
        private IPayslipManager _payslipManager;
        private readonly INetworkConnectivity _networkConnectivity;
        private readonly IFeedbackManager _feedbackManager;

        private string _DisplayID;
        /// <summary>
        /// Holds the "UserName" navigation value; the payslip calls and all outgoing navigation
        /// parameters read this field, while the UserNameLocal property keeps a separate backing
        /// field that this class never sets.
        /// </summary>
        private string userNameLocal;
        private string _userID;
        private string _userNameLocal;
        private string _lastName;
        private string _displayName;
        private string _profileImage;
        private string _countryCode;
        private PayslipsEntity _payslips;
        private PayslipMonthEntity _payslipMonth;
        private string _selectedYear;
        private bool _messageVisibility;
        private bool _listVisibility;
        /// <summary>
        /// -1 means no year is selected yet; the SelectedYearIndex setter refuses -1, so once a
        /// year is chosen the index cannot go back to this state.
        /// </summary>
        private int _selectedYearIndex = -1;
        /// <summary>
        /// Filled from the "PageNavigation" parameter and forwarded unchanged as "PageNavigation"
        /// on every navigation this view model starts.
        /// </summary>
        public string Page { get; set; }

        string _firstName = string.Empty;
        public string DisplayID
        {
            get { return _DisplayID; }
            set { SetProperty(ref _DisplayID, value); }
        }

        public string FileIcon => "\uF1DF";

        public string UserID
        {
            get { return _userID; }
            set { SetProperty(ref _userID, value); }
        }

        public string UserNameLocal
        {
            get { return _userNameLocal; }
            set { SetProperty(ref _userNameLocal, value); }
        }

        public string FirstName
        {
            get { return _firstName; }
            set { SetProperty(ref _firstName, value); }
        }

        public string LastName
        {
            get { return _lastName; }
            set { SetProperty(ref _lastName, value); }
        }

        public string DisplayName
        {
            get { return _displayName; }
            set { SetProperty(ref _displayName, value); }
        }

        public string ProfileImage
        {
            get { return _profileImage; }
            set { SetProperty(ref _profileImage, value); }
        }

        public string CountryCode
        {
            get { return _countryCode; }
            set { SetProperty(ref _countryCode, value); }
        }

        /// <summary>
        /// Forwards the shared services to BaseViewModel and keeps only the payslip, connectivity
        /// and feedback services for its own flows.
        /// </summary>
        public PayslipViewModel(
            #pragma warning disable CS8622
            INavigationService navigationService,
            #pragma warning restore CS8622
            IPageDialogService pageDialogService,
            IMessageHelper messageHelperService,
            INotificationManager notificationManager,
            INetworkConnectivity networkConnectivity,
            IFeedbackManager feedbackManager,
            IPayslipManager payslipManager,
            #pragma warning disable CS8622
            IPageDialogService dialogService,
            #pragma warning restore CS8622
            IConversationManager conversationManager,
            IAnnouncementManager announcementManager,
            IPinStorage pinStorage,
            ISettings settings,
            INotificationRegistrationService notificationRegistrationService,
            IPageTimeoutService pageTimeoutService,
            IPicture picture) : base(
                navigationService, 
                pageDialogService, 
                messageHelperService, 
                notificationManager, 
                conversationManager, 
                announcementManager, 
                pinStorage, 
                settings, 
                notificationRegistrationService, 
                pageTimeoutService,
                picture)
        {
            _payslipManager = payslipManager;
            _networkConnectivity = networkConnectivity;
            _feedbackManager = feedbackManager;

            // Logged once per view model instance, when it is constructed, not on each navigation
            // to the page.
            Analytics.TrackEvent("Payslip menu Page has been accessed");
        }

        /// <summary>
        /// Every arrival copies whichever identity keys are present, but the payslip list is loaded
        /// only when Prism reports the navigation mode as "New". Returning from PdfPage or
        /// AddConversation therefore keeps the list that is already loaded.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            try
            {
                IsBusy = true;

                // A missing key leaves the current value in place, so values from an earlier
                // navigation carry over.
                if (parameters.ContainsKey("FirstName"))
                    FirstName = (string)parameters["FirstName"];

                if (parameters.ContainsKey("LastName"))
                    LastName = (string)parameters["LastName"];

                if (parameters.ContainsKey("SeafarerID"))
                    UserID = (string)parameters["SeafarerID"];

                if (parameters.ContainsKey("DisplayedName"))
                    DisplayName = (string)parameters["DisplayedName"];

                // Stored in the plain field, not the UserNameLocal property, so the property and
                // its change notification stay untouched.
                if (parameters.ContainsKey("UserName"))
                    userNameLocal = (string)parameters["UserName"];

                if (parameters.ContainsKey("ProfilePicture"))
                    ProfileImage = (string)parameters["ProfilePicture"];

                if (parameters.ContainsKey("DisplayID"))
                    DisplayID = (string)parameters["DisplayID"];

                if (parameters.ContainsKey("CountryCode"))
                    CountryCode = (string)parameters["CountryCode"];

                if (parameters.ContainsKey("PageNavigation"))
                    Page = (string)parameters["PageNavigation"];

                // The mode is compared as the string "New"; back navigation skips the whole load
                // and keeps the existing lists and visibility flags.
                if (parameters.ContainsKey("__NavigationMode") && parameters["__NavigationMode"].ToString().Equals("New"))
                {
                    // The fetch runs before the connectivity check; when the device is offline the
                    // returned result is ignored, an alert is shown and the page goes back.
                    Payslips = await _payslipManager.GetPayslipListAsync(userNameLocal);
                    if (!_networkConnectivity.CheckConnection())
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), MessageHelperService.GetMessage("MESSAGE_INFO_001"));
                        ExecuteBackCommand();

                        return;
                    }
                    // Status 100 shows error 011 and goes back, 401 logs the user out, and any
                    // other code, including 0, falls through to the year handling.
                    if (Payslips.StatusCode == 100)
                    {
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), MessageHelperService.GetMessage("MESSAGE_INFO_001"));
                        ExecuteBackCommand();
                        IsBusy = false;

                        return;
                    }
                    else if (Payslips.StatusCode == 401)
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), MessageHelperService.GetMessage("MESSAGE_INFO_001"));
                        await ExecuteLogOut();
                        SetNotAuthorized();
                    }
                    else
                    {
                        // With no years, only the empty-state message is shown; ListVisibility
                        // stays false.
                        if (Payslips.PayslipYears == null || Payslips.PayslipYears.Count == 0)
                        {
                            MessageVisibility = true;
                        }
                        else
                        {
                            // The year list is filled only on status 0; another code that still
                            // carries years shows the list without changing PayslipYears.
                            if (Payslips.StatusCode == 0)
                            {
                                // The strings keep the order of Payslips.PayslipYears, so a list
                                // position maps straight back to the same year entity in
                                // PopulatePayslipMonths.
                                PayslipYears = Payslips.PayslipYears.Select(x => x.Year.ToString()).ToList();

                                // This branch guarantees at least one year, so the index becomes
                                // 0. The first time the index is -1, and the change to 0 also runs
                                // PopulatePayslipMonths. If the index is already 0, the setter
                                // skips the refresh.
                                SelectedYearIndex = PayslipYears.ToList().Count > 0 ? 0 : -1; //set default index to the top on the list, index == 0.
                                SelectedYear = PayslipYears.FirstOrDefault().ToString();
                            }

                            ListVisibility = true;
                        }
                    }
                }
            }
            finally
            {
                // Runs on every exit, including the early returns and exceptions, so the busy
                // indicator is always cleared.
                IsBusy = false;
            }
        }

        public string TemplateTitle => "PAYSLIPS";

        public string TemplateBackButton => "\uF111";

        public PayslipsEntity Payslips
        {
            get
            {
                return _payslips;
            }
            set
            {
                SetProperty(ref _payslips, value);
            }
        }

        List<string> _payslipYears;
        public List<string> PayslipYears
        {
            get { return _payslipYears; }
            set { SetProperty(ref _payslipYears, value); }
        }

        List<PayslipMonthEntity> _payslipMonths;
        public List<PayslipMonthEntity> PayslipMonths
        {
            get { return _payslipMonths; }
            set { SetProperty(ref _payslipMonths, value); }
        }

        /// <summary>
        /// Reads the year entity at SelectedYearIndex, which relies on PayslipYears having the same
        /// order as Payslips.PayslipYears. For example, with years ["2023", "2022"] and index 1,
        /// the months of the 2022 entity are listed.
        /// </summary>
        private void PopulatePayslipMonths()
        {
            if (SelectedYearIndex > -1)
            {

                // Sorted by Month from highest to lowest, for example 12, 11, 3, so the latest
                // payslip is shown first.
                PayslipMonths = Payslips.PayslipYears[SelectedYearIndex].PayslipMonths
                    .OrderByDescending(z => z.Month)
                    .ToList();

                foreach (var month in PayslipMonths)
                {
                    // Called after sorting, on each entity in the new list, before the view
                    // renders the months.
                    month.PopulateMonthName();
                }
            }
        }

        /// <summary>
        /// The detail command sets this back to null when its flow ends without an exception.
        /// </summary>
        public PayslipMonthEntity PayslipMonth
        {
            get
            {
                return _payslipMonth;
            }
            set
            {
                SetProperty(ref _payslipMonth, value);
            }
        }

        #pragma warning disable CS8618
        public string SelectedYear
        {
            get { return _selectedYear; }
            set
            {
                SetProperty(ref _selectedYear, value);
            }
        }

        /// <summary>
        /// The setter ignores -1 and unchanged values, so months are rebuilt only on a real change
        /// of year. For example, going from 0 to 1 refreshes the months, while setting 1 again does
        /// nothing.
        /// </summary>
        public int SelectedYearIndex
        {
            get
            {
                return _selectedYearIndex;
            }
            set
            {
                if (_selectedYearIndex != value && value != -1)
                {
                    SetProperty(ref _selectedYearIndex, value);
                    PopulatePayslipMonths();
                }
            }
        }

        /// <summary>
        /// Set true only when the loaded payslip data has no years, so the view can show an
        /// empty-state message in place of the list.
        /// </summary>
        public bool MessageVisibility
        {
            get { return _messageVisibility; }
            set
            {
                SetProperty(ref _messageVisibility, value);
            }
        }

        /// <summary>
        /// Set true once payslip years exist; this stays true even on a non-zero status where
        /// PayslipYears is left as it was.
        /// </summary>
        public bool ListVisibility
        {
            get { return _listVisibility; }
            set
            {
                SetProperty(ref _listVisibility, value);
            }
        }

        DelegateCommand<PayslipMonthEntity> _navigateToDetail;
        /// <summary>
        /// Created on first access and then cached, so bindings always get the same command
        /// instance.
        /// </summary>
        public DelegateCommand<PayslipMonthEntity> NavigateToDetail =>
            _navigateToDetail ?? (_navigateToDetail = new DelegateCommand<PayslipMonthEntity>(ExecuteNavigateToDetail));

        /// <summary>
        /// Fetches the file for the tapped month and has the manager check it. When the check
        /// passes, the app opens PdfPage with the month and the identity values. Otherwise the
        /// result's message and status code choose which alert to show.
        /// </summary>
        async void ExecuteNavigateToDetail(PayslipMonthEntity detail)
        {
            try
            {
                string message;

                message = MessageHelperService.GetMessage("MESSAGE_INFO_001");

                IsBusy = true;

                // The file ID is turned into a string and passed with the stored user name; the
                // returned value goes straight into the check call below.
                var payslipFile = _payslipManager.GetPayslipFile(detail.PayslipFileId.ToString(), userNameLocal, false);

                var payslipViewModel = await _payslipManager.CheckPayslipContractAsync(payslipFile);

                // Only an explicit true opens the PDF page; false sends the flow into the error
                // branches.
                if (payslipViewModel.payslipCheck == true)
                {
                    var NavigationParams = new NavigationParameters
                    {
                        { "PayslipDetail", detail },
                        { "TemplateTitle", TemplateTitle },
                        { "SeafarerID", UserID },
                        { "DisplayedName", DisplayName },
                        { "UserName", userNameLocal },
                        { "ProfilePicture", ProfileImage },
                        { "DisplayID", DisplayID },
                        { "CountryCode", CountryCode },
                        { "FirstName", FirstName },
                        { "LastName", LastName },
                        { "PageNavigation", Page }
                    };

                    await NavigationService.NavigateAsync("PdfPage", NavigationParams);
                }
                else
                {
                    // The "InternalServerError" message is checked first, so it takes priority
                    // over status codes 100 and 401.
                    if (payslipViewModel.Message == "InternalServerError")
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(detail.DisplayVesselName, "No Document Available.", "Ok");
                    }
                    else if (payslipViewModel.StatusCode == 100)
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), message);
                        // Goes back without parameters, unlike ExecuteBackCommand, which sends the
                        // identity values along.
                        await NavigationService.GoBackAsync();
                    }
                    else if (payslipViewModel.StatusCode == 401)
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), message);
                        await ExecuteLogOut();
                        SetNotAuthorized();
                    }
                    else
                    {
                        // Any other failed check shows the same "No Document Available." alert
                        // with the vessel name as the title; IsBusy is cleared by the finally
                        // block.
                        await PageDialogService.DisplayAlertAsync(detail.DisplayVesselName, "No Document Available.", "Ok");
                    }
                }

                // Clears the selected month after each path that completes, whether or not the PDF
                // page opened.
                PayslipMonth = null;
                message = null;
            }
            finally
            {
                IsBusy = false;
            }
        }

        DelegateCommand _backCommand;
        public DelegateCommand BackCommand =>
            _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));

        /// <summary>
        /// Sends the identity values back with the navigation so the previous page can restore
        /// them. OnNavigatingTo also calls this without awaiting it, because the method is async
        /// void.
        /// </summary>
        async void ExecuteBackCommand()
        {
            var NavigationParams = new NavigationParameters
            {
                { "FirstName", FirstName },
                { "LastName", LastName },
                { "SeafarerID", UserID },
                { "UserName", userNameLocal },
                { "DisplayedName", DisplayName },
                { "DisplayID", DisplayID },
                { "CountryCode", CountryCode },
                { "ProfilePicture", ProfileImage },
                { "PageNavigation", Page }
            };

            await NavigationService.GoBackAsync(NavigationParams);
        }

        DelegateCommand _navigateToSendCreateMessageCommand;
        public DelegateCommand NavigateToSendCreateMessageCommand =>
            _navigateToSendCreateMessageCommand ?? (_navigateToSendCreateMessageCommand = new DelegateCommand(async () => await ExecuteNavigateToSendCreateMessageCommand()));


        /// <summary>
        /// Builds a payroll feedback conversation addressed to the users returned for
        /// "FeedbackPayroll" and opens AddConversation with them. If the device is offline or the
        /// user lookup fails, an alert is shown instead.
        /// </summary>
        private async Task ExecuteNavigateToSendCreateMessageCommand()
        {
            string message;

            this.IsBusy = true;

            message = MessageHelperService.GetMessage("MESSAGE_INFO_001");

            MessageHelperService.GetMessage("MESSAGE_INFO_002");

            // Offline devices skip the lookup and get error 010.
            if (_networkConnectivity.CheckConnection())
            {
                // Only status 0 leads to AddConversation; status 100 shows error 011, and any
                // other code shows error 010, the same alert as when offline.
                var feedbackUsersViewModel = await _feedbackManager.GetFeedbackUsers("FeedbackPayroll");

                if (feedbackUsersViewModel.StatusCode == 0)
                {
                    ConversationTypeModel conversationTypeModel = new ConversationTypeModel()
                    {
                        MessageType = "Feedback",
                        Subject = "Payroll-related Inquiry",
                        MessageBody = string.Empty,
                        Page = "AddConversation"
                    };

                    // Each feedback user becomes a recipient that carries only first name, last
                    // name and user ID.
                    foreach (FeedbackUserEntity feedbackUserEntity in feedbackUsersViewModel.Users)
                    {
                        conversationTypeModel.SelectedRecipients.Add(new UserEntity
                        {
                            FirstName = feedbackUserEntity.FirstName,
                            LastName = feedbackUserEntity.LastName,
                            UserId = feedbackUserEntity.UserId
                        });
                    }

                    // The recipient list is passed as the same list object held by the model,
                    // together with the fixed subject and the identity values.
                    NavigationParameters navigationParameters = new NavigationParameters()
                    {
                        { "MessageType", conversationTypeModel.MessageType },
                        { "SelectedRecipients", conversationTypeModel.SelectedRecipients },
                        { "Subject", conversationTypeModel.Subject },
                        { "MessageBody", conversationTypeModel.MessageBody },
                        { "SeafarerID", UserID },
                        { "UserName", userNameLocal },
                        { "DisplayedName", DisplayName },
                        { "FirstName", FirstName },
                        { "LastName", LastName },
                        { "ProfilePicture", ProfileImage },
                        { "CountryCode", CountryCode },
                        { "DisplayID", DisplayID },
                        { "PageNavigation", Page }
                    };

                    await NavigationService.NavigateAsync("AddConversation", navigationParameters);
                }
                else if (feedbackUsersViewModel.StatusCode == 100)
                {
                    this.IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), message);
                }
                else
                {
                    this.IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), message);
                }
            }
            else
            {
                this.IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), message);
            }

            // Clears the busy indicator after every branch, including after navigation to
            // AddConversation has been awaited.
            this.IsBusy = false;
        }

        /// <summary>
        /// Only defers to the base class; leaving the page keeps the loaded payslip state.
        /// </summary>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        /// <summary>
        /// Only defers to the base class; all loading work happens in OnNavigatingTo.
        /// </summary>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }
        #pragma warning restore CS8618
    }
}
