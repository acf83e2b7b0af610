/*
 * Declares an asynchronous picker whose task yields the chosen image as a Stream.
 */
using System.IO;
using System.Threading.Tasks;

namespace MelviRix.Common.CommonServices
{
    public interface IPicturePicker
    {
        Task<Stream> GetImageStreamAync();
    }
}
