/*
 * Wraps the applicant's airport list as one BaseEntity result.
 */
using System.Collections.Generic;

namespace MelviRix.Entities.SeafarerProfile
{
    public class ApplicantAirportsEntity : BaseEntity
    {
        public List<ApplicantAirportEntity> ApplicantAirports { set; get; }
    }
}
