using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Commands;
using Prism.Navigation;
using MelviRix.APIService.ServiceAgent.Document;
using MelviRix.APIService.ServiceAgent.Trail;
using MelviRix.Entities;
using MelviRix.Entities.Document;
using MelviRix.Entities.Extensions;
using MelviRix.Helpers;
using MelviRix.Managers.Document;
using MelviRix.Managers.Notification;
using MelviRix.Models;
using Prism.Services;
using System.Threading.Tasks;
using MelviRix.Common.FileServices;
using static System.String;
using MelviRix.Constants;
using MelviRix.Common.LocalStorage;
using MelviRix.Managers.Conversation;
using MelviRix.Managers;
using MelviRix.Common.Settings;
using MelviRix.PushNotification.Services;
using Microsoft.AppCenter.Analytics;
using MelviRix.ViewModels.CrewingloopViewModels;
using MelviRix.Helpers.WalkthruHelpers;
using MelviRix.Common.PageTimeoutService;

namespace MelviRix.ViewModels.DocumentViewModels
{
    public partial class DocumentListViewModel : BaseViewModel, INavigationAware

    {
        #region Public Properties
        /// <summary>
        /// Appends the next page of documents from the already loaded
        /// Document.SeafarerDocumentStatuses into the bound DocumentStatuses list. No network call
        /// is made here; paging only slices the in-memory list.
        /// </summary>
        public async Task LoadMoreDataAsync()
        {
            IsLoadingIncrementally = true;
            IsBusy = true;
            try
            {
                var newDocs = new List<SeafarerDocumentStatusEntity>();
                var itemCount = DocumentStatuses.Count();
                TotalRecords = Document.SeafarerDocumentStatuses.Count();
                // With 23 records, 20 shown and PageSize 10, 23 < 30, so only the remaining 3 are
                // taken. GetRange throws if the count would run past the end.
                if (TotalRecords < itemCount + PageSize)
                {
                    newDocs = Document.SeafarerDocumentStatuses.GetRange(itemCount, TotalRecords - itemCount);
                }
                else
                {
                    // The full-page branch takes 10 items, not PageSize, so the two only agree
                    // while PageSize is 10.
                    newDocs = Document.SeafarerDocumentStatuses.GetRange(itemCount, 10);
                }
                
                DocumentStatuses.AddRangeListCollection(newDocs);

                // HasMoreItems stays true until every record has been appended. NoRecordVisible is
                // only set when the visible list is empty.
                if (TotalRecords > DocumentStatuses.Count())
                {
                    HasMoreItems = true;
                    if (DocumentStatuses.Count() == 0)
                    {
                        NoRecordVisible = false;
                    }
                }
                else
                {
                    if (DocumentStatuses.Count() == 0)
                    {
                        NoRecordVisible = true;
                    }
                    HasMoreItems = false;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsLoadingIncrementally = false;
                IsBusy = false;

            }
        }        
        #endregion

        #region Commands

        private async void CrewingLoopInfoCommandExecute()
        {
            // CanPopup2 stays false while the help popup is being pushed, and is set back once the
            // push completes.
            CanPopup2 = false;
            NavigationParameters param = new NavigationParameters();
            param.Add("DocumentsHelp", "DocumentsHelp");
            await NavigationService.PushPopupPageAsync("DocumentHelpView", param);
            CanPopup2 = true;
        }

        private async void PullToRefreshCommandExecute()
        {
            await LoadDocuments();
        }
        #endregion
    }
}
