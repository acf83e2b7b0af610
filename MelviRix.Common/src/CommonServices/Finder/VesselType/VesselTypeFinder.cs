/*
 * Maps vessel type codes to descriptions or entities within a list the caller supplies, for a
 * single code or an array of codes. The array methods walk the codes in the given order and
 * collect every list entry whose code matches. Both the order and any duplicates therefore follow
 * the input array.
 */
namespace MelviRix.Common.CommonServices.Finder.VesselType
{
    using MelviRix.Entities.CommonEntities.VesselTypes;
    using System.Collections.Generic;
    using System.Linq;

    public class VesselTypeFinder : GenericFinder<VesselTypeEntity>, IVesselTypeFinder
    {
        /// <summary>
        /// A null or blank code, or one with no match, gives an empty string; matching is
        /// case-sensitive.
        /// </summary>
        public string FindVesselTypeWithCodeIfNotNull(List<VesselTypeEntity> list, string code)
        {
            if (!string.IsNullOrWhiteSpace(code))
            {
                if (list.Where(v => v.VesselTypeCode == code).Any())
                    return list.Where(v => v.VesselTypeCode == code).Select(v => v.VesselTypeDescription).FirstOrDefault();
                else
                    return string.Empty;
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// Without a usable match, it falls back to the list's first entry, or to the default if
        /// the list is empty.
        /// </summary>
        public VesselTypeEntity GetVesselTypeWithCodeIfNotNull(List<VesselTypeEntity> list, string code)
        {
            if (!string.IsNullOrWhiteSpace(code))
            {
                if (list.Where(v => v.VesselTypeCode == code).Any())
                    return list.Where(v => v.VesselTypeCode == code).FirstOrDefault();
                else
                    return list.FirstOrDefault();
            }
            else
                return list.FirstOrDefault();
        }

        public string ListVesselTypesWithCodesIfNotNull(List<VesselTypeEntity> list, string[] code)
        {
            if (code != null)
            {
                if (!code.Count().Equals(0))
                {
                    List<VesselTypeEntity> newList = new List<VesselTypeEntity>();
                    foreach (string itemCode in code)
                    {
                        foreach (VesselTypeEntity item in list.Where(x => x.VesselTypeCode == itemCode))
                        {
                            newList.Add(item);
                        }
                    }
                    // With A→Alpha and B→Beta, codes [B, X, A, B] give "Beta;Alpha;Beta": the
                    // unknown X adds nothing, and the repeated B appears again.
                    return string.Join(";", newList.Select(x => x.VesselTypeDescription).ToList());
                }
                else return list.Where(x => x.VesselTypeCode == code.FirstOrDefault()).Select(x => x.VesselTypeDescription).FirstOrDefault();
            }
            else
                return string.Empty;
        }

        public List<VesselTypeEntity> SelectedListVesselTypesWithCodesIfNotNull(List<VesselTypeEntity> list, string[] code)
        {
            if (code != null)
            {
                if (!code.Count().Equals(0))
                {
                    List<VesselTypeEntity> newList = new List<VesselTypeEntity>();
                    foreach (string itemCode in code)
                    {
                        foreach (VesselTypeEntity item in list.Where(x => x.VesselTypeCode == itemCode))
                        {
                            newList.Add(item);
                        }
                    }
                    // Assigning to list only changes the parameter; the caller's list is left
                    // unchanged.
                    return list = newList;
                }
            }
            // A null or empty code array gives a new empty list.
            return new List<VesselTypeEntity>();
        }
    }
}
