using System.IO;
using System.Threading.Tasks;
using MelviRix.Helpers.FilePicker.Abstractions;
using Plugin.FilePicker;

namespace MelviRix.Helpers
{
    /// <summary>
    /// Picks a document through CrossFilePicker and hands it on as the project's FileData, whose
    /// content is the picked file's bytes.
    /// </summary>
    public class FilePickerHelper : IFilePickerHelper
    {
        public async Task<FileData> PickFile(string[] allowedTypes = null)
        {
            var picked = await CrossFilePicker.Current.PickFile(allowedTypes);
            if (picked == null)
                return null;

            var content = picked.DataArray;
            return new FileData(picked.FilePath, picked.FileName, () => new MemoryStream(content));
        }
    }
}
