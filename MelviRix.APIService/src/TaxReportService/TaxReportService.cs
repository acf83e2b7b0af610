/*
 * Queries a remote tax report API and turns its replies into contracts: an availability check by
 * GET, a list query by POST and a builder for a PDF download URL. The availability check succeeds
 * only when the body parses to an object whose StatusCode is 0. The list query tells an error
 * reply from a list by looking for the text StatusCode in the body. Codes 100 and 401 become a
 * single placeholder entry, while each list element has its id, title and year copied. Read or
 * parse failures show up as StatusCode -1 or as an unavailable result.
 */
namespace MelviRix.APIService.TaxReportService
{
    using MelviRix.APIService.Base;
    using MelviRix.APIService.Contracts.TaxReport;
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Threading.Tasks;

    using Newtonsoft.Json;

    /// <summary>
    /// TaxReport service
    /// </summary>
    public class TaxReportService : ApiServiceBase, ITaxReportService
    {
        /// <summary>
        /// Check Tax Report availability.
        /// </summary>
        /// <param name="url">URL of report.</param>
        /// <returns>Async result</returns>
        public async Task<CheckTaxReportAvailabilityContract> CheckTaxReportAvailability(string url)
        {
          
            var checkTaxReportAvailabilityResponse = new CheckTaxReportAvailabilityContract();

            var tmpUrl = string.Format(url);
            var requestSucceeded = false;
            try
            {
                // The request sits inside the try, so an exception from it, from reading or from
                // parsing lands in the catch.
                var response = await this.GetRequestAsync(tmpUrl);

                var jsonString = string.Empty;
                if (response != null)
                {
                    jsonString = await response.ReadAsStringAsync();

                    // This replaces the object created above only when the body parses to an object.
                    var parsedResponse = JsonConvert.DeserializeObject<CheckTaxReportAvailabilityContract>(jsonString);
                    if (parsedResponse != null)
                    {
                        checkTaxReportAvailabilityResponse = parsedResponse;
                        requestSucceeded = true;
                    }
                }
            }
            catch
            {
                // The availability flag is assigned again after the catch, so the false branch
                // below sets it once more on this path.
                checkTaxReportAvailabilityResponse.CheckTaxReportAvailability = false;
            }

            // This runs after the try/catch. A failed request leaves StatusCode at its default,
            // which is 0 for an int, so availability also requires a parsed reply.
            if (requestSucceeded && checkTaxReportAvailabilityResponse.StatusCode == 0)
            {
                // For example, a reply with StatusCode 0 parses, sets the flag and reaches here; a
                // reply with StatusCode 100 keeps the server's code but is marked unavailable.
                checkTaxReportAvailabilityResponse.CheckTaxReportAvailability = true;
            }
            else
            {
                checkTaxReportAvailabilityResponse.CheckTaxReportAvailability = false;
            }

            return checkTaxReportAvailabilityResponse;
        }

        /// <summary>
        /// Get Tax list
        /// </summary>
        /// <param name="userID">User Login ID</param>
        /// <returns>Async result</returns>
        public async Task<TaxReportContract> GetTaxReportList(string userID)
        {
            string endPoint;

            // Entries are added straight to its TaxReportList; if that list were null, the
            // resulting exception would fall into the catch and give -1.
            TaxReportContract taxReportResult = new TaxReportContract();
            List<TaxContract> taxReportList = new List<TaxContract>();

            endPoint = string.Format("api/TaxReportList");

            object parameter = "";
            var response = await this.PostRequestAsync(endPoint, parameter);

            if (response != null)
            {
                try
                {
                    TaxContract taxReportObject = new TaxContract();
                    string jsonString = await response.ReadAsStringAsync();

                    // The body is read as an error object when it contains the text StatusCode
                    // anywhere, and as a JSON array of reports otherwise.
                    if (jsonString.Contains("StatusCode"))
                    {
                        taxReportObject = JsonConvert.DeserializeObject<TaxContract>(jsonString);
                        // Codes 100 and 401 each add one placeholder entry with message NG and
                        // copy the code to the result; any other code leaves the list empty and
                        // StatusCode at its default.
                        if (taxReportObject.StatusCode == 100)
                        {
                            taxReportResult.TaxReportList.Add(new TaxContract { StatusCode = 100, Message = "NG" });
                            taxReportResult.StatusCode = 100;
                        }
                        else if(taxReportObject.StatusCode == 401)
                        {
                            taxReportResult.TaxReportList.Add(new TaxContract { StatusCode = 401, Message = "NG" });
                            taxReportResult.StatusCode = 401;
                        }
                    }
                    else
                    {
                        // Each element is copied into a new contract holding only id, title and
                        // year, so any other fields of the reply are dropped; an empty array
                        // leaves the list empty.
                        foreach (var tax in JsonConvert.DeserializeObject<List<TaxContract>>(jsonString))
                        {
                            taxReportResult.TaxReportList.Add(new TaxContract { TaxReportId = tax.TaxReportId, Title = tax.Title, Year = tax.Year });
                        }
                    }
                }
                catch (Exception)
                {
                    // A body that does not parse into the expected shape, or a JSON null array,
                    // ends here with StatusCode -1.
                    taxReportResult.StatusCode = -1;
                }
            }

            // A null response skips all parsing and returns the empty contract with its default
            // StatusCode.
            return taxReportResult;
        }

        /// <summary>
        /// Get Tax report resource.
        /// </summary>
        /// <param name="userID">User Login ID</param>        
        /// <returns>Resource Url</returns>
        public string GetTaxReportPDF(string userID, string taxreportid, bool isWithToken = false)
        {
            string url = SOLTAZOAppBaseDocumentsAddress + "api/TaxReportPDF?username=" + userID + "&taxreportid=" + taxreportid + "&token=" + AccessToken;

            // With isWithToken set, the access token is appended as a query parameter; otherwise
            // the URL carries only the report id.
            if (isWithToken)
            {
                url = SOLTAZOAppBaseDocumentsAddress + "api/TaxReportPDF?taxreportid=" + taxreportid + "&token=" + AccessToken;
            }
            else
            {
                url = SOLTAZOAppBaseDocumentsAddress + "api/TaxReportPDF?taxreportid=" + taxreportid;
            }
            return url;
        }
    }
}
