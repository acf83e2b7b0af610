/*
 * Extends the generic finder for CountryEntity with dial-code lookups. Each lookup comes in two
 * overloads, one for a plain List and one for a SmartObservableCollection. Each is keyed either by
 * a nullable int id or by a country code string.
 */
namespace MelviRix.Common.CommonServices.Finder.Country
{
    using System.Collections.Generic;
    using MelviRix.Common.CommonServices.ObservableCollectionService;
    using MelviRix.Entities.SeafarerProfile;

    public interface ICountryFinder : IGenericFinder<CountryEntity>
    {        
        string FindDialCodeFromListCountry(List<CountryEntity> countries, int? id);
        string FindDialCodeFromSmartListCountry(SmartObservableCollection<CountryEntity> countries, int? id);

        string FindDialCodeFromListCountryWithCountryCode(List<CountryEntity> countries, string countryCode);
        string FindDialCodeFromSmartListCountryWithCountryCode(SmartObservableCollection<CountryEntity> countries, string countryCode);
    }
}
