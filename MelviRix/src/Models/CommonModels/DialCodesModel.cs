/*
 * Turns a collection of country entities into dial-code entries for selection lists.
 * OrganizeDialCode walks the countries in order and builds one DialCodesModel for each country
 * that has a dial code, and DialCodesList just wraps such a list.
 */
using System.Collections.Generic;
using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Entities.SeafarerProfile;

namespace MelviRix.Models.CommonModels
{
    public class DialCodesModel
    {
        public int? CountryId { get; set; }
        public string DialCode { get; set; }
        public string DialCode_CountryName { get; set; }
    }

    public class DialCodesList
    {
        public List<DialCodesModel> DialCodes { get; set; }
    }

    public class OrganizeDialCode
    {
        /// <summary>
        /// Keeps the input order and skips any country whose DialCode is null; an empty collection
        /// yields an empty list, not null.
        /// </summary>
        public List<DialCodesModel> OrganizeDialCodes(SmartObservableCollection<CountryEntity> Countries)
        {
            var organizeDialCodes = new List<DialCodesModel>();
            foreach (var country in Countries)
            {
                if (country.DialCode != null)
                {
                    // For a country named Examplia with dial code 47, DialCode becomes "47" and
                    // DialCode_CountryName "Examplia (+47)"; the plus sign is added here, so a
                    // stored code that already starts with + would show it twice.
                    organizeDialCodes.Add(new DialCodesModel
                    {
                        CountryId = country.CountryId,
                        DialCode = $"{country.DialCode}",
                        DialCode_CountryName = $"{country.CountryName} (+{country.DialCode})"
                    });
                }
            }

            return organizeDialCodes;
        }
    }

}
