/*
 * Wraps a set of backend routes about a user's planned services and courses, new payslips and
 * documents, and sea service records. Each method turns one route's JSON reply into a contract
 * object. Every method starts from a new empty contract and sends its request through
 * PostRequestAsync or GetRequestAsync. Only if the helper hands back content does it read that
 * content as a string and deserialize it, so a null result returns the fresh contract untouched.
 * Errors while reading or parsing are recorded in a status field instead of being thrown, with the
 * exact mapping differing per method.
 */
using Newtonsoft.Json;
using MelviRix.APIService.Base;
using MelviRix.APIService.Contracts;
using MelviRix.APIService.Contracts.SeafarerSeaService;
using MelviRix.APIService.SeafarerExperienceService;
using MelviRix.Entities;
using MelviRix.PushNotification;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace MelviRix.APIService.SeafarerExperienceService
{
    /// <summary>
    /// Holds no fields of its own. All sending is done through the PostRequestAsync and
    /// GetRequestAsync helpers it calls.
    /// </summary>
    public class SeafarerExperienceApiService : ApiServiceBase, ISeafarerExperienceApiService
    {
        /// <summary>
        /// Posts an empty string as the body. If reading or parsing throws, the default contract is
        /// kept and only its StatusCode is set to UnknownError.
        /// </summary>
        public async Task<PlannedServiceCountContract> GetPlannedServicesCountPerUser()
        {
            var model = new PlannedServiceCountContract();

            var queryUrl = string.Format("api/GetPlannedServicesCountPerUser");
            var content = await PostRequestAsync(queryUrl, string.Empty);
            if (content != null)
            {
                try
                {
                    var json = await content.ReadAsStringAsync();
                    model = JsonConvert.DeserializeObject<PlannedServiceCountContract>(json);
                }
                catch (Exception)
                {
                    model.StatusCode = (int)HttpStatusCodes.UnknownError;
                }
            }
            return model;
        }

        public async Task<PlannedCourseCountContract> GetPlannedCourseCountPerUser()
        {
            var model = new PlannedCourseCountContract();

            var queryUrl = string.Format("api/GetPlannedCourseCountPerUser");
            var content = await PostRequestAsync(queryUrl, string.Empty);
            if (content != null)
            {
                try
                {
                    var json = await content.ReadAsStringAsync();
                    model = JsonConvert.DeserializeObject<PlannedCourseCountContract>(json);
                }
                catch (Exception)
                {
                    model.StatusCode = (int)HttpStatusCodes.UnknownError;
                }
            }


            return model;
        }

        public async Task<NewPaySlipNotifContract> GetPayrollCount()
        {
            var model = new NewPaySlipNotifContract();
            var queryUrl = string.Format("api/GetNewPayrollPerUsername");
            var content = await PostRequestAsync(queryUrl, string.Empty);
            if (content != null)
            {
                try
                {
                    var json = await content.ReadAsStringAsync();
                    model = JsonConvert.DeserializeObject<NewPaySlipNotifContract>(json);
                }
                catch (Exception)
                {
                    model.StatusCode = (int)HttpStatusCodes.UnknownError;
                }
            }

            return model;
        }

        public async Task<NewDocumentsCountContract> GetNewDocumentsCount()
        {
            var model = new NewDocumentsCountContract();
            var queryUrl = string.Format("api/GetNewDocumentsByUsername");
            var content = await PostRequestAsync(queryUrl, string.Empty);
            if (content != null)
            {
                try
                {
                    var json = await content.ReadAsStringAsync();
                    model = JsonConvert.DeserializeObject<NewDocumentsCountContract>(json);
                }
                catch (Exception)
                {
                    // Unlike the other count methods, a failure here is reported by appending a
                    // Response entry with StatusCode -1 to the contract's response list, not by
                    // setting a top-level status.
                    model.response.Add(new Response() { StatusCode = -1 });
                }
            }

            return model;
        }

        /// <summary>
        /// Username is accepted but not sent; only ServiceID goes into the body, under the name
        /// _id.
        /// </summary>
        public async Task<SeaServiceDetailContract> GetSeaServiceDetail(string Username, int ServiceID)
        {
            var model = new SeaServiceDetailContract();
            var queryUrl = string.Format("api/SOLTAZOSeaService");
            var content = await PostRequestAsync(queryUrl, new { _id = ServiceID });
            if (content != null)
            {
                try
                {
                    var json = await content.ReadAsStringAsync();
                    model = JsonConvert.DeserializeObject<SeaServiceDetailContract>(json);
                    // Normalises the code the server put in the body: 401 becomes Unauthorized, 0
                    // becomes Success and any other value becomes UnknownError. For example, a
                    // reply carrying StatusCode 500 ends as UnknownError. When reached, the final
                    // else-if test is always true.
                    if (model.StatusCode == 401)
                    {
                        model.StatusCode = (int)HttpStatusCodes.Unauthorized;
                    }
                    else if (model.StatusCode == 0)
                    {
                        model.StatusCode = (int)HttpStatusCodes.Success;
                    }
                    else if (model.StatusCode != 0)
                    {
                        model.StatusCode = (int)HttpStatusCodes.UnknownError;
                    }
                }
                catch (Exception)
                {
                    // Deserialization can leave model null. For example, a body of null makes the
                    // StatusCode read above throw. This line restores a contract so the error code
                    // can still be set on it.
                    model = model ?? new SeaServiceDetailContract();
                    model.StatusCode = (int)HttpStatusCodes.UnknownError;
                }
            }

            return model;
        }

        /// <summary>
        /// Username is not sent; ServiceType, RowId and RecordCount go in the body. If reading or
        /// parsing throws, the empty catch leaves the caller with the contract created at the start
        /// and no status set.
        /// </summary>
        public async Task<SeaServicesRootContract> GetSeaServices(string Username, string ServiceType, int RowId, int RecordCount)
        {
            var model = new SeaServicesRootContract();
            var queryUrl = string.Format("api/SOLTAZOSeaServices");
            var content = await PostRequestAsync(queryUrl, new { servicetype = ServiceType, RowId = RowId, RecordCount = RecordCount });
            if (content != null)
            {
                try
                {
                    var json = await content.ReadAsStringAsync();
                    model = JsonConvert.DeserializeObject<SeaServicesRootContract>(json);
                }
                catch (Exception)
                {
                }
            }

            return model;
        }

        public async Task<SeaServiceStatusesContract> GetServicesCount()
        {
            var model = new SeaServiceStatusesContract();

            var queryUrl = string.Format("api/GetServicesCount");
            // Uses GET rather than POST, and the reply is read as a JSON array of status entries
            // rather than as a single object.
            var content = await GetRequestAsync(queryUrl);
            if (content != null)
            {
                try
                {
                    var json = await content.ReadAsStringAsync();
                    var statuses =
                        JsonConvert.DeserializeObject<
                            List<SeaServiceStatusContract>>(json);
                    model.Statuses = statuses;

                    // A plain text check on the raw body. When no StatusCode key appears anywhere
                    // in it, the list is taken as a success with message OK. Otherwise the status
                    // fields keep whatever values the new contract starts with.
                    if (!json.Contains("\"StatusCode\""))
                    {
                        model.StatusCode = (int) HttpStatusCodes.Success;
                        model.Message = "OK";
                    }
                }
                catch
                {
                    // Catches any exception, including a body that is a JSON object rather than an
                    // array, which makes list deserialization fail.
                    model.StatusCode = (int)HttpStatusCodes.UnknownError;
                }
            }

            return model;
        }

        /// <summary>
        /// Sends the given id as _id with isVisited fixed to true. The parameter is named courseID
        /// here too, though this method posts to the services route.
        /// </summary>
        public async Task<TagServiceContract> TagServiceAsSeen(string courseID)
        {
            var model = new TagServiceContract();

            var queryUrl = string.Format("api/TagServicesAsSeen");
            var content = await PostRequestAsync(queryUrl, new { _id = courseID, isVisited = true });
            if (content != null)
            {
                try
                {
                    var json = await content.ReadAsStringAsync();
                    model = JsonConvert.DeserializeObject<TagServiceContract>(json);
                }
                catch (Exception)
                {
                    model.StatusCode = (int)HttpStatusCodes.UnknownError;
                }
            }


            return model;
        }

        /// <summary>
        /// Builds the same body as TagServiceAsSeen and posts it to the courses route instead, with
        /// the same UnknownError mapping on failure.
        /// </summary>
        public async Task<TagCourseContract> TagCourseAsSeen(string courseID)
        {
            var model = new TagCourseContract();

            var queryUrl = string.Format("api/TagCoursesAsSeen");
            var content = await PostRequestAsync(queryUrl, new { _id = courseID, isVisited = true });
            if (content != null)
            {
                try
                {
                    var json = await content.ReadAsStringAsync();
                    model = JsonConvert.DeserializeObject<TagCourseContract>(json);
                }
                catch (Exception)
                {
                    model.StatusCode = (int)HttpStatusCodes.UnknownError;
                }
            }


            return model;
        }
    }
}
