/*
 * Wraps a list of country items, using the CountryContract type from the SeafarerProfile
 * namespace.
 */
using MelviRix.APIService.Contracts.SeafarerProfile;
using System.Collections.Generic;

namespace MelviRix.APIService.Contracts.CommonContracts
{
    public class CountriesContract : BaseContract
    {
        public List<CountryContract> Countries { get; set; }
    }
}
