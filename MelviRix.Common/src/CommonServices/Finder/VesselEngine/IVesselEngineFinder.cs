/*
 * Looks up a vessel engine by its string code in a list the caller passes in, returning either a
 * string or the VesselEngineEntity.
 */
namespace MelviRix.Common.CommonServices.Finder.VesselEngine
{
    using System.Collections.Generic;
    using MelviRix.Entities.CommonEntities.VesselEngine;

    public interface IVesselEngineFinder
    {
        string FindVesselEngineWithCodeIfNotNull(List<VesselEngineEntity> list, string code);

        VesselEngineEntity GeVesselEngineWithCodeIfNotNull(List<VesselEngineEntity> list, string code);
    }
}
