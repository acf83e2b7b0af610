/*
 * Prism view model for a page that lists a user's social security payment records and leads from a
 * record to its PDF, or from the page to a preset payroll feedback conversation. OnNavigatingTo
 * copies identity values from the incoming navigation parameters. On a new navigation it then
 * loads the payment list for Username and either fills SSPList or shows the no-record state. Those
 * identity values are shared state: the commands read them and pass them on in their outgoing
 * navigation parameters, so they are only meaningful after OnNavigatingTo has run. Service status
 * 100 shows an alert, and 401 logs the user out; IsBusy frames each asynchronous operation.
 */
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Network;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities;
using MelviRix.Entities.SocialSecurityPayment;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Feedback;
using MelviRix.Managers.Notification;
using MelviRix.Managers.SocialSecurityPayment;
using MelviRix.Models;
using MelviRix.PushNotification.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MelviRix.ViewModels
{
    public partial class SocialSecurityPaymentViewModel : BaseViewModel, INavigationAware, INavigatedAware, INavigatingAware
    {
        /// <summary>
        /// Set once in the constructor; the payment service serves both the list load and the PDF
        /// availability check.
        /// </summary>
        ISocialSecurityPaymentManager _socialSecurityPaymentService;
        INetworkConnectivity _networkConnectivity;
        IFeedbackManager _feedbackManager;

        public SocialSecurityPaymentViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMessageHelper messageHelperService, IFeedbackManager feedbackManager, INetworkConnectivity networkConnectivity, INotificationManager notificationManager, ISocialSecurityPaymentManager socialSecurityPaymentService, IConversationManager conversationManager, IAnnouncementManager announcementManager, IPinStorage pinStorage, ISettings settings, INotificationRegistrationService notificationRegistrationService, IPageTimeoutService pageTimeoutService, IPicture picture)
            : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            _socialSecurityPaymentService = socialSecurityPaymentService;
            _networkConnectivity = networkConnectivity;
            _feedbackManager = feedbackManager;
            // Fires once for each view model instance created, not on each navigation to the page.
            Analytics.TrackEvent("Social Security Payment Page has been accessed", null);
        }

        #region -- Public Properties --

        private string _DisplayID;
        public string DisplayID
        {
            get { return _DisplayID; }
            set { SetProperty(ref _DisplayID, value); }
        }
        /// <summary>
        /// Holds the last response from GetSSPaymentList; its StatusCode picks the branch in
        /// OnNavigatingTo, and its DocCode goes into TemplateTitle.
        /// </summary>
        SocialSecurityPaymentEntity _ssP;
        public SocialSecurityPaymentEntity SSP
        {
            get { return _ssP; }
            set { SetProperty(ref _ssP, value); }
        }
        /// <summary>
        /// Replaced with a new list on each new navigation, copying five fields from each record in
        /// SSP.SSPayments.
        /// </summary>
        List<SSPaymentEntity> _ssPList;
        public List<SSPaymentEntity> SSPList
        {
            get { return _ssPList; }
            set { SetProperty(ref _ssPList, value); }
        }
        /// <summary>
        /// Both visibility flags are set false while loading, and at most one of them is set true
        /// afterwards: the list, or the no-record message.
        /// </summary>
        private bool _lvSocialSecurityIsVisible;
        public bool lvSocialSecurityIsVisible
        {
            get { return _lvSocialSecurityIsVisible; }
            set { SetProperty(ref _lvSocialSecurityIsVisible, value); }
        }
        private bool _NoRecordIsVisible;
        public bool NoRecordIsVisible
        {
            get { return _NoRecordIsVisible; }
            set { SetProperty(ref _NoRecordIsVisible, value); }
        }

        /// <summary>
        /// Cleared after a PDF command finishes, except on the 401 path, which returns early.
        /// </summary>
        public string _selectedSSP;
        public string SelectedSSP
        {
            get { return _selectedSSP; }
            set { SetProperty(ref _selectedSSP, value); }
        }

        /// <summary>
        /// Key for both service calls: the payment list fetch and the PDF lookup.
        /// </summary>
        public string _username;
        public string Username
        {
            get { return _username; }
            set { SetProperty(ref _username, value); }
        }

        private string _userNameLocal;
        public string UserNameLocal
        {
            get { return _userNameLocal; }
            set { SetProperty(ref _userNameLocal, value); }
        }
        /// <summary>
        /// Starts as an empty string, unlike the other identity fields, which stay null until a
        /// parameter sets them.
        /// </summary>
        string _firstName = string.Empty;
        public string FirstName
        {
            get { return _firstName; }
            set
            {
                SetProperty(ref _firstName, value);
            }
        }

        private string _lastName;
        public string LastName
        {
            get { return _lastName; }
            set { SetProperty(ref _lastName, value); }
        }
        private string _displayName;
        public string DisplayName
        {
            get { return _displayName; }
            set { SetProperty(ref _displayName, value); }
        }
        private string _userID;
        public string UserID
        {
            get { return _userID; }
            set { SetProperty(ref _userID, value); }
        }
        private string _countryCode;
        public string CountryCode
        {
            get { return _countryCode; }
            set { SetProperty(ref _countryCode, value); }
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

        public string FileIcon
        {
            get
            {
                return "\uF1DF";
            }
        }

        /// <summary>
        /// Built in OnNavigatingTo from the response's DocCode and forwarded to PdfPage.
        /// </summary>
        public string _templateTitle;
        public string TemplateTitle
        {
            get { return _templateTitle; }
            set { SetProperty(ref _templateTitle, value); }
        }

        public string TemplateBackButton
        {
            get
            {
                return "\uF111";
            }
        }
        #endregion

        private DelegateCommand _backCommand;
        /// <summary>
        /// Created lazily on first access and reused afterwards, so the binding always gets the
        /// same command instance.
        /// </summary>
        public DelegateCommand BackCommand => _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));

        /// <summary>
        /// Sends the identity values back under the same keys OnNavigatingTo reads, so a page with
        /// matching key handling can restore them.
        /// </summary>
        async void ExecuteBackCommand()
        {
            NavigationParameters goBack = new NavigationParameters
            {
            { "UserName", Username },
            { "SeafarerID", UserID },
            { "DisplayedName", DisplayName },
            { "ProfilePicture", ProfileImage },
            { "DisplayID", DisplayID }
            };
            await NavigationService.GoBackAsync(goBack);
        }

        private DelegateCommand _navigateToSendCreateMessageCommand;
        public DelegateCommand NavigateToSendCreateMessageCommand =>
            _navigateToSendCreateMessageCommand ?? (_navigateToSendCreateMessageCommand = new DelegateCommand(async () =>
            await ExecuteNavigateToSendCreateMessageCommand()));

        /// <summary>
        /// Stays busy through the feedback user lookup and the navigation. Each failure branch
        /// clears IsBusy before its alert, and the final assignment clears it on the success path
        /// too.
        /// </summary>
        async Task ExecuteNavigateToSendCreateMessageCommand()
        {
            {
                IsBusy = true;

                string PopUp = MessageHelperService.GetMessage("MESSAGE_INFO_001");
                string InternetMessage = MessageHelperService.GetMessage("MESSAGE_INFO_002");

                // When offline, no request is made and the same error 010 alert is shown as for an
                // unrecognised status.
                if (_networkConnectivity.CheckConnection())
                {
                    // Status 0 opens the conversation, 100 shows error 011, and any other code
                    // shows error 010.
                    var result = await _feedbackManager.GetFeedbackUsers("FeedbackPayroll");

                    if (result.StatusCode == 0)
                    {
                        ConversationTypeModel convo = new ConversationTypeModel();
                        convo.MessageType = "Feedback";
                        convo.Subject = "Payroll-related Inquiry";
                        convo.MessageBody = "";
                        convo.Page = "AddConversation";

                        // Each returned feedback user becomes a preset recipient that carries only
                        // name and id; an empty Users collection gives a conversation with no
                        // recipients.
                        foreach (var feedbackUser in result.Users)
                        {
                            convo.SelectedRecipients.Add(new Entities.User.UserEntity()
                            {
                                FirstName = feedbackUser.FirstName,
                                LastName = feedbackUser.LastName,
                                UserId = feedbackUser.UserId
                            }
                            );
                        }

                        // Combines the preset conversation fields with the identity values,
                        // including FirstName, LastName and CountryCode, which only this
                        // navigation forwards.
                        NavigationParameters messageparams = new NavigationParameters
                            {
                            { "MessageType", convo.MessageType },
                            { "SelectedRecipients", convo.SelectedRecipients },
                            { "Subject", convo.Subject },
                            { "MessageBody", convo.MessageBody },
                            { "SeafarerID", UserID },
                            { "UserName", Username},
                            { "DisplayedName", DisplayName},
                            { "FirstName", FirstName},
                            { "LastName", LastName},
                            { "ProfilePicture", ProfileImage},
                            { "CountryCode", CountryCode},
                            { "DisplayID", DisplayID }
                            };

                        await NavigationService.NavigateAsync("AddConversation", messageparams);

                    }
                    else if (result.StatusCode == 100)
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), PopUp);
                    }
                    else
                    {
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), PopUp);
                    }
                }
                else
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), PopUp);
                }

                IsBusy = false;
            }
        }

        private DelegateCommand<SSPaymentEntity> _navigateToSSPPDF;
        public DelegateCommand<SSPaymentEntity> NavigateToSSPPDF => _navigateToSSPPDF ?? (_navigateToSSPPDF = new DelegateCommand<SSPaymentEntity>(ExecuteNavigateToPDF));

        /// <summary>
        /// The request built by GetSSPPDF from Username, the record's document id and false is
        /// first checked with CheckSSPAvailability. Only an available document navigates to
        /// PdfPage. The checks run in order, and the message text is tested before the status
        /// codes, so a response with message "InternalServerError" shows "No Document Available."
        /// whatever its status code. There is no catch, so the finally only clears IsBusy.
        /// </summary>
        async public void ExecuteNavigateToPDF(SSPaymentEntity obj)
        {
            try
            {
                IsBusy = true;

                var result = await _socialSecurityPaymentService.CheckSSPAvailability(_socialSecurityPaymentService.GetSSPPDF(Username, obj.SeafarerDocumentId.ToString(), false));

                if (result.CheckSSPAvailability)
                {
                    // PdfPage gets the document id as a string, together with the title and
                    // identity values needed to display and return.
                    NavigationParameters SSPPdf = new NavigationParameters
                    {
                        {"SSPSeafarerDocumentId",  obj.SeafarerDocumentId.ToString()},
                        {"SeafarerID",  UserID},
                        {"DisplayedName", DisplayName },
                        {"UserName", Username},
                        {"TemplateTitle",TemplateTitle },
                        {"ProfilePicture", ProfileImage },
                        {"DisplayID", DisplayID }
                    };
                    await NavigationService.NavigateAsync("PdfPage", SSPPdf);
                }
                else if(result.Message == "InternalServerError")
                {
                    // The record's vessel name is the alert title, which tells the user which
                    // record had no document.
                    await PageDialogService.DisplayAlertAsync(obj.VesselName, "No Document Available.", "Ok");
                    IsBusy = false;
                }
                else if (result.StatusCode == 100)
                {
                    // Status 100 alerts and then leaves this page entirely, passing identity
                    // values back.
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), MessageHelperService.GetMessage("MESSAGE_INFO_001"));

                    NavigationParameters Comingsoon = new NavigationParameters
                    {
                        { "UserName", Username },
                        { "SeafarerID", UserID },
                        { "DisplayedName", DisplayName },
                        { "ProfilePicture", ProfileImage },
                        { "DisplayID", DisplayID }
                    };
                    await NavigationService.GoBackAsync(Comingsoon);
                    IsBusy = false;
                }
                else if (result.StatusCode == 401)
                {
                    // On 401 the user is logged out and marked unauthorised; the return skips
                    // clearing SelectedSSP, while the finally still clears IsBusy.
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), MessageHelperService.GetMessage("MESSAGE_INFO_001"));
                    await ExecuteLogOut();
                    SetNotAuthorized();
                    return;
                }
                else
                {
                    // Any other unavailable result gets the same vessel-titled alert as the server
                    // error case.
                    await PageDialogService.DisplayAlertAsync(obj.VesselName, "No Document Available.", "Ok");
                }
            }
            finally
            {
                IsBusy = false;
            }
            // Reached on every path except 401, so the selection is reset after both the
            // navigation and the alerts.
            SelectedSSP = null;
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }

        /// <summary>
        /// Async void override. Prism's call returns at the first await, so the list load completes
        /// after navigation has proceeded.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);


            try
            {
                // Each value is copied only when its key is present, so a missing key leaves the
                // earlier value in place. The cast throws if a value is not a string, and the
                // catch below shows an error.
                if (parameters.ContainsKey("SeafarerID"))
                {
                    // A non-null value that is not a string makes this cast throw; the outer catch
                    // then shows error 010 and skips loading.
                    UserID = (string)parameters["SeafarerID"];
                }
                if (parameters.ContainsKey("DisplayedName"))
                {
                    DisplayName = (string)parameters["DisplayedName"];
                }
                if (parameters.ContainsKey("UserName"))
                {
                    Username = (string)parameters["UserName"];
                }
                if (parameters.ContainsKey("ProfilePicture"))
                {
                    ProfileImage = (string)parameters["ProfilePicture"];
                }
                if (parameters.ContainsKey("DisplayID"))
                {
                    DisplayID = (string)parameters["DisplayID"];
                }
                if (parameters.ContainsKey("FirstName"))
                {
                    FirstName = (string)parameters["FirstName"];
                }
                if (parameters.ContainsKey("LastName"))
                {
                    LastName = (string)parameters["LastName"];
                }
                if (parameters.ContainsKey("CountryCode"))
                {
                    CountryCode = (string)parameters["CountryCode"];
                }

                // Only a "New" navigation loads data. Returning to this page, for example back
                // from PdfPage, keeps the list already shown. The key is read with ToString, so a
                // missing value throws and is caught below.
                if (parameters.ContainsKey("__NavigationMode") && parameters["__NavigationMode"].ToString().Equals("New"))
                {
                    IsBusy = true;
                    NoRecordIsVisible = false;
                    lvSocialSecurityIsVisible = false;
                      
                    // Username must already have been set above; the list fetch depends on it.
                    SSP = await _socialSecurityPaymentService.GetSSPaymentList(Username);

                    // Status 100 alerts and navigates back; the back parameters carry UserName,
                    // SeafarerID, DisplayedName and ProfilePicture.
                    if (SSP.StatusCode == 100)
                    {
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"),MessageHelperService.GetMessage("MESSAGE_INFO_001"));

                        NavigationParameters ComingSSP = new NavigationParameters
                        {
                        { "UserName", Username },
                        { "SeafarerID", UserID },
                        { "DisplayedName", DisplayName },
                        { "ProfilePicture", ProfileImage }
                        };
                        await NavigationService.GoBackAsync(ComingSSP);
                        IsBusy = false;
                    }
                    else if (SSP.StatusCode == 401)
                    {
                        // Same 401 handling as the PDF command: alert, log out, then mark the
                        // session not authorised.
                        IsBusy = false;
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_014"), MessageHelperService.GetMessage("MESSAGE_INFO_001"));
                        await ExecuteLogOut();
                        SetNotAuthorized();
                    }
                    else
                    {
                        // Reached for any status other than 100 and 401. For example, DocCode
                        // "ABC" gives "SOCIAL SECURITY PAYMENTS (ABC)".
                        TemplateTitle = "SOCIAL SECURITY PAYMENTS (" + SSP.DocCode + ")";

                        // Status 4 shows the no-record message and leaves the list hidden and
                        // SSPList unchanged.
                        if (SSP.StatusCode == 4)
                        {
                            NoRecordIsVisible = true;
                        }
                        else
                        {
                            SSPList = new List<SSPaymentEntity>();
                            var data = SSP.SSPayments;
                            // A null SSPayments makes this loop throw, which reaches the outer
                            // catch and its error 010 alert.
                            foreach (var sspdata in data)
                            {
                                // A failure while copying one record is swallowed, so that record
                                // is skipped and the rest are still added.
                                try
                                {
                                        SSPList.Add(new SSPaymentEntity()
                                        {
                                            SeafarerDocumentId = sspdata.SeafarerDocumentId,
                                            VesselName = sspdata.VesselName,
                                            RankName = sspdata.RankName,
                                            PaymentPeriodFrom = sspdata.PaymentPeriodFrom,
                                            PaymentPeriodTo = sspdata.PaymentPeriodTo
                                        });
                                    }
                                   
                                catch(Exception e)
                                {

                                }
                            }
                            // The list is shown even when no record was copied.
                            lvSocialSecurityIsVisible = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception from copying parameters or loading data ends here with the generic
                // error 010 alert.
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), MessageHelperService.GetMessage("MESSAGE_INFO_001"));
                
            }
            finally
            {
                // Clears IsBusy on every path, including after the caught error and the
                // navigation-back branches.
                IsBusy = false;
            }

        }
    }
}
