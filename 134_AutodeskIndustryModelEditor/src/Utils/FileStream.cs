using System;
using System.IO;

namespace Autodesk.IndustryModelEditor.Utils
{
    /// <summary>A file stream that tells each read, so that a progress bar can follow the loading of a file.</summary>
    public class FileStream : System.IO.FileStream
    {
        public FileStream(string path, FileMode mode, FileAccess access, FileShare share)
            : base(path, mode, access, share)
        {
        }

        /// <summary>Raised after each read from the stream.</summary>
        public event EventHandler ByteRead;

        public override int Read(byte[] array, int offset, int count)
        {
            int read = base.Read(array, offset, count);
            this.OnByteRead();
            return read;
        }

        public override int ReadByte()
        {
            int value = base.ReadByte();
            this.OnByteRead();
            return value;
        }

        private void OnByteRead()
        {
            this.ByteRead?.Invoke(this, EventArgs.Empty);
        }
    }
}
