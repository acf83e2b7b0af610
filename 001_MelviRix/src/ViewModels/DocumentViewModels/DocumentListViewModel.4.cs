using System;
using AutoMapper;
using FFImageLoading.Forms;
using MelviRix.Common;
using MelviRix.Entities.Document;
using MelviRix.Entities.Document.DocumentRequirement;
using MelviRix.Managers.Document;
using MelviRix.Repository;
using Prism.Navigation;
using Xamarin.Forms;

namespace MelviRix.ViewModels.DocumentViewModels
{
	public partial class DocumentListViewModel : BaseViewModel, INavigationAware
	{

		private async void OpenPopupPage(string page)
		{
			// Blocks further popup requests until the push call returns, so repeated taps don't
			// stack popups.
			CanPopup = false;
			NavigationParameters parameters = new NavigationParameters();
			// Only these two page names get parameters. Any other page is pushed with an empty
			// set.
			if (page == "DocumentFilterPopup")
			{
				parameters.Add("CurrentServiceReqEntity", CurrentServiceReqEntity);
				parameters.Add("PlannedServiceReqEntity", PlannedServiceReqEntity);
				parameters.Add("ServiceReqEntity", ServiceReqEntity);
			}
			else if (page == "DocumentSortingPopup")
			{
				parameters.Add("SortNumber", SortNumber);
			}

			await NavigationService.PushPopupPageAsync(page, parameters, true);
			CanPopup = true;
		}
		
		public async void SelectedDocumentCommandExecute(SeafarerDocumentStatusEntity obj)
		{
			try
			{

				// Used as the dismiss-button label of the status 100 and 401 alerts.
				string alertMessage = MessageHelperService.GetMessage("MESSAGE_INFO_001");
				string btnYesLabel = MessageHelperService.GetMessage("MESSAGE_INFO_002");


				IsBusy = true;

				if (obj != null 
				    && obj.DocumentItemStatus == "MISSING")
				{
					IsBusy = false;
					await PageDialogService.DisplayAlertAsync(obj.DocumentName, "No Document Available.", "Ok");
					return;
				}
				else
				{
					var fileSource = _documentManager.GetDocumentPDF(UserNameLocal, obj.SeafarerDocumentId.ToString(), false);
					SeafarerDocumentAvailabilityEntity documentAvailability =
				       	await _documentManager.CheckDocumentAvailability(fileSource);
					// The server-error message is checked before any status code, so an internal
					// error is always reported as a missing document.
					if (documentAvailability.Message == "InternalServerError")
					{
						IsBusy = false;
						await PageDialogService.DisplayAlertAsync(obj.DocumentName, "No Document Available.", "Ok");
						return;
					}
					else
					{
						// Status 100 shows an error, then leaves this page.
						if (documentAvailability.StatusCode == 100)
						{
							IsBusy = false;
							await PageDialogService.DisplayAlertAsync(string.Empty,
								   MessageHelperService.GetMessage("MESSAGE_ERROR_011"), alertMessage);


							ExecuteBackCommand();
							return;
						}
						else if (documentAvailability.StatusCode == 401)
						{
							IsBusy = false;

							await PageDialogService.DisplayAlertAsync(string.Empty,
								   MessageHelperService.GetMessage("MESSAGE_ERROR_014"), alertMessage);

							// Logs out before marking the session not authorized. Both run only
							// after the user dismisses the alert.
							await ExecuteLogOut();
							SetNotAuthorized();
							return;
						}
						else if (documentAvailability.SeafarerDocumentAvailability)
						{
							NavigationParameters parameters = new NavigationParameters();
							parameters.Add("SeafarerDocumentId", obj.SeafarerDocumentId.ToString());
							parameters.Add("SeafarerID", UserID);
							parameters.Add("DisplayedName", DisplayName);
							parameters.Add("UserName", UserNameLocal);
							// A document type not listed here adds no TemplateTitle parameter.
							switch (obj.DocumentType)
							{
								case "CER":
									parameters.Add("TemplateTitle", "CERTIFICATE");
									break;
								case "EMP":
									parameters.Add("TemplateTitle", "EMPLOYMENT DOCUMENTS");
									break;
								case "INT":
									parameters.Add("TemplateTitle", "INTERNAL DOCUMENTS");
									break;
								case "MED":
									parameters.Add("TemplateTitle", "MEDICAL");
									break;
								case "PAS":
									parameters.Add("TemplateTitle", "PASSPORT");
									break;
								case "SMB":
									parameters.Add("TemplateTitle", "SEAMAN'S BOOK");
									break;
								case "SPE":
									parameters.Add("TemplateTitle", "SPECIAL COMPETENCY");
									break;
								case "TST":
									parameters.Add("TemplateTitle", "TEST");
									break;
								case "VIS":
									parameters.Add("TemplateTitle", "VISA");
									break;
								case "CBT":
									parameters.Add("TemplateTitle", "CBT");
									break;
								case "CRS":
									parameters.Add("TemplateTitle", "COURSE");
									break;
								case "OCS":
									parameters.Add("TemplateTitle", "OFFSHORE COURSES");
									break;
							}

							parameters.Add("ProfilePicture", ProfileImage);
							parameters.Add("DisplayID", DisplayID);
							await NavigationService.NavigateAsync("PdfPage", parameters);
						}
						else
						{
							IsBusy = false;
							await PageDialogService.DisplayAlertAsync(obj.DocumentName, "No Document Available.", "Ok");
						}
					}
				}

				// Plain string parameters that identify the file to open.
				alertMessage = null;
			}
			finally
			{
				// Clears the busy flag on every exit, including exceptions. The PdfPage path never
				// clears it itself and relies on this.
				IsBusy = false;
			}

			// Runs only when the method falls through, after navigating or after the final "No
			// Document Available" alert. The early returns and any exception skip it, so the
			// selection stays set on those paths.
			SelectedDocumentStatus = null;
		}
	}
}
