/*
 * Looks up vessel types by code in a list the caller passes in. A single code yields a string or
 * the entity, and an array of codes yields the matching entities as a list or a single combined
 * string.
 */
namespace MelviRix.Common.CommonServices.Finder.VesselType
{
    using System.Collections.Generic;
    using MelviRix.Entities.CommonEntities.VesselTypes;

    public interface IVesselTypeFinder
    {
        string FindVesselTypeWithCodeIfNotNull(List<VesselTypeEntity> list, string code);

        VesselTypeEntity GetVesselTypeWithCodeIfNotNull(List<VesselTypeEntity> list, string code);

        List<VesselTypeEntity> SelectedListVesselTypesWithCodesIfNotNull(List<VesselTypeEntity> list, string[] code);

        string ListVesselTypesWithCodesIfNotNull(List<VesselTypeEntity> list, string[] code);
    }
}
