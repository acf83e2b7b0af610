using System.Collections.Generic;
using System.Threading.Tasks;

namespace MelviRix.PushNotification.Services
{
    /// <summary>
    /// Registers this device for push notifications under a set of tags.
    /// </summary>
    public interface INotificationRegistrationService
    {
        Task<bool> RegisterDeviceAsync(params string[] tags);
        Task DeregisterDeviceAsync();
        Task<List<string>> GetTags();
    }
}
