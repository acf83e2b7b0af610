using System.Collections.Generic;
using System.Threading.Tasks;

namespace MelviRix.PushNotification.Services
{
    /// <summary>
    /// Registers the device for push notifications under tags (e.g. "user:ID",
    /// "announcement:all"), so a push can reach one user or everyone.
    /// </summary>
    public interface INotificationRegistrationService
    {
        Task<bool> RegisterDeviceAsync(params string[] tags);
        Task DeregisterDeviceAsync();
        Task<List<string>> GetTags();
    }
}
