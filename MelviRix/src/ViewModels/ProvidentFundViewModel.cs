/*
 * Backs the provident fund screen. On first arrival it reads identity values from the navigation
 * parameters, then loads a pension fund summary and a statement of account through the provident
 * fund manager. It turns the statement's entries into year items, along with flags that choose
 * between showing that list and showing a message. Commands check whether a document is available
 * before opening the PDF page for the membership booklet or for one year's statement, show alert
 * text for two info items, or go back carrying the same identity values. IsBusy is raised while
 * async work runs and is reset in finally blocks.
 */
using System;
using System.Collections.Generic;
using Plugin.Multilingual;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using MelviRix.Common;
using MelviRix.Entities;
using MelviRix.Helpers;
using MelviRix.Models.ProvidentFund;
using MelviRix.Managers.ProvidentFund;
using MelviRix.Managers.Notification;
using Microsoft.AppCenter.Analytics;
using MelviRix.Entities.ProvidentFund;

namespace MelviRix.ViewModels
{
    public class ProvidentFundViewModel : BaseViewModel, INavigationAware
    {
        /// <summary>
        /// Source of the summary, the statement of account, the per-year statement location and the
        /// document availability checks used below.
        /// </summary>
        IProvidentFundManager _providentFundManager;
        /// <summary>
        /// A second dialog service, injected apart from the one handed to the base class; the
        /// not-available and info alerts use this one, while contact failures go through the base's
        /// PageDialogService.
        /// </summary>
        IPageDialogService _dialogService;

        public ProvidentFundViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMessageHelper messageHelperService, INotificationManager notificationManager, IProvidentFundManager providentFundManager, IPageDialogService dialogService)
            : base(navigationService, pageDialogService, messageHelperService, notificationManager)
        {
            _providentFundManager = providentFundManager;
            _dialogService = dialogService;

            // Starts with a single fixed entry; nothing in this class adds to or replaces the list
            // afterwards.
            SummaryList = new List<SummaryItems>
            {
                new SummaryItems {
                    Title="MEMBERSHIP BOOKLET",
                },
            };

            // Logged in the constructor, so one event is sent each time this view model is
            // created.
            Analytics.TrackEvent("Provident Fund Page has been accessed");
        }

        #region -- Public properties --

        private string _DisplayID;
        public string DisplayID { get => _DisplayID; set => SetProperty(ref _DisplayID, value); }

        /// <summary>
        /// Returns a fixed one-character string with no lookup, unlike the label properties that
        /// follow.
        /// </summary>
        public string Information { get => "\uF24B"; }

        /// <summary>
        /// Each label is fetched from MessageHelperService on every read rather than cached, so it
        /// reflects whatever text the helper returns at that moment.
        /// </summary>
        public string Contribution { get => (MessageHelperService.GetMessage("PROVIDENT_FUND_LABEL_004")); }

        public string ContributionsInfo { get => (MessageHelperService.GetMessage("PROVIDENT_FUND_LABEL_010")); }

        public string ReimbursedInfo { get => (MessageHelperService.GetMessage("PROVIDENT_FUND_LABEL_011")); }

        public string MembershipBooklet { get => (MessageHelperService.GetMessage("PROVIDENT_FUND_LABEL_009")); }

        public string FileIcon { get => "\uF1DF"; }

        public string _username;
        public string Username { get => _username; set => SetProperty(ref _username, value); }

        private string _displayName;
        public string DisplayName { get => _displayName; set => SetProperty(ref _displayName, value); }

        private string _userID;
        public string UserID { get => _userID; set => SetProperty(ref _userID, value); }

        private string _profileImage;
        public string ProfileImage { get => _profileImage; set => SetProperty(ref _profileImage, value); }

        /// <summary>
        /// Empty until OnNavigatingTo copies it from the loaded summary; the booklet command checks
        /// and forwards this value as is.
        /// </summary>
        public string _bookletURL;
        public string BookletURL { get => _bookletURL; set => SetProperty(ref _bookletURL, value); }

        private bool _isBusy;
        public bool IsBusy { get { return _isBusy; } set { SetProperty(ref _isBusy, value); } }

        private List<SummaryItems> _summaryList;
        public List<SummaryItems> SummaryList { get => _summaryList; set => SetProperty(ref _summaryList, value); }

        /// <summary>
        /// Raw statement result; its SOAList collection is the source from which SOAYearList is
        /// rebuilt.
        /// </summary>
        private SOAEntity _sOAList;
        public SOAEntity SOAList { get => _sOAList; set => SetProperty(ref _sOAList, value); }

        private List<SOAYearEntity> _sOAYearList;
        public List<SOAYearEntity> SOAYearList { get => _sOAYearList; set => SetProperty(ref _sOAYearList, value); }

        private PensionFundEntity _pensionFund;

        public PensionFundEntity PensionFund { get => _pensionFund; set => SetProperty(ref _pensionFund, value); }

        /// <summary>
        /// SOAVisible and ShowMessage are always assigned together as opposites.
        /// </summary>
        private bool _sOAVisible;
        public bool SOAVisible { get => _sOAVisible; set => SetProperty(ref _sOAVisible, value); }

        private bool _showMessage;
        public bool ShowMessage { get => _showMessage; set => SetProperty(ref _showMessage, value); }

        /// <summary>
        /// Holds the text YES or NO derived from PensionFund.IsPaid, not a boolean.
        /// </summary>
        public string _isPaid;
        public string IsPaid { get => _isPaid; set => SetProperty(ref _isPaid, value); }

        /// <summary>
        /// Created on first read and cached, so every binding shares one command instance.
        /// </summary>
        private DelegateCommand _navigateToPDF;
        public DelegateCommand NavigateToPDF =>
                   _navigateToPDF ?? (_navigateToPDF = new DelegateCommand(ExecuteNavigateToPDF));

        /// <summary>
        /// Booklet flow: check that BookletURL is available, then open PdfPage with it; on contact
        /// failure show the error alert, and in any other case show a not-available alert.
        /// </summary>
        async public void ExecuteNavigateToPDF()
        {
            try
            {
                // Read up front because it becomes the button text of the contact-failure alert.
                var message = MessageHelperService.GetMessage("MESSAGE_INFO_001");
                IsBusy = true;

                var checkDocumentAvailability = await _providentFundManager.CheckDocumentAvailability(BookletURL);

                if (checkDocumentAvailability.CheckDocumentAvailability == true)
                {
                    NavigationParameters param = new NavigationParameters();
                    // This parameter set carries MembershipBookletURL, while the statement
                    // overload sends SOAYear instead; the identity keys match those that
                    // OnNavigatingTo reads.
                    param.Add("MembershipBookletURL", BookletURL);
                    param.Add("SeafarerID", UserID);
                    param.Add("DisplayedName", DisplayName);
                    param.Add("UserName", Username);
                    param.Add("TemplateTitle", "MEMBERSHIP BOOKLET");
                    param.Add("ProfilePicture", ProfileImage);
                    param.Add("DisplayID", DisplayID);

                    await NavigationService.NavigateAsync("PdfPage", param);
                }
                else if (checkDocumentAvailability.StatusCode == StatusCodeEnums.ContactUnsuccessful)
                {
                    // Cleared before the dialog so the busy state does not stay on while the alert
                    // is open; the finally block clears it again.
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), message);
                }
                else
                {
                    await _dialogService.DisplayAlertAsync(string.Empty, "No Document Available.", "OK");
                }
            }
            finally
            {
                IsBusy = false;
            }
        }
        private DelegateCommand<SOAYearEntity> _navigateToSOAPDF;

        /// <summary>
        /// The generic command takes the ExecuteNavigateToPDF overload that accepts a
        /// SOAYearEntity, chosen by the delegate's parameter type.
        /// </summary>
        public DelegateCommand<SOAYearEntity> NavigateToSOAPDF =>
            _navigateToSOAPDF ?? (_navigateToSOAPDF = new DelegateCommand<SOAYearEntity>(ExecuteNavigateToPDF));

        /// <summary>
        /// obj is the year item bound to the command; its Year and the current Username produce the
        /// document location that is checked here, but PdfPage receives only the year, not that
        /// location.
        /// </summary>
        async public void ExecuteNavigateToPDF(SOAYearEntity obj)
        {
            try
            {
                var message = MessageHelperService.GetMessage("MESSAGE_INFO_001");
                IsBusy = true;

                //Check if document is available
                var SOAPDF = _providentFundManager.GetSOAPDF(Username, obj.Year, false);

                // Same three-way outcome as the booklet flow: navigate, contact-failure alert, or
                // not-available alert.
                var checkDocumentAvailability = await _providentFundManager.CheckDocumentAvailability(SOAPDF);

                if (checkDocumentAvailability.CheckDocumentAvailability == true)
                {
                    NavigationParameters param = new NavigationParameters();
                    param.Add("SOAYear", obj.Year);
                    param.Add("SeafarerID", UserID);
                    param.Add("DisplayedName", DisplayName);
                    param.Add("UserName", Username);
                    // For example, a Year of 2021 gives the title STATEMENT OF ACCOUNT 2021.
                    param.Add("TemplateTitle", "STATEMENT OF ACCOUNT " + obj.Year);
                    param.Add("ProfilePicture", ProfileImage);
                    param.Add("DisplayID", DisplayID);

                    await NavigationService.NavigateAsync("PdfPage", param);
                }
                else if (checkDocumentAvailability.StatusCode == StatusCodeEnums.ContactUnsuccessful)
                {
                    IsBusy = false;
                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), message);
                }
                else
                {
                    // Uses the year's title as the alert caption so the message names the
                    // statement that was asked for.
                    await _dialogService.DisplayAlertAsync(obj.SOAYearTitle, "No Document Available.", "OK");
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        private DelegateCommand _contributionInfoCommand;
        public DelegateCommand ContributionInfoCommand =>
            _contributionInfoCommand ?? (_contributionInfoCommand = new DelegateCommand(ExecuteContributionInfoCommand));

        async private void ExecuteContributionInfoCommand()
        {
            // Shows the localized ContributionsInfo text as a plain alert with no title.
            await _dialogService.DisplayAlertAsync("", ContributionsInfo, "OK");
        }

        private DelegateCommand _reimbursedInfoCommand;
        public DelegateCommand ReimbursedInfoCommand =>
            _reimbursedInfoCommand ?? (_reimbursedInfoCommand = new DelegateCommand(ExecuteReimbursedInfoCommand));

        async private void ExecuteReimbursedInfoCommand()
        {
            // Same pattern as the contributions alert, using the ReimbursedInfo text.
            await _dialogService.DisplayAlertAsync("", ReimbursedInfo, "OK");
        } 

        public string TemplateTitle
        {
            get
            {
                // Looked up on every read, like the other label properties.
                return MessageHelperService.GetMessage("PROVIDENT_FUND_LABEL_003");
            }
        }

        public string TemplateBackButton { get => "\uF111"; }

        private DelegateCommand _backCommand;
        public DelegateCommand BackCommand =>
            _backCommand ?? (_backCommand = new DelegateCommand(ExecuteBackCommand));

        /// <summary>
        /// Passes the identity values back to the previous page; no busy flag is set because no
        /// data is loaded here.
        /// </summary>
        async private void ExecuteBackCommand()
        {
            NavigationParameters param = new NavigationParameters();
            param.Add("UserName", Username);
            param.Add("SeafarerID", UserID);
            param.Add("DisplayedName", DisplayName);
            param.Add("ProfilePicture", ProfileImage);
            param.Add("DisplayID", DisplayID);
            await NavigationService.GoBackAsync(param);
        }


        #endregion -- Public properties --
        /// <summary>
        /// Only defers to the base implementation.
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
        /// Copies each identity value that is present in the parameters; a missing key leaves the
        /// earlier value in place. Data loads only when the navigation mode is New, so coming back
        /// to this page from PdfPage keeps the current lists without fetching them again.
        /// </summary>
        async public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            try
            {
                IsBusy = true;

                if (parameters.ContainsKey("SeafarerID"))
                {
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

                // Compares the enum's name text with New, which matches only NavigationMode.New.
                if (parameters.ContainsKey(KnownNavigationParameters.NavigationMode) && ((NavigationMode)parameters[KnownNavigationParameters.NavigationMode]).ToString().Equals("New"))
                {
                    // Relies on Username having been set from the UserName parameter just above.
                    PensionFund = await _providentFundManager.GetSummary(Username);
                    if (PensionFund.StatusCode == StatusCodeEnums.ContactUnsuccessful)
                    {
                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), MessageHelperService.GetMessage("MESSAGE_INFO_001"));
                        // After the alert the page navigates back, and the statement of account is
                        // never requested.
                        await NavigationService.GoBackAsync();
                        IsBusy = false;
                    }
                    else
                    {
                        // Copied only when the summary loaded, so a failed summary leaves the
                        // previous BookletURL unchanged.
                        BookletURL = PensionFund.BookletURL;

                        //GetSOA data
                        SOAList = await _providentFundManager.GetStatementofAccount(Username);

                        if (SOAList.StatusCode == StatusCodeEnums.ContactUnsuccessful)
                        {
                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), MessageHelperService.GetMessage("MESSAGE_INFO_001"));
                            await NavigationService.GoBackAsync();
                            IsBusy = false;
                        }
                        else
                        {
                            // A fresh list is assigned before it is filled, so the property setter
                            // fires for the empty list and the later Add calls do not raise
                            // further change notifications.
                            SOAYearList = new List<SOAYearEntity>();
                            foreach (SOAYearEntity SOALists in SOAList.SOAList)
                            {
                                try
                                {
                                    // Copies only the year and a title that is the year's text;
                                    // for example, 2019 gives the title 2019. If copying an item
                                    // throws, that item is left out and the loop moves on.
                                    SOAYearList.Add(new SOAYearEntity
                                    {
                                        SOAYearTitle = SOALists.Year.ToString(),
                                        Year = SOALists.Year
                                    });
                                }
                                catch (Exception)
                                { 
                                }
                            }

                            // Any value other than true, including false, gives NO.
                            if (PensionFund.IsPaid == true)
                            {
                                IsPaid = "YES";
                            }
                            else
                            {
                                IsPaid = "NO";
                            }

                            // One or more year items shows the list and hides the message; zero
                            // items shows the message instead.
                            if (SOAYearList.Count >= 1 && SOAYearList != null)
                            {
                                SOAVisible = true;
                                ShowMessage = false;
                            }
                            else
                            {
                                SOAVisible = false;
                                ShowMessage = true;
                            }
                        }
                    }
                }
            }
            finally
            {
                // Runs on every path, including the early returns after a failed load, so the busy
                // state never stays set.
                IsBusy = false;
            }
        }
    }
}
