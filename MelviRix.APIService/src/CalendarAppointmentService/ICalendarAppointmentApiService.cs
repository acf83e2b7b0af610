/*
 * Declares the asynchronous calls for booking and tracking calendar appointments. Lookups cover
 * countries, office transactions, contact persons, reminders and transaction modes, and the rest
 * create appointments, update status, list them per user, read details and comments, and tag them
 * as seen. Lists come back as ObservableCollection, which raises change notifications when items
 * are added or removed.
 */
using MelviRix.APIService.Contracts.CalendarAppointment;
using MelviRix.Entities.CommonEntities.CalendarAppointment;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace MelviRix.APIService.CalendarAppointmentService
{
    public interface ICalendarAppointmentApiService
    {
        Task<CalendarCountryContract> RetrieveCountries();

        Task<ObservableCollection<CalendarTransactionContract>> RetrieveTransactions(int officeID);

        Task<ObservableCollection<CalendarPersonContract>> RetrieveContactPerson(int gencoID, int transactionID);

        Task<CalendarAppointmentCreationContract> AddAppointment(CalendarAppointmentCreationEntity param);

        Task<CalendarAppointmentStatusContract> UpdateAppointmentStatus(CalendarAppointmentStatusEntity param);

        /// <summary>
        /// Statuses is one string rather than a collection of statuses.
        /// </summary>
        Task<ObservableCollection<CalendarAppointmentUserContract>> RetrieveAppointmentsPerUser(string UserID, string Statuses);

        Task<CalendarAppointmentUserContract> RetrieveAppointmentDetails (string AppointmentID);

        Task<ObservableCollection<CalendarAppointmentReminderContract>> RetrieveReminders(int AppointmentOfficeTransactionID);

        Task<ObservableCollection<CalendarAppointmentTransactionModeContract>> RetrieveTransactionModes(int AppointmentOfficeTransactionID);

        /// <summary>
        /// Appointment ids are ints here but strings in RetrieveAppointmentDetails and
        /// TagAppointmentAsSeen, so callers may need to convert between them.
        /// </summary>
        Task<ObservableCollection<CalendarAppointmentCommentContract>> RetrieveAppointmentComments(int AppointmentID);

        Task<AppointmentCountContract> GetAppointmentNotSeen(int appointmentStatusID);

        Task<CalendarTagAppointmentContract> TagAppointmentAsSeen(string appointmentID);
    }
}
