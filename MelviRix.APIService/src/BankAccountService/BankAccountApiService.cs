/*
 * Sends the bank account requests and turns each reply body into a BankAccountDetailContract. The
 * read and the edit both go through one private helper, which sends the body, parses the reply
 * text and falls back to an empty contract when there is no content.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using MelviRix.APIService.Base;
using MelviRix.APIService.Contracts;

namespace MelviRix.APIService.BankAccountService
{
    /// <summary>
    /// Reads and edits the signed-in seafarer's bank account; the user is identified by the token.
    /// A failed read or parse is reported as StatusCode -1.
    /// </summary>
    public class BankAccountApiService : ApiServiceBase, IBankAccountApiService
    {
        public async Task<BankAccountDetailContract> GetBankAccountDetails(string userID)
        {
            // The read sends an empty string as its body, so the endpoint path alone selects the
            // action.
            return await PostAsync(string.Format("api/SeafarerBankAccount"), string.Empty);
        }

        public async Task<BankAccountDetailContract> EditBankAccountDetails(EditBankAccountDetailContract contract)
        {
            return await PostAsync(string.Format("api/UpdateSeafarerBankAccount"), contract);
        }

        private async Task<BankAccountDetailContract> PostAsync<T>(string path, T body)
        {
            var result = new BankAccountDetailContract();
            using (HttpContent httpContent = await PostRequestAsync(path, body))
            {
                // With no content, the fresh contract is returned untouched, with its StatusCode
                // left at its default rather than -1.
                if (httpContent != null)
                {
                    try
                    {
                        result = JsonConvert.DeserializeObject<BankAccountDetailContract>(await httpContent.ReadAsStringAsync());
                    }
                    catch
                    {
                        // The contract flagged here is the empty one created at the start, because
                        // the failed assignment never replaced it.
                        result.StatusCode = -1;
                    }
                }
            }
            return result;
        }
    }
}
