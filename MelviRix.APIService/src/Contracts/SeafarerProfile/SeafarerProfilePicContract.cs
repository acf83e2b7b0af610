/*
 * Carries a profile picture both as a URL string and as raw bytes.
 */
using Newtonsoft.Json;


namespace MelviRix.APIService.Contracts.SeafarerProfile
{
    public class SeafarerProfilePicContract : BaseContract
    {
        public string PictureURL { get; set; }
        public byte[] PictureBytes { get; set; }
    }
}
