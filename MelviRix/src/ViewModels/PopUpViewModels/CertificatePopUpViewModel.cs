/*
 * Shows a searchable, alphabetically grouped list of certificates in a popup and returns the one
 * the user picks. OnNavigatingTo takes a CertificatesEntity from the "CertificatesContainer"
 * navigation parameter and builds the first grouped view. The search command rebuilds
 * GroupedCertificates from that same container each time it runs, so filtering never changes the
 * source list. Choosing a certificate closes the popup and passes it back under
 * "SelectedCertificate"; closing the menu goes back with no parameters.
 */
using MelviRix.Common.CommonServices;
using MelviRix.Common.CommonServices.Grouping;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Common.FileServices;
using MelviRix.Common.LocalStorage;
using MelviRix.Common.PageTimeoutService;
using MelviRix.Common.Settings;
using MelviRix.Entities.CommonEntities.Certificates;
using MelviRix.Helpers;
using MelviRix.Managers;
using MelviRix.Managers.Conversation;
using MelviRix.Managers.Notification;
using MelviRix.PushNotification.Services;
using System;
using System.Linq;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace MelviRix.ViewModels.PopUpViewModels
{
    public class CertificatePopUpViewModel : BaseViewModel
    {
        #region -- Public properties --

        /// <summary>
        /// Search text bound from the view; the search command reads this property, not its command
        /// argument.
        /// </summary>
        string _SearchItem;
        public string SearchItem
        {
            get => _SearchItem;
            set => SetProperty(ref _SearchItem, value);
        }

        /// <summary>
        /// Source list for every rebuild of GroupedCertificates; it is set only on navigation and
        /// never filtered in place.
        /// </summary>
        CertificatesEntity _CertificatesContainer;
        public CertificatesEntity CertificatesContainer
        {
            get => _CertificatesContainer;
            set => SetProperty(ref _CertificatesContainer, value);
        }

        /// <summary>
        /// Each search or navigation assigns a new collection instead of editing this one, so
        /// SetProperty raises a change for the whole list.
        /// </summary>
        SmartObservableCollection<GroupingService<string, CertificateEntity>> _GroupedCertificates;
        public SmartObservableCollection<GroupingService<string, CertificateEntity>> GroupedCertificates
        {
            get => _GroupedCertificates;
            set => SetProperty(ref _GroupedCertificates, value);
        }
        #endregion

        #region -- Public Commands --

        DelegateCommand<string> _SearchItemCommand;
        public DelegateCommand<string> SearchItemCommand => _SearchItemCommand ??
            (_SearchItemCommand = new DelegateCommand<string>(ExecuteSearchItemCommand));

        /// <summary>
        /// The searchItem argument is not read; filtering uses the SearchItem property, and null,
        /// empty or whitespace text shows the full list.
        /// </summary>
        void ExecuteSearchItemCommand(string searchItem)
        {
            if (string.IsNullOrWhiteSpace(SearchItem))
            {
                // Sorts by name, then groups on the upper-cased first character; GroupBy keeps
                // sorted order, so "beta", "Alpha", "apex" become "A": Alpha, apex and "B": beta.
                var groupedCertificate = CertificatesContainer.Certificates.OrderBy(x => x.CertificateName)
                   .GroupBy<CertificateEntity, string>(x => x.CertificateName[0].ToString().ToUpperInvariant())
                   .Select(x => new GroupingService<string, CertificateEntity>(x.Key, x))
                   .ToList();
                GroupedCertificates = new SmartObservableCollection<GroupingService<string, CertificateEntity>>(groupedCertificate);
            }
            else
            {
                // Matching is a case-insensitive substring test on lower-cased text; with the
                // names above, "AP" becomes "ap" and matches only "apex", giving a single "A"
                // group.
                var groupedCertificate = CertificatesContainer.Certificates.Where(x => x.CertificateName.ToLower().Contains(SearchItem.ToLower())).OrderBy(x => x.CertificateName)
                   .GroupBy<CertificateEntity, string>(x => x.CertificateName[0].ToString().ToUpperInvariant())
                   .Select(x => new GroupingService<string, CertificateEntity>(x.Key, x))
                   .ToList();
                GroupedCertificates = new SmartObservableCollection<GroupingService<string, CertificateEntity>>(groupedCertificate);
            }
        }

        DelegateCommand<CertificateEntity> _GetCertificateCommand;
        public DelegateCommand<CertificateEntity> GetCertificateCommand => _GetCertificateCommand ??
            (_GetCertificateCommand = new DelegateCommand<CertificateEntity>(ExecuteGetCertificateCommand));
        /// <summary>
        /// Sends the tapped certificate back to the opening page under the "SelectedCertificate"
        /// key.
        /// </summary>
        void ExecuteGetCertificateCommand(CertificateEntity item)
        {
            var navigationParam = new NavigationParameters()
            {
                { "SelectedCertificate", item}
            };
            NavigationService.PopupGoBackAsync(navigationParam, false);
        }

        DelegateCommand _CloseMenuCommand;
        public DelegateCommand CloseMenuCommand => _CloseMenuCommand ?? (_CloseMenuCommand = new DelegateCommand(ExecuteCloseMenuCommand));
        /// <summary>
        /// Goes back without parameters, so the opening page gets no "SelectedCertificate" entry.
        /// </summary>
        async void ExecuteCloseMenuCommand()
        {
            await NavigationService.PopupGoBackAsync();
        }
        #endregion

        #region -- Public Methods --
        public CertificatePopUpViewModel(INavigationService navigationService,
                                        IPageDialogService pageDialogService,
                                        IMessageHelper messageHelperService,
                                        INotificationManager notificationManager,
                                        IConversationManager conversationManager,
                                        IAnnouncementManager announcementManager,
                                        IPinStorage pinStorage,
                                        ISettings settings,
                                        INotificationRegistrationService notificationRegistrationService,
                                        IPageTimeoutService pageTimeoutService,
                                        IPicture picture) : base(navigationService, pageDialogService, messageHelperService, notificationManager, conversationManager, announcementManager, pinStorage, settings, notificationRegistrationService, pageTimeoutService, picture)
        {
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            // Starts from an empty container; if the parameter is missing, GroupedCertificates is
            // not rebuilt here.
            CertificatesContainer = new CertificatesEntity();

            if (parameters.ContainsKey("CertificatesContainer"))
            {
                CertificatesContainer = (CertificatesEntity)parameters["CertificatesContainer"];
                // Same ordering and first-letter grouping as an empty search, so the first view
                // matches a cleared search box.
                var groupedCertificate = CertificatesContainer.Certificates.OrderBy(x => x.CertificateName)
                    .GroupBy<CertificateEntity, string>(x => x.CertificateName[0].ToString().ToUpperInvariant())
                    .Select(x => new GroupingService<string, CertificateEntity>(x.Key, x))
                    .ToList();
                GroupedCertificates = new SmartObservableCollection<GroupingService<string, CertificateEntity>>(groupedCertificate);
            }
        }
        #endregion
    }
}
