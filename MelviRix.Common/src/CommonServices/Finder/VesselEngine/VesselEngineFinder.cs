/*
 * Finds vessel engines by code in a list the caller supplies, returning either the description
 * text or the entity itself.
 */
namespace MelviRix.Common.CommonServices.Finder.VesselEngine
{
    using MelviRix.Entities.CommonEntities.VesselEngine;
    using System.Collections.Generic;
    using System.Linq;

    public class VesselEngineFinder : GenericFinder<VesselEngineEntity>, IVesselEngineFinder
    {
        /// <summary>
        /// Codes are compared with ordinal, case-sensitive string equality; a null, empty or
        /// whitespace code, or no match, returns an empty string.
        /// </summary>
        public string FindVesselEngineWithCodeIfNotNull(List<VesselEngineEntity> list, string code)
        {
            if (!string.IsNullOrWhiteSpace(code))
            {
                if (list.Where(v => v.VesselEngineCode == code).Any())
                    return list.Where(v => v.VesselEngineCode == code).Select(v => v.Description).FirstOrDefault();
                else
                    return string.Empty;
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// An unusable or unmatched code falls back to the list's first entry, or to the default
        /// when the list is empty.
        /// </summary>
        public VesselEngineEntity GeVesselEngineWithCodeIfNotNull(List<VesselEngineEntity> list, string code)
        {
            if (!string.IsNullOrWhiteSpace(code))
            {
                if (list.Where(v => v.VesselEngineCode == code).Any())
                    return list.Where(v => v.VesselEngineCode == code).FirstOrDefault();
                else
                    return list.FirstOrDefault();
            }
            else
                return list.FirstOrDefault();
        }
    }
}
