/*
 * Wraps each calendar appointment call to the API service in one pattern: check connectivity,
 * await the service, then map the returned contract to an entity through the injected mapper. The
 * three collaborators are set only in the constructor and shared by every method, and no other
 * state is kept, so methods can be called in any order. When offline, the first ten methods return
 * a freshly constructed entity or empty collection instead of failing. The last two also set
 * StatusCode to 100 and absorb any exception from the service or mapper.
 */
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using MelviRix.Entities.CommonEntities;
using MelviRix.Common.Network;
using MelviRix.Repository;
using MelviRix.APIService.CalendarAppointmentService;
using MelviRix.Entities.CommonEntities.CalendarAppointment;
using MelviRix.Common.Mapper;

namespace MelviRix.Managers.CalendarAppointment
{
    /// <summary>
    /// Each public method follows the same order of steps: connectivity check, then service call,
    /// then mapping. Keep that order when adding one, since mapping a contract that was never
    /// fetched would hand callers mapped defaults instead of the plain default entity.
    /// </summary>
    public class CalendarAppointmentManager : ICalendarAppointmentManager
    {
       
        /// <summary>
        /// All three dependencies are stored without null checks, so a null argument only surfaces
        /// later as a NullReferenceException on the first method call.
        /// </summary>
        public CalendarAppointmentManager(INetworkConnectivity networkConnectivity,
                                        ICalendarAppointmentApiService calendarAppointmentApiService,
                                        IServiceEntityMapper mapper)
        {
            _networkConnectivity = networkConnectivity;
            _calendarAppointmentApiService = calendarAppointmentApiService;
            _mapper = mapper;
        }

        private INetworkConnectivity _networkConnectivity;
        private ICalendarAppointmentApiService _calendarAppointmentApiService;
        private IServiceEntityMapper _mapper;

        /// <summary>
        /// Returns a new, unpopulated CalendarCountryEntity when offline, so callers cannot tell
        /// "offline" from "no data" by the return value alone.
        /// </summary>
        public async Task<CalendarCountryEntity> RetrieveCountries()
        {
            var response = new CalendarCountryEntity();
            var responseContract = new APIService.Contracts.CalendarAppointment.CalendarCountryContract();

            // The check runs once per call, before the request; a connection lost during the await
            // is not detected here.
            bool isConnected = _networkConnectivity.CheckConnection();

            if (isConnected == true)
            {
                responseContract = await _calendarAppointmentApiService.RetrieveCountries();
                // Exceptions from the service or the mapper are not caught in this method and
                // reach the caller through the returned task.
                response = _mapper.Map<CalendarCountryEntity>(responseContract);
            }

            // Holds either the mapped result or the default created at the start of the method,
            // never null from this method itself.
            return response;
        }

        /// <summary>
        /// Offline, the caller gets an empty collection rather than null, so it can bind or
        /// enumerate the result without a null check.
        /// </summary>
        public async Task<ObservableCollection<CalendarTransactionEntity>> RetrieveTransactions(int officeID)
        {
            var response = new ObservableCollection<CalendarTransactionEntity>();
            var responseContract = new ObservableCollection<APIService.Contracts.CalendarAppointment.CalendarTransactionContract>();

            bool isConnected = _networkConnectivity.CheckConnection();

            if (isConnected == true)
            {
                responseContract = await _calendarAppointmentApiService.RetrieveTransactions(officeID);
                response = _mapper.Map<ObservableCollection<CalendarTransactionEntity>>(responseContract);
            }

            return response;
        }

        /// <summary>
        /// Both ids go to the service unchanged; no range or zero check happens here, so an id of 0
        /// is sent as is.
        /// </summary>
        public async Task<ObservableCollection<CalendarPersonEntity>> RetrieveContactPerson(int gencoID, int transactionID)
        {
            var response = new ObservableCollection<CalendarPersonEntity>();
            var responseContract = new ObservableCollection<APIService.Contracts.CalendarAppointment.CalendarPersonContract>();

            bool isConnected = _networkConnectivity.CheckConnection();

            if (isConnected == true)
            {
                responseContract = await _calendarAppointmentApiService.RetrieveContactPerson(gencoID, transactionID);
                response = _mapper.Map<ObservableCollection<CalendarPersonEntity>>(responseContract);
            }

            return response;
        }

        /// <summary>
        /// The caller's entity is passed straight to the service without going through the mapper;
        /// only the reply is mapped back.
        /// </summary>
        public async Task<CalendarAppointmentCreationEntity> AddAppointment(CalendarAppointmentCreationEntity param)
        {
            var response = new CalendarAppointmentCreationEntity();
            var responseContract = new APIService.Contracts.CalendarAppointment.CalendarAppointmentCreationContract();

            bool isConnected = _networkConnectivity.CheckConnection();

            if (isConnected == true)
            {
                // When offline this call is skipped entirely, so the appointment is not created
                // and the caller receives a blank creation entity with no error raised.
                responseContract = await _calendarAppointmentApiService.AddAppointment(param);
                response = _mapper.Map<CalendarAppointmentCreationEntity>(responseContract);
            }

            return response;
        }

        /// <summary>
        /// Same offline behaviour as AddAppointment: no request is sent and a blank status entity
        /// comes back, so an update can silently not happen.
        /// </summary>
        public async Task<CalendarAppointmentStatusEntity> UpdateAppointmentStatus(CalendarAppointmentStatusEntity param)
        {
            var response = new CalendarAppointmentStatusEntity();
            var responseContract = new APIService.Contracts.CalendarAppointment.CalendarAppointmentStatusContract();

            bool isConnected = _networkConnectivity.CheckConnection();

            if (isConnected == true)
            {
                responseContract = await _calendarAppointmentApiService.UpdateAppointmentStatus(param);
                response = _mapper.Map<CalendarAppointmentStatusEntity>(responseContract);
            }

            return response;
        }

        /// <summary>
        /// UserID and Statuses are forwarded as raw strings; any formatting the service expects in
        /// Statuses must be done by the caller.
        /// </summary>
        public async Task<ObservableCollection<CalendarAppointmentUserEntity>> RetrieveAppointmentsPerUser(string UserID, string Statuses)
        {
            var response = new ObservableCollection<CalendarAppointmentUserEntity>();
            var responseContract = new ObservableCollection<APIService.Contracts.CalendarAppointment.CalendarAppointmentUserContract>();

            bool isConnected = _networkConnectivity.CheckConnection();

            if (isConnected == true)
            {
                responseContract = await _calendarAppointmentApiService.RetrieveAppointmentsPerUser(UserID, Statuses);
                response = _mapper.Map<ObservableCollection<CalendarAppointmentUserEntity>>(responseContract);
            }

            return response;
        }

        /// <summary>
        /// The id is a string here, while RetrieveAppointmentComments takes an int id; callers must
        /// convert accordingly.
        /// </summary>
        public async Task<CalendarAppointmentUserEntity> RetrieveAppointmentDetails(string AppointmentID)
        {
            var response = new CalendarAppointmentUserEntity();
            var responseContract = new APIService.Contracts.CalendarAppointment.CalendarAppointmentUserContract();

            bool isConnected = _networkConnectivity.CheckConnection();

            if (isConnected == true)
            {
                responseContract = await _calendarAppointmentApiService.RetrieveAppointmentDetails(AppointmentID);
                response = _mapper.Map<CalendarAppointmentUserEntity>(responseContract);
            }

            return response;
        }

        /// <summary>
        /// Returns an empty collection when offline, which looks the same as an office transaction
        /// that has no modes.
        /// </summary>
        public async Task<ObservableCollection<CalendarAppointmentTransactionModeEntity>> RetrieveTransactionModes(int AppointmentOfficeTransactionID)
        {
            var response = new ObservableCollection<CalendarAppointmentTransactionModeEntity>();
            var responseContract = new ObservableCollection<APIService.Contracts.CalendarAppointment.CalendarAppointmentTransactionModeContract>();

            bool isConnected = _networkConnectivity.CheckConnection();

            if (isConnected == true)
            {
                responseContract = await _calendarAppointmentApiService.RetrieveTransactionModes(AppointmentOfficeTransactionID);
                response = _mapper.Map<ObservableCollection<CalendarAppointmentTransactionModeEntity>>(responseContract);
            }

            return response;
        }

        /// <summary>
        /// Uses the same office transaction id as RetrieveTransactionModes and follows the same
        /// offline and exception rules.
        /// </summary>
        public async Task<ObservableCollection<CalendarAppointmentReminderEntity>> RetrieveReminders(int AppointmentOfficeTransactionID)
        {
            var response = new ObservableCollection<CalendarAppointmentReminderEntity>();
            var responseContract = new ObservableCollection<APIService.Contracts.CalendarAppointment.CalendarAppointmentReminderContract>();

            bool isConnected = _networkConnectivity.CheckConnection();

            if (isConnected == true)
            {
                responseContract = await _calendarAppointmentApiService.RetrieveReminders(AppointmentOfficeTransactionID);
                response = _mapper.Map<ObservableCollection<CalendarAppointmentReminderEntity>>(responseContract);
            }

            return response;
        }

        /// <summary>
        /// Without a try block, a failed request throws to the caller, unlike the two methods that
        /// follow.
        /// </summary>
        public async Task<ObservableCollection<CalendarAppointmentCommentEntity>> RetrieveAppointmentComments(int AppointmentID)
        {
            var response = new ObservableCollection<CalendarAppointmentCommentEntity>();
            var responseContract = new ObservableCollection<APIService.Contracts.CalendarAppointment.CalendarAppointmentCommentContract>();

            bool isConnected = _networkConnectivity.CheckConnection();

            if (isConnected == true)
            {
                responseContract = await _calendarAppointmentApiService.RetrieveAppointmentComments(AppointmentID);
                response = _mapper.Map<ObservableCollection<CalendarAppointmentCommentEntity>>(responseContract);
            }

            return response;
        }

        /// <summary>
        /// Unlike the methods above, this one always returns an entity and reports trouble through
        /// StatusCode instead of throwing or returning a silent default.
        /// </summary>
        public async Task<AppointmentCountEntity> GetAppointmentNotSeen(int appointmentStatusID)
        {
            AppointmentCountEntity response = new AppointmentCountEntity();
            APIService.Contracts.CalendarAppointment.AppointmentCountContract responseContract = new APIService.Contracts.CalendarAppointment.AppointmentCountContract();

            // The try covers the connectivity check, the service call and the mapping, so an
            // exception in any of them ends in the catch below.
            try
            {
                if (_networkConnectivity.CheckConnection())
                {
                    responseContract = await _calendarAppointmentApiService.GetAppointmentNotSeen(appointmentStatusID);
                    response = _mapper.Map<AppointmentCountEntity>(responseContract);
                }
                else
                {
                    // Offline and exception paths both set StatusCode to 100 on the default
                    // entity, so callers see the same code for either case.
                    response.StatusCode = 100;
                }
            }
            catch (Exception)
            {
                // The exception is discarded; whatever response held when it was thrown is
                // returned with StatusCode overwritten to 100.
                response.StatusCode = 100;
            }

            return response;
        }

        /// <summary>
        /// Mirrors GetAppointmentNotSeen: same try block, same status code of 100 for offline or
        /// failure, with a string id forwarded unchanged.
        /// </summary>
        public async Task<CalendarTagAppointmentEntity> TagAppointmentAsSeen(string appointmentID)
        {
            CalendarTagAppointmentEntity response = new CalendarTagAppointmentEntity();
            APIService.Contracts.CalendarAppointment.CalendarTagAppointmentContract responseContract = new APIService.Contracts.CalendarAppointment.CalendarTagAppointmentContract();

            try
            {
                if (_networkConnectivity.CheckConnection())
                {
                    responseContract = await _calendarAppointmentApiService.TagAppointmentAsSeen(appointmentID);
                    response = _mapper.Map<CalendarTagAppointmentEntity>(responseContract);
                }
                else
                {
                    // No request is sent here, so the appointment is not tagged; checking
                    // StatusCode is the only way a caller learns that.
                    response.StatusCode = 100;
                }
            }
            catch (Exception)
            {
                // If the mapper threw after the service had already succeeded, the change may have
                // happened on the server even though the caller sees 100.
                response.StatusCode = 100;
            }

            return response;
        }
    }
}
