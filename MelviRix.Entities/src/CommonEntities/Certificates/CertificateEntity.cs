namespace MelviRix.Entities.CommonEntities.Certificates
{
    /// <summary>
    /// This is a retrieval object during retrieval of certificate
    /// </summary>
    public class CertificateEntity : BaseEntity
    {
        /// <summary>
        /// Nullable id paired with the certificate name.
        /// </summary>
        public int? CertificateId { get; set; }
        public string CertificateName { get; set; }
    }
}
