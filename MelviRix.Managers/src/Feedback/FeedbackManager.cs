/*
 * Fetches the feedback users for a key from the feedback API service and maps the returned
 * contract into a FeedbackUsersEntity, using the connectivity check and mapper held by the base
 * class, and reports failures through the entity's StatusCode instead of throwing.
 */
#region namespace

using MelviRix.APIService.Contracts;
using MelviRix.APIService.FeedbackService;
using MelviRix.Common.Mapper;
using MelviRix.Common.Network;
using MelviRix.Entities;
using System;
using System.Threading.Tasks;
using ObjectX = MelviRix.Common.Constant.ObjectX;    

#endregion

namespace MelviRix.Managers.Feedback
{
    public class FeedbackManager : ManagerBase, IFeedbackManager
    {
        private readonly IFeedbackApiService _feedbackApiService;

        public FeedbackManager(INetworkConnectivity networkConnectivity, IServiceEntityMapper mapper, IFeedbackApiService feedbackApiService) : base(networkConnectivity, mapper)
        {
            this._feedbackApiService = feedbackApiService;
        }

        /// <summary>
        /// To Get feedback users 
        /// </summary>
        public async Task<FeedbackUsersEntity> GetFeedbackUsers(string key)
        {
            // Created before the try so a status code can still be set when the call or the
            // mapping fails.
            FeedbackUsersEntity feedbackUsersEntity = new FeedbackUsersEntity();
            try
            {
                FeedbackUsersContract feedbackUsersContract = new FeedbackUsersContract();
                if (IsInternetAvailable())
                {
                    feedbackUsersContract = await this._feedbackApiService.GetFeedbackUsers(key);
                    feedbackUsersEntity = this.Mapper.Map<FeedbackUsersEntity>(feedbackUsersContract);
                }
                else
                {
                    // No request is sent; the caller gets an otherwise empty entity.
                    feedbackUsersEntity.StatusCode = (int)ObjectX.StatusCode.NoInternet;
                }

            }
            catch (Exception)
            {
                // Exceptions from either the service call or the mapping end here as ApiError, and
                // the exception itself is discarded.
                feedbackUsersEntity.StatusCode = (int)ObjectX.StatusCode.ApiError;
            }
            return feedbackUsersEntity;
        }
    }
}
