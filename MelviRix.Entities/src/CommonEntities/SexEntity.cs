namespace MelviRix.Entities.CommonEntities
{
    /// <summary>
    /// This class contains the sex (male or female)
    /// </summary>
    public class SexEntity
    {
        /// <summary>
        /// Display text; Sex holds the short code.
        /// </summary>
        public string SexName { get; set; }
        /// <summary>
        /// This parameter will contain "M" or "F"
        /// </summary>
        public string Sex { get; set; }
    }
}
