/*
 * Picks the PDF to display from the navigation parameters and exposes its address through PDFURL.
 * The address comes from separate managers for payslips, provident-fund statements, social
 * security payments, tax reports and seafarer documents, or is taken directly as a booklet or
 * applicant URL. OnNavigatingTo first copies the identity and return-state values, then checks
 * each document key in a fixed order. BackCommand sends those values back so the previous page can
 * restore itself, adding applicant and origin-page details only when they are set. Each navigation
 * callback first runs the BaseViewModel version, which also supplies NavigationService and IsBusy.
 */
using Microsoft.AppCenter.Analytics;
using MelviRix.Managers;
using MelviRix.Managers.Document;
using MelviRix.Managers.Payroll;
using MelviRix.Managers.ProvidentFund;
using MelviRix.Managers.TaxReport;
using MelviRix.Managers.SocialSecurityPayment;
using MelviRix.Entities;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using Xamarin.Forms;
using MelviRix.Helpers;
using MelviRix.Managers.Notification;
using MelviRix.Managers.Conversation;
using MelviRix.Entities.SocialSecurityPayment;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.Settings;
using MelviRix.PushNotification.Services;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.FileServices;

namespace MelviRix.ViewModels
{
    /// <summary>
    /// Page view model for Pdf page
    /// </summary>
    public class PdfPageViewModel : BaseViewModel, INavigationAware
    {
        #region Private Fields

        /// <summary>
        /// Each manager turns a username and a document key into the address of one kind of PDF,
        /// and only OnNavigatingTo uses them.
        /// </summary>
        private IProvidentFundManager _providentFundManager;
        private ISocialSecurityPaymentManager _socialSecurityPaymentManager;
        private IPayslipManager _payslipManager;
        private ITaxReportManager _taxReportManager;
        private IDocumentManager _documentManager;

        private string _DisplayID;
        private int _ApplicantMainMenuTabIndex;
        private bool _IsApplicant;
        private PayslipMonthEntity _payslipDetail;
        private SSPaymentEntity _sSPParam;

        /// <summary>
        /// Address shown by the page. It is overwritten by whichever document key OnNavigatingTo
        /// matches last.
        /// </summary>
        private string _pdfURL;
        private int _soaYear;

        /// <summary>
        /// Public field behind Username. Writing it directly bypasses SetProperty and raises no
        /// change notification.
        /// </summary>
        public string _username;
        private string _displayName;
        private string _userID;
        private string _profileImage;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the PdfPageViewModel.
        /// </summary>
        public PdfPageViewModel(INavigationService navigationService,
                          IPageDialogService pageDialogService,
                          IMessageHelper messageHelperService,
                          INotificationManager notificationManager,
                          IProvidentFundManager providentFundManager, 
                          IPayslipManager payslipManager,
                          ISocialSecurityPaymentManager socialSecurityPaymentManager,
                          ITaxReportManager taxReportManager,
                          IDocumentManager documentManager,
                          IConversationManager conversationManager, 
                          IAnnouncementManager announcementManager,
                          IPinStorage pinStorage,
                          ISettings settings,
                          INotificationRegistrationService notificationRegistrationService,
                          IPageTimeoutService pageTimeoutService,
                          IPicture picture)
                : base(navigationService,
                 pageDialogService,
                 messageHelperService,
                 notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
            _payslipManager = payslipManager;
            _providentFundManager = providentFundManager;
            _socialSecurityPaymentManager = socialSecurityPaymentManager;
            _taxReportManager = taxReportManager;
            _documentManager = documentManager;
            Analytics.TrackEvent(
                  "PDF Page has been accessed"
                  );
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// FirstName, LastName, CountryCode and Page are plain auto-properties with no change
        /// notification. They only carry values from arrival to the back navigation.
        /// </summary>
        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string CountryCode { get; set; }

        /// <summary>
        /// Reset to empty on every arrival, then replaced by a "PageNavigation" parameter if one is
        /// given.
        /// </summary>
        public string Page { get; set; }

        public string DisplayID
        {
            get { return _DisplayID; }
            set { SetProperty(ref _DisplayID, value); }
        }

        /// <summary>
        /// Read from the parameters, and sent back, only while IsApplicant is true.
        /// </summary>
        public int ApplicantMainMenuTabIndex
        {
            get { return _ApplicantMainMenuTabIndex; }
            set { SetProperty(ref _ApplicantMainMenuTabIndex, value); }
        }

        public bool IsApplicant
        {
            get { return _IsApplicant; }
            set { SetProperty(ref _IsApplicant, value); }
        }
        /// <summary>
        /// Payslip detail for payslip month entity
        /// </summary>
        public PayslipMonthEntity PayslipDetail
        {
            get { return _payslipDetail; }
            set { SetProperty(ref _payslipDetail, value); }
        }

        /// <summary>
        /// Ssp param for ssp selected
        /// </summary>
        public SSPaymentEntity SSPParam
        {
            get { return _sSPParam; }
            set { SetProperty(ref _sSPParam, value); }
        }

        /// <summary>
        /// PDF URL of the displayed document
        /// </summary>
        public string PDFURL
        {
            get { return _pdfURL; }
            set { SetProperty(ref _pdfURL, value); }
        }

        /// <summary>
        /// SOA selected year for Provident fund
        /// </summary>
        public int SOAYear
        {
            get { return _soaYear; }
            set { SetProperty(ref _soaYear, value); }
        }

        /// <summary>
        /// User name
        /// </summary>
        public string Username
        {
            get { return _username; }
            set { SetProperty(ref _username, value); }
        }
        public string DisplayName
        {
            get { return _displayName; }
            set { SetProperty(ref _displayName, value); }
        }
        /// <summary>
        /// for crew/seafarer/menu
        /// </summary>
        public string UserID
        {
            get { return _userID; }
            set { SetProperty(ref _userID, value); }
        }

        /// <summary>
        /// Holds Profile Image String
        /// </summary>
        public string ProfileImage
        {
            get { return _profileImage; }
            set { SetProperty(ref _profileImage, value); }
        }

        /// <summary>
        /// Comes from the "TemplateTitle" parameter, so the header varies with what the opening
        /// page passes.
        /// </summary>
        private string _templateTitle;
        /// <summary>
        /// Template Header Title
        /// </summary>
        public string TemplateTitle
        {
            get
            {
                return _templateTitle;
            }
            set
            {
                SetProperty(ref _templateTitle, value);
            }
        }
        /// <summary>
        /// Template Back Button Icon
        /// </summary>
        public string TemplateBackButton
        {
            get
            {
                return "\uF111";
            }
        }
        #endregion

        #region Commands

        private DelegateCommand _backCommand;

        /// <summary>
        /// Command called when back button on detail page is pressed
        /// </summary>
        public DelegateCommand BackCommand
        {
            get
            {
                return _backCommand ?? (_backCommand =
                    new DelegateCommand(ExecuteBackCommand));
            }
        }

        /// <summary>
        /// On back button pressed
        /// </summary>
        private async void ExecuteBackCommand()
        {
            // Identity keys are always included, even when their values are null, mirroring the
            // keys that OnNavigatingTo reads.
            var parameters = new NavigationParameters()
                    {
                        {"UserName", Username},
                        { "SeafarerID" , UserID} ,
                        { "DisplayedName", DisplayName},
                        { "ProfilePicture", ProfileImage},
                        { "DisplayID", DisplayID},
                        { "CountryCode", CountryCode},
                        { "FirstName", FirstName},
                        { "LastName", LastName}
                    };
            // Applicant state travels back only for applicants. This matches OnNavigatingTo, which
            // reads the tab index only when IsApplicant is true.
            if (IsApplicant == true)
            {
                parameters.Add("IsApplicant", IsApplicant);
                parameters.Add("ApplicantMainMenuTabIndex", ApplicantMainMenuTabIndex);
            }

            // A null, empty or whitespace-only Page is treated as no origin page and is not sent.
            if (!string.IsNullOrWhiteSpace(Page))
            {
                parameters.Add("PageNavigation", Page);
            }

            // NavigationService comes from BaseViewModel. GoBackAsync hands the parameters to the
            // previous page's navigation callbacks.
            await NavigationService.GoBackAsync(parameters);

        }
        #endregion

        #region Base Overides

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        /// <summary>
        /// On Navigated to
        /// </summary>
        /// <param name="parameters"></param>
        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }
        /// <summary>
        /// On navigating to.
        /// </summary>
        /// <param name="parameters"></param>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            // The base version runs first, before any property here is changed.
            base.OnNavigatingTo(parameters);

            IsBusy = true;

            // IsApplicant and Page are reset on each arrival so values from an earlier visit
            // cannot leak into this one. The other properties keep their earlier values when their
            // keys are absent.
            IsApplicant = false;

            Page = string.Empty;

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

            if (parameters.ContainsKey("TemplateTitle"))
            {
                TemplateTitle = (string)parameters["TemplateTitle"];
            }

            if (parameters.ContainsKey("ProfilePicture"))
            {
                ProfileImage = (string)parameters["ProfilePicture"];
            }

            if (parameters.ContainsKey("CountryCode"))
            {
                CountryCode = (string)parameters["CountryCode"];
            }

            if (parameters.ContainsKey("IsApplicant"))
            {
                // Unboxing throws if the value is null or not a bool. The same holds for the int
                // casts of the tab index and SOAYear.
                IsApplicant = (bool)parameters["IsApplicant"];
            }

            if (parameters.ContainsKey("DisplayID"))
            {
                DisplayID = (string)parameters["DisplayID"];
            }

            if (parameters.ContainsKey("PageNavigation"))
            {
                Page = (string)parameters["PageNavigation"];
            }

            if (parameters.ContainsKey("FirstName"))
            {
                FirstName = (string)parameters["FirstName"];
            }

            if (parameters.ContainsKey("LastName"))
            {
                LastName = (string)parameters["LastName"];
            }

            // Depends on IsApplicant having just been read above. If the tab index arrives without
            // IsApplicant being true, it is ignored and the earlier value stays.
            if (IsApplicant == true)
            {
               if (parameters.ContainsKey("ApplicantMainMenuTabIndex"))
                {
                    ApplicantMainMenuTabIndex = (int)parameters["ApplicantMainMenuTabIndex"];
                }

            }

            // The document checks below are independent ifs, so when several keys are present each
            // one overwrites PDFURL. The last in this order wins: payslip, booklet, SOA year,
            // social security, tax report, seafarer document, applicant document. For example,
            // with both "SOAYear" and "TaxReportId" present, the tax report URL is kept. With none
            // present, PDFURL keeps its earlier value.
            if (parameters.ContainsKey("PayslipDetail"))
            {
                PayslipDetail = (PayslipMonthEntity)parameters["PayslipDetail"];
                // Username must already be set, which is why the identity keys are read before the
                // document keys.
                PDFURL = _payslipManager.GetPayslipFile(PayslipDetail.PayslipFileId.ToString(), Username, true);
            }

            if (parameters.ContainsKey("MembershipBookletURL"))
            {
                // Taken as-is via ToString, with no manager involved, and a null value here would
                // throw.
                PDFURL = parameters["MembershipBookletURL"].ToString();
            }

            if (parameters.ContainsKey("SOAYear"))
            {
                SOAYear = (int)parameters["SOAYear"];
                // The year is stored in SOAYear and passed with the username to build the
                // statement address.
                PDFURL = _providentFundManager.GetSOAPDF(Username, SOAYear, true);
            }

            if (parameters.ContainsKey("SSPSeafarerDocumentId"))
            {
                // The document ID is cast to string and passed with the username, and a non-string
                // value throws.
                PDFURL = _socialSecurityPaymentManager.GetSSPPDF(Username, (String)parameters["SSPSeafarerDocumentId"], true);
            }

            if (parameters.ContainsKey("TaxReportId"))
            {
                PDFURL = _taxReportManager.GetTaxReportPDF(Username, (String)parameters["TaxReportId"], true);
            }

            if (parameters.ContainsKey("SeafarerDocumentId"))
            {
                PDFURL = _documentManager.GetDocumentPDF(Username, (String)parameters["SeafarerDocumentId"], true);
            }

            if (parameters.ContainsKey("ApplicantDocumentURL"))
            {
                // Used directly as the address, like the membership booklet URL.
                string documentUrl = (String)parameters["ApplicantDocumentURL"];
                PDFURL = documentUrl;
            }
        }
        #endregion
    }
}
