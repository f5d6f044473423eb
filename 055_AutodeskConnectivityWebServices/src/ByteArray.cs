using System;

namespace Autodesk.Connectivity.WebServices
{
    // A block of bytes.
    public partial class ByteArray
    {
        public byte[] Bytes { get; set; }
    }
}
