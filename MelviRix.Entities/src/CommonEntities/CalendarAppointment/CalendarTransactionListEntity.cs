namespace MelviRix.Entities.CommonEntities.CalendarAppointment
{
    /// <summary>
    /// Holds only the transaction name, for list display.
    /// </summary>
    public class CalendarTransactionListEntity : BaseEntity
    {
        /// <summary>
        /// Gets or sets the name of the transaction.
        /// </summary>
        /// <value>The name of the transaction.</value>
        public string TransactionName { get; set; }
    }
}
