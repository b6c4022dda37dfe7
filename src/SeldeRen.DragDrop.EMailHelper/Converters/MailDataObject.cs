/*
 * Reads the names and contents of virtual files, such as the FileGroupDescriptorW and FileContents
 * formats Outlook drops, from a wrapped DataObject. GetData(format) parses the descriptor block
 * into file names. GetData(format, index) fetches one file's content through the COM IDataObject
 * and copies it into a MemoryStream. Other formats pass straight through.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.Windows;
using IComDataObject = System.Runtime.InteropServices.ComTypes.IDataObject;

namespace SeldeRen.DragDrop.EMailHelper.Converters
{
    /// <summary>
    /// Wraps a dropped <see cref="DataObject"/> and reads the virtual files that Outlook drops
    /// (FileGroupDescriptorW and FileContents).
    /// </summary>
    public class MailDataObject
    {
        private const string FileGroupDescriptorFormat = "FileGroupDescriptorW";
        // FILEGROUPDESCRIPTORW: UINT cItems, then cItems FILEDESCRIPTORW of 592 bytes with cFileName (260 WCHAR) at offset 72
        private const int FileDescriptorSize = 592;
        private const int FileNameOffset = 72;
        private const int MaxPath = 260;
        private const int StatFlagNoName = 1;

        private DataObject _dataObject;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dataObject">The dropped data.</param>
        public MailDataObject(DataObject dataObject)
        {
            _dataObject = dataObject;
        }

        public bool GetDataPresent(string format, bool autoConvert)
        {
            return _dataObject.GetDataPresent(format, autoConvert);
        }

        /// <summary>
        /// Returns the data in <paramref name="format"/>; for FileGroupDescriptorW the names of the dropped files.
        /// </summary>
        public object GetData(string format)
        {
            if (format != FileGroupDescriptorFormat)
            {
                return _dataObject.GetData(format);
            }

            // The descriptor arrives as a MemoryStream; any other type, or null when the format is
            // absent, gives an empty name array instead of null.
            MemoryStream stream = _dataObject.GetData(format) as MemoryStream;
            if (stream == null)
            {
                return new string[0];
            }

            byte[] descriptor = stream.ToArray();
            // The first four bytes hold the item count, which sizes the result; a count of zero
            // gives an empty array.
            string[] fileNames = new string[BitConverter.ToInt32(descriptor, 0)];
            for (int i = 0; i < fileNames.Length; i++)
            {
                // Each name starts after the 4-byte count, at its descriptor's offset plus 72, and
                // spans 260 UTF-16 characters, which is 520 bytes; for item 1 that is 4 + 592 + 72
                // = byte 668.
                string fileName = Encoding.Unicode.GetString(descriptor, 4 + i * FileDescriptorSize + FileNameOffset, MaxPath * 2);
                // The fixed 260-character field is padded, so the name is cut at its first null
                // character.
                fileNames[i] = fileName.Substring(0, fileName.IndexOf('\0'));
            }
            return fileNames;
        }

        /// <summary>
        /// Returns the content of the file at <paramref name="index"/> in <paramref name="format"/> (FileContents) as a MemoryStream.
        /// </summary>
        public object GetData(string format, int index)
        {
            // lindex selects which described file to fetch, and both storage media are accepted;
            // cfFormat is the registered clipboard number of the format name.
            FORMATETC formatEtc = new FORMATETC
            {
                cfFormat = (short)DataFormats.GetDataFormat(format).Id,
                dwAspect = DVASPECT.DVASPECT_CONTENT,
                lindex = index,
                ptd = IntPtr.Zero,
                tymed = TYMED.TYMED_ISTREAM | TYMED.TYMED_HGLOBAL
            };
            ((IComDataObject)_dataObject).GetData(ref formatEtc, out STGMEDIUM medium);

            // The finally block frees the medium even when reading throws; the bytes are first
            // copied into a managed array, so the returned stream does not depend on the medium.
            try
            {
                byte[] content;
                if (medium.tymed == TYMED.TYMED_ISTREAM)
                {
                    IStream comStream = (IStream)Marshal.GetObjectForIUnknown(medium.unionmember);
                    // Stat supplies the stream size; the no-name flag keeps it from allocating a
                    // name string that would need freeing.
                    comStream.Stat(out System.Runtime.InteropServices.ComTypes.STATSTG stat, StatFlagNoName);
                    content = new byte[stat.cbSize];
                    comStream.Read(content, content.Length, IntPtr.Zero);
                    Marshal.ReleaseComObject(comStream);
                }
                else
                {
                    // Locking yields a pointer to the global block, and the whole block, at the
                    // size GlobalSize reports, is copied before unlocking.
                    IntPtr pointer = GlobalLock(medium.unionmember);
                    content = new byte[GlobalSize(medium.unionmember).ToUInt64()];
                    Marshal.Copy(pointer, content, 0, content.Length);
                    GlobalUnlock(medium.unionmember);
                }
                return new MemoryStream(content);
            }
            finally
            {
                ReleaseStgMedium(ref medium);
            }
        }

        [DllImport("kernel32.dll")]
        private static extern IntPtr GlobalLock(IntPtr hMem);

        [DllImport("kernel32.dll")]
        private static extern bool GlobalUnlock(IntPtr hMem);

        [DllImport("kernel32.dll")]
        private static extern UIntPtr GlobalSize(IntPtr hMem);

        [DllImport("ole32.dll")]
        private static extern void ReleaseStgMedium(ref STGMEDIUM pmedium);
    }
}
