namespace MelviRix.Entities.HomeAllotment.ManageHomeAllotment
{
    /// <summary>
    /// Result type with no fields beyond those of BaseEntity.
    /// </summary>
    public class HomeAllotmentUpdateResultEntity : BaseEntity
    {
        /// <summary>
        /// Codes of an allottee update: 0 saved, 1 details incomplete.
        /// </summary>
        public enum HomeAllotmentUpdateResult
        {
            Success = 0,
            CompleteDetailsRequired = 1
        }
    }
}
