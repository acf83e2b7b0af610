/*
 * Looks up a flag by nullable id in a list the caller passes in, returning either a string or the
 * FlagEntity itself.
 */
namespace MelviRix.Common.CommonServices.Finder.Flag
{
    using System.Collections.Generic;
    using MelviRix.Entities.CommonEntities.Flag;

    public interface IFlagFinder
    {
        string FindFlagWithIdIfNotNull(List<FlagEntity> list, int? id);

        FlagEntity GetFlagWithIdIfNotNull(List<FlagEntity> list, int? id);
    }
}
