using Newtonsoft.Json;

namespace MelviRix.Entities.CommonEntities
{
    /// <summary>
    /// This is a retrieval object during retrieval of seafarer profile picture
    /// </summary>
    public class ProfilePictureEntity : BaseEntity
    {        
            /// <summary>
            /// Image file name paired with the raw image bytes.
            /// </summary>
            public string ImageFilename { get; set; }
            public byte[] ImageData { get; set; }
    }
}
