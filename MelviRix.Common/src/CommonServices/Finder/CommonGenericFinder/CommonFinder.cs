/*
 * Turns a nullable id into a display name by searching a list of banks, countries, family
 * relationships or personal ID types. Every method keeps one pattern: a null id, or an id that no
 * entry in the list carries, gives string.Empty, and otherwise the first matching entry's name is
 * returned.
 */
using System.Collections.Generic;
using System.Linq;

using MelviRix.Entities.CommonEntities.Bank;
using MelviRix.Entities.SeafarerProfile;
using MelviRix.Entities.CommonEntities.PersonalIDTypes;

namespace MelviRix.Common.CommonServices.Finder.CommonGenericFinder
{
    public class CommonFinder : ICommonFinder
    {
        /// <summary>
        /// Filters the list twice, once to test for a match and once to read it; with banks {3:
        /// "ABC"}, id 3 gives "ABC" and id 4 gives an empty string. A null list makes LINQ throw
        /// ArgumentNullException when the id is set, and a matching bank whose name is null returns
        /// null, not empty.
        /// </summary>
        public string GetItemBankNameWithIdIfNotNull(List<BankEntity> list, int? id)
        {
            if (id != null)
            {
                if (list.Where(b => b.BankId == id).Any())
                {
                    return list.Where(b => b.BankId == id).Select(bn => bn.BankName).FirstOrDefault();
                }
                return string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// Same pattern keyed on CountryId, returning CountryName.
        /// </summary>
        public string GetItemCountryItemWithIdIfNotNull(List<CountryEntity> list, int? id)
        {
            if (id != null)
            {
                if (list.Where(c => c.CountryId == id).Any())
                {
                    return list.Where(c => c.CountryId == id).Select(bn => bn.CountryName).FirstOrDefault();
                }
                return string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// Same pattern keyed on FamilyRelationshipID, returning the FamilyRelationship text.
        /// </summary>
        public string GetItemFamilyRelationshipNameWithIdIfNotNull(List<FamilyRelationshipEntity> list, int? id)
        {
            if (id != null)
            {
                if (list.Where(fr => fr.FamilyRelationshipID == id).Any())
                {
                    return list.Where(fr => fr.FamilyRelationshipID == id).Select(fn => fn.FamilyRelationship).FirstOrDefault();
                }
                return string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// Same pattern keyed on SeafarerIdTypeId, returning Description.
        /// </summary>
        public string GetItemPersonalIDTypeWithIdIfNotNull(List<PersonalIDTypeEntity> list, int? id)
        {
            if (id != null)
            {
                if (list.Where(pid => pid.SeafarerIdTypeId == id).Any())
                {
                    return list.Where(pid => pid.SeafarerIdTypeId == id).Select(pidn => pidn.Description).FirstOrDefault();
                }
                return string.Empty;
            }
            return string.Empty;
        }
    }

}
