using System.Collections.Generic;

namespace MelviRix.Entities.CommonEntities.Certificates
{
    /// <summary>
    /// This is the list of certificates returned from web service.
    /// </summary>
    public class CertificatesEntity : BaseEntity
    {
        /// <summary>
        /// List of certificates; null when the reply omits it.
        /// </summary>
        public List<CertificateEntity> Certificates { get; set; }
    }
}
