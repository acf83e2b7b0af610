/*
 * Loads a user's tax reports when the page is first opened and shows either the report list or an
 * empty-state message. It also lets the user open a report as a PDF or start a payroll feedback
 * conversation. Identity values such as UserID, Username, DisplayName, ProfileImage and DisplayID
 * arrive as navigation parameters in OnNavigatingTo, and most outbound navigations, including
 * going back, pass them on. After each manager call, the network check and the returned StatusCode
 * decide whether to navigate, show an alert, go back, or log out. IsBusy is raised around each
 * async operation and cleared in every branch or in a finally block.
 */
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities;
using MelviRix.Entities.TaxReport;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Feedback;
using MelviRix.Managers.Notification;
using MelviRix.Managers.TaxReport;
using MelviRix.Models;
using MelviRix.PushNotification.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System.Collections.Generic;
using System.Threading.Tasks;
using MelviRix.Managers.Conversation;
using MelviRix.Entities.User;
using Microsoft.AppCenter.Analytics;

namespace MelviRix.ViewModels
{
    /// <summary>
    /// View model for the tax report page; dialogs, navigation, messages and logout come from
    /// BaseViewModel.
    /// </summary>
    public class TaxReportViewModel:BaseViewModel
    {
        /// <summary>
        /// Supplies both the report list and the PDF availability check.
        /// </summary>
        private ITaxReportManager _taxReportManager;
        private INetworkConnectivity _networkConnectivity;
        /// <summary>
        /// Starts as an empty string, so FirstName is never null before a FirstName parameter
        /// arrives.
        /// </summary>
        private string _firstName = string.Empty;
        private IFeedbackManager _feedbackManager;

        #region -- Public properties --
        private string _DisplayID;
        public string DisplayID
        {
            get { return _DisplayID; }
            set { SetProperty(ref _DisplayID, value); }
        }
        /// <summary>
        /// Raw result from GetTaxReportList, including its StatusCode; the list shown on screen is
        /// the separate TaxReportList copy.
        /// </summary>
        private TaxReportEntity _taxReport;
        public TaxReportEntity TaxReport
        {
            get { return _taxReport; }
            set { SetProperty(ref _taxReport, value); }
        }

        /// <summary>
        /// Rebuilt from TaxReport.TaxReportList in OnNavigatingTo, holding only TaxReportId, Title
        /// and Year for each report.
        /// </summary>
        private List<TaxEntity> _taxReportList;
        public List<TaxEntity> TaxReportList
        {
            get { return _taxReportList; }
            set { SetProperty(ref _taxReportList, value); }
        }

        /// <summary>
        /// Set back to null at the end of ExecuteNavigateToPDF.
        /// </summary>
        public string _selectedTaxReport;
        public string SelectedTaxReport
        {
            get { return _selectedTaxReport; }
            set { SetProperty(ref _selectedTaxReport, value); }
        }
        /// <summary>
        /// True only when connected, the status is neither Error nor SessionExpired, and the
        /// returned list is null or empty.
        /// </summary>
        public bool _messageVisibility;
        public bool MessageVisibility
        {
            get { return _messageVisibility; }
            set { SetProperty(ref _messageVisibility, value); }
        }

        /// <summary>
        /// Set to true once TaxReportList has been filled.
        /// </summary>
        public bool _tPListVisibility;
        public bool TPListVisibility
        {
            get { return _tPListVisibility; }
            set { SetProperty(ref _tPListVisibility, value); }
        }

        public string _username;
        public string Username
        {
            get { return _username; }
            set { SetProperty(ref _username, value); }
        }
        private string _displayName;
        public string DisplayName
        {
            get { return _displayName; }
            set { SetProperty(ref _displayName, value); }
        }
        private string _userNameLocal;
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
        private string _lastName;
        public string LastName
        {
            get { return _lastName; }
            set { SetProperty(ref _lastName, value); }
        }
        private string _countryCode;
        public string CountryCode
        {
            get { return _countryCode; }
            set { SetProperty(ref _countryCode, value); }
        }
        private string _userID;
        public string UserID
        {
            get { return _userID; }
            set { SetProperty(ref _userID, value); }
        }
        private string _profileImage;
        public string ProfileImage
        {
            get { return _profileImage; }
            set { SetProperty(ref _profileImage, value); }
        }
        public string _bookletURL;
        public string BookletURL
        {
            get { return _bookletURL; }
            set { SetProperty(ref _bookletURL, value); }
        }
        public string FileIcon { get { return "\uF1DF"; } }

        /// <summary>
        /// Forwarded to PdfPage as its TemplateTitle parameter.
        /// </summary>
        public string _templateTitle = "Tax Report";
        public string TemplateTitle
        {
            get { return _templateTitle; }
            set { SetProperty(ref _templateTitle, value); }
        }

        public string TemplateBackButton { get { return "\uF111"; } }
        private DelegateCommand _backCommand;
        public DelegateCommand BackCommand =>
            _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));

        /// <summary>
        /// Returns to the previous page with the identity values as navigation parameters. Because
        /// it is async void, callers such as ExecuteNavigateToPDF and OnNavigatingTo cannot await
        /// it and carry on while the back navigation runs.
        /// </summary>
        async void ExecuteBackCommand()
        {
            var parameter = new NavigationParameters();
            parameter.Add("UserName", Username);
            parameter.Add("SeafarerID", UserID);
            parameter.Add("DisplayedName", DisplayName);
            parameter.Add("ProfilePicture", ProfileImage);
            parameter.Add("DisplayID", DisplayID);
            await NavigationService.GoBackAsync(parameter);
        }

        private DelegateCommand _navigateToSendCreateMessageCommand;
        /// <summary>
        /// The async lambda wraps the Task-returning method so the parameterless DelegateCommand
        /// can invoke it.
        /// </summary>
        public DelegateCommand NavigateToSendCreateMessageCommand => _navigateToSendCreateMessageCommand ?? (_navigateToSendCreateMessageCommand = new DelegateCommand(async () => { await ExecuteNavigateToSendCreateMessageCommand(); return; }));

        /// <summary>
        /// Offline, shows MESSAGE_ERROR_010. Online, it fetches the "FeedbackPayroll" recipients
        /// and, on Success, opens AddConversation prefilled as a payroll feedback message. Error
        /// shows MESSAGE_ERROR_011, and any other status shows MESSAGE_ERROR_010.
        /// </summary>
        async Task ExecuteNavigateToSendCreateMessageCommand()
        {
            IsBusy = true;
            string ConnectCommandStatus = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            string ConnectionParameters = MessageHelperService.GetMessage("MESSAGE_INFO_002");
            if (_networkConnectivity.CheckConnection())
            {
                FeedbackUsersEntity resultConx = await _feedbackManager.GetFeedbackUsers("FeedbackPayroll");
                if (resultConx.StatusCode == StatusCode.Success)
                {
                    ConversationTypeModel conversationTypeModel = new ConversationTypeModel();
                    conversationTypeModel.MessageType = "Feedback";
                    conversationTypeModel.Subject = "Payroll-related Inquiry";
                    conversationTypeModel.MessageBody = "";
                    conversationTypeModel.Page = "AddConversation";

                    // Copies only FirstName, LastName and UserId of each returned user; an empty
                    // Users list navigates with no recipients.
                    foreach (var item in resultConx.Users)
                    {
                        conversationTypeModel.SelectedRecipients.Add(new UserEntity() { FirstName = item.FirstName, LastName = item.LastName,UserId=item.UserId });
                    }

                    // The conversation fields travel as separate parameters, not as the model
                    // itself, together with the same identity values the other navigations pass.
                    var parameter = new NavigationParameters();
                    parameter.Add("MessageType", conversationTypeModel.MessageType);
                    parameter.Add("SelectedRecipients", conversationTypeModel.SelectedRecipients);
                    parameter.Add("Subject", conversationTypeModel.Subject);
                    parameter.Add("MessageBody", conversationTypeModel.MessageBody);
                    parameter.Add("SeafarerID", UserID);
                    // This page passes Username here, as in the other navigations.
                    parameter.Add("UserName", Username);
                    parameter.Add("DisplayedName", DisplayName);
                    parameter.Add("FirstName", FirstName);
                    parameter.Add("LastName", LastName);
                    parameter.Add("ProfilePicture", ProfileImage);
                    parameter.Add("CountryCode", CountryCode);
                    parameter.Add("DisplayID", DisplayID);
                    await NavigationService.NavigateAsync("AddConversation", parameter);


                }
                else if (resultConx.StatusCode == StatusCode.Error)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), ConnectCommandStatus);
                }
                else
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), ConnectCommandStatus);
                }
            }
            else
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), ConnectCommandStatus);

            }
            // Also clears IsBusy after a successful navigation, which sets no busy flag itself.
            IsBusy = false;

        }


        private DelegateCommand<TaxEntity> _navigateToSSPPDF;

        public DelegateCommand<TaxEntity> NavigateToSSPPDF =>
            _navigateToSSPPDF ?? (_navigateToSSPPDF = new DelegateCommand<TaxEntity>(ExecuteNavigateToPDF));
        /// <summary>
        /// Checks that the report's PDF is available before opening PdfPage. The checks run in
        /// order: available, then Message "InternalServerError", then StatusCode Error, then
        /// SessionExpired, then a generic "No Document Available." alert.
        /// </summary>
        public async void ExecuteNavigateToPDF(TaxEntity obj)
        {
            try
            {
                string ConnectCommandStatus = MessageHelperService.GetMessage("MESSAGE_INFO_001");
                IsBusy = true;
                // The PDF address from GetTaxReportPDF for this user and report id is passed
                // straight into the availability check.
                var result = await _taxReportManager.CheckTaxReportAvailability(_taxReportManager.GetTaxReportPDF(Username, obj.TaxReportId.ToString(), false));
                if (result.CheckTaxReportAvailability)
                {
                    var parameter = new NavigationParameters();
                    parameter.Add("TaxReportId", obj.TaxReportId.ToString());
                    parameter.Add("SeafarerID", UserID);
                    parameter.Add("DisplayedName", DisplayName);
                    parameter.Add("UserName", Username);
                    parameter.Add("TemplateTitle", TemplateTitle);
                    parameter.Add("ProfilePicture", ProfileImage);
                    parameter.Add("DisplayID", DisplayID);
                    await NavigationService.NavigateAsync("PdfPage", parameter);

                }
                else if(result.Message== "InternalServerError")
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(obj.Title, "No Document Available.", "OK");
                }
                else if (result.StatusCode == StatusCode.Error)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), ConnectCommandStatus);
                    // Leaves the page after the error alert is dismissed.
                    this.ExecuteBackCommand();
                }
                else if(result.StatusCode == StatusCode.SessionExpired)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), ConnectCommandStatus);
                    // Logout is awaited before SetNotAuthorized runs.
                    await ExecuteLogOut();
                    SetNotAuthorized();
                }
                else
                {
                    await PageDialogService.DisplayAlertAsync(obj.Title, "No Document Available.", "OK");
                }
            }
            finally
            {
                // Clears IsBusy on every branch, including when an exception is thrown.
                IsBusy = false;
            }
            // Runs only if nothing was thrown, because it sits after the finally block.
            SelectedTaxReport = null;
        }
        #endregion


        /// <summary>
        /// Adds nothing to the base behaviour.
        /// </summary>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }

        /// <summary>
        /// Reads the passed parameters and, only on a "New" navigation, loads the report list. Back
        /// navigations keep the list already built.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            try
            {
                string ConnectCommandStatus = MessageHelperService.GetMessage("MESSAGE_INFO_001");
                IsBusy = true;
                // Waits 200 ms after IsBusy is set and before any parameter is read.
                await Task.Delay(200);

                #region -- Get Passed Parameters --
                // Each key is optional; a missing key leaves the property unchanged. Each value is
                // cast to string, so a value of another type throws InvalidCastException.
                if (parameters.ContainsKey("SeafarerID")) UserID = (string)parameters["SeafarerID"];
                if (parameters.ContainsKey("DisplayedName")) DisplayName = (string)parameters["DisplayedName"];
                if (parameters.ContainsKey("UserName")) Username = (string)parameters["UserName"];
                if (parameters.ContainsKey("ProfilePicture")) ProfileImage = (string)parameters["ProfilePicture"];
                if (parameters.ContainsKey("DisplayID")) DisplayID = (string)parameters["DisplayID"];
                if (parameters.ContainsKey("FirstName")) FirstName = (string)parameters["FirstName"];
                if (parameters.ContainsKey("LastName")) LastName = (string)parameters["LastName"];
                if (parameters.ContainsKey("CountryCode")) CountryCode = (string)parameters["CountryCode"];
                #endregion


                // Prism stores the navigation kind under "__NavigationMode". Coming back from
                // PdfPage or AddConversation is not "New", so no reload happens.
                if (parameters.ContainsKey("__NavigationMode") && parameters["__NavigationMode"].ToString().Equals("New"))
                {
                    // Fetched before any connectivity check, so the call is made even when
                    // offline.
                    TaxReport = await _taxReportManager.GetTaxReportList(Username);
                    // An empty or null list shows the message only when connected and the status
                    // is neither an error nor an expired session; those are handled below.
                    if (_networkConnectivity.CheckConnection()
                        && TaxReport.StatusCode != StatusCode.Error
                        && TaxReport.StatusCode != StatusCode.SessionExpired
                        && (TaxReport.TaxReportList == null || TaxReport.TaxReportList.Count == 0))
                    {
                        MessageVisibility = true;
                    }
                    else
                    {
                        // Connectivity is checked a second time here; offline ends in the alert
                        // and back navigation below.
                        if (_networkConnectivity.CheckConnection())
                        {
                            // Error shows MESSAGE_ERROR_011 and goes back; SessionExpired logs
                            // out; any other status fills the list.
                            if (TaxReport.StatusCode == StatusCode.Error)
                            {
                                IsBusy = false;
                                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), ConnectCommandStatus);
                                this.ExecuteBackCommand();
                            }
                            else if (TaxReport.StatusCode == StatusCode.SessionExpired)
                            {
                                IsBusy = false;
                                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), ConnectCommandStatus);
                                await ExecuteLogOut();
                                SetNotAuthorized();
                            }
                            else
                            {
                                // A new list is assigned first, then filled item by item. Each
                                // copy is wrapped in try/catch so a failing item is skipped and
                                // the rest are still added.
                                TaxReportList = new List<TaxEntity>();
                                foreach (var item in TaxReport.TaxReportList)
                                {
                                    try
                                    {
                                        TaxReportList.Add(new TaxEntity { TaxReportId = item.TaxReportId, Title = item.Title, Year = item.Year });
                                    }
                                    catch (System.Exception) { }
                                }
                                TPListVisibility = true;
                            }
                        }
                        else
                        {
                            // Offline path: shows MESSAGE_ERROR_010 with a MESSAGE_INFO_001
                            // button, then goes back without passing any parameters.
                            IsBusy = false;
                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), MessageHelperService.GetMessage("MESSAGE_INFO_001"));
                            await NavigationService.GoBackAsync();
                        }
                    }
                }
            }
            finally
            {
                // Clears IsBusy whichever branch ran, including after an exception.
                IsBusy = false;
            }
        }
        /// <summary>
        /// Most services go to BaseViewModel. Only the tax report manager, network connectivity and
        /// feedback manager are kept here.
        /// </summary>
        public TaxReportViewModel(INavigationService navigationService,
            IPageDialogService pageDialogService,
            IMessageHelper messageHelperService,
            INotificationManager notificationManager,
            INetworkConnectivity networkConnectivity,
            ITaxReportManager taxReportManager,
             IPageDialogService dialogService,
             IConversationManager conversationManager,
            IAnnouncementManager announcementManager,
            IPinStorage pinStorage,
            ISettings settings,
            INotificationRegistrationService notificationRegistrationService,
            IPageTimeoutService pageTimeoutService, IFeedbackManager feedbackManager, IPicture picture) : base(navigationService, pageDialogService, messageHelperService, notificationManager,
             conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            _taxReportManager = taxReportManager;
            _networkConnectivity = networkConnectivity;
            _feedbackManager = feedbackManager;
                // Records an App Center analytics event each time this view model is constructed.
                Analytics.TrackEvent("Tax Report Page has been accessed");
        }
    }
}
