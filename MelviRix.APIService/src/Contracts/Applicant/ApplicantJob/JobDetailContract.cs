/*
 * Full description of one job. It extends the ID from JobBaseContract with recruitment, rank,
 * experience, nationality, country and status fields. Several values arrive as an id plus a
 * display text (RankId/RankName, ExperienceId/Experience, StatusId/Status), and nothing here keeps
 * each pair consistent. VesselTypes and Countries are lists with no initializer, so they stay null
 * unless the payload or a caller sets them.
 */
using System;
using System.Collections.Generic;
using MelviRix.APIService.Contracts.CommonContracts.Rank;
using MelviRix.APIService.Contracts.CommonContracts.Experience;
using MelviRix.APIService.Contracts.CommonContracts.VesselTypes;
using MelviRix.APIService.Contracts.SeafarerProfile;

namespace MelviRix.APIService.Contracts.Applicant.ApplicantJob
{
    public class JobDetailContract : JobBaseContract
    {
        #region Properties

        public int? RecruitmentProcessId { get; set; }
        public int? ManPowerRequirementId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public int? RankId { get; set; }
        public int? NoRequired { get; set; }
        public string RankName { get; set; }
        public List<VesselTypeContract> VesselTypes { get; set; }
        public string Experience { get; set; }
        public int? ExperienceId { get; set; }
        public string CrewNationality { get; set; }
        public int? CountryId { get; set; }
        public List<CountryContract> Countries { get; set; }
        public int? StatusId { get; set; }
        public string Status { get; set; }

        #endregion

    }
}
