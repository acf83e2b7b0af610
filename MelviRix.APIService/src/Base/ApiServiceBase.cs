using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace MelviRix.APIService.Base
{
    /// <summary>
    /// HTTP helper every API service derives from.
    /// Addresses: the environment variable MELVIRIX_API_URL holds the API address (for example
    /// http://127.0.0.1:5000/); relative paths such as "api/login" resolve against it. The
    /// documents address (SOLTAZOAppBaseDocumentsAddress) is the same address, so file URLs read
    /// e.g. MELVIRIX_API_URL + "api/payslip?...". A trailing "/" is added when missing. Without
    /// the variable no address is set and every call returns null.
    /// Token: AccessToken is sent on every call as the header "Authorization: Bearer &lt;token&gt;"
    /// when it is set; GetRequestAsync(url, true) sends no token (the remittance check carries
    /// its own signed message).
    /// Replies: the response's HttpContent on an HTTP success status, null when nothing usable came
    /// back, and a JSON body {"StatusCode":100,"Message":"Request timed out"} when a call times out.
    /// </summary>
    public abstract class ApiServiceBase
    {
        public static string AccessToken { get; set; }

        public static string SOLTAZOAppBaseDocumentsAddress { get; } = BaseAddressFromEnvironment();

        protected HttpClient httpClient;

        protected ApiServiceBase()
        {
            httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
            if (!string.IsNullOrEmpty(SOLTAZOAppBaseDocumentsAddress))
                httpClient.BaseAddress = new Uri(SOLTAZOAppBaseDocumentsAddress);
        }

        private static string BaseAddressFromEnvironment()
        {
            var address = Environment.GetEnvironmentVariable("MELVIRIX_API_URL");
            if (string.IsNullOrEmpty(address)) return null;
            return address.EndsWith("/") ? address : address + "/";
        }

        /// <summary>
        /// Posts data as JSON. accessToken, when given, is sent instead of AccessToken.
        /// </summary>
        protected Task<HttpContent> PostRequestAsync<T>(string url, T data, string accessToken = null)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, url)
            {
                Content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json")
            };
            return SendAsync(request, accessToken ?? AccessToken);
        }

        /// <summary>
        /// Gets a relative or absolute url. withoutToken sends the call with no token.
        /// </summary>
        protected Task<HttpContent> GetRequestAsync(string url, bool withoutToken = false)
        {
            return SendAsync(new HttpRequestMessage(HttpMethod.Get, url), withoutToken ? null : AccessToken);
        }

        private async Task<HttpContent> SendAsync(HttpRequestMessage request, string token)
        {
            if (!string.IsNullOrEmpty(token))
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            try
            {
                var response = await httpClient.SendAsync(request);
                return response.IsSuccessStatusCode ? response.Content : null;
            }
            catch (TaskCanceledException)
            {
                return new StringContent("{\"StatusCode\":100,\"Message\":\"Request timed out\"}", Encoding.UTF8, "application/json");
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
