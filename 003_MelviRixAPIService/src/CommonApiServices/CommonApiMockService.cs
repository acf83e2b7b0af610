using System.Collections.Generic;
using System.Threading.Tasks;
using MelviRix.APIService.Contracts.SeafarerProfile;

namespace MelviRix.APIService.CommonApiServices
{
    public class CommonApiMockService : ICommonApiService
    {
        private List<CountryContract> countries;

        public CommonApiMockService()
        {
            countries = new List<CountryContract> {
                new CountryContract { CountryCode="TAI", CountryId=1, CountryName="Taiwan", DialCode=789 },
                new CountryContract { CountryCode="PHL", CountryId=2, CountryName="Philippines", DialCode=456},
                new CountryContract { CountryCode="USA", CountryId=3, CountryName="United States", DialCode=123 }
            };

        }

        /// <summary>
        /// Username and CountryId are ignored; all three countries are always returned.
        /// </summary>
        public async Task<List<CountryContract>> GetCountries(string Username, int? CountryId)
        {
            // The 500 ms pause stands in for network latency.
            await Task.Delay(500);

            // Every call hands back this same list instance, so changes a caller makes to it show
            // up in later calls.
            return countries;
        }
    }
}
