/*
 * Carries an image file's name together with its raw bytes.
 */
namespace MelviRix.Models.CommonModels
{
    public class ImageDataModel
    {
        public string FileName { get; set; }
        public byte[] FileBytes { get; set; }
    }
}
