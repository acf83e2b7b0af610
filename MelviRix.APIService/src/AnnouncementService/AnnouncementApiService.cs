/*
 * Fetches announcements by posting to fixed API endpoints through the base class's
 * PostRequestAsync and turns the JSON reply into contracts. A reply whose text contains
 * "StatusCode" is read as a full contract. Any other reply is read as bare data, and StatusCode is
 * set to 0. If reading or parsing fails, StatusCode is -1. If the response is null, a fresh empty
 * contract is returned without any status being set.
 */
using Newtonsoft.Json;
using MelviRix.APIService.Base;
using MelviRix.APIService.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace MelviRix.APIService.AnnouncementService {
    public class AnnouncementApiService : ApiServiceBase, IAnnouncementApiService {
        public async Task<AnnouncementsContract> GetAnnouncements(string userID) {
            var result = new AnnouncementsContract();

            string url = string.Format("api/Announcements");
            // The list endpoint takes no parameters, so an empty string is posted as the body.
            object data = "";
            var respose = await PostRequestAsync(url, data);

            if (respose != null) {

                try {
                    string stringData = await respose.ReadAsStringAsync();
                    // Text containing "StatusCode" is read as the wrapped contract; anything else
                    // is read as a bare JSON array of announcements.
                    if (stringData.Contains("StatusCode")) {
                        result = JsonConvert.DeserializeObject<AnnouncementsContract>(stringData);
                    } else {
                        result.AnnouncementList = JsonConvert.DeserializeObject<List<AnnouncementContract>>(stringData);

                        result.StatusCode = 0;
                    }
                } catch (Exception) {
                    result.StatusCode = -1;
                }
            }
            return result;
        }

        public async Task<AnnouncementContract> GetAnnouncement(string userID, int announcementId) {
            AnnouncementContract result = new AnnouncementContract();

            string url = string.Format("api/Announcement");

            var data = new {
                AnnouncementId = announcementId
            };

            var respose = await PostRequestAsync(url, data);

            if (respose != null) {

                try {
                    string stringData = await respose.ReadAsStringAsync();
                    result = JsonConvert.DeserializeObject<AnnouncementContract>(stringData);

                    // A bare announcement object carries no status field, so success is marked
                    // here as 0.
                    if (!stringData.Contains("StatusCode")) {
                        result.StatusCode = 0;
                    }

                } catch (Exception) {
                    // A reply of literal "null" makes DeserializeObject return null, and the
                    // status write then throws; this line replaces the null with a new contract
                    // before marking it -1.
                    result = result ?? new AnnouncementContract();
                    result.StatusCode = -1;
                }
            }
            return result;
        }

    }
}
