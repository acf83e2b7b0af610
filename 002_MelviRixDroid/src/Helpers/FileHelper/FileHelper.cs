using System;
using System.IO;
using System.Linq;
using MelviRix.Helpers.FileHelper;

namespace MelviRix.Droid.Helpers.FileHelper
{
    /// <summary>
    /// A picked file may be uploaded when it is a PDF or a JPEG or PNG picture, and its content
    /// starts with that type's signature, so a renamed file is refused.
    /// </summary>
    public class FileHelper : IFileHelper
    {
        static readonly byte[] Pdf = { 0x25, 0x50, 0x44, 0x46 };
        static readonly byte[] Jpeg = { 0xFF, 0xD8, 0xFF };
        static readonly byte[] Png = { 0x89, 0x50, 0x4E, 0x47 };

        public bool FileExtensionHelper(string fileName, byte[] data)
        {
            if (string.IsNullOrEmpty(fileName) || data == null)
                return false;
            switch (Path.GetExtension(fileName).ToLowerInvariant())
            {
                case ".pdf":
                    return StartsWith(data, Pdf);
                case ".jpg":
                case ".jpeg":
                    return StartsWith(data, Jpeg);
                case ".png":
                    return StartsWith(data, Png);
                default:
                    return false;
            }
        }

        static bool StartsWith(byte[] data, byte[] signature) => data.Length >= signature.Length && data.Take(signature.Length).SequenceEqual(signature);
    }
}
