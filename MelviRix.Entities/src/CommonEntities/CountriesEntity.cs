using MelviRix.Entities.SeafarerProfile;
using System.Collections.Generic;

namespace MelviRix.Entities.CommonEntities
{
    /// <summary>
    /// This is the list of countries returned from web service.
    /// </summary>
    public class CountriesEntity : BaseEntity
    {        
        /// <summary>
        /// List of countries; null when the reply omits it.
        /// </summary>
        public List<CountryEntity> Countries { get; set; }
    }
}
