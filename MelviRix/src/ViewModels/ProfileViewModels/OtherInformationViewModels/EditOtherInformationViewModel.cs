/*
 * Backs the page where an applicant edits the "other information" part of a profile: preferred and
 * lowest target rank, availability date, work experience, highest certificate and first COC issue
 * date. OnNavigatingTo copies identity values from the navigation parameters and loads the current
 * data through IUserProfileManager. It then inserts placeholder experience and certificate
 * entries, picks the starting selections and records them in PreviousValue. Rank and certificate
 * choices are made in popup pages opened by ShowPopUpCommand and come back through OnNavigatedTo,
 * where the Selected* setters update the display text and error flags. SaveCommand refuses to send
 * while any error flag is set, parses the dd.MM.yyyy date texts back to dates, and posts current
 * and previous values together.
 */
using AutoMapper;
using Microsoft.AppCenter.Analytics;
using MelviRix.Common.Network;
using MelviRix.Entities.Applicant.ApplicantProfile.ApplicantOtherInformation;
using MelviRix.Entities.CommonEntities.Certificates;
using MelviRix.Entities.CommonEntities.Ranks;
using MelviRix.Entities.Models.Logging.Applicant;
using MelviRix.Helpers;
using MelviRix.Managers.Notification;
using MelviRix.Managers.UserProfile;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using MelviRix.Common.Settings;
using MelviRix.Managers;
using MelviRix.PushNotification.Services;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Managers.Conversation;
using MelviRix.Entities.CommonEntities.Experience;

namespace MelviRix.ViewModels.ProfileViewModels.OtherInformationViewModels
{
    /// <summary>
    /// Inherits navigation, dialogs, message lookup and the IsBusy flag from BaseViewModel, and
    /// holds the loaded lists, the current selections and the text shown for each of them.
    /// </summary>
    public class EditOtherInformationViewModel : BaseViewModel
    {

        #region -- Private members --

        /// <summary>
        /// Used for both the load (GetApplicantOtherInformation) and the save
        /// (UpdateApplicantOtherInformation).
        /// </summary>
        private IUserProfileManager _userProfileManager;
        /// <summary>
        /// Checked before each server call; when CheckConnection returns false, no request is made.
        /// </summary>
        private INetworkConnectivity _networkConnectivity;
        /// <summary>
        /// The three colour fields start at the same hex colour the Selected* setters restore when
        /// a choice is valid, so labels look unflagged before anything is selected.
        /// </summary>
        private Color _RankErrorColor = Color.FromHex("#8E8E8E");
        private Color _WorkExperienceColor = Color.FromHex("#8E8E8E");
        private Color _CertificateColor = Color.FromHex("#8E8E8E");

        #endregion

        #region -- Public properties --

        /// <summary>
        /// Holds the values as loaded. It is built at the end of a successful load in
        /// OnNavigatingTo and sent unchanged as PreviousOtherInfoValue on save, so the server gets
        /// the before and after values side by side. It stays null until a load succeeds.
        /// </summary>
        public ApplicantOtherInformationValue PreviousValue { get; set; }


        /// <summary>
        /// DisplayID and the identity properties further down (CountryCode through ProfileImage,
        /// and ApplicantMainMenuTabIndex) are, in this class, only copied from the incoming
        /// parameters and handed back unchanged by ExecuteBackNavigation.
        /// </summary>
        private string _DisplayID;
        public string DisplayID
        {
            get
            {
                return _DisplayID;
            }
            set
            {
                SetProperty(ref _DisplayID, value);
            }
        }

        private int _ApplicantMainMenuTabIndex;
        public int ApplicantMainMenuTabIndex
        {
            get { return _ApplicantMainMenuTabIndex; }
            set { SetProperty(ref _ApplicantMainMenuTabIndex, value); }
        }

        /// <summary>
        /// Certificate list with an inserted "None" entry at index 0; it is passed to the
        /// certificate popup inside a CertificatesEntity.
        /// </summary>
        private List<CertificateEntity> _Certificates;
        public List<CertificateEntity> Certificates
        {
            get { return _Certificates; }
            set { SetProperty(ref _Certificates, value); }
        }

        /// <summary>
        /// Experience list with an inserted "Select a Work Experience" entry at index 0 whose
        /// ExperienceId is null.
        /// </summary>
        private List<ExperienceEntity> _Experiences;
        public List<ExperienceEntity> Experiences
        {
            get { return _Experiences; }
            set { SetProperty(ref _Experiences, value); }
        }

        /// <summary>
        /// Taken from the loaded entity after OrganizeData. Here TargetRanks1 and TargetRanks2 only
        /// supply the fallback first entry when no rank is preselected; the popups use
        /// ApplicantOtherInformation.Ranks instead.
        /// </summary>
        private List<RankEntity> _TargetRanks1;
        public List<RankEntity> TargetRanks1
        {
            get { return _TargetRanks1; }
            set { SetProperty(ref _TargetRanks1, value); }
        }

        private List<RankEntity> _TargetRanks2;
        public List<RankEntity> TargetRanks2
        {
            get { return _TargetRanks2; }
            set { SetProperty(ref _TargetRanks2, value); }
        }

        /// <summary>
        /// The loaded entity. Its Experiences and Certificates lists get placeholder entries
        /// inserted in place and are then assigned to Experiences and Certificates, so both names
        /// refer to the same list objects.
        /// </summary>
        private ApplicantOtherInformationEntity _ApplicantOtherInformation;
        public ApplicantOtherInformationEntity ApplicantOtherInformation
        {
            get
            {
                return _ApplicantOtherInformation;
            }
            set
            {
                SetProperty(ref _ApplicantOtherInformation, value);
            }
        }

        private RankEntity _SelectedPreferredPosition;
        public RankEntity SelectedPreferredPosition
        {
            get
            {
                return _SelectedPreferredPosition;

            }
            // A null value is ignored, so the previous choice stays. A rank with a null RankId
            // counts as nothing chosen: it sets IsRankError, turns the label red and shows a
            // prompt, which makes ExecuteSaveCommand stop early. A rank with an id clears the
            // error and shows its name.
            set
            {
                if (value != null)
                {
                    SetProperty(ref _SelectedPreferredPosition, value);
                    if (_SelectedPreferredPosition.RankId == null)
                    {
                        IsRankError = true;
                        RankErrorColor = Color.Red;
                        PreferredPosition = "Select Preferred Position";
                    }
                    else
                    {
                        IsRankError = false;
                        RankErrorColor = Color.FromHex("#8E8E8E");
                        PreferredPosition = _SelectedPreferredPosition.RankName;
                    }

                }
            }
        }

        /// <summary>
        /// Set only by the SelectedPreferredPosition setter; it is one of the three flags checked
        /// at the start of ExecuteSaveCommand.
        /// </summary>
        private bool _IsRankError;
        public bool IsRankError
        {
            get
            {
                return _IsRankError;
            }
            set
            {
                SetProperty(ref _IsRankError, value);
            }
        }

        public Color RankErrorColor
        {
            get { return _RankErrorColor; }
            set
            {
                SetProperty(ref _RankErrorColor, value);
            }
        }


        /// <summary>
        /// Text shown for the preferred rank: either the rank name or the prompt text.
        /// </summary>
        private string _PreferredPosition;
        public string PreferredPosition
        {
            get
            {
                return _PreferredPosition;
            }
            set
            {
                SetProperty(ref _PreferredPosition, value);
            }
        }

        private RankEntity _SelectedLowestPosition;
        public RankEntity SelectedLowestPosition
        {
            get
            {
                return _SelectedLowestPosition;
            }
            // Same null handling as SelectedPreferredPosition, but a null RankId only changes the
            // text. It sets no error flag, so an unset lowest position does not block saving.
            set
            {
                if (value != null)
                {
                    SetProperty(ref _SelectedLowestPosition, value);
                    if (_SelectedLowestPosition.RankId == null)
                    {
                        LowestPosition = "Select Lowest Position";
                    }
                    else
                    {
                        LowestPosition = _SelectedLowestPosition.RankName;
                    }
                }
            }
        }

        private string _LowestPosition;
        public string LowestPosition
        {
            get
            {
                return _LowestPosition;
            }
            set
            {
                SetProperty(ref _LowestPosition, value);
            }
        }

        /// <summary>
        /// AvailabilityNullableDate and COCNullableDate mark whether a date counts as chosen. While
        /// one is null, the next assignment to its picker leaves the text empty and sets it.
        /// ExecuteDatePickerCommand writes text only when it is not null.
        /// </summary>
        public DateTime? AvailabilityNullableDate { get; set; }

        public DateTime? COCNullableDate { get; set; }

        private DateTime _AvailabilityPicker;
        public DateTime AvailabilityPicker
        {
            get
            {
                return _AvailabilityPicker;
            }
            // Trace: with AvailabilityNullableDate null, assigning a date d first writes d as
            // dd.MM.yyyy, then clears AvailableFrom and sets AvailabilityNullableDate to d. A
            // second assignment keeps the formatted text. So the first assignment after a reset
            // never shows a date.
            set
            {
                SetProperty(ref _AvailabilityPicker, value);
                AvailableFrom = _AvailabilityPicker.ToString("dd.MM.yyyy");
                if (AvailabilityNullableDate == null)
                {
                    AvailableFrom = string.Empty;
                    AvailabilityNullableDate = AvailabilityPicker;
                }
            }
        }

        /// <summary>
        /// The availability date as dd.MM.yyyy text, or empty. ExecuteSaveCommand parses this
        /// string rather than the picker, so empty text is saved as no date.
        /// </summary>
        private string _AvailableFrom;
        public string AvailableFrom
        {
            get
            {
                return _AvailableFrom;
            }
            set
            {
                SetProperty(ref _AvailableFrom, value);
            }
        }


        private ExperienceEntity _SelectedWorkExperience;
        public ExperienceEntity SelectedWorkExperience
        {
            get
            {
                return _SelectedWorkExperience;
            }
            // Unlike the other selection setters, this one always shows the entry's own name,
            // including the placeholder's. A null ExperienceId sets the error flag and turns the
            // label red.
            set
            {
                if (value != null)
                {
                    SetProperty(ref _SelectedWorkExperience, value);
                    WorkExperience = _SelectedWorkExperience.ExperienceName;
                    if (_SelectedWorkExperience.ExperienceId == null)
                    {
                        WorkExperienceColor = Color.Red;
                        IsWorkExperienceError = true;
                    }
                    else
                    {
                        IsWorkExperienceError = false;
                        WorkExperienceColor = Color.FromHex("#8E8E8E");
                    }
                }
            }
        }

        public Color WorkExperienceColor
        {
            get { return _WorkExperienceColor; }
            set
            {
                SetProperty(ref _WorkExperienceColor, value);
            }
        }

        private bool _IsWorkExperienceError;
        public bool IsWorkExperienceError
        {
            get
            {
                return _IsWorkExperienceError;
            }
            set
            {
                SetProperty(ref _IsWorkExperienceError, value);
            }
        }

        private string _WorkExperience;
        public string WorkExperience
        {
            get
            {
                return _WorkExperience;
            }
            set
            {
                SetProperty(ref _WorkExperience, value);
            }
        }

        private CertificateEntity _SelectedCertificate;
        public CertificateEntity SelectedCertificate
        {
            get
            {
                return _SelectedCertificate;
            }
            // Choosing the inserted "None" certificate (null CertificateId) sets
            // IsCertificateError and shows the "Select Certificate" prompt, so ExecuteSaveCommand
            // returns without saving. A certificate with an id clears the flag and shows its name.
            set
            {
                if (value != null)
                {
                    SetProperty(ref _SelectedCertificate, value);
                    if (_SelectedCertificate.CertificateId == null)
                    {
                        CertificateColor = Color.Red;
                        IsCertificateError = true;
                        Certificate = "Select Certificate";
                    }
                    else
                    {
                        CertificateColor = Color.FromHex("#8E8E8E");
                        IsCertificateError = false;
                        Certificate = _SelectedCertificate.CertificateName;
                    }

                }
            }
        }

        public Color CertificateColor
        {
            get { return _CertificateColor; }
            set
            {
                SetProperty(ref _CertificateColor, value);
            }
        }

        private bool _IsCertificateError;
        public bool IsCertificateError
        {
            get
            {
                return _IsCertificateError;
            }
            set
            {
                SetProperty(ref _IsCertificateError, value);
            }
        }

        private string _Certificate;
        public string Certificate
        {
            get
            {
                return _Certificate;
            }
            set
            {
                SetProperty(ref _Certificate, value);
            }
        }


        private DateTime _COCIssueDatePicker;
        public DateTime COCIssueDatePicker
        {
            get
            {
                return _COCIssueDatePicker;
            }
            // Same two-step behaviour as AvailabilityPicker, using COCNullableDate and
            // COCIssueDate.
            set
            {
                SetProperty(ref _COCIssueDatePicker, value);
                COCIssueDate = _COCIssueDatePicker.ToString("dd.MM.yyyy");
                if (COCNullableDate == null)
                {
                    COCIssueDate = string.Empty;
                    COCNullableDate = _COCIssueDatePicker;
                }
            }
        }

        /// <summary>
        /// Written and parsed in the same dd.MM.yyyy format; the writers and the ParseExact call in
        /// ExecuteSaveCommand must keep using identical patterns.
        /// </summary>
        private string _COCIssueDate;
        public string COCIssueDate
        {
            get
            {
                return _COCIssueDate;
            }
            set
            {
                SetProperty(ref _COCIssueDate, value);
            }
        }

        private string _CountryCode;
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

        private string _UserNameLocal;
        public string UserNameLocal
        {
            get
            {
                return _UserNameLocal;
            }
            set
            {
                SetProperty(ref _UserNameLocal, value);
            }
        }

        private bool _IsApplicant;
        public bool IsApplicant
        {
            get
            {
                return _IsApplicant;
            }
            set
            {
                SetProperty(ref _IsApplicant, value);
            }
        }

        private string _firstName;
        public string FirstName
        {
            get
            {
                return _firstName;
            }
            set
            {
                SetProperty(ref _firstName, value);
            }
        }

        private string _lastName;
        public string LastName
        {
            get
            {
                return _lastName;
            }
            set
            {
                SetProperty(ref _lastName, value);
            }
        }

        private string _displayName;
        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                SetProperty(ref _displayName, value);
            }
        }

        private string _userID;
        public string UserID
        {
            get
            {
                return _userID;
            }
            set
            {
                SetProperty(ref _userID, value);
            }
        }

        private string _profileImage;
        public string ProfileImage
        {
            get
            {
                return _profileImage;
            }
            set
            {
                SetProperty(ref _profileImage, value);
            }
        }

        /// <summary>
        /// Fixed header text for the page template.
        /// </summary>
        public string TemplateTitle { get { return "EDIT OTHER INFORMATION"; } }

        #endregion

        #region -- Constructor --
        /// <summary>
        /// Keeps only the connectivity check and the profile manager; every other service goes to
        /// BaseViewModel. Records an App Center analytics event each time the view model is
        /// constructed.
        /// </summary>
        public EditOtherInformationViewModel(INetworkConnectivity networkConnectivity, IUserProfileManager userProfileManager, INavigationService navigationService, IPageDialogService pageDialogService, IMessageHelper messageHelperService, INotificationManager notificationManager, IConversationManager conversationManager, IAnnouncementManager announcementManager, IPinStorage pinStorage, ISettings settings, INotificationRegistrationService notificationRegistrationService, IPageTimeoutService pageTimeoutService, IPicture picture) : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            _userProfileManager = userProfileManager;
            _networkConnectivity = networkConnectivity;
            Analytics.TrackEvent("Edit Other Information Page has been accessed");
        }

        #endregion

        #region -- Public Command properties --

        private DelegateCommand<string> _ShowPopUpCommand;
        /// <summary>
        /// Created on first access and reused after that, like the other command properties.
        /// </summary>
        public DelegateCommand<string> ShowPopUpCommand => _ShowPopUpCommand ?? (_ShowPopUpCommand = new DelegateCommand<string>(ExecuteShowPopUpCommand));

        /// <summary>
        /// The parameter chooses the popup. "PreferredPosition" and "LowestPosition" open the rank
        /// popup with a flag naming the target field. "Certificate" opens the certificate popup
        /// with the current Certificates list. Any other value opens nothing.
        /// </summary>
        async private void ExecuteShowPopUpCommand(string commandParameter)
        {
            NavigationParameters navigationParameters = new NavigationParameters();

            if (commandParameter.Equals("PreferredPosition"))
            {
                navigationParameters.Add("IsPreferredPosition", true);
                NavigateToRankPopUp(navigationParameters);
            }

            if (commandParameter.Equals("LowestPosition"))
            {
                navigationParameters.Add("IsLowestPosition", true);
                NavigateToRankPopUp(navigationParameters);
            }

            if (commandParameter.Equals("Certificate"))
            {
                CertificatesEntity popupCertificates = new CertificatesEntity();
                popupCertificates.Certificates = this.Certificates;
                navigationParameters.Add("CertificatesContainer", popupCertificates);
                await NavigationService.PushPopupPageAsync("CertificatePopUp", navigationParameters);
            }

        }

        /// <summary>
        /// Both rank choices get the full Ranks list of the loaded entity, and
        /// IsFromOtherInformation is added on every call. It reads ApplicantOtherInformation, which
        /// is set only after a successful load.
        /// </summary>
        async private void NavigateToRankPopUp(NavigationParameters navigationParameters)
        {
            RanksEntity popupRanks = new RanksEntity();
            popupRanks.Ranks = this.ApplicantOtherInformation.Ranks;
            navigationParameters.Add("RanksContainer", popupRanks);
            navigationParameters.Add("IsFromOtherInformation", true);
            await NavigationService.PushPopupPageAsync("RankPopUp", navigationParameters);
        }

        private DelegateCommand<string> _DatePickerCommand;
        public DelegateCommand<string> DatePickerCommand => _DatePickerCommand ?? (_DatePickerCommand = new DelegateCommand<string>(ExecuteDatePickerCommand));

        /// <summary>
        /// Copies the picker date into its text only when the matching nullable date is set. While
        /// that date is null nothing happens, so a field reset to unset stays empty until the
        /// picker setter runs again.
        /// </summary>
        private void ExecuteDatePickerCommand(string cmdParameter)
        {
            if (cmdParameter.Equals("COCIssueDate"))
            {
                if (COCNullableDate != null)
                {
                    COCIssueDate = COCIssueDatePicker.ToString("dd.MM.yyyy");
                    COCNullableDate = COCIssueDatePicker;
                }
            }
            if (cmdParameter.Equals("AvailabilityDate"))
            {
                if (AvailabilityNullableDate != null)
                {
                    AvailableFrom = AvailabilityPicker.ToString("dd.MM.yyyy");
                    AvailabilityNullableDate = AvailabilityPicker;
                }
            }
        }

        /// <summary>
        /// Sends the identity values back under the same keys OnNavigatingTo reads, so the previous
        /// page receives what it passed in. GoBackAsync is not awaited.
        /// </summary>
        private void ExecuteBackNavigation()
        {
            NavigationParameters backNavigationParameters = new NavigationParameters();
            backNavigationParameters.Add("FirstName", this.FirstName);
            backNavigationParameters.Add("LastName", this.LastName);
            backNavigationParameters.Add("IsApplicant", this.IsApplicant);
            backNavigationParameters.Add("DisplayedName", this.DisplayName);
            backNavigationParameters.Add("SeafarerID", this.UserID);
            backNavigationParameters.Add("ProfilePicture", this.ProfileImage);
            backNavigationParameters.Add("CountryCode", this.CountryCode);
            backNavigationParameters.Add("UserName", this.UserNameLocal);
            backNavigationParameters.Add("DisplayID", this.DisplayID);
            backNavigationParameters.Add("ApplicantMainMenuTabIndex", this.ApplicantMainMenuTabIndex);
            NavigationService.GoBackAsync(backNavigationParameters);
        }

        private DelegateCommand _BackCommand;
        public DelegateCommand BackCommand => _BackCommand ?? (_BackCommand = new DelegateCommand(ExecuteBackCommand));

        /// <summary>
        /// Asks for confirmation first and goes back only when the accept button makes
        /// DisplayAlertAsync return true. OnNavigatingTo also calls this when loading fails, so the
        /// user is asked before leaving.
        /// </summary>
        async private void ExecuteBackCommand()
        {
            if (await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("PERSONAL_INFO_LABEL_002"), MessageHelperService.GetMessage("VALUE_HELPER_LABEL_001"), MessageHelperService.GetMessage("VALUE_HELPER_LABEL_002")))
            {
                ExecuteBackNavigation();
            }
        }


        private DelegateCommand _SaveCommand;
        public DelegateCommand SaveCommand => _SaveCommand ?? (_SaveCommand = new DelegateCommand(ExecuteSaveCommand));

        /// <summary>
        /// Order: check the error flags, parse the date texts, build the summary and the update
        /// request, check connectivity, send, then react to the status code.
        /// </summary>
        async private void ExecuteSaveCommand()
        {
            IsBusy = true;
            var ErrorTitle = MessageHelperService.GetMessage("MESSAGE_INFO_001");
            var GeneralMessage = MessageHelperService.GetMessage("MESSAGE_INFO_002");


            // Any placeholder selection blocks saving. No message is shown here; the red labels
            // set by the setters are the only sign.
            if (IsRankError || IsCertificateError || IsWorkExperienceError)
            {
                IsBusy = false;
                return;
            }

            // Parsing the text rather than the picker means a date that was never confirmed into
            // the text (empty string) is sent as null.
            DateTime? AvailabilityDate = null;
            if (!string.IsNullOrWhiteSpace(AvailableFrom))
            {
                AvailabilityDate = DateTime.ParseExact(AvailableFrom, "dd.MM.yyyy", CultureInfo.InvariantCulture);
            }

            DateTime? COCDate = null;
            if (!string.IsNullOrWhiteSpace(COCIssueDate))
            {
                COCDate = DateTime.ParseExact(COCIssueDate, "dd.MM.yyyy", CultureInfo.InvariantCulture);
            }

            // string.Format("{0}", x) gives an empty string for a null DateTime? and otherwise the
            // date in the current culture's default format. PreviousValue formats its dates by
            // interpolation, which gives the same result, so both summaries use one format.
            ApplicantOtherInformationValue currentOtherInfoValue = new ApplicantOtherInformationValue()
            {
                PreferredPosition = this.SelectedPreferredPosition.RankName,
                LowestPosition = this.SelectedLowestPosition.RankName,
                AvailableFrom = string.Format("{0}", AvailabilityDate),
                Experience = this.SelectedWorkExperience.ExperienceName,
                HighestCertificate = this.SelectedCertificate.CertificateName,
                IssuedDateCOC = string.Format("{0}", COCDate)
            };

            // Ids are copied straight from the selections. Placeholders with null ids stop the
            // save earlier through the error flags, except for the lowest position, whose null
            // RankId is sent as a null TargetRankId2.
            UpdateApplicantOtherInformationEntity updateApplicantOtherInformation = new UpdateApplicantOtherInformationEntity
            {
                TargetRankId1 = this.SelectedPreferredPosition.RankId == null ? null : this.SelectedPreferredPosition.RankId,

                TargetRankId2 = this.SelectedLowestPosition.RankId == null ? null : this.SelectedLowestPosition.RankId,

                AvailableFrom = AvailabilityDate,

                ExperienceId = this.SelectedWorkExperience.ExperienceId,

                CertificateDocumentId = this.SelectedCertificate.CertificateId,

                FirstCOCIssueDate = COCDate,

                CurrentOtherInfoValue = currentOtherInfoValue,

                PreviousOtherInfoValue = this.PreviousValue
            };

            // The request is built first but sent only when connected. Otherwise an alert is shown
            // and the page stays open with the edits.
            if (!_networkConnectivity.CheckConnection())
            {
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(GeneralMessage, this.MessageHelperService.GetMessage("MESSAGE_ERROR_010"), ErrorTitle);
                return;
            }

            var updateOtherInfoResult = await _userProfileManager.UpdateApplicantOtherInformation(updateApplicantOtherInformation);

            // Status 0 is success. Status 0, 100 and any unlisted code show a message and then
            // return to the previous page without a confirmation. Status 401 logs out and calls
            // SetNotAuthorized instead of going back.
            if (updateOtherInfoResult.StatusCode == 0)
            {
                IsBusy = false;
                await this.PageDialogService.DisplayAlertAsync(String.Empty, this.MessageHelperService.GetMessage("PERSONAL_INFO_LABEL_001"), ErrorTitle);
                ExecuteBackNavigation();
            }
            //This message will be shown when updating personal failed
            else if (updateOtherInfoResult.StatusCode == 100)
            {
                IsBusy = false;
                await this.PageDialogService.DisplayAlertAsync(String.Empty, this.MessageHelperService.GetMessage("MESSAGE_ERROR_011"), ErrorTitle);
                ExecuteBackNavigation();
            }
            //Unauthorized Access
            else if (updateOtherInfoResult.StatusCode == 401)
            {
                IsBusy = false;
                await this.PageDialogService.DisplayAlertAsync(String.Empty, this.MessageHelperService.GetMessage("MESSAGE_ERROR_014"), ErrorTitle);
                await ExecuteLogOut();
                SetNotAuthorized();
            }
            else
            {
                IsBusy = false;
                await this.PageDialogService.DisplayAlertAsync(String.Empty, this.MessageHelperService.GetMessage("MESSAGE_ERROR_010"), ErrorTitle);
                ExecuteBackNavigation();
            }

            // Clears the busy flag on every path that reaches the end, including the 401 branch.
            IsBusy = false;
        }



        #endregion

        #region -- Overrides --

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Only returns to this page, such as closing a rank or certificate popup, carry
            // selections; first arrival is handled in OnNavigatingTo.
            if (this.NavigationMode == Prism.Navigation.NavigationMode.Back)
            {
                bool isPreferredPosition = false;
                bool isLowestPosition = false;
                if (parameters.ContainsKey("IsPreferredPosition"))
                {
                    isPreferredPosition = (bool)parameters["IsPreferredPosition"];
                }
                if (parameters.ContainsKey("IsLowestPosition"))
                {
                    isLowestPosition = (bool)parameters["IsLowestPosition"];
                }
                // Both rank choices come back under the same SelectedPosition key, so the
                // IsPreferredPosition and IsLowestPosition flags decide which field gets the
                // value. Without either flag the rank is ignored. A null value leaves the field
                // unchanged because the setter skips null.
                if (isPreferredPosition && parameters.ContainsKey("SelectedPosition"))
                {
                    SelectedPreferredPosition = (RankEntity)parameters["SelectedPosition"];
                }

                if (isLowestPosition && parameters.ContainsKey("SelectedPosition"))
                {
                    SelectedLowestPosition = (RankEntity)parameters["SelectedPosition"];
                }

                if (parameters.ContainsKey("SelectedCertificate"))
                {
                    SelectedCertificate = (CertificateEntity)parameters["SelectedCertificate"];
                }
            }
        }

        /// <summary>
        /// Runs on arrival: copies the identity parameters, then loads from the server. Because it
        /// is async void, the caller does not wait for the load; IsBusy shows it is running.
        /// </summary>
        async public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            if (parameters.ContainsKey("FirstName"))
            {
                this.FirstName = (string)parameters["FirstName"];
            }

            if (parameters.ContainsKey("LastName"))
            {
                this.LastName = (string)parameters["LastName"];
            }

            if (parameters.ContainsKey("SeafarerID"))
            {
                this.UserID = (string)parameters["SeafarerID"];
            }

            if (parameters.ContainsKey("DisplayedName"))
            {
                this.DisplayName = (string)parameters["DisplayedName"];
            }

            if (parameters.ContainsKey("UserName"))
            {
                this.UserNameLocal = (string)parameters["UserName"];
            }

            if (parameters.ContainsKey("ProfilePicture"))
            {
                this.ProfileImage = (string)parameters["ProfilePicture"];
            }

            if (parameters.ContainsKey("CountryCode"))
            {
                this.CountryCode = (string)parameters["CountryCode"];
            }

            if (parameters.ContainsKey("IsApplicant"))
            {
                this.IsApplicant = (bool)parameters["IsApplicant"];
            }

            if (parameters.ContainsKey("ApplicantMainMenuTabIndex"))
            {
                ApplicantMainMenuTabIndex = (int)parameters["ApplicantMainMenuTabIndex"];
            }

            if (parameters.ContainsKey("DisplayID"))
            {
                this.DisplayID = (string)parameters["DisplayID"];
            }

            try
            {
                IsBusy = true;
                var ErrorTitle = MessageHelperService.GetMessage("MESSAGE_INFO_001");
                var GeneralMessage = MessageHelperService.GetMessage("MESSAGE_INFO_002");

                // Without a connection it shows the error and then the back confirmation instead
                // of loading.
                if (!_networkConnectivity.CheckConnection())
                {
                    IsBusy = false;
                    await this.PageDialogService.DisplayAlertAsync(String.Empty, this.MessageHelperService.GetMessage("MESSAGE_ERROR_010"), ErrorTitle);

                    ExecuteBackCommand();
                }
                else
                {
                    if (_networkConnectivity.CheckConnection())
                    {

                        //Call API to get other info

                        ApplicantOtherInformationEntity applicantOtherInformationResult = await _userProfileManager.GetApplicantOtherInformation();



                        if (applicantOtherInformationResult.StatusCode == 0)
                        {
                            ApplicantOtherInformation = applicantOtherInformationResult;

                            // OrganizeData runs before TargetRanks1, TargetRanks2, SelectedRank1,
                            // SelectedRank2 and the other selections are read from the entity.
                            ApplicantOtherInformation.OrganizeData();
                            TargetRanks1 = ApplicantOtherInformation.TargetRanks1;
                            TargetRanks2 = ApplicantOtherInformation.TargetRanks2;
                            // Placeholders are inserted before the lists are published and before
                            // the fallbacks below. So a user with no saved experience or
                            // certificate lands on index 0. Example: with no SelectedCertificate,
                            // the fallback picks "None", which sets IsCertificateError until a
                            // real certificate is chosen.
                            ApplicantOtherInformation.Experiences.Insert(0, new ExperienceEntity
                            { ExperienceId = null, ExperienceName = "Select a Work Experience" });

                            ApplicantOtherInformation.Certificates.Insert(0, new CertificateEntity
                            { CertificateId = null, CertificateName = "None" });
                            Experiences = ApplicantOtherInformation.Experiences;
                            Certificates = ApplicantOtherInformation.Certificates;
                            // The setter ignores null, so if the entity has no SelectedRank1 the
                            // property stays null here. The fallback below then picks the first
                            // TargetRanks1 entry.
                            SelectedPreferredPosition = ApplicantOtherInformation.SelectedRank1;

                            SelectedLowestPosition = ApplicantOtherInformation.SelectedRank2;

                            // If COCNullableDate is still null when this runs, the setter records
                            // the date in COCNullableDate but leaves COCIssueDate empty.
                            if (ApplicantOtherInformation.FirstCOCIssueDate != null)
                            {
                                COCIssueDatePicker = (DateTime)ApplicantOtherInformation.FirstCOCIssueDate;
                            }
                            else
                            {                             //for IOS
                                // Assigning Now and then resetting COCNullableDate to null gives
                                // the picker a date while the field counts as unset. The text
                                // stays empty, and the date-picker command writes nothing until
                                // the picker is assigned again.
                                COCIssueDatePicker = DateTime.Now;
                                COCNullableDate = null;
                            }

                            if (ApplicantOtherInformation.AvailableFrom != null)
                            {
                                AvailabilityPicker = (DateTime)ApplicantOtherInformation.AvailableFrom;
                            }
                            else
                            {
                                //for IOS
                                AvailabilityPicker = DateTime.Now;
                                // Same reset as for the COC date, applied to the availability
                                // date.
                                AvailabilityNullableDate = null;
                            }


                            
                            
                            // FirstOrDefault returns null for an empty list, and the setter skips
                            // null, so the selection can stay null after this fallback.
                            if (SelectedPreferredPosition == null)
                            {
                                SelectedPreferredPosition = TargetRanks1.FirstOrDefault();
                            }
                            if (SelectedLowestPosition == null)
                            {
                                SelectedLowestPosition = TargetRanks2.FirstOrDefault();
                            }

                            // Certificate and experience follow the same pattern: take the saved
                            // selection, otherwise the first list entry, which is the inserted
                            // placeholder.
                            SelectedCertificate = ApplicantOtherInformation.SelectedCertificate;
                            if (SelectedCertificate == null)
                            {
                                SelectedCertificate = Certificates.FirstOrDefault();
                            }

                            SelectedWorkExperience = ApplicantOtherInformation.SelectedExperience;
                            if (SelectedWorkExperience == null)
                            {
                                SelectedWorkExperience = Experiences.FirstOrDefault();
                            }

                            // Built only after every selection is settled, so it matches what the
                            // page shows. The dates come from the entity, not the picker texts,
                            // formatted by interpolation in the same way string.Format formats
                            // them on save.
                            PreviousValue = new ApplicantOtherInformationValue
                            {
                                PreferredPosition = this.SelectedPreferredPosition.RankName,
                                LowestPosition = this.SelectedLowestPosition.RankName,
                                AvailableFrom = $"{ApplicantOtherInformation.AvailableFrom}",
                                Experience = this.SelectedWorkExperience.ExperienceName,
                                HighestCertificate = this.SelectedCertificate.CertificateName,
                                IssuedDateCOC = $"{ApplicantOtherInformation.FirstCOCIssueDate}"
                            };
                        }
                        //If code 100 then NO Result Found
                        else if (applicantOtherInformationResult.StatusCode == 100)
                        {
                            IsBusy = false;
                            await this.PageDialogService.DisplayAlertAsync(String.Empty, this.MessageHelperService.GetMessage("MESSAGE_ERROR_011"), ErrorTitle);
                            ExecuteBackCommand();
                        }
                        //Unauthorized Access
                        else if (applicantOtherInformationResult.StatusCode == 401)
                        {
                            // Unauthorized access logs out without the back confirmation that the
                            // other failure branches show.
                            IsBusy = false;
                            await this.PageDialogService.DisplayAlertAsync(String.Empty, this.MessageHelperService.GetMessage("MESSAGE_ERROR_014"), ErrorTitle);
                            await ExecuteLogOut();
                            SetNotAuthorized();
                        }
                        else
                        {
                            // Any other status shows the connection error message, then the back
                            // confirmation.
                            IsBusy = false;
                            await this.PageDialogService.DisplayAlertAsync(String.Empty, this.MessageHelperService.GetMessage("MESSAGE_ERROR_010"), ErrorTitle);
                            ExecuteBackCommand();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs whatever happened above, including exceptions taken by the empty catch, so
                // this method never leaves the busy indicator on.
                IsBusy = false;
            }
        }


        #endregion

    }
}
