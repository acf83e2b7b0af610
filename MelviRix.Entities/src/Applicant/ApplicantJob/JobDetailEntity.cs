/*
 * Full description of one job posting on top of JobBaseEntity: requirement and process IDs, name,
 * text, a nullable date range, the rank and count required, vessel types, experience, nationality
 * and status.
 */
using System;
using System.Collections.Generic;
using MelviRix.Entities.CommonEntities.VesselTypes;
using MelviRix.Entities.SeafarerProfile;

namespace MelviRix.Entities.Applicant.ApplicantJob
{
    public class JobDetailEntity : JobBaseEntity
    {
        #region Properties

        public int? RecruitmentProcessId { get; set; }
        public int? ManPowerRequirementId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        /// <summary>
        /// Rank, experience, country and status each appear as a nullable ID alongside display
        /// text.
        /// </summary>
        public int? RankId { get; set; }
        public int? NoRequired { get; set; }
        public string RankName { get; set; }
        public List<VesselTypeEntity> VesselTypes { get; set; }
        public string Experience { get; set; }
        public int? ExperienceId { get; set; }
        public string CrewNationality { get; set; }
        public int? CountryId { get; set; }
        /// <summary>
        /// Countries sits beside the single CountryId and CrewNationality; both lists stay null
        /// until assigned, since no constructor creates them.
        /// </summary>
        public List<CountryEntity> Countries { get; set; }
        public int? StatusId { get; set; }
        public string Status { get; set; }

        #endregion
    }
}
