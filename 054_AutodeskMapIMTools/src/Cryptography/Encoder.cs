/*
 * Abstract base for encoders, the mirror of Decoder. A subclass supplies only the stream-to-stream
 * Encode, and the overloads here adapt byte arrays and strings around it. String input becomes
 * UTF-8 bytes without a byte order mark. Byte output is collected in a MemoryStream, and string
 * output is the Base64 form of those bytes. Text therefore goes in as UTF-8 and comes out as
 * Base64, which Decoder's string-input overloads accept.
 */
using System;
using System.IO;
using System.Text;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tools.Cryptography
{
	public abstract class Encoder
	{
		#region Fields

		/// <summary>
		/// Specifies UTF-8 encoding, which has the byte order mark disabled and with an encoder/decoder fallback that throws an exception when invalid data is detected. This static field is read-only.
		/// </summary>
		internal protected static readonly Encoding Utf8Encoding = new UTF8Encoding(false, true);

		#endregion

		#region Abtract members

		/// <summary>
		/// Every overload below ends up calling this one.
		/// </summary>
		public abstract void Encode([NotNull] Stream input, [NotNull] Stream output);

		#endregion

		#region Public members

		public void Encode([NotNull] Stream input, out byte[] output)
		{
			if (input == null)
			{
				throw new ArgumentNullException("input");
			}

			using (MemoryStream memoryStream = new MemoryStream())
			{
				Encode(input, memoryStream);
				// ToArray copies only the bytes written, so the array length equals the encoded
				// length.
				output = memoryStream.ToArray();
			}
		}

		public void Encode([NotNull] Stream input, out string output)
		{
			if (input == null)
			{
				throw new ArgumentNullException("input");
			}

			byte[] encryptedBytes;
			Encode(input, out encryptedBytes);
			// Base64 carries arbitrary encoded bytes as text; for example, 16 bytes become 24
			// characters.
			output = Convert.ToBase64String(encryptedBytes);
		}

		#endregion

		#region Wrappers

		public void Encode([NotNull] byte[] input, [NotNull] Stream output)
		{
			if (input == null)
			{
				throw new ArgumentNullException("input");
			}

			if (output == null)
			{
				throw new ArgumentNullException("output");
			}

			using (MemoryStream memoryStream = new MemoryStream(input))
			{
				Encode(memoryStream, output);
			}
		}

		public void Encode([NotNull] byte[] input, out byte[] output)
		{
			if (input == null)
			{
				throw new ArgumentNullException("input");
			}

			using (MemoryStream memoryStream = new MemoryStream(input))
			{
				Encode(memoryStream, out output);
			}
		}

		public void Encode([NotNull] byte[] input, out string output)
		{
			if (input == null)
			{
				throw new ArgumentNullException("input");
			}

			using (MemoryStream memoryStream = new MemoryStream(input))
			{
				Encode(memoryStream, out output);
			}
		}

		public void Encode([NotNull] string input, [NotNull] Stream output)
		{
			if (input == null)
			{
				throw new ArgumentNullException("input");
			}

			if (output == null)
			{
				throw new ArgumentNullException("output");
			}

			// The strict encoding throws on a string with an unpaired surrogate rather than
			// writing a replacement character.
			byte[] encodedInput = Utf8Encoding.GetBytes(input);
			Encode(encodedInput, output);
		}

		public void Encode([NotNull] string input, out byte[] output)
		{
			if (input == null)
			{
				throw new ArgumentNullException("input");
			}

			byte[] encodedInput = Utf8Encoding.GetBytes(input);
			Encode(encodedInput, out output);
		}

		public void Encode([NotNull] string input, out string output)
		{
			if (input == null)
			{
				throw new ArgumentNullException("input");
			}

			byte[] encodedInput = Utf8Encoding.GetBytes(input);
			Encode(encodedInput, out output);
		}

		#endregion
	}
}
