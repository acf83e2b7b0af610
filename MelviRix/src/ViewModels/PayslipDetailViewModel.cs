/*
 * Backs the payslip detail page. OnNavigatingTo copies the user's identity and the selected
 * payslip from the navigation parameters into bindable properties, then asks the payslip manager
 * for the payslip file address. BackCommand later returns the identity values, plus the payslip's
 * year, to the previous page so it can rebuild its state. A payslip must arrive during this or an
 * earlier navigation, because both the file lookup and the back command read PayslipDetail.
 */
using System;
using Xamarin.Forms;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using MelviRix.Managers.Payroll;
using MelviRix.Entities;

namespace MelviRix.ViewModels
{
    /// <summary>
    /// Page view model for payslip detail page
    /// </summary>
    public class PayslipDetailViewModel : BindableBase, INavigationAware
    {
        #region Private Fields

        private IPayslipManager _payslipManager;
        private INavigationService _navigationService;

        /// <summary>
        /// Stays null until a "PayslipDetail" parameter arrives, yet OnNavigatingTo and
        /// ExecuteBackCommand both dereference it.
        /// </summary>
        private PayslipMonthEntity _payslipDetail;
        /// <summary>
        /// These two fields are public, and assigning them directly skips SetProperty, so bound
        /// views are not notified. Set PayslipFileIdUrl and Username instead.
        /// </summary>
        public String _payslipFileIdUrl;
        public String _username;
        private string _displayName;
        private string _userID;
        private string _profileImage;
        private string _DisplayID;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the PayslipDetailViewModel.
        /// </summary>
        public PayslipDetailViewModel(INavigationService navigationService, IPayslipManager payslipManager)
        {
            _navigationService = navigationService;
            _payslipManager = payslipManager;
            // Logged once per view model instance, at construction, not on each navigation to the
            // page.
            Microsoft.AppCenter.Analytics.Analytics.TrackEvent(
                  "Payslip detail Page has been accessed"
              );
        }

        #endregion

        #region Public Properties
        /// <summary>
        /// Payslip detail for payslip month entity
        /// </summary>
        public PayslipMonthEntity PayslipDetail
        {
            get { return _payslipDetail; }
            set { SetProperty(ref _payslipDetail, value); }
        }

        /// <summary>
        /// Payslip file id
        /// </summary>
        public String PayslipFileIdUrl
        {
            get { return _payslipFileIdUrl; }
            set { SetProperty(ref _payslipFileIdUrl, value); }
        }

        /// <summary>
        /// User name
        /// </summary>
        public String Username
        {
            get { return _username; }
            set { SetProperty(ref _username, value); }
        }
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
        /// <summary>
        /// for crew/seafarer/menu
        /// </summary>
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

        /// <summary>
        /// Holds Profile Image String
        /// </summary>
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
        /// Holds Display ID
        /// </summary>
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
        /// <summary>
        /// Template Header Title
        /// </summary>
        public string TemplateTitle
        {
            get
            {
                // Fixed header text. Unlike PdfPageViewModel's title, it is not taken from
                // navigation parameters.
                return "PAYSLIP";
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
                // Created on first read and reused afterwards.
                return _backCommand ?? (_backCommand =
                    new DelegateCommand(ExecuteBackCommand));
            }
        }

        /// <summary>
        /// On back button pressed
        /// </summary>
        private async void ExecuteBackCommand()
        {
            // Uses the same keys that OnNavigatingTo reads, so the opening page can read them
            // back. PayslipYear is built from PayslipDetail.Year, which throws if no payslip was
            // ever received. The payslip itself is not sent back.
            var parameters = new NavigationParameters()
            {
                {"UserName", Username},
                { "SeafarerID" , UserID} ,
                { "DisplayedName", DisplayName},
                { "ProfilePicture", ProfileImage},
                {"PayslipYear", PayslipDetail.Year.ToString()},
                {"DisplayID", DisplayID}
            };
            // GoBackAsync delivers these parameters to the previous page's navigation callbacks.
            await _navigationService.GoBackAsync(parameters);
        }
        #endregion

        #region Base Overides

        public void OnNavigatedFrom(NavigationParameters parameters)
        {
            
        }

        /// <summary>
        /// On Navigated to
        /// </summary>
        /// <param name="parameters"></param>
        public void OnNavigatedTo(NavigationParameters parameters)
        {
           
        }

        /// <summary>
        /// On navigating to.
        /// </summary>
        /// <param name="parameters"></param>
        public void OnNavigatingTo(NavigationParameters parameters)
        {
            // Every key is optional: an absent key leaves the property at its earlier value, which
            // is null on a fresh instance. Each cast throws InvalidCastException if the value has
            // another type.
            if (parameters.ContainsKey("SeafarerID"))
            {
                UserID = (string)parameters["SeafarerID"];
            }
            if (parameters.ContainsKey("DisplayedName"))
            {
                DisplayName = (string)parameters["DisplayedName"];
            }

            if (parameters.ContainsKey("PayslipDetail"))
            {
                PayslipDetail = (PayslipMonthEntity)parameters["PayslipDetail"];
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

            // Runs after all the copies, so it sees this navigation's PayslipDetail and Username.
            // If no payslip was ever passed, PayslipDetail is null and this line throws. The file
            // ID is converted to text before the call.
            PayslipFileIdUrl = _payslipManager.GetPayslipFile(PayslipDetail.PayslipFileId.ToString(), Username, true);


        }
        #endregion
    }
}
