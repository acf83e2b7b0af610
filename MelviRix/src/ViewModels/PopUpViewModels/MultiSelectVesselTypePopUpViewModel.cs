/*
 * Shows a popup where the user picks several vessel types from a list passed in by the calling
 * page, and sends the picked types back to that page. OnNavigatingTo wraps each incoming type in a
 * selectable item and ticks the ones the caller already chose. It then keeps that full list in
 * CompleteListVesselType, and VesselTypes holds whatever the view shows. Searching swaps
 * VesselTypes for a filtered list, and the VesselTypes setter copies ticks from the new list into
 * the full list by matching descriptions. Done and Cancel both restore the full list and return
 * every ticked type under the selected-list key.
 */
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Entities.CommonEntities.VesselTypes;
using MelviRix.Helpers;
using MelviRix.Managers.CommonService;
using MelviRix.Managers.Notification;
using MelviRix.Models;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System.Linq;

namespace MelviRix.ViewModels.PopUpViewModels
{
    public class MultiSelectVesselTypePopUpViewModel : BaseViewModel
    {
        private readonly ICommonServiceManager _commonServiceManager;

        /// <summary>
        /// While true, the VesselTypes setter skips copying ticks into CompleteListVesselType;
        /// OnNavigatingTo holds it true until the full list is assigned.
        /// </summary>
        private bool _IsFirstLoad;
        public bool IsFirstLoad
        {
            get { return _IsFirstLoad; }
            set { SetProperty(ref _IsFirstLoad, value); }
        }

        private VesselTypesEntity _VesselTypeResult;
        public VesselTypesEntity VesselTypeResult
        {
            get { return _VesselTypeResult; }
            set { SetProperty(ref _VesselTypeResult, value); }
        }

        private VesselTypesEntity _VesselTypesSelectedParameter;
        public VesselTypesEntity VesselTypesSelectedParameter
        {
            get { return _VesselTypesSelectedParameter; }
            set { SetProperty(ref _VesselTypesSelectedParameter, value); }
        }

        private SmartObservableCollection<SelectableDataModel<VesselTypeEntity>> _VesselTypes;
        public SmartObservableCollection<SelectableDataModel<VesselTypeEntity>> VesselTypes
        {
            get { return _VesselTypes; }
            set
            {
                SetProperty(ref _VesselTypes, value);

                // The loop reads the ticked items of the list just assigned and sets IsSelected on
                // full-list items with the same description. It only sets ticks and never clears
                // them. For example, with a full list of Bulk Carrier and Oil Tanker, a filtered
                // list holding a ticked Oil Tanker ticks the full list's Oil Tanker.
                if (!IsFirstLoad)
                {
                    var itemSelectedList = _VesselTypes.Where(x => x.IsSelected).ToList();

                    if (itemSelectedList.Count != 0 || itemSelectedList != null)
                    {
                        foreach (var itemSelected in itemSelectedList)
                        {
                            foreach (var item in CompleteListVesselType.Where(x => x.Data.VesselTypeDescription == itemSelected.Data.VesselTypeDescription))
                            {
                                item.IsSelected = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refers to the same collection object that VesselTypes held when OnNavigatingTo finished,
        /// so toggles made before any search land in it directly.
        /// </summary>
        private SmartObservableCollection<SelectableDataModel<VesselTypeEntity>> _CompleteListVesselType;
        public SmartObservableCollection<SelectableDataModel<VesselTypeEntity>> CompleteListVesselType
        {
            get { return _CompleteListVesselType; }
            set { SetProperty(ref _CompleteListVesselType, value); }
        }

        private string _SearchItem;
        public string SearchItem
        {
            get { return _SearchItem; }
            set { SetProperty(ref _SearchItem, value); }
        }

        private DelegateCommand _SearchItemCommand;
        public DelegateCommand SearchItemCommand => _SearchItemCommand ?? (_SearchItemCommand = new DelegateCommand(ExecuteSearchItemCommand));
        private void ExecuteSearchItemCommand()
        {
            // An empty or whitespace-only search shows the whole list again.
            if (string.IsNullOrWhiteSpace(SearchItem))
            {
                VesselTypes = CompleteListVesselType;

                return;
            }

            // The match is a case-insensitive substring test because both sides are lowercased
            // first. For example, "tank" matches "Oil Tanker" but not "Bulk Carrier".
            var resultSearched = CompleteListVesselType.Where(x => x.Data.VesselTypeDescription.ToLower().Contains(SearchItem.ToLower())).ToList();

            VesselTypes
                = new SmartObservableCollection<SelectableDataModel<VesselTypeEntity>>(resultSearched);
        }

        private DelegateCommand _CancelCommand;
        public DelegateCommand CancelCommand => _CancelCommand ?? (_CancelCommand = new DelegateCommand(ExecuteCancelCommand));
        private async void ExecuteCancelCommand()
        {
            // Both commands go back to the full list before collecting, so ticked items hidden by
            // the current search are still returned.
            VesselTypes = CompleteListVesselType;

            var vesselTypeList = VesselTypes.Where(x => x.IsSelected).Select(x => x.Data).ToList();
            var result = new VesselTypesEntity { VesselTypes = vesselTypeList };

            var navigationParameters = new NavigationParameters();
            // Done uses this same key, so the calling page gets the current ticks whichever button
            // was pressed.
            navigationParameters.Add("ApplicantSeaServiceSelectedVesselTypeList", result);

            await NavigationService.PopupGoBackAsync(navigationParameters);
        }

        private DelegateCommand _DoneCommand;
        public DelegateCommand DoneCommand => _DoneCommand ?? (_DoneCommand = new DelegateCommand(ExecuteDoneCommand));
        private async void ExecuteDoneCommand()
        {
            VesselTypes = CompleteListVesselType;

            var vesselTypeList = VesselTypes.Where(x => x.IsSelected).Select(x => x.Data).ToList();
            var result = new VesselTypesEntity { VesselTypes = vesselTypeList };

            var navigationParameters = new NavigationParameters();
            navigationParameters.Add("ApplicantSeaServiceSelectedVesselTypeList", result);

            await NavigationService.PopupGoBackAsync(navigationParameters);
        }

        private DelegateCommand<SelectableDataModel<VesselTypeEntity>> _SelectCommand;
        public DelegateCommand<SelectableDataModel<VesselTypeEntity>> SelectCommand => _SelectCommand ?? (_SelectCommand = new DelegateCommand<SelectableDataModel<VesselTypeEntity>>(ExecuteSelectCommand));
        private void ExecuteSelectCommand(SelectableDataModel<VesselTypeEntity> obj)
        {
            // Flips the item's own flag, so the item changes in whichever list currently holds it.
            obj.IsSelected = !obj.IsSelected;
        }

        public MultiSelectVesselTypePopUpViewModel(INavigationService navigationService, IPageDialogService pageDialogService, IMessageHelper messageHelperService, INotificationManager notificationManager, ICommonServiceManager commonServiceManager) : base(navigationService, pageDialogService, messageHelperService, notificationManager)
        {
            _commonServiceManager = commonServiceManager;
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

            // Set before VesselTypes is assigned below so that the setter's copy loop stays off
            // during setup.
            IsFirstLoad = true;

            VesselTypesSelectedParameter = new VesselTypesEntity();
            VesselTypeResult = new VesselTypesEntity();

            VesselTypes = new SmartObservableCollection<SelectableDataModel<VesselTypeEntity>>();

            if (parameters.ContainsKey("ApplicantSeaServiceVesselTypeList"))
            {
                VesselTypeResult = (VesselTypesEntity)parameters["ApplicantSeaServiceVesselTypeList"];
            }

            // Every incoming type becomes a new entity with only its code, description and id
            // copied, and starts unticked. If no list parameter arrives, VesselTypeResult stays
            // the empty entity created above.
            foreach (var item in VesselTypeResult.VesselTypes)
            { 
                VesselTypes.Add(new SelectableDataModel<VesselTypeEntity>
                {
                    Data = new VesselTypeEntity
                    {
                        VesselTypeCode = item.VesselTypeCode,
                        VesselTypeDescription = item.VesselTypeDescription,
                        VesselTypeId = item.VesselTypeId
                    },
                    IsSelected = false
                });
            }

            if (parameters.ContainsKey("ApplicantSeaServiceSelectedVesselTypeList"))
            {
                VesselTypesSelectedParameter = (VesselTypesEntity)parameters["ApplicantSeaServiceSelectedVesselTypeList"];

                foreach (var item in VesselTypesSelectedParameter.VesselTypes)
                {
                    // Preselection matches on VesselTypeCode, while the VesselTypes setter matches
                    // on VesselTypeDescription.
                    foreach (var select in VesselTypes.Where(x => x.Data.VesselTypeCode == item.VesselTypeCode))
                    {
                        select.IsSelected = true;
                    }
                }
            }

            // Both properties now refer to one collection instance until a search assigns a new
            // VesselTypes.
            CompleteListVesselType = VesselTypes;

            // From here on, every assignment to VesselTypes copies its ticks into the full list.
            IsFirstLoad = false;
        }
    }
}
