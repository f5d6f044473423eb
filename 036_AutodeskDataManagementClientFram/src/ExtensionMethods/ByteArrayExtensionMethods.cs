/*
 * Copies a byte array into the given stream through a 1024-byte buffer, and a null array writes
 * nothing.
 */
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Autodesk.DataManagement.Client.Framework.Vault.ExtensionMethods
{
	internal static class ByteArrayExtensionMethods
	{
		private const int CopySize = 1024;

		internal static void WriteToStream(this byte[] bytearray, Stream outputStream)
		{
			using (Stream strm = new MemoryStream(bytearray ?? new byte[0]))
			{
				int read;
				byte[] buffer = new byte[CopySize];
				// Writing only the count actually read keeps the last partial chunk exact, so 2148
				// bytes go out as 1024, 1024 and then 100.
				while ((read = strm.Read(buffer, 0, CopySize)) > 0)
					outputStream.Write(buffer, 0, read);
			}
		}
	}
}
