/*
 * Looks up rank names by id and narrows a full rank list to the ranks that occur in a set of job
 * summaries. The two narrowing methods take the distinct RankId values from the jobs and look each
 * one up in the supplied RanksEntity. They then write copies of the found ranks back onto that
 * same object.
 */
namespace MelviRix.Common.CommonServices.Finder.Rank
{
    using MelviRix.Entities.Applicant.ApplicantJob;
    using MelviRix.Entities.CommonEntities.Ranks;
    using System.Collections.Generic;
    using System.Linq;

    public class RankFinder : GenericFinder<RankEntity>, IRankFinder
    {
        /// <summary>
        /// A null id or an id missing from the list yields an empty string; otherwise the result is
        /// the first match's RankName.
        /// </summary>
        public string FindRankWithIdIfNotNull(List<RankEntity> list, int? id)
        {
            if (id != null)
            {
                if (list.Where(r => r.RankId == id).Any())
                    return list.Where(r => r.RankId == id).Select(r => r.RankName).FirstOrDefault();
                else
                    return string.Empty;
            }
            else
                return string.Empty;
        }

        public RanksEntity GetAvailableListRankForJobs(JobListBoardEntity jobListSummary, RanksEntity ranklist)
        {
            List<RankEntity> rankList = new List<RankEntity>();
            List<int?> enxtractedRankList = new List<int?>();
            var ranks = new RanksEntity();
            // ranks now refers to the caller's object, so the Ranks assignment below changes
            // ranklist itself, and the new instance above is dropped.
            ranks = ranklist;
            // Distinct keeps first-seen order: jobs with RankIds 3, 5, 3, null give 3, 5, null, so
            // the result follows job order, not rank-list order.
            enxtractedRankList = jobListSummary.ListJobSummary.Select(x => x.RankId).Distinct().ToList();

            try
            {
                foreach (var jobItem in enxtractedRankList)
                {
                    var selectRank = ranks.Ranks.Where(x => x.RankId.Equals(jobItem)).FirstOrDefault();

                    // A job rank id absent from the list leaves selectRank null and is skipped.
                    if (selectRank != null && selectRank.RankId != null)
                    {
                        // Only id and name are copied into the new entity.
                        rankList.Add(new RankEntity()
                        {
                            RankId = selectRank.RankId,
                            RankName = selectRank.RankName
                        });
                    }
                }
                ranks.Ranks = rankList;
                return ranks;
            }
            catch (System.Exception)
            {
                // A null rank list or Ranks collection throws inside the try, and the method then
                // returns null.
                return null;
            }
        }

        /// <summary>
        /// As the posted-jobs version: one entry per distinct job RankId, in first-seen order.
        /// </summary>
        public RanksEntity GetAvailableListRankForRecommendedJobs(RecommendedJobListBoardEntity jobListSummary, RanksEntity ranklist)
        {
            List<RankEntity> rankList = new List<RankEntity>();
            var ranks = new RanksEntity();
            // As in the posted-jobs version, the caller's ranklist gets its Ranks replaced.
            ranks = ranklist;
            try
            {
                foreach (var jobItem in jobListSummary.ListJobSummary.Select(x => x.RankId).Distinct())
                {
                    var selectRank = ranks.Ranks.Where(x => x.RankId.Equals(jobItem)).FirstOrDefault();

                    // An unknown rank id makes selectRank null, and that id is skipped.
                    if (selectRank != null && selectRank.RankId != null)
                    {
                        rankList.Add(new RankEntity()
                        {
                            RankId = selectRank.RankId,
                            RankName = selectRank.RankName
                        });
                    }
                }

                ranks.Ranks = rankList;
                return ranks;
            }
            catch (System.Exception)
            {
                // Here the job Select is inside the try, so a null ListJobSummary also yields
                // null.
                return null;
            }
        }

        /// <summary>
        /// A null or unknown id falls back to the list's first entry, or to the default for an
        /// empty list.
        /// </summary>
        public RankEntity GetRankItemWithIdIfNotNull(List<RankEntity> list, int? id)
        {
            if (id != null)
            {
                if (list.Where(r => r.RankId == id).Any())
                    return list.Where(r => r.RankId == id).FirstOrDefault();
                else
                    return list.FirstOrDefault();
            }
            else
                return list.FirstOrDefault();
        }
    }
}
