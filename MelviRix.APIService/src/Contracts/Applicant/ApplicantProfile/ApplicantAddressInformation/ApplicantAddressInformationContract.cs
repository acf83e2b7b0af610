/*
 * Applicant address form. It holds street, city and zip text, the selected country and airport
 * ids, and the country and airport lists to choose from. The airport lists hold
 * ApplicantAirportEntity rather than a contract type, so their JSON shape follows that entity. A
 * separate empty type carries the update result.
 */
using System.Collections.Generic;

using MelviRix.APIService.Contracts.SeafarerProfile;
using MelviRix.Entities.SeafarerProfile;

namespace MelviRix.APIService.Contracts.Applicant.ApplicantProfile.ApplicantAddressInformation
{
    public class ApplicantAddressInformationContract : BaseContract
    {
        #region Properties 

        public string Street { get; set; }

        public string City { get; set; }

        public string ZipCode { get; set; }

        public List<CountryContract> Countries { get; set; }

        public List<ApplicantAirportEntity> ClosestAirports { get; set; }

        public List<ApplicantAirportEntity> AlternateAirports { get; set; }

        public int? CountryId { get; set; }

        public int? AirportId { get; set; }

        public int? AlternateAirportId { get; set; }

        #endregion
    }

    public class UpdateApplicantAddressInformationResultContract : BaseContract
    {

    }
}
