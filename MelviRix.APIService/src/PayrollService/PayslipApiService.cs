/*
 * Sends payslip requests through the base request helpers and turns their JSON replies into
 * contracts. The check method sets payslipCheck to true only when the parsed StatusCode is 0; any
 * request, read or parse failure returns the contract with payslipCheck false. The year list posts
 * an empty string payload to a fixed path and marks read or parse failures with StatusCode -1. The
 * file method only builds a download address from the documents base address and sends nothing.
 */
using System;
using System.Net.Http;
using System.Runtime;
using System.Threading.Tasks;
using Newtonsoft.Json;
using MelviRix.APIService.Base;
using MelviRix.APIService.Contracts;

namespace MelviRix.APIService.PayrollService
{
    public class PayslipApiService : ApiServiceBase, IPayslipApiService
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PayslipApiService()
        {
        }

        /// <summary>
        /// Check the newly added payslip to download
        /// </summary>
        /// <param name="url">payslip check url</param>
        /// <returns></returns>
        public async Task<PayslipCheckContract> CheckPayslipContractAsync(string url)
        {
            var resultPayslipCheck = new PayslipCheckContract();
            string url1 = string.Format(url);

            try
            {
                // A null response throws when it is read, so it lands in the catch like a network
                // or JSON failure.
                var response = await GetRequestAsync(url1);
                var resultString = await response.ReadAsStringAsync();
                resultPayslipCheck = JsonConvert.DeserializeObject<PayslipCheckContract>(resultString);
            }
            catch
            {
                // Returning here skips the status code mapping below.
                resultPayslipCheck.payslipCheck = false;
                return resultPayslipCheck;
            }

            //statuscode 0 to download the payslip
            if (resultPayslipCheck.StatusCode == 0)
            {
                resultPayslipCheck.payslipCheck = true;
            }
            else
            {
                // Any nonzero status, such as -1, leaves the payslip marked as not ready.
                resultPayslipCheck.payslipCheck = false;
            }

            return resultPayslipCheck;
        }

        /// <summary>
        /// Get payslip file path
        /// </summary>
        /// <param name="payslipfileid">payslip id</param>
        /// <param name="userID"> userID</param>
        /// <param name="isWithToken"> user token</param>
        /// <returns></returns>
        public string GetPayslipFile(string payslipfileid, string userID, bool isWithToken = false)
        {
            string url = SOLTAZOAppBaseDocumentsAddress + "api/payslip?username=" + userID + "&payslipfileid=" + payslipfileid + "&token=" + AccessToken;

            // For example, payslipfileid "7" with isWithToken false gives the base address plus
            // "api/payslip?payslipfileid=7"; with true, the current AccessToken is appended as the
            // token.
            if (isWithToken)
            {
                url = SOLTAZOAppBaseDocumentsAddress + "api/payslip?payslipfileid=" + payslipfileid + "&token=" + AccessToken;
            }
            else
            {
                url = SOLTAZOAppBaseDocumentsAddress + "api/payslip?payslipfileid=" + payslipfileid;
            }

            return url;
        }

        /// <summary>
        /// Get the year list in company
        /// </summary>
        /// <param name="userID"> seafarer user id</param>
        /// <returns></returns>
        public async Task<PayslipsContract> GetYearListAsync(string userID)
        {
            PayslipsContract resultPayslipFiles = new PayslipsContract();
            // With an empty argument array the format string comes back unchanged.
            string url2 = string.Format("api/PayslipList", new object[0]);

            object payload = "";

            var response = await PostRequestAsync(url2, payload);
            // A null response skips parsing and returns a new contract with default values.
            if (response != null)
            {
                try
                {
                    var resultString = await response.ReadAsStringAsync();
                    resultPayslipFiles = JsonConvert.DeserializeObject<PayslipsContract>(resultString);
                }
                catch
                {
                    // StatusCode -1 lets callers tell a failed read from a parsed reply.
                    resultPayslipFiles.StatusCode = -1;
                }
            }


            return resultPayslipFiles;
        }
    }
}
