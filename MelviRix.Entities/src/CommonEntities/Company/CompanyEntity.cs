namespace MelviRix.Entities.CommonEntities.Company
{
    /// <summary>
    /// This is a retrieval object during retrieval of company
    /// </summary>
    public class CompanyEntity : BaseEntity
    {
        /// <summary>
        /// Each company has a nullable id, a code and a name.
        /// </summary>
        public int? CompanyId { get; set; }
        public string CompanyCode { get; set; }
        public string CompanyName { get; set; }
    }
}
