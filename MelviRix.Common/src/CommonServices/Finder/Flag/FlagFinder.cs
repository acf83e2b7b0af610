/*
 * Finds a flag in a list by nullable id, either as its FlagState text or as the whole entity.
 */
using System.Collections.Generic;
using System.Linq;

using MelviRix.Entities.CommonEntities.Flag;

namespace MelviRix.Common.CommonServices.Finder.Flag
{
    public class FlagFinder : GenericFinder<FlagFinder>, IFlagFinder
    {
        #region IFlagFinder

        public string FindFlagWithIdIfNotNull(List<FlagEntity> list, int? id)
        {
            if (id != null)
            {
                if (list.Where(f => f.FlagId == id).Any())
                {
                    return list.Where(f => f.FlagId == id).Select(f => f.FlagState).FirstOrDefault();
                }
                return string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// Unlike the text lookup, a null or unmatched id falls back to the list's first flag, or
        /// null when the list is empty; for example, id 9 searched in flags {2, 5} returns flag 2.
        /// </summary>
        public FlagEntity GetFlagWithIdIfNotNull(List<FlagEntity> list, int? id)
        {
            if (id != null)
            {
                if (list.Where(f => f.FlagId == id).Any())
                {
                    return list.Where(f => f.FlagId == id).FirstOrDefault();
                }

                return list.FirstOrDefault();
            }

            return list.FirstOrDefault();
        }

        #endregion
    }
}
