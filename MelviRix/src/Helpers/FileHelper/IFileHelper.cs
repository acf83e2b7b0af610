namespace MelviRix.Helpers.FileHelper
{
    public interface IFileHelper
    {
        /// <summary>
        /// Whether a picked file (name and content) is of a type that may be uploaded.
        /// </summary>
        bool FileExtensionHelper(string fileName, byte[] data);
    }
}
