/*
 * Fetches provident fund data through the base class's GET and POST helpers and turns the JSON
 * replies into contracts. The availability check sets its flag from the reply's status code. The
 * statement list and summary methods post to fixed endpoints and mark unreadable replies with
 * status -1. GetSOAPDF builds a document address but makes no request.
 */
using Newtonsoft.Json;
using MelviRix.APIService.Base;
using MelviRix.APIService.Contracts.ProvidentFund;
using System.Threading.Tasks;

namespace MelviRix.APIService.ProvidentFundService
{
    public class ProvidentFundApiService : ApiServiceBase, IProvidentFundApiService
    {

        public ProvidentFundApiService()
        {

        }

        public async Task<CheckDocumentAvailabilityContract> CheckDocumentAvailability(string url)
        {
            var result = new CheckDocumentAvailabilityContract();
            var formatUrl = string.Format(url);

            try
            {
                var content = await GetRequestAsync(formatUrl);
                var str = await content.ReadAsStringAsync();
                // The deserialized reply replaces the fresh contract, so its status code drives
                // the flag below.
                result = JsonConvert.DeserializeObject<CheckDocumentAvailabilityContract>(str);

            }
            catch
            {
                // On any failure the fresh contract is returned with the flag cleared.
                result.CheckDocumentAvailability = false;
                return result;
            }

            // A status code of 0 is the only value that marks the document as available.
            if (result.StatusCode == 0)
            {
                result.CheckDocumentAvailability = true;
            }
            else
            {
                result.CheckDocumentAvailability = false;

            }

            return result;
        }

        public string GetSOAPDF(string userID, int year, bool isWithToken = false)
        {
            string urlAddress = SOLTAZOAppBaseDocumentsAddress + string.Format("api/SOLTAZOPensionFundSOA?username={0}&year={1}&token={2}", userID, year, AccessToken);

            // Either branch builds the documents base address plus the endpoint with the year, so
            // year 2020 without the token flag ends in "?year=2020". With the flag, the access
            // token is added to the query.
            if (isWithToken)
            {
                urlAddress = SOLTAZOAppBaseDocumentsAddress + string.Format("api/SOLTAZOPensionFundSOA?year={0}&token={1}", year, AccessToken);
            }
            else
            {
                urlAddress = SOLTAZOAppBaseDocumentsAddress + string.Format("api/SOLTAZOPensionFundSOA?year={0}", year);
            }

            return urlAddress;
        }

        public async Task<SOAContract> GetStatementofAccount(string userID)
        {
            var output = new SOAContract();
            var SOAListing = new System.Collections.Generic.List<int>();

            var url = string.Format("api/SOLTAZOPensionFundSOAList");

            // The body is empty, and the reply is read as a JSON array of integer years.
            var request = "";

            var content = await PostRequestAsync<object>(url, request);

            // On a null reply, the new contract is returned without any status set here.
            if (content != null)
            {
                try
                {
                    var str = await content.ReadAsStringAsync();
                    SOAListing = JsonConvert.DeserializeObject<System.Collections.Generic.List<int>>(str);

                    // Each year becomes its own entry, so a reply of [2019, 2020] yields two
                    // entries in reply order.
                    foreach (var item in SOAListing)
                    {
                        output.SOAList.Add(new SOAYearContract { Year = item });
                    }
                    output.StatusCode = 0;
                }
                catch
                {
                    // A -1 status marks a reply that could not be read or parsed.
                    output.StatusCode = -1;
                }
            }

            return output;
        }

        public async Task<PensionFundContract> GetSummary(string userID)
        {
            var output = new PensionFundContract();
            var url = string.Format("api/SeafarerPensionFund");

            // The user ID travels as the username field of the posted object.
            var request = new { username = userID };

            var content = await PostRequestAsync<object>(url, request);

            if (content != null)
            {
                try
                {
                    var jsonResult = await content.ReadAsStringAsync();
                    // On success, the whole contract, including its status code, comes from the
                    // reply. On failure, the fresh contract is kept and given -1.
                    output = JsonConvert.DeserializeObject<PensionFundContract>(jsonResult);
                }
                catch
                {

                    output.StatusCode = -1;
                }
            }

            return output;
        }
    }




}
