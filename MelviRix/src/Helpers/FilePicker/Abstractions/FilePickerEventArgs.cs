/*
 * Event arguments that carry a picked file's bytes, name and path, where each constructor fills a
 * growing subset and leaves the others null.
 */
using System;

namespace MelviRix.Helpers.FilePicker.Abstractions
{
    public class FilePickerEventArgs : EventArgs
    {
        public byte[] _FileByte { get; set; }
        public string _FileName { get; set; }
        public string _FilePath { get; set; }

        public FilePickerEventArgs()
        {

        }

        /// <summary>
        /// Sets only the bytes, so _FileName and _FilePath stay null until assigned through their
        /// setters.
        /// </summary>
        public FilePickerEventArgs(byte[] FileByte)
        {
            this._FileByte = FileByte;
        }

        public FilePickerEventArgs(byte[] FileByte, string FileName)
        {
            this._FileName = FileName;
            this._FileByte = FileByte;
        }

        public FilePickerEventArgs(byte[] FileByte, string FileName, string FilePath)
        {
            this._FileName = FileName;
            this._FileByte = FileByte;

            this._FilePath = FilePath;
        }
    }
}
