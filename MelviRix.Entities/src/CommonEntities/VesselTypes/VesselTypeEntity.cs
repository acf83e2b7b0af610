namespace MelviRix.Entities.CommonEntities.VesselTypes
{
    /// <summary>
    /// This is a retrieval object during retrieval of vessel type
    /// </summary>
    public class VesselTypeEntity : BaseEntity
    {
        /// <summary>
        /// Each vessel type has a nullable id, a code and a description.
        /// </summary>
        public int? VesselTypeId { get; set; }
        public string VesselTypeCode { get; set; }
        public string VesselTypeDescription { get; set; }
    }
}
