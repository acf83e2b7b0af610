using System;
using System.Collections.Generic;

namespace MelviRix.Entities.CommonEntities.CalendarAppointment
{
    /// <summary>
    /// A single appointment for a user, carrying both stored values and display-only fields.
    /// ListTime, ListDate, StatusColor, RowColor and IsListDateTimeVisible are strings and flags
    /// for list rows, not persisted data.
    /// </summary>
    public class CalendarAppointmentUserEntity: BaseEntity
    {
        /// <summary>
        /// Gets or sets the user ID.
        /// </summary>
        /// <value>The user ID.</value>
        public string UserID { get; set; }
        /// <summary>
        /// Gets or sets the office ID.
        /// </summary>
        /// <value>The office ID.</value>
        public int OfficeID { get; set; }
        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        /// <value>The location.</value>
        public string Location { get; set; }
        /// <summary>
        /// Gets or sets the ppointment transaction ID.
        /// </summary>
        /// <value>The ppointment transaction ID.</value>
        public int AppointmentTransactionID { get; set; }
        /// <summary>
        /// Gets or sets the name of the transaction.
        /// </summary>
        /// <value>The name of the transaction.</value>
        public string TransactionName { get; set; }
        /// <summary>
        /// Gets or sets the ppointment identifier.
        /// </summary>
        /// <value>The ppointment identifier.</value>
        public int AppointmentID { get; set; }
        /// <summary>
        /// Gets or sets the date.
        /// </summary>
        /// <value>The date.</value>
        public DateTime Date { get; set; }
        /// <summary>
        /// Gets or sets the first name.
        /// </summary>
        /// <value>The first name.</value>
        public string FirstName { get; set; }
        /// <summary>
        /// Gets or sets the last name.
        /// </summary>
        /// <value>The last name.</value>
        public string LastName { get; set; }
        /// <summary>
        /// Gets or sets the start time.
        /// </summary>
        /// <value>The start time.</value>
        public TimeSpan StartTime { get; set; }
        /// <summary>
        /// Gets or sets the end time.
        /// </summary>
        /// <value>The end time.</value>
        public TimeSpan EndTime { get; set; }
        /// <summary>
        /// Gets or sets the name of the transaction  display.
        /// </summary>
        /// <value>The name of the transaction  display.</value>
        public string TransactionNameDisplay { get; set; }
        /// <summary>
        /// Gets or sets the ppointment status identifier.
        /// </summary>
        /// <value>The ppointment status identifier.</value>
        public int AppointmentStatusID { get; set; }
        /// <summary>
        /// Gets or sets the name of the status.
        /// </summary>
        /// <value>The name of the status.</value>
        public string StatusName { get; set; }
        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        /// <value>The comment.</value>
        public string Comment { get; set; }

        /// <summary>
        /// Gets or sets the ppointment code.
        /// </summary>
        /// <value>The ppointment code.</value>
        public string AppointmentCode { get; set; }
        /// <summary>
        /// Gets or sets the transaction mode.
        /// </summary>
        /// <value>The transaction mode.</value>
        public int TxnMode { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the ppointment list time.
        /// </summary>
        /// <value>The ppointment list time.</value>
        public String ListTime { get; set; }

        /// <summary>
        /// Gets or sets the ppointment list date.
        /// </summary>
        /// <value>The ppointment list date.</value>
        public String ListDate { get; set; }
        /// <summary>
        /// Gets or sets the color of the status.
        /// </summary>
        /// <value>The color of the status.</value>
        public String StatusColor { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance is ppointment list date time visible.
        /// </summary>
        /// <value><c>true</c> if this instance is ppointment list date time visible; otherwise, <c>false</c>.</value>
        public bool IsListDateTimeVisible { get; set; }
        /// <summary>
        /// Gets or sets the color of the row.
        /// </summary>
        /// <value>The color of the row.</value>
        public String RowColor { get; set; }
        /// <summary>
        /// Gets or sets the office start time.
        /// </summary>
        /// <value>The office start time.</value>
        public TimeSpan? OfficeStartTime { get; set; }

        /// <summary>
        /// The slot length in minutes for this appointment's transaction. With 30 and an office
        /// start of 08:00, slots fall at 08:00, 08:30 and so on.
        /// </summary>
        public int TimeIntervalInMinutes { get; set; }

        /// <summary>
        /// The minimum number of hours between now and the appointment start; this mirrors the same
        /// field on CalendarTransactionEntity.
        /// </summary>
        public int LeadTimeInHours { get; set; }
        /// <summary>
        /// Gets or sets the last modified by.
        /// </summary>
        /// <value>The last modified by.</value>
        public String LastModifiedBy { get; set; }

        /// <summary>
        /// The name is lowercase, presumably to match the serialized name. A HashSet uses reference
        /// equality unless the comment entity overrides Equals, so it does not remove comments that
        /// merely look the same.
        /// </summary>
        public System.Collections.Generic.HashSet<CalendarAppointmentCommentEntity> comments { get; set; }
    }
}
