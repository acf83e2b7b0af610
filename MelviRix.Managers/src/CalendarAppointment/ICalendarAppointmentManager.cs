/*
 * Declares the asynchronous calendar-appointment calls. These are lookups for countries, office
 * transactions, contact persons, transaction modes and reminders, and operations to create
 * appointments, change status, list, read, comment-read and mark them seen. Most lookups return
 * ObservableCollection, so results can be bound directly to views that track collection changes.
 */
using MelviRix.Common.Mapper;
using MelviRix.Common.Network;
using MelviRix.Entities;
using MelviRix.Entities.CommonEntities.CalendarAppointment;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace MelviRix.Managers.CalendarAppointment
{
    public interface ICalendarAppointmentManager
    {
        Task<CalendarCountryEntity> RetrieveCountries();
        Task<ObservableCollection<CalendarTransactionEntity>> RetrieveTransactions(int officeID);
        /// <summary>
        /// Requires both a genco id and a transaction id, so a transaction has to be chosen first,
        /// for example one returned by RetrieveTransactions.
        /// </summary>
        Task<ObservableCollection<CalendarPersonEntity>> RetrieveContactPerson(int gencoID, int transactionID);
        /// <summary>
        /// Takes and returns the same entity type; UpdateAppointmentStatus follows the same
        /// pattern.
        /// </summary>
        Task<CalendarAppointmentCreationEntity> AddAppointment(CalendarAppointmentCreationEntity param);
        Task<CalendarAppointmentStatusEntity> UpdateAppointmentStatus(CalendarAppointmentStatusEntity param);
        /// <summary>
        /// Statuses is a single string rather than a collection.
        /// </summary>
        Task<ObservableCollection<CalendarAppointmentUserEntity>> RetrieveAppointmentsPerUser(string UserID, string Statuses);
        Task<CalendarAppointmentUserEntity> RetrieveAppointmentDetails(string AppointmentID);
        Task<ObservableCollection<CalendarAppointmentTransactionModeEntity>> RetrieveTransactionModes(int AppointmentOfficeTransactionID);
        Task<ObservableCollection<CalendarAppointmentReminderEntity>> RetrieveReminders(int AppointmentOfficeTransactionID);
        /// <summary>
        /// Takes the appointment id as an int, whereas RetrieveAppointmentDetails and
        /// TagAppointmentAsSeen take it as a string, so callers may need to convert.
        /// </summary>
        Task<ObservableCollection<CalendarAppointmentCommentEntity>> RetrieveAppointmentComments(int AppointmentID);
        Task<AppointmentCountEntity> GetAppointmentNotSeen(int appointmentStatusID);
        Task<CalendarTagAppointmentEntity> TagAppointmentAsSeen(string appointmentID);
    }
}
