/*
 * Looks up a rank by nullable id in a list the caller passes in, as a string or as the RankEntity.
 * It also builds a RanksEntity from a given rank list and a job board summary, with one method for
 * ordinary jobs and one for recommended jobs.
 */
namespace MelviRix.Common.CommonServices.Finder.Rank
{
    using System.Collections.Generic;
    using MelviRix.Entities.Applicant.ApplicantJob;
    using MelviRix.Entities.CommonEntities.Ranks;

    public interface IRankFinder
    {
        string FindRankWithIdIfNotNull(List<RankEntity> list, int? id);

        RankEntity GetRankItemWithIdIfNotNull(List<RankEntity> list, int? id);

        RanksEntity GetAvailableListRankForJobs(JobListBoardEntity jobListSummary, RanksEntity ranklist);

        RanksEntity GetAvailableListRankForRecommendedJobs(RecommendedJobListBoardEntity jobListSummary, RanksEntity ranklist);
    }
}
