/*
 * Declares one asynchronous lookup of feedback users by a key.
 */
using MelviRix.Entities;
using System.Threading.Tasks;

namespace MelviRix.Managers.Feedback
{
    public interface IFeedbackManager
    {
        Task<FeedbackUsersEntity> GetFeedbackUsers(string key);
    }
}
