/*
 * Wraps a remote social security payment API: an availability check by GET, two POST queries whose
 * JSON bodies become contracts, and a builder for a PDF download URL. The three async methods call
 * the base class's request helpers and record a missing response or an unreadable body in the
 * returned contract's StatusCode. Depending on the method, that code is -1 or is left at its
 * default. The PDF method sends no request and only concatenates the base class's documents
 * address, the document id and, when asked, the access token.
 */
namespace MelviRix.APIService.SocialSecurityPaymentService
{
    using MelviRix.APIService.Base;
    using MelviRix.APIService.Contracts.SocialSecurityPayments;
    using System;
    using System.Net.Http;
    using System.Threading.Tasks;

    using Newtonsoft.Json;

    /// <summary>
    /// SSP Service
    /// </summary>
    public class SocialSecurityPaymentService : ApiServiceBase, ISocialSecurityPaymentService
    {
        /// <summary>
        /// Check SSP availability
        /// </summary>
        /// <param name="url">URL of the SSP entry.</param>
        /// <returns>Async Result</returns>
        public async Task<CheckSSPAvailabilityContract> CheckSSPAvailability(string url)
        {
            // Every branch below sets both fields, so StatusCode ends as 100, -1 or 0, and
            // availability is true only for 0.
            var checkSSPAvailabilityContract = new CheckSSPAvailabilityContract();
            var tmpUrl = string.Format(url);
            var response = await this.GetRequestAsync(tmpUrl);
            string jsonString = string.Empty;
            if (response != null)
            {
                jsonString = await response.ReadAsStringAsync();
                // This is a substring test, so any body with the characters 100 anywhere, such as
                // a reply carrying code 100, is marked unavailable before the other checks run.
                if (jsonString.Contains("100"))
                {
                    checkSSPAvailabilityContract.StatusCode = 100;
                    checkSSPAvailabilityContract.CheckSSPAvailability = false;
                }
                else if (jsonString == "\"File not found\"")
                {
                    // The comparison includes the JSON quotes, so only a body that is exactly that
                    // serialized string lands here; -1 is the same code used for a null response.
                    checkSSPAvailabilityContract.StatusCode = -1;
                    checkSSPAvailabilityContract.CheckSSPAvailability = false;
                }
                else
                {
                    // Any other body, an empty one included, counts as available.
                    checkSSPAvailabilityContract.StatusCode = 0;
                    checkSSPAvailabilityContract.CheckSSPAvailability = true;
                }

            }
            else
            {
                // A null response is reported the same way as the not-found body.
                checkSSPAvailabilityContract.StatusCode = -1;
                checkSSPAvailabilityContract.CheckSSPAvailability = false;
            }

            return checkSSPAvailabilityContract;
        }

        /// <summary>
        /// Has SSP payments.
        /// </summary>
        /// <param name="userID">User Login ID</param>
        /// <returns>Async Result</returns>
        public async Task<HasSSPaymentsContract> GetHasSSPayment(string userID)
        {
            // Returned unchanged when the response is null, so the caller then sees the contract's
            // default values.
            var hasSSPaymentsResponse = new HasSSPaymentsContract();              

                var endPoint = string.Format("api/HasSSPayments");

                // The user id travels in the request body as the username member of an anonymous
                // object.
                var response = await this.PostRequestAsync(endPoint, new
                {
                    username = userID
                });

                if (response != null)
                {

                    try
                    {
                        var jsonString = await response.ReadAsStringAsync();

                        // The parsed object replaces the default one, so its StatusCode comes from
                        // the server's reply.
                        hasSSPaymentsResponse = JsonConvert.DeserializeObject<HasSSPaymentsContract>(jsonString);
                    }
                    catch 
                    {
                        // A read or parse failure keeps the default contract and marks it with -1.
                        hasSSPaymentsResponse.StatusCode = -1;
                    }
                }

            return hasSSPaymentsResponse;
        }

        /// <summary>
        /// Get SSP list.
        /// </summary>
        /// <param name="userID">User Login ID</param>
        /// <returns>Async Result</returns>
        public async Task<SocialSecurityPaymentContract> GetSSPaymentList(string userID)
        {
            SocialSecurityPaymentContract SSPResult = new SocialSecurityPaymentContract();                

            string endPoint = string.Format("api/SSPaymentsList");

            object parameter = "";
            // An empty string is posted as the request body.
            var response = await this.PostRequestAsync(endPoint, parameter);


            if (response != null)
            {
                try
                {
                    var jsonString = await response.ReadAsStringAsync();
                    SSPResult = JsonConvert.DeserializeObject<SocialSecurityPaymentContract>(jsonString);
                }
                catch
                {
                    // A read or parse failure keeps the empty contract and marks it with -1.
                    SSPResult.StatusCode = -1;

                }
            }

            return SSPResult;
        }
       
        /// <summary>
        /// Get Social Security Payment resource.
        /// </summary>
        /// <param name="userID">User Login ID</param>
        /// <param name="seafarerDocumentId">Resource ID</param>
        /// <returns>Resource Url</returns>
        public string GetSSPPDF(string userID, string seafarerDocumentId, bool isWithToken = false)
        {
            string url = SOLTAZOAppBaseDocumentsAddress + "api/SSPaymentPDF?username=" + userID + "&sfdocid=" + seafarerDocumentId + "&token=" + AccessToken;

            // With isWithToken set, the access token is appended as a query parameter; otherwise
            // the URL carries only the document id.
            if(isWithToken)
            {
                url = SOLTAZOAppBaseDocumentsAddress + "api/SSPaymentPDF?sfdocid=" + seafarerDocumentId + "&token=" + AccessToken;
            }
            else
            {
                url = SOLTAZOAppBaseDocumentsAddress + "api/SSPaymentPDF?sfdocid=" + seafarerDocumentId;
            }
            return url;
        }
        
    }
}
