/*
 * Computes the standard reflected CRC-32 by table lookup, using one 256-entry table built once.
 * The file overload opens the file with FileShare.ReadWrite, so a file another process holds open
 * for writing can still be read, and then passes the stream to the stream overload.
 */
using System.IO;
using Autodesk.DataManagement.Client.Framework.Currency;

namespace Autodesk.DataManagement.Client.Framework.Internal
{
    /// <summary>
    /// The CRC-32 checksum (IEEE 802.3 polynomial) of a local file, as the vault keeps for the
    /// versions of a file.
    /// </summary>
    public static class ChecksumUtil
    {
        private static readonly uint[] s_table = CreateTable();

        public static int CalcCRC32(FilePathAbsolute filePath)
        {
            using (var stream = new FileStream(filePath.FullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                return CalcCRC32(stream);
            }
        }

        public static int CalcCRC32(Stream stream)
        {
            // Together with the final XOR, the all-ones start makes an empty stream give 0, since
            // 0xFFFFFFFF ^ 0xFFFFFFFF is 0.
            uint crc = 0xFFFFFFFF;
            var buffer = new byte[81920];
            int read;
            // Reads from the stream's current position to its end and does not rewind the stream
            // afterwards.
            while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                for (int i = 0; i < read; i++)
                { crc = s_table[(crc ^ buffer[i]) & 0xFF] ^ (crc >> 8); }
            }
            // The unchecked cast keeps the bits, so any CRC above 0x7FFFFFFF comes back as a
            // negative int.
            return unchecked((int)(crc ^ 0xFFFFFFFF));
        }

        private static uint[] CreateTable()
        {
            var table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                // Each entry is its byte index run through eight shift-and-XOR rounds of the
                // reflected polynomial.
                for (int k = 0; k < 8; k++)
                { c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1; }
                table[n] = c;
            }
            return table;
        }
    }
}
