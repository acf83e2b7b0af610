namespace MelviRix.Entities.CommonEntities.VesselEngine
{
    /// <summary>
    /// This is a retrieval object during retrieval of vessel engine
    /// </summary>
    public class VesselEngineEntity : BaseEntity
    {
        /// <summary>
        /// Each engine has a nullable id, a code and a description.
        /// </summary>
        public int? VesselEngineId { get; set; }
        public string VesselEngineCode { get; set; }
        public string Description { get; set; }
    }
}
