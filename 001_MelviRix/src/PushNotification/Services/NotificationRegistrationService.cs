using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MelviRix.PushNotification.Services
{
    /// <summary>
    /// Keeps the device's push registration: the tags it is registered under. One instance is
    /// shared app-wide. Registering with no tags (a refreshed device token) renews the registration
    /// under the tags already held.
    /// </summary>
    public class NotificationRegistrationService : INotificationRegistrationService
    {
        private readonly object _gate = new object();
        private List<string> _tags = new List<string>();

        public Task<bool> RegisterDeviceAsync(params string[] tags)
        {
            lock (_gate)
            {
                if (tags != null && tags.Length > 0)
                {
                    _tags = tags.Where(tag => !string.IsNullOrEmpty(tag)).Distinct().ToList();
                }
                return Task.FromResult(_tags.Count > 0);
            }
        }

        public Task DeregisterDeviceAsync()
        {
            lock (_gate)
            {
                _tags = new List<string>();
            }
            return Task.CompletedTask;
        }

        public Task<List<string>> GetTags()
        {
            lock (_gate)
            {
                return Task.FromResult(new List<string>(_tags));
            }
        }
    }
}
