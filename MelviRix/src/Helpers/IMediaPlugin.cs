using System.Threading.Tasks;
using MelviRix.Models.CommonModels;

namespace MelviRix.Helpers
{
    /// <summary>
    /// Picks a photo from the device gallery.
    /// </summary>
    public interface IMediaPlugin
    {
        Task<ImageDataModel> GetImageData();
        Task<byte[]> GetPhotoByte();
    }
}
