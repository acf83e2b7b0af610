using System;
using Microsoft.AppCenter.Analytics;
using Prism.Commands;
using Prism.Navigation;

namespace MelviRix.ViewModels
{
    /// <summary>
    /// Backs the document sorting popup. The document list opens it with its current SortNumber and
    /// gets the chosen order back through popup back-navigation. The numbers are the ones the list
    /// sorts by: 0 issued date newest first, 1 issued date oldest first, 2 expiry date newest
    /// first, 3 expiry date oldest first, 4 name A-Z, 5 name Z-A.
    /// </summary>
    public class DocumentSortingPopupViewModel : BaseViewModel, INavigationAware
    {
        private INavigationService _navigationService;
        private DelegateCommand _cancelCommand;
        private DelegateCommand _applyCommand;

        private bool _issuedDateDesc;
        private bool _issuedDateAsc;
        private bool _expiryDateDesc;
        private bool _expiryDateAsc;
        private bool _documentNameAsc;
        private bool _documentNameDesc;

        public DocumentSortingPopupViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            Analytics.TrackEvent("Document Sorting Popup Page has been accessed");
        }

        public int SortNumber { get; set; }

        public bool IssuedDateDesc
        {
            get { return _issuedDateDesc; }
            set { SetProperty(ref _issuedDateDesc, value); }
        }

        public bool IssuedDateAsc
        {
            get { return _issuedDateAsc; }
            set { SetProperty(ref _issuedDateAsc, value); }
        }

        public bool ExpiryDateDesc
        {
            get { return _expiryDateDesc; }
            set { SetProperty(ref _expiryDateDesc, value); }
        }

        public bool ExpiryDateAsc
        {
            get { return _expiryDateAsc; }
            set { SetProperty(ref _expiryDateAsc, value); }
        }

        public bool DocumentNameAsc
        {
            get { return _documentNameAsc; }
            set { SetProperty(ref _documentNameAsc, value); }
        }

        public bool DocumentNameDesc
        {
            get { return _documentNameDesc; }
            set { SetProperty(ref _documentNameDesc, value); }
        }

        public DelegateCommand CancelCommand =>
            _cancelCommand ?? (_cancelCommand = new DelegateCommand(ExecuteCancelCommand));

        /// <summary>
        /// Returns only the FromDocumentPopup marker, so the list keeps its order.
        /// </summary>
        async void ExecuteCancelCommand()
        {
            NavigationParameters param = new NavigationParameters();
            param.Add("FromDocumentPopup", true);
            await _navigationService.PopupGoBackAsync(param);
        }

        public DelegateCommand ApplyCommand =>
            _applyCommand ?? (_applyCommand = new DelegateCommand(ExecuteApplyCommand));

        async void ExecuteApplyCommand()
        {
            NavigationParameters param = new NavigationParameters();
            param.Add("FromDocumentPopup", true);
            param.Add("ApplyDocumentSorting", true);
            param.Add("SortNumber", SortNumber);
            await _navigationService.PopupGoBackAsync(param);
        }

        /// <summary>
        /// Called by the page after a toggle tap has left exactly one button selected.
        /// </summary>
        public void SetSortNumber()
        {
            if (IssuedDateDesc)
                SortNumber = 0;
            else if (IssuedDateAsc)
                SortNumber = 1;
            else if (ExpiryDateDesc)
                SortNumber = 2;
            else if (ExpiryDateAsc)
                SortNumber = 3;
            else if (DocumentNameAsc)
                SortNumber = 4;
            else if (DocumentNameDesc)
                SortNumber = 5;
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
        /// Shows the list's current order as the selected button.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            if (parameters.ContainsKey("SortNumber"))
                SortNumber = Convert.ToInt32(parameters["SortNumber"]);

            IssuedDateDesc = SortNumber == 0;
            IssuedDateAsc = SortNumber == 1;
            ExpiryDateDesc = SortNumber == 2;
            ExpiryDateAsc = SortNumber == 3;
            DocumentNameAsc = SortNumber == 4;
            DocumentNameDesc = SortNumber == 5;
        }
    }
}
