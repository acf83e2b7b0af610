/*
 * Wraps a set of calendar appointment endpoints as async methods that each post one small payload
 * through the inherited PostRequestAsync and turn the reply text into a contract with
 * Newtonsoft.Json. Every method follows the same path: build an empty result, post to a fixed
 * relative URI, and, when a reply comes back, read it as a string and deserialize it over the
 * empty result. Most methods use the serializer settings from a new JsonSettings instance, while
 * GetAppointmentNotSeen and TagAppointmentAsSeen use Newtonsoft defaults. The methods share no
 * instance state of their own, so they can be called in any order. A failed read or parse is
 * caught rather than passed up to the caller.
 */
using System;
using System.Threading.Tasks;
using MelviRix.APIService.Base;
using MelviRix.APIService.JsonSetting;
using Newtonsoft.Json;
using MelviRix.APIService.Contracts.CalendarAppointment;
using System.Collections.ObjectModel;
using MelviRix.Entities.CommonEntities.CalendarAppointment;
using System.Net.Http;

namespace MelviRix.APIService.CalendarAppointmentService
{
    /// <summary>
    /// Implements ICalendarAppointmentApiService on top of ApiServiceBase, so callers inspect the
    /// result instead of catching parse errors: a null reference when the body deserializes to
    /// null, the pre-built empty value when no reply arrives, or StatusCode -1 on single-object
    /// results whose parse failed.
    /// </summary>
    public class CalendarAppointmentApiService : ApiServiceBase, ICalendarAppointmentApiService
    {

        #region Calendar Appointment Transactions
        /// <summary>
        /// Posts the transaction ID and returns the modes the service lists for it; a reply body of
        /// "[]" yields an empty collection, while a body of "null" makes DeserializeObject return
        /// null, and that null is what the caller receives.
        /// </summary>
        public async Task<ObservableCollection<CalendarAppointmentTransactionModeContract>> RetrieveTransactionModes(int AppointmentOfficeTransactionID)
        {
            // Starts as an empty collection so the method returns a non-null, empty result when
            // the base call yields no response.
            ObservableCollection<CalendarAppointmentTransactionModeContract> cleanCollection = new ObservableCollection<CalendarAppointmentTransactionModeContract>();
                
                // string.Format with no arguments returns the text unchanged, so this is just the
                // fixed relative path handed to PostRequestAsync.
                string releativeUri = string.Format("api/GetAppointmentOfficeTransactionModes");
                // The anonymous object's member name is the key under which the ID travels in the
                // payload.
                var response = await base.PostRequestAsync(releativeUri, new
                {
                    AppointmentOfficeTransactionID = AppointmentOfficeTransactionID
                });
                if (response != null) 
                {
                    
                    // Reading the body and deserializing both sit inside the try, so a failed read
                    // and malformed JSON end the same way.
                    try
                    {
                        var jsonContent = await response.ReadAsStringAsync();
                        var settings = new JsonSettings();

                        // A new JsonSettings is built on each call, and its serializer settings
                        // are used for this one deserialization only.
                        cleanCollection = JsonConvert.DeserializeObject<ObservableCollection<CalendarAppointmentTransactionModeContract>>(jsonContent, settings.jsonSerializerSettings());
                    }
                    catch (Exception ex)
                    {
                        // An exception stops the assignment above, so cleanCollection is still the
                        // empty collection from the top and that empty collection is returned.
                        if (cleanCollection != null && cleanCollection.Count > 0)
                            cleanCollection[0].StatusCode = -1;
                    }

                }
           
                return cleanCollection ;
            }

        /// <summary>
        /// Same request shape as RetrieveTransactionModes, sent to the reminders endpoint and
        /// returning reminder contracts for one office transaction.
        /// </summary>
        public async Task<ObservableCollection<CalendarAppointmentReminderContract>> RetrieveReminders(int AppointmentOfficeTransactionID)
        {
            ObservableCollection<CalendarAppointmentReminderContract> cleanCollection = new ObservableCollection<CalendarAppointmentReminderContract>();
            string releativeUri = string.Format("api/GetAppointmentTransactionsReminders");
            var response = await base.PostRequestAsync(releativeUri, new
            {
                AppointmentOfficeTransactionID = AppointmentOfficeTransactionID
            });

            if (response != null)
            {
                try
                {
                    var jsonContent = await response.ReadAsStringAsync();
                    var settings = new JsonSettings();

                    // Replaces the empty starting collection with a new one rather than filling
                    // it, so a reference taken to the old collection would not see the reminders.
                    cleanCollection = JsonConvert.DeserializeObject<ObservableCollection<CalendarAppointmentReminderContract>>(jsonContent, settings.jsonSerializerSettings());
                }
                catch (Exception ex)
                {
                    if (cleanCollection != null && cleanCollection.Count > 0)
                        cleanCollection[0].StatusCode = -1;
                }

            }
            return cleanCollection;
        }
        #endregion

        #region Calendar Appointment

        /// <summary>
        /// Posts an empty string as the body, since the office list takes no filter, and
        /// deserializes a single contract rather than a collection.
        /// </summary>
        public async Task<CalendarCountryContract> RetrieveCountries()
            {
                CalendarCountryContract cleanContent = new CalendarCountryContract();
                
                string releativeUri = string.Format("api/GetOfficeList");
                var response = await base.PostRequestAsync(releativeUri, string.Empty);
                if (response != null)
                {
                    
                    try
                    {
                        var jsonContent = await response.ReadAsStringAsync();
                        var jsonSettingSerializer = new JsonSettings();

                        cleanContent = JsonConvert.DeserializeObject<CalendarCountryContract>(jsonContent, jsonSettingSerializer.jsonSerializerSettings());
                    }
                    catch (Exception ex)
                    {
                        // The fresh contract from the top survives the failed assignment, so the
                        // caller gets an otherwise empty contract whose StatusCode of -1 marks the
                        // failed read or parse.
                        cleanContent.StatusCode = -1;
                    }
                }
                return cleanContent;
            }

            /// <summary>
            /// Returns the transactions offered by one office, sending the parameter under the key
            /// OfficeID.
            /// </summary>
            public async Task<ObservableCollection<CalendarTransactionContract>> RetrieveTransactions(int officeID)
            {
                ObservableCollection<CalendarTransactionContract> cleanCollection = new ObservableCollection<CalendarTransactionContract>();
                
                string releativeUri = string.Format("api/GetAppointmentTransactionsPerOffice");
                var response = await base.PostRequestAsync(releativeUri, new 
                        {
                            OfficeID = officeID
                        
                        });
                if (response != null)
                {
                    try
                    {
                        var jsonContent = await response.ReadAsStringAsync();
                        var settings = new JsonSettings();

                        cleanCollection = JsonConvert.DeserializeObject<ObservableCollection<CalendarTransactionContract>>(jsonContent, settings.jsonSerializerSettings());
                    }
                    catch (Exception ex)
                    {
                        if (cleanCollection != null && cleanCollection.Count > 0)
                            cleanCollection[0].StatusCode = -1;
                    }
                }
                return cleanCollection;
            }

            /// <summary>
            /// Looks up contact persons for a pair of company ID and transaction ID, and both keys
            /// travel together in one payload.
            /// </summary>
            public async Task<ObservableCollection<CalendarPersonContract>> RetrieveContactPerson(int gencoID, int transactionID)
            {
                ObservableCollection<CalendarPersonContract> cleanCollection = new ObservableCollection<CalendarPersonContract>();

                string releativeUri = string.Format("api/GetAppointmentContactPerTransAndGenCompany");
                var response = await base.PostRequestAsync(releativeUri, new 
                        {
                            GencoID = gencoID,
                            TransactionID = transactionID
                        });

                if (response != null)
                {
                    try
                    {
                        var jsonContent = await response.ReadAsStringAsync();
                        var settings = new JsonSettings();

                        cleanCollection = JsonConvert.DeserializeObject<ObservableCollection<CalendarPersonContract>>(jsonContent, settings.jsonSerializerSettings());
                    }
                    catch (Exception ex)
                    {
                        if (cleanCollection != null && cleanCollection.Count > 0)
                            cleanCollection[0].StatusCode = -1;
                    }
                }
                return cleanCollection;
            }

            /// <summary>
            /// Copies nine fields of the entity into the payload one by one, so a field added to
            /// CalendarAppointmentCreationEntity reaches the service only if it is also listed
            /// here.
            /// </summary>
            public async Task<CalendarAppointmentCreationContract> AddAppointment(CalendarAppointmentCreationEntity param)
            {
                CalendarAppointmentCreationContract cleanContent = new CalendarAppointmentCreationContract();
                
                string releativeUri = string.Format("api/SaveUsersAppointment");
                // Date, StartTime and EndTime are passed as the entity holds them, and how they
                // are written into the request is left to PostRequestAsync.
                var response = await base.PostRequestAsync(releativeUri, new
                        {
                            AppointmentTransactionID = param.AppointmentTransactionID, 
                            AppointmentContactID = param.AppointmentContactID,
                            UserID = param.UserID,
                            Date = param.Date,
                            StartTime = param.StartTime,
                            EndTime = param.EndTime,
                            OfficeID = param.OfficeID,
                            TxnMode = param.TxnMode,
                            LeadTimeInHours = param.LeadTimeInHours
                        });

                if (response != null)
                {
                    try
                    {
                        var jsonContent = await response.ReadAsStringAsync();
                        var jsonSettingSerializer = new JsonSettings();

                        cleanContent = JsonConvert.DeserializeObject<CalendarAppointmentCreationContract>(jsonContent, jsonSettingSerializer.jsonSerializerSettings());

                    }
                    catch (Exception ex)
                    {
                        // A failed read or parse leaves the fresh contract in place marked with
                        // StatusCode -1, so the caller sees -1 rather than a parsed creation
                        // result.
                        cleanContent.StatusCode = -1;
                        
                    }
                }
                return cleanContent;
            }

            /// <summary>
            /// Sends the new status ID with a comment and the date and time range in one request,
            /// and returns the single status contract from the reply.
            /// </summary>
            public async Task<CalendarAppointmentStatusContract> UpdateAppointmentStatus(CalendarAppointmentStatusEntity param)
            {
                CalendarAppointmentStatusContract cleanContent = new CalendarAppointmentStatusContract();
                
                string releativeUri = string.Format("api/UpdateAppointmentStatus");
             
                var response = await base.PostRequestAsync(releativeUri,new {
                    
                    AppointmentID = param.AppointmentID,
                    AppointmentStatusID = param.AppointmentStatusID,
                    Comment = param.Comment,
                    Date = param.Date,
                    StartTime = param.StartTime,
                    EndTime = param.EndTime
                });

                if (response != null)
                {
                    try
                    {
                        var jsonContent = await response.ReadAsStringAsync();
                        var jsonSettingSerializer = new JsonSettings();
                        
                        cleanContent = JsonConvert.DeserializeObject<CalendarAppointmentStatusContract>(jsonContent, jsonSettingSerializer.jsonSerializerSettings());
                       
                    }
                    catch (Exception ex)
                    {
                        cleanContent.StatusCode = -1;
                    }
                }
               

                return cleanContent;
            }

            /// <summary>
            /// The parameter Statuses is sent under the singular key Status, and because it is a
            /// string, any grouping of several statuses is whatever the caller puts into that text.
            /// </summary>
            public async Task<ObservableCollection<CalendarAppointmentUserContract>> RetrieveAppointmentsPerUser(string UserID,string Statuses)
            {
                ObservableCollection<CalendarAppointmentUserContract> cleanCollection = new ObservableCollection<CalendarAppointmentUserContract>();
                
                string releativeUri = string.Format("api/GetAppointmentsPerUser");
                var response = await base.PostRequestAsync(releativeUri, new
                        {
                            UserID = UserID,
                            Status = Statuses
                        });

                if (response != null)
                {
                    try
                    {
                        var jsonContent = await response.ReadAsStringAsync();
                        var jsonSettingSerializer = new JsonSettings();

                        cleanCollection = JsonConvert.DeserializeObject<ObservableCollection<CalendarAppointmentUserContract>>(jsonContent, jsonSettingSerializer.jsonSerializerSettings());
                    }
                    catch (Exception ex)
                    {
                        if (cleanCollection != null && cleanCollection.Count > 0)
                            cleanCollection[0].StatusCode = -1;
                    }
                }

                return cleanCollection;
            }


            /// <summary>
            /// Takes the appointment ID as a string, unlike RetrieveAppointmentComments, which
            /// takes an int, and returns one CalendarAppointmentUserContract, the same type
            /// RetrieveAppointmentsPerUser returns in a list.
            /// </summary>
            public async Task<CalendarAppointmentUserContract> RetrieveAppointmentDetails(string AppointmentID)
            {
                CalendarAppointmentUserContract cleanContent = new CalendarAppointmentUserContract();
                
                string releativeUri = string.Format("api/GetAppointmentDetails");
                var response = await base.PostRequestAsync(releativeUri, new
                        {
                        
                            AppointmentID = AppointmentID
                        
                        });
                if (response != null)
                {
                    try
                    {
                        var jsonContent = await response.ReadAsStringAsync();
                        var jsonSettingSerializer = new JsonSettings();

                        cleanContent = JsonConvert.DeserializeObject<CalendarAppointmentUserContract>(jsonContent, jsonSettingSerializer.jsonSerializerSettings());

                       
                    }
                    catch (Exception ex)
                    {
                        cleanContent.StatusCode = -1;

                    }
                }
                return cleanContent;
            }

            /// <summary>
            /// Returns the comment list for one appointment, following the collection pattern used
            /// above, where a parse failure yields the empty starting collection.
            /// </summary>
            public async Task<ObservableCollection<CalendarAppointmentCommentContract>> RetrieveAppointmentComments(int AppointmentID)
            {
                ObservableCollection<CalendarAppointmentCommentContract> cleanCollection = new ObservableCollection<CalendarAppointmentCommentContract>();

                string releativeUri = string.Format("api/GetAppointmentComments");
                var response = await base.PostRequestAsync(releativeUri, new
                {

                    AppointmentID = AppointmentID
               
                });
               

                if (response != null)
                {
                    try
                    {
                        var jsonContent = await response.ReadAsStringAsync();
                        var jsonSettingSerializer = new JsonSettings();

                        cleanCollection = JsonConvert.DeserializeObject<ObservableCollection<CalendarAppointmentCommentContract>>(jsonContent, jsonSettingSerializer.jsonSerializerSettings());
                    }
                    catch (Exception ex)
                    {
                        if (cleanCollection != null && cleanCollection.Count > 0)
                            cleanCollection[0].StatusCode = -1;
                    }

                }
                return cleanCollection;
            }


            /// <summary>
            /// Posts the status ID under the key StatusID and deserializes with Newtonsoft's
            /// default settings instead of JsonSettings, so any converters or naming rules those
            /// settings add are not applied here.
            /// </summary>
            public async Task<AppointmentCountContract> GetAppointmentNotSeen(int appointmentStatusID)
            {
                AppointmentCountContract cleanContent = new AppointmentCountContract();

                string releativeUri = string.Format("api/GetAppointmentNotSeen");
                var response = await base.PostRequestAsync(releativeUri, new
                {

                    StatusID = appointmentStatusID

                });
                if (response != null)
                {
                    try
                    {
                        var jsonContent = await response.ReadAsStringAsync();

                        // A body of "null" makes cleanContent null here, so the next line throws
                        // and the method goes to the catch block.
                        cleanContent = JsonConvert.DeserializeObject<AppointmentCountContract>(jsonContent);

                        // Reading response.StatusCode throws NullReferenceException when
                        // cleanContent is null or has no response, which sends control to the
                        // catch; for example a body of {"list":[]} leaves response null, the catch
                        // then finds cleanContent non-null but response null, and the caller gets
                        // that object back with no StatusCode set.
                        var temp = cleanContent.response.StatusCode;
                        var temp2 = cleanContent.list;
                        var temp3 = cleanContent.response;


                    }
                    catch (Exception ex)
                    {
                        // This writes through cleanContent.response only when the reply carried
                        // one; a null body falls back to a fresh contract.
                        if (cleanContent == null)
                            cleanContent = new AppointmentCountContract();
                        if (cleanContent.response != null)
                            cleanContent.response.StatusCode = -1;
                    }

                }
                // The returned object can have a null response after the catch, so reading
                // response.StatusCode on it needs a null check first.
                return cleanContent; 
            }


            /// <summary>
            /// Marks one appointment as seen by posting its ID with the flag isNotSeen set to true,
            /// uses default Newtonsoft settings, and on a failed read or parse returns the fresh
            /// contract with StatusCode -1.
            /// </summary>
            public async Task<CalendarTagAppointmentContract> TagAppointmentAsSeen(string appointmentID)
            {
                CalendarTagAppointmentContract cleanContent = new CalendarTagAppointmentContract();

                string releativeUri = string.Format("api/TagAppointmentAsSeen");
                var response = await base.PostRequestAsync(releativeUri, new
                {
                    AppointmentID=appointmentID,
                    isNotSeen=true
                });
                if (response != null)
                {
                    try
                    {
                        var jsonContent = await response.ReadAsStringAsync();
                        cleanContent = JsonConvert.DeserializeObject<CalendarTagAppointmentContract>(jsonContent);                    
                    }
                    catch (Exception ex)
                    {
                        cleanContent.StatusCode = -1;
                    }
                }
                return cleanContent;
            }
            #endregion
        }
}
