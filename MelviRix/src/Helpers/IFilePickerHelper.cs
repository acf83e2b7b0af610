using System.Threading.Tasks;
using MelviRix.Helpers.FilePicker.Abstractions;

namespace MelviRix.Helpers
{
    public interface IFilePickerHelper
    {
        /// <summary>
        /// Lets the user pick a document; null when the picker is cancelled.
        /// </summary>
        Task<FileData> PickFile(string[] allowedTypes = null);
    }
}
