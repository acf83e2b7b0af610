using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MelviRix.PushNotification.Base;

namespace MelviRix.PushNotification.Services
{
    /// <summary>
    /// Keeps the device's registration: the tags it is registered under, without duplicates.
    /// Registering with no tags renews the registration under the tags already held (as on a push
    /// token refresh); deregistering drops them all.
    /// </summary>
    public class NotificationRegistrationService : BaseService, INotificationRegistrationService
    {
        private readonly object _lock = new object();
        private List<string> _tags = new List<string>();

        public Task<bool> RegisterDeviceAsync(params string[] tags)
        {
            lock (_lock)
            {
                if (tags != null && tags.Length > 0)
                    _tags = tags.Where(t => !string.IsNullOrEmpty(t)).Distinct().ToList();
                return Task.FromResult(_tags.Count > 0);
            }
        }

        public Task DeregisterDeviceAsync()
        {
            lock (_lock)
                _tags = new List<string>();
            return Task.CompletedTask;
        }

        public Task<List<string>> GetTags()
        {
            lock (_lock)
                return Task.FromResult(_tags.ToList());
        }
    }
}
