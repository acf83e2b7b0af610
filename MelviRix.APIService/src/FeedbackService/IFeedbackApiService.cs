/*
 * Fetches feedback users for a single string key.
 */
using MelviRix.APIService.Contracts;
using System.Threading.Tasks;

namespace MelviRix.APIService.FeedbackService
{
    public interface IFeedbackApiService
    {
        Task<FeedbackUsersContract> GetFeedbackUsers(string key);
    }
}
