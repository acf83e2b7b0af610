/*
 * Carries one picture as a file name and its raw bytes; Newtonsoft writes the bytes to JSON as a
 * base64 string.
 */
using Newtonsoft.Json;

namespace MelviRix.APIService.Contracts.CommonContracts
{
    public class ProfilePictureContract : BaseContract
    {
        [JsonProperty("ImageFilename")]
        public string ImageFilename { get; set; }

        [JsonProperty("ImageData")]
        public byte[] ImageData { get; set; }
    }
}
