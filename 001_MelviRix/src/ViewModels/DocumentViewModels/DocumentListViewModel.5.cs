using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Navigation;
using AutoMapper;
using MelviRix.Entities.Document;
using MelviRix.Entities.Document.DocumentRequirement;
using MelviRix.Managers.Document;
using MelviRix.Entities;

namespace MelviRix.ViewModels.DocumentViewModels
{
    public partial class DocumentListViewModel : BaseViewModel, INavigatingAware, INavigatedAware, INavigationAware
    {
        #region Methods

        /// <summary>
        /// Prism calls this on every arrival at the page. Being async void, any exception that
        /// escapes the try block below is not returned to Prism. The catch at the end turns
        /// everything thrown inside the try into the generic error alert and a back navigation.
        /// </summary>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Shared navigation setup runs before the parameters are read, so the base state is in
            // place before this page's own fields are filled.
            PrepareNavigation(parameters);

            // Each identity value is copied only when its key is present. A missing key leaves the
            // value from an earlier visit unchanged, which matters for Back navigation, where
            // these keys may not be passed again.
            if (parameters.ContainsKey("UserName"))
                UserNameLocal = (string)parameters["UserName"];

            if (parameters.ContainsKey("SeafarerID"))
                UserID = (string)parameters["SeafarerID"];

            if (parameters.ContainsKey("DisplayedName"))
                DisplayName = (string)parameters["DisplayedName"];

            if (parameters.ContainsKey("ProfilePicture"))
                ProfileImage = (string)parameters["ProfilePicture"];

            if (parameters.ContainsKey("CountryCode"))
                CountryCode = (string)parameters["CountryCode"];

            if (parameters.ContainsKey("DisplayID"))
                DisplayID = (string)parameters["DisplayID"];

            // These are the twelve document type codes the filter panels know. The list is only
            // used for its count, so the baseline panel's includedTypesCount is 12. Adding a type
            // here without adding a matching Type...Enabled flag below makes that count disagree
            // with the flags.
            var typeCodes = new List<string>
            {
                "CER",
                "EMP",
                "INT",
                "MED",
                "PAS",
                "SMB",
                "SPE",
                "TST",
                "VIS",
                "CRS",
                "OCS",
                "CBT"
            };

            // The OK button caption is read once and shared by most alerts. The connectivity alert
            // reads the same message key again inline.
            var okButtonText = MessageHelperService.GetMessage("MESSAGE_INFO_001");

            try
            {
                // Both the empty-state label and the list stay hidden while loading. Only the
                // final status block turns one of them back on: the list for code 0, or the empty
                // label for code 102.
                NoRecordVisible = false;
                StackIsVisible = false;

                //Verify if there was any Change on navigation mode
                Prism.Navigation.NavigationMode navigationMode =
                                       (Prism.Navigation.NavigationMode)parameters["__NavigationMode"];
                //

                if (navigationMode == Prism.Navigation.NavigationMode.New)
                {
                    // A New navigation does a full load: an initial request, then possibly a
                    // second request scoped to one service contract. Back navigation reuses the
                    // Document already held.
                    IsBusy = true;

                    //Get Seafarer Document
                    var document =
                        await _documentManager.GetDocuments(UserNameLocal, null, null);
                    //

                    //if no connectivity
                    if (!_networkConnectivity.CheckConnection())
                    {
                        IsBusy = false;

                        await PageDialogService.DisplayAlertAsync(string.Empty,
                            MessageHelperService.GetMessage("MESSAGE_ERROR_010"),
                            MessageHelperService.GetMessage("MESSAGE_INFO_001"));
                        // The page pops itself so the user is not left on an empty list.
                        await NavigationService.GoBackAsync();
                        return;
                    }

                    //Valid Seaferer Profile not found
                    if (document.StatusCode == 100)
                    {
                        IsBusy = false;

                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), okButtonText);
                        ExecuteBackCommand();
                        return;
                    }
                    //not authorized, invalid token, stop application and go back to login
                    if (document.StatusCode == 401)
                    {
                        IsBusy = false;

                        await PageDialogService.DisplayAlertAsync(string.Empty,
                         MessageHelperService.GetMessage("MESSAGE_ERROR_014"), okButtonText);

                        await this.ExecuteLogOut();

                        SetNotAuthorized();
                        return;
                    }

                    //Correcto
                    if (document.StatusCode == 0)
                    {
                        //Planned service
                        PlannedServiceReqEntity = new PlannedServiceReqEntity();

                        //The second panel for actual service include 
                        //"Validation-1-Compliance requirements due to duty on port or country" 
                        CurrentServiceReqEntity = new CurrentServiceReqEntity();

                        //The first show the whole document requirements, can be previos from or "Validation-0-Baseline"
                        ServiceReqEntity = new ServiceReqEntity();
                        //

                        //Both panels at top are not selected by default
                        CurrentServiceReqEntity.ServiceEnabled = false;
                        PlannedServiceReqEntity.ServiceEnabled = false;

                        // When the page is opened from a notification, the list is reloaded
                        // without any service scope and both service ids are cleared. This forces
                        // the office-documents branch further down and leaves both service panels
                        // disabled.
                        if (parameters["IsFromNotification"] != null)
                        {
                            //Get Seafarer Document without any service
                            document = await _documentManager
                                .GetDocuments(UserNameLocal, null, true);
                            //

                            document.CurrentServiceId = null;
                            document.PlannedServiceId = null;
                        }

                        //CurrentServiceId for requested docutment
                        if (document.CurrentServiceId.HasValue)
                        {
                            //Get Seafarer Document filtered for current service contract
                            document = await _documentManager
                                .GetDocuments(UserNameLocal, document.CurrentServiceId, false);

                            //Check "Document Request Status" on result
                            //Valid Seaferer Profile not found
                            if (document.StatusCode == 100)
                            {
                                IsBusy = false;

                                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), okButtonText);
                                ExecuteBackCommand();
                                return;
                            }
                            //Without contract found
                            else if (document.StatusCode == 101)
                            {
                                IsBusy = false;

                                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), okButtonText);

                                ExecuteBackCommand();
                                return;
                            }
                            //not authorized, invalid token, stop application and go back to login
                            else if (document.StatusCode == 401)
                            {
                                IsBusy = false;

                                await PageDialogService.DisplayAlertAsync(string.Empty,
                                 MessageHelperService.GetMessage("MESSAGE_ERROR_014"), okButtonText);

                                await this.ExecuteLogOut();

                                SetNotAuthorized();
                                return;
                            }
                            else
                            {
                                // When the current contract loads, its panel is both enabled and
                                // pre-selected, so it is the default view over the planned one.
                                CurrentServiceReqEntity.ServiceEnabled = true;
                                CurrentServiceReqEntity.ServiceSelected = true;

                                CurrentServiceReqEntity.CurrentServiceVessel = document.CurrentServiceVessel;

                                // This collects the distinct type codes that have at least one
                                // Valid or SoonToExpire document. For example, two valid CER
                                // records and one soon-to-expire MED record give ["CER", "MED"],
                                // which turns on two type flags and sets includedTypesCount to 2.
                                var certificatedSeafarerStatusCodes = document.SeafarerDocumentStatuses
                                    .Where(x => x.StatusCode == SeafarerDocumentStatus.Valid
                                        || x.StatusCode == SeafarerDocumentStatus.SoonToExpire)
                                    .Select(x => x.DocumentTypeCode)
                                    .Distinct().ToList();

                                foreach (var item in certificatedSeafarerStatusCodes)
                                {
                                    // Codes outside the twelve known ones match no case. They
                                    // still count in includedTypesCount, because that count is
                                    // taken from the list, not from the flags that were set.
                                    switch (item)
                                    {
                                        case "CER":
                                            CurrentServiceReqEntity.TypeCertificateEnabled = true;
                                            break;
                                        case "EMP":
                                            CurrentServiceReqEntity.TypeEmploymentDocumentsEnabled = true;
                                            break;
                                        case "INT":
                                            CurrentServiceReqEntity.TypeInternalDocumentsEnabled = true;
                                            break;
                                        case "MED":
                                            CurrentServiceReqEntity.TypeMedicalEnabled = true;
                                            break;
                                        case "PAS":
                                            CurrentServiceReqEntity.TypePassportEnabled = true;
                                            break;
                                        case "SMB":
                                            CurrentServiceReqEntity.TypeSeamansBookEnabled = true;
                                            break;
                                        case "SPE":
                                            CurrentServiceReqEntity.TypeSpecialCompetencyEnabled = true;
                                            break;
                                        case "TST":
                                            CurrentServiceReqEntity.TypeTestEnabled = true;
                                            break;
                                        case "VIS":
                                            CurrentServiceReqEntity.TypeVisaEnabled = true;
                                            break;
                                        case "OCS":
                                            CurrentServiceReqEntity.TypeOffshoreCourseEnabled = true;
                                            break;
                                        case "CRS":
                                            CurrentServiceReqEntity.TypeCourseEnabled = true;
                                            break;
                                        case "CBT":
                                            CurrentServiceReqEntity.TypeCBTEnabled = true;
                                            break;
                                    }
                                }

                                CurrentServiceReqEntity.includedTypesCount = certificatedSeafarerStatusCodes.Count;
                                // For a service panel, the status choices are Complied, Soon to
                                // expire, Expired and Missing. Plain Valid is turned off here.
                                CurrentServiceReqEntity.StatusCompliedEnabled = true;
                                CurrentServiceReqEntity.StatusSoonToExpireEnabled = true;
                                CurrentServiceReqEntity.StatusExpiredEnabled = true;
                                CurrentServiceReqEntity.StatusMissingEnabled = true;
                                CurrentServiceReqEntity.StatusValidEnabled = false;
                                CurrentServiceReqEntity.SeaServicesTitleIsVisible = true;
                            }
                        }

                        //PlannedServiceId for requested docutment
                        if (document.PlannedServiceId.HasValue)
                        {
                            PlannedServiceReqEntity.ServiceEnabled = true;

                            // The planned contract is requested only when the current one did not
                            // load. When the current contract did load, the planned panel is still
                            // enabled but keeps the current contract's document set, so its vessel
                            // and type flags below come from that set.
                            if (CurrentServiceReqEntity.ServiceEnabled == false)
                            {
                                // With no current contract, the planned panel becomes the default
                                // selection.
                                PlannedServiceReqEntity.ServiceSelected = true;

                                //Get Seafarer Document filtered for planned service contract
                                document = await _documentManager
                                    .GetDocuments(UserNameLocal, document.PlannedServiceId, false);

                                //Check "Document Request Status" on result
                                //Valid Seaferer Profile not found
                                if (document.StatusCode == 100)
                                {
                                    IsBusy = false;

                                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), okButtonText);
                                    ExecuteBackCommand();
                                    return;
                                }
                                //Without contract found
                                else if (document.StatusCode == 101)
                                {
                                    IsBusy = false;

                                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), okButtonText);

                                    ExecuteBackCommand();
                                    return;
                                }
                                //not authorized, invalid token, stop application and go back to login
                                else if (document.StatusCode == 401)
                                {
                                    IsBusy = false;

                                    await PageDialogService.DisplayAlertAsync(string.Empty,
                                     MessageHelperService.GetMessage("MESSAGE_ERROR_014"), okButtonText);

                                    await this.ExecuteLogOut();

                                    SetNotAuthorized();
                                    return;
                                }
                            }

                            // Here `document` is whichever contract-scoped result was loaded last,
                            // so this vessel value depends on the branch taken above.
                            PlannedServiceReqEntity.PlannedServiceVessel = document.PlannedServiceVessel;

                            // This is the same type derivation as for the current panel, repeated
                            // for the planned panel and applied to whichever document set is held
                            // now.
                            var certificatedSeafarerStatusCodes = document.SeafarerDocumentStatuses
                                .Where(x => x.StatusCode == SeafarerDocumentStatus.Valid
                                    || x.StatusCode == SeafarerDocumentStatus.SoonToExpire)
                                .Select(x => x.DocumentTypeCode)
                                .Distinct().ToList();

                            foreach (var item in certificatedSeafarerStatusCodes)
                            {
                                switch (item)
                                {
                                    case "CER":
                                        PlannedServiceReqEntity.TypeCertificateEnabled = true;
                                        break;
                                    case "EMP":
                                        PlannedServiceReqEntity.TypeEmploymentDocumentsEnabled = true;
                                        break;
                                    case "INT":
                                        PlannedServiceReqEntity.TypeInternalDocumentsEnabled = true;
                                        break;
                                    case "MED":
                                        PlannedServiceReqEntity.TypeMedicalEnabled = true;
                                        break;
                                    case "PAS":
                                        PlannedServiceReqEntity.TypePassportEnabled = true;
                                        break;
                                    case "SMB":
                                        PlannedServiceReqEntity.TypeSeamansBookEnabled = true;
                                        break;
                                    case "SPE":
                                        PlannedServiceReqEntity.TypeSpecialCompetencyEnabled = true;
                                        break;
                                    case "TST":
                                        PlannedServiceReqEntity.TypeTestEnabled = true;
                                        break;
                                    case "VIS":
                                        PlannedServiceReqEntity.TypeVisaEnabled = true;
                                        break;
                                    case "OCS":
                                        PlannedServiceReqEntity.TypeOffshoreCourseEnabled = true;
                                        break;
                                    case "CRS":
                                        PlannedServiceReqEntity.TypeCourseEnabled = true;
                                        break;
                                    case "CBT":
                                        PlannedServiceReqEntity.TypeCBTEnabled = true;
                                        break;
                                }
                            }

                            PlannedServiceReqEntity.includedTypesCount = certificatedSeafarerStatusCodes.Count;

                            foreach (int item in document.SeafarerDocumentStatuses
                                .Select(x => x.StatusCode)
                                .Distinct().ToList())
                            {
                                switch (item)
                                {
                                    case 0:
                                        PlannedServiceReqEntity.StatusValidEnabled = true;
                                        break;
                                    case 1:
                                        PlannedServiceReqEntity.StatusSoonToExpireEnabled = true;
                                        break;
                                    case 2:
                                        PlannedServiceReqEntity.StatusExpiredEnabled = true;
                                        break;
                                    case 3:
                                        PlannedServiceReqEntity.StatusMissingEnabled = true;
                                        break;
                                }
                            }

                            // These fixed assignments run after the status loop, so the planned
                            // panel always ends with Complied, Soon to expire, Expired and Missing
                            // on, and Valid off, whatever the loop set.
                            PlannedServiceReqEntity.StatusCompliedEnabled = true;
                            PlannedServiceReqEntity.StatusSoonToExpireEnabled = true;
                            PlannedServiceReqEntity.StatusExpiredEnabled = true;
                            PlannedServiceReqEntity.StatusMissingEnabled = true;
                            PlannedServiceReqEntity.StatusValidEnabled = false;
                            PlannedServiceReqEntity.SeaServicesTitleIsVisible = true;
                        }
                        //

                        if (document.CurrentServiceId.HasValue || document.PlannedServiceId.HasValue)
                        {
                            ServiceReqEntity.TypeCertificateEnabled = true;
                            ServiceReqEntity.TypeEmploymentDocumentsEnabled = true;
                            ServiceReqEntity.TypeInternalDocumentsEnabled = true;
                            ServiceReqEntity.TypeMedicalEnabled = true;
                            ServiceReqEntity.TypePassportEnabled = true;
                            ServiceReqEntity.TypeSeamansBookEnabled = true;
                            ServiceReqEntity.TypeSpecialCompetencyEnabled = true;
                            ServiceReqEntity.TypeTestEnabled = true;
                            ServiceReqEntity.TypeVisaEnabled = true;
                            ServiceReqEntity.TypeCourseEnabled = true;
                            ServiceReqEntity.TypeOffshoreCourseEnabled = true;
                            ServiceReqEntity.TypeCBTEnabled = true;

                            // 12, taken from typeCodes.Count.
                            ServiceReqEntity.includedTypesCount = typeCodes.Count;

                            ServiceReqEntity.SeaServicesTitleIsVisible = true;
                            ServiceReqEntity.StatusSoonToExpireEnabled = true;
                            ServiceReqEntity.StatusExpiredEnabled = true;
                            // The baseline panel filters by validity, not by requirement
                            // compliance, so Missing and Complied are off and Valid is on.
                            ServiceReqEntity.StatusMissingEnabled = false;
                            ServiceReqEntity.StatusValidEnabled = true;
                            ServiceReqEntity.StatusCompliedEnabled = false;
                        }

                        //if no service present at this point, is a normal user                        
                        if (!document.CurrentServiceId.HasValue && !document.PlannedServiceId.HasValue)
                        {
                            //Get Document filter for SOLTAZO Office
                            document = await _documentManager.GetDocuments(UserNameLocal, null, true);
                            //

                            //Check "Document Request Status" on result
                            if (document.StatusCode == 100)
                            {
                                IsBusy = false;

                                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), okButtonText);
                                ExecuteBackCommand();
                                return;
                            }
                            //not authorized, invalid token, stop application and go back to login
                            else if (document.StatusCode == 401)
                            {
                                IsBusy = false;

                                await PageDialogService.DisplayAlertAsync(string.Empty,
                                 MessageHelperService.GetMessage("MESSAGE_ERROR_014"), okButtonText);

                                await this.ExecuteLogOut();

                                SetNotAuthorized();
                                return;
                            }

                            ServiceReqEntity.TypeCertificateEnabled = true;
                            ServiceReqEntity.TypeEmploymentDocumentsEnabled = true;
                            ServiceReqEntity.TypeInternalDocumentsEnabled = true;
                            ServiceReqEntity.TypeMedicalEnabled = true;
                            ServiceReqEntity.TypePassportEnabled = true;
                            ServiceReqEntity.TypeSeamansBookEnabled = true;
                            ServiceReqEntity.TypeSpecialCompetencyEnabled = true;
                            ServiceReqEntity.TypeTestEnabled = true;
                            ServiceReqEntity.TypeVisaEnabled = true;
                            ServiceReqEntity.TypeCourseEnabled = true;
                            ServiceReqEntity.TypeOffshoreCourseEnabled = true;
                            ServiceReqEntity.TypeCBTEnabled = true;

                            ServiceReqEntity.includedTypesCount = typeCodes.Count;

                            ServiceReqEntity.SeaServicesTitleIsVisible = false;
                            ServiceReqEntity.StatusSoonToExpireEnabled = true;
                            ServiceReqEntity.StatusExpiredEnabled = true;
                            ServiceReqEntity.StatusMissingEnabled = false;
                            ServiceReqEntity.StatusValidEnabled = true;
                            ServiceReqEntity.StatusCompliedEnabled = false;
                            //
                        }
                        //


                        //Assing Document Itens to VM
                        Document = document;
                    }
                    else
                    {
                        IsBusy = false;

                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), okButtonText);

                        ExecuteBackCommand();
                        return;
                    }
                }

                //Se viene de o Document Popup
                else if (navigationMode == Prism.Navigation.NavigationMode.Back)
                {
                    bool fromDocumentPopup = false;
                    bool applyDocumentFilter = false;
                    bool applyDocumentSorting = false;

                    ServiceReqEntity serviceReqEntity = null;

                    // Missing keys leave these flags false. If neither filter nor sorting applies,
                    // the list is simply hidden and re-shown by the final status block.
                    if (parameters.ContainsKey("FromDocumentPopup"))
                        fromDocumentPopup = Convert.ToBoolean(parameters["FromDocumentPopup"]);

                    if (parameters.ContainsKey("ApplyDocumentFilter"))
                        applyDocumentFilter = Convert.ToBoolean(parameters["ApplyDocumentFilter"]);

                    if (parameters.ContainsKey("ApplyDocumentSorting"))
                        applyDocumentSorting = Convert.ToBoolean(parameters["ApplyDocumentSorting"]);

                    // Filtering takes priority over sorting when the popup reports both.
                    if (fromDocumentPopup && applyDocumentFilter)
                    {
                        IsBusy = true;

                        bool serviceCurrentSelected = false;
                        bool servicePlannedSelected = false;
                        bool serviceCurrentEnabled = false;
                        bool servicePlannedEnabled = false;

                        if (parameters.ContainsKey("ServiceCurrentSelected"))
                            serviceCurrentSelected = Convert.ToBoolean(parameters["ServiceCurrentSelected"]);

                        if (parameters.ContainsKey("ServicePlannedSelected"))
                            servicePlannedSelected = Convert.ToBoolean(parameters["ServicePlannedSelected"]);

                        if (parameters.ContainsKey("ServiceCurrentEnabled"))
                            serviceCurrentEnabled = Convert.ToBoolean(parameters["ServiceCurrentEnabled"]);

                        if (parameters.ContainsKey("ServicePlannedEnabled"))
                            servicePlannedEnabled = Convert.ToBoolean(parameters["ServicePlannedEnabled"]);

                        //Validar val "DocumentFilter"
                        if (parameters.ContainsKey("ServiceReqEntity"))
                        {
                            // The edited filter comes back as a baseline ServiceReqEntity. It is
                            // mapped onto the panel the user had selected, so each panel keeps its
                            // own filter state between popup visits.
                            serviceReqEntity = (ServiceReqEntity)parameters["ServiceReqEntity"];

                            if (serviceCurrentSelected)
                                CurrentServiceReqEntity = _serviceMapper.Map<CurrentServiceReqEntity>(serviceReqEntity);
                            else if (servicePlannedSelected)
                                PlannedServiceReqEntity = _serviceMapper.Map<PlannedServiceReqEntity>(serviceReqEntity);
                            else
                                this.ServiceReqEntity = serviceReqEntity;

                            // The selection and enabled flags from the popup overwrite the panels.
                            // Only one panel ends up selected, in the order current, planned,
                            // baseline.
                            CurrentServiceReqEntity.ServiceSelected = serviceCurrentSelected;
                            PlannedServiceReqEntity.ServiceSelected = servicePlannedSelected;
                            CurrentServiceReqEntity.ServiceEnabled = serviceCurrentEnabled;
                            PlannedServiceReqEntity.ServiceEnabled = servicePlannedEnabled;
                        }


                        //Current service was selected by user
                        if (serviceCurrentSelected)
                        {
                            //Get Seafarer Document filtered for service contract
                            var taskDocument1 = _documentManager.GetDocuments(UserNameLocal, Document.CurrentServiceId, false);
                            // Result is read only after the single task has finished, so reading
                            // it does not block the UI thread.
                            await Task.WhenAll(taskDocument1);
                            Document = taskDocument1.Result;

                            //Check "Document Request Status" on result
                            if (Document.StatusCode == 100)
                            {
                                IsBusy = false;

                                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), okButtonText);
                                ExecuteBackCommand();
                                SetNotAuthorized();
                                return;
                            }
                            //not authorized, invalid token, stop application and go back to login
                            else if (Document.StatusCode == 401)
                            {
                                IsBusy = false;

                                await PageDialogService.DisplayAlertAsync(string.Empty,
                                 MessageHelperService.GetMessage("MESSAGE_ERROR_014"), okButtonText);

                                await this.ExecuteLogOut();

                                return;
                            }
                            else
                            {
                                CurrentServiceReqEntity.CurrentServiceVessel = Document.CurrentServiceVessel;
                            }
                        }
                        //Planned service was selected by user
                        else if (servicePlannedSelected)
                        {
                            //Get Seafarer Document filtered for service contract
                            var taskDocument2 = _documentManager.GetDocuments(UserNameLocal, Document.PlannedServiceId, false);
                            await Task.WhenAll(taskDocument2);
                            Document = taskDocument2.Result;

                            //Check "Document Request Status" on result
                            if (Document.StatusCode == 100)
                            {
                                IsBusy = false;

                                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), okButtonText);
                                ExecuteBackCommand();
                                return;
                            }
                            //not authorized, invalid token, stop application and go back to login
                            else if (Document.StatusCode == 401)
                            {
                                IsBusy = false;

                                await PageDialogService.DisplayAlertAsync(string.Empty,
                                 MessageHelperService.GetMessage("MESSAGE_ERROR_014"), okButtonText);

                                await this.ExecuteLogOut();

                                SetNotAuthorized();
                                return;
                            }
                            else
                            {
                                PlannedServiceReqEntity.PlannedServiceVessel = Document.PlannedServiceVessel;
                            }
                        }
                        else
                        {
                            //Get Seafarer Document
                            var taskDocument3 =
                                _documentManager.GetDocuments(UserNameLocal, null, true);
                            await Task.WhenAll(taskDocument3);
                            Document = taskDocument3.Result;
                            //

                            //Check "Document Request Status" on result
                            if (Document.StatusCode == 100)
                            {
                                IsBusy = false;

                                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), okButtonText);
                                ExecuteBackCommand();
                                return;
                            }
                            //not authorized, invalid token, stop application and go back to login
                            else if (Document.StatusCode == 401)
                            {
                                IsBusy = false;

                                await PageDialogService.DisplayAlertAsync(string.Empty,
                                 MessageHelperService.GetMessage("MESSAGE_ERROR_014"), okButtonText);

                                await this.ExecuteLogOut();

                                SetNotAuthorized();
                                return;
                            }
                        }

                        //Check "Document Request Status" on result
                        if (Document.StatusCode == 0)
                        {

                        }
                        else if (Document.StatusCode == 100)
                        {
                            IsBusy = false;

                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), okButtonText);
                            ExecuteBackCommand();
                            return;
                        }
                        else if (Document.StatusCode == 101)
                        {
                            IsBusy = false;

                            await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), okButtonText);

                            ExecuteBackCommand();
                            return;
                        }
                        //not authorized, invalid token, stop application and go back to login
                        else if (Document.StatusCode == 401)
                        {
                            IsBusy = false;

                            await PageDialogService.DisplayAlertAsync(string.Empty,
                             MessageHelperService.GetMessage("MESSAGE_ERROR_014"), okButtonText);

                            await this.ExecuteLogOut();

                            SetNotAuthorized();
                            return;
                        }


                        // The popup's own entity is passed here, not the mapped panel copy.
                        FilterData(serviceReqEntity);
                    }
                    else if (fromDocumentPopup && applyDocumentSorting)
                    {
                        IsBusy = true;

                        if (parameters.ContainsKey("SortNumber"))
                        {
                            // The sort order is stored before reloading. The filter of the
                            // selected panel is then copied into a baseline entity, so the
                            // reloaded list keeps the current filter under the new order.
                            SortNumber = Convert.ToInt32(parameters["SortNumber"]);

                            if (CurrentServiceReqEntity.ServiceSelected)
                            {
                                serviceReqEntity = _serviceMapper.Map<ServiceReqEntity>(CurrentServiceReqEntity);

                                //Get Seafarer Document filtered for service contract
                                var taskDocument4 = _documentManager.GetDocuments(UserNameLocal, Document.CurrentServiceId, false);
                                await Task.WhenAll(taskDocument4);
                                Document = taskDocument4.Result;

                                //Check "Document Request Status" on result
                                if (Document.StatusCode == 100)
                                {
                                    IsBusy = false;

                                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), okButtonText);
                                    ExecuteBackCommand();
                                    return;
                                }
                                //not authorized, invalid token, stop application and go back to login
                                else if (Document.StatusCode == 401)
                                {
                                    IsBusy = false;

                                    await PageDialogService.DisplayAlertAsync(string.Empty,
                                     MessageHelperService.GetMessage("MESSAGE_ERROR_014"), okButtonText);

                                    await this.ExecuteLogOut();

                                    SetNotAuthorized();
                                    return;
                                }
                            }
                            else if (PlannedServiceReqEntity.ServiceSelected)
                            {
                                serviceReqEntity = _serviceMapper.Map<ServiceReqEntity>(PlannedServiceReqEntity);

                                //Get Seafarer Document filtered for service contract
                                var taskDocument5 = _documentManager.GetDocuments(UserNameLocal, Document.PlannedServiceId, false);
                                await Task.WhenAll(taskDocument5);
                                Document = taskDocument5.Result;

                                //Check "Document Request Status" on result
                                if (Document.StatusCode == 100)
                                {
                                    IsBusy = false;

                                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), okButtonText);
                                    ExecuteBackCommand();
                                    return;
                                }
                                //not authorized, invalid token, stop application and go back to login
                                else if (Document.StatusCode == 401)
                                {
                                    IsBusy = false;

                                    await PageDialogService.DisplayAlertAsync(string.Empty,
                                     MessageHelperService.GetMessage("MESSAGE_ERROR_014"), okButtonText);

                                    await this.ExecuteLogOut();

                                    SetNotAuthorized();
                                    return;
                                }
                            }
                            else
                            {
                                serviceReqEntity = _serviceMapper.Map<ServiceReqEntity>(ServiceReqEntity);

                                //Get Seafarer Document
                                var taskDocument6 =
                                    _documentManager.GetDocuments(UserNameLocal, null, true);
                                await Task.WhenAll(taskDocument6);
                                Document = taskDocument6.Result;
                                //

                                //Check "Document Request Status" on result
                                if (Document.StatusCode == 100)
                                {
                                    IsBusy = false;

                                    await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), okButtonText);
                                    ExecuteBackCommand();
                                    return;
                                }
                                //not authorized, invalid token, stop application and go back to login
                                else if (Document.StatusCode == 401)
                                {
                                    IsBusy = false;

                                    await PageDialogService.DisplayAlertAsync(string.Empty,
                                     MessageHelperService.GetMessage("MESSAGE_ERROR_014"), okButtonText);

                                    await this.ExecuteLogOut();

                                    SetNotAuthorized();
                                    return;
                                }
                            }

                            //Check "Document Request Status" on result
                            if (Document.StatusCode == 0)
                            {

                            }
                            else if (Document.StatusCode == 100)
                            {
                                IsBusy = false;

                                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), okButtonText);
                                ExecuteBackCommand();
                                return;
                            }
                            else if (Document.StatusCode == 101)
                            {
                                IsBusy = false;

                                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), okButtonText);

                                ExecuteBackCommand();
                                return;
                            }
                            //not authorized, invalid token, stop application and go back to login
                            else if (Document.StatusCode == 401)
                            {
                                IsBusy = false;

                                await PageDialogService.DisplayAlertAsync(string.Empty,
                                 MessageHelperService.GetMessage("MESSAGE_ERROR_014"), okButtonText);

                                await this.ExecuteLogOut();

                                SetNotAuthorized();
                                return;
                            }

                            // Filtering runs only when a SortNumber was supplied, because only
                            // then is serviceReqEntity assigned.
                            if (serviceReqEntity != null)
                                FilterData(serviceReqEntity);
                        }
                    }

                    else
                    {
                        StackIsVisible = false;
                    }
                }

                // A DocumentFilter preset, for example from a dashboard shortcut, is applied to
                // the baseline panel after whichever mode ran. It overrides the filter just
                // applied.
                if (parameters.ContainsKey("DocumentFilter"))
                {
                    //Validate documents, if any
                    if (parameters["DocumentFilter"].ToString() == "CBT")
                    {
                        // A type preset only adds its own type to the current baseline selection.
                        // The status flags are left as they are.
                        ServiceReqEntity.SelectionTypeIsVisible = true;
                        ServiceReqEntity.TypeCBTEnabled = true;
                        ServiceReqEntity.TypeCBTSelected = true;
                        this.FilterData(ServiceReqEntity);
                        IsBusy = false;
                    }

                    if (parameters["DocumentFilter"].ToString() == "CRS")
                    {
                        ServiceReqEntity.SelectionTypeIsVisible = true;
                        ServiceReqEntity.TypeCourseEnabled = true;
                        ServiceReqEntity.TypeCourseSelected = true;
                        this.FilterData(ServiceReqEntity);
                        IsBusy = false;
                    }

                    // The preset value is read once for the remaining comparisons. The values are
                    // mutually exclusive, so at most one preset block runs.
                    var x = parameters["DocumentFilter"];

                    if (x.ToString() == "OCS")
                    {
                        ServiceReqEntity.SelectionTypeIsVisible = true;
                        ServiceReqEntity.TypeOffshoreCourseEnabled = true;
                        ServiceReqEntity.TypeOffshoreCourseSelected = true;
                        this.FilterData(ServiceReqEntity);
                        IsBusy = false;
                    }

                    // The Expired preset clears the select-all states and shows only Expired among
                    // the status choices. Missing and Complied stay unavailable, as elsewhere on
                    // the baseline panel.
                    if (x.ToString() == "Expired")
                    {
                        ServiceReqEntity.IsSelectAllStatusSelected = false;
                        ServiceReqEntity.IsSelectAllTypeSelected = false;
                        ServiceReqEntity.SelectionTypeIsVisible = false;
                        ServiceReqEntity.SeaServicesTitleIsVisible = true;

                        ServiceReqEntity.StatusMissingEnabled = false;
                        ServiceReqEntity.StatusExpiredEnabled = true;
                        ServiceReqEntity.StatusSoonToExpireEnabled = true;
                        ServiceReqEntity.StatusExpiredSelected = true;
                        ServiceReqEntity.StatusSoonToExpireSelected = false;
                        ServiceReqEntity.StatusValidEnabled = true;
                        ServiceReqEntity.StatusValidSelected = false;
                        ServiceReqEntity.StatusMissingSelected = false;
                        ServiceReqEntity.StatusCompliedSelected = false;
                        ServiceReqEntity.StatusCompliedEnabled = false;

                        this.FilterData(ServiceReqEntity);
                        IsBusy = false;
                    }

                    // The SoonToExpire preset mirrors the Expired one, with only Soon to expire
                    // selected.
                    if (x.ToString() == "SoonToExpire")
                    {
                        ServiceReqEntity.IsSelectAllStatusSelected = false;
                        ServiceReqEntity.IsSelectAllTypeSelected = false;
                        ServiceReqEntity.SelectionTypeIsVisible = false;
                        ServiceReqEntity.SeaServicesTitleIsVisible = true;

                        ServiceReqEntity.StatusMissingEnabled = false;
                        ServiceReqEntity.StatusExpiredEnabled = true;
                        ServiceReqEntity.StatusSoonToExpireEnabled = true;
                        ServiceReqEntity.StatusExpiredSelected = false;
                        ServiceReqEntity.StatusSoonToExpireSelected = true;
                        ServiceReqEntity.StatusValidEnabled = true;
                        ServiceReqEntity.StatusValidSelected = false;
                        ServiceReqEntity.StatusMissingSelected = false;
                        ServiceReqEntity.StatusCompliedSelected = false;
                        ServiceReqEntity.StatusCompliedEnabled = false;

                        this.FilterData(ServiceReqEntity);
                        IsBusy = false;
                    }
                }

                if (Document != null)
                {
                    // The display metadata of each item has to be set before grouping, because
                    // OrganizeGroup runs over Document.SeafarerDocumentStatuses after this loop.
                    if (Document.StatusCode == 0)
                    {
                        foreach (var item in Document.SeafarerDocumentStatuses)
                        {
                            item.SetMetaData();
                        }

                        this.OrganizeGroup();
                        IsBusy = false;
                        StackIsVisible = true;
                    }
                    else if (Document.StatusCode == 102)
                    {
                        NoRecordVisible = true;
                    }
                    //Valid Seaferer Profile not found
                    else if (Document.StatusCode == 100)
                    {
                        IsBusy = false;

                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_011"), okButtonText);

                        ExecuteBackCommand();
                        return;
                    }
                    //not authorized, invalid token, stop application and go back to login
                    else if (Document.StatusCode == 401)
                    {
                        IsBusy = false;

                        await PageDialogService.DisplayAlertAsync(string.Empty,
                         MessageHelperService.GetMessage("MESSAGE_ERROR_014"), okButtonText);

                        await this.ExecuteLogOut();

                        SetNotAuthorized();
                        return;
                    }
                    else if (Document.StatusCode == 1)
                    {
                        IsBusy = false;

                        await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), okButtonText);

                        ExecuteBackCommand();
                        return;
                    }
                }

            }
            catch (Exception)
            {
                // Any exception during loading, filtering or navigation ends the same way: the
                // busy state is cleared, the generic error is shown, and the page goes back.
                IsBusy = false;
                await PageDialogService.DisplayAlertAsync(string.Empty, MessageHelperService.GetMessage("MESSAGE_ERROR_010"), okButtonText);
                ExecuteBackCommand();
            }
        }
        #endregion
    }
}
