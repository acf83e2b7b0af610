/*
 * Looks up a country's dial code as text, keyed by numeric id or by country code, over either a
 * List or a SmartObservableCollection. Each lookup returns string.Empty when the key is missing (a
 * null id, or a null, empty or whitespace code) or when no country matches; otherwise it takes the
 * first matching country's DialCode and calls ToString on it.
 */
using System.Collections.Generic;
using System.Linq;

using MelviRix.Common.CommonServices.ObservableCollectionService;
using MelviRix.Entities.SeafarerProfile;

namespace MelviRix.Common.CommonServices.Finder.Country
{
    public class CountryFinder : GenericFinder<CountryEntity>, ICountryFinder, IGenericFinder<CountryEntity>
    {
        #region ICountryFinder
        public CountryFinder() { }

        /// <summary>
        /// Any is checked before selecting, so FirstOrDefault always reads a real match here; for
        /// example, id 7 with a country whose CountryId is 7 returns that country's DialCode as
        /// text.
        /// </summary>
        public string FindDialCodeFromListCountry(List<CountryEntity> countries, int? id)
        {
            if (id != null)
            {
                if (countries.Where(c => c.CountryId == id).Any())
                {
                    return countries.Where(c => c.CountryId == id).Select(d => d.DialCode).FirstOrDefault().ToString();
                }
                return string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// Country codes compare with string ==, which is ordinal and case-sensitive, so "ab" does
        /// not match a stored "AB".
        /// </summary>
        public string FindDialCodeFromListCountryWithCountryCode(List<CountryEntity> countries, string countryCode)
        {
            if (!string.IsNullOrWhiteSpace(countryCode))
            {
                if (countries.Where(c => c.CountryCode == countryCode).Any())
                {
                    return countries.Where(c => c.CountryCode == countryCode).Select(d => d.DialCode).FirstOrDefault().ToString();
                }
                return string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// Same logic as the List version keyed by id; the collection is only enumerated, never
        /// changed.
        /// </summary>
        public string FindDialCodeFromSmartListCountry(SmartObservableCollection<CountryEntity> countries, int? id)
        {
            if (id != null)
            {
                if (countries.Where(c => c.CountryId == id).Any())
                {
                    return countries.Where(c => c.CountryId == id).Select(d => d.DialCode).FirstOrDefault().ToString();
                }
                return string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// Same logic as the List version keyed by country code, with the same case-sensitive
        /// comparison.
        /// </summary>
        public string FindDialCodeFromSmartListCountryWithCountryCode(SmartObservableCollection<CountryEntity> countries, string countryCode)
        {
            if (!string.IsNullOrWhiteSpace(countryCode))
            {
                if (countries.Where(c => c.CountryCode == countryCode).Any())
                {
                    return countries.Where(c => c.CountryCode == countryCode).Select(d => d.DialCode).FirstOrDefault().ToString();
                }
                return string.Empty;
            }
            return string.Empty;
        }
        #endregion
    }
}
