/*
 * Certificate lookup. CertificateContract reads the JSON keys "DocumentId" and "DocumentName" into
 * CertificateId and CertificateName, so the wire names differ from the property names.
 * CertificatesContract holds the list without any renaming.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.CommonContracts.Certificate
{
    public class CertificateContract : BaseContract
    {
        #region Properties

        [JsonProperty("DocumentId")]
        public int? CertificateId { get; set; }

        [JsonProperty("DocumentName")]
        public string CertificateName { get; set; }

        #endregion

    }

    public class CertificatesContract : BaseContract
    {
        #region Properties

        public List<CertificateContract> Certificates { get; set; }

        #endregion

    }
}
