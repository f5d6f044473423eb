// Stand-in for the map platform's (OSGeo.MisaLor) byte reader: a managed buffer read from the start.
using System;

namespace OSGeo.MisaLor
{
    public partial class MgByteReader : MgDisposable
    {
        private readonly byte[] buffer;
        private int position;

        public MgByteReader(byte[] buffer, int length, string mimeType)
        {
            this.buffer = new byte[length];
            Array.Copy(buffer, this.buffer, length);
            MimeType = mimeType;
        }

        public string MimeType { get; }

        public long GetLength()
        {
            return buffer.Length - position;
        }

        public int Read(byte[] destination, int length)
        {
            int count = Math.Min(length, buffer.Length - position);
            Array.Copy(buffer, position, destination, 0, count);
            position += count;
            return count;
        }

        public byte[] ToArray()
        {
            byte[] rest = new byte[buffer.Length - position];
            Array.Copy(buffer, position, rest, 0, rest.Length);
            return rest;
        }
    }
}
