namespace MelviRix.Entities.CommonEntities.Vessel
{
    /// <summary>
    /// This is a retrieval object during retrieval of vessel
    /// </summary>
    public class VesselEntity : BaseEntity
    {
        /// <summary>
        /// Name paired with a nullable id.
        /// </summary>
        public string VesselName { get; set; }
        public int? VesselId { get; set; }
    }
}
