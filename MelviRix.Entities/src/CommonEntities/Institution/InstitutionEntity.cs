namespace MelviRix.Entities.CommonEntities.Institution
{
    /// <summary>
    /// This is a retrieval object during retrieval of institution
    /// </summary>
    public class InstitutionEntity : BaseEntity
    {
        public int? InstitutionID { get; set; }
        public string InstitutionName { get; set; }
    }
}
