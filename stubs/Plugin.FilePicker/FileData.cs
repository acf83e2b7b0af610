// Stand-in for Plugin.FilePicker.Abstractions (IFilePicker, FileData): a picked file's name, path and bytes.
namespace Plugin.FilePicker.Abstractions
{
    using System.Threading.Tasks;

    public interface IFilePicker
    {
        /// <summary>
        /// Lets the user choose a file; null when they cancel.
        /// </summary>
        Task<FileData> PickFile(string[] allowedTypes = null);
    }

    public class FileData
    {
        public FileData(string filePath, string fileName, byte[] dataArray)
        {
            FilePath = filePath;
            FileName = fileName;
            DataArray = dataArray;
        }

        public string FilePath { get; }

        public string FileName { get; }

        /// <summary>
        /// The whole content of the file.
        /// </summary>
        public byte[] DataArray { get; }
    }
}
