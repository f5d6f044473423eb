/*
 * Abstract base for decoders. A subclass supplies only the stream-to-stream Decode, and the
 * overloads here adapt byte arrays, Base64 strings and text around it. Byte-array input is wrapped
 * in a MemoryStream, string input is Base64-decoded into bytes first, and byte or string output is
 * collected in a MemoryStream. String output is read with the strict UTF-8 encoding from Encoder,
 * so decoded bytes that are not valid UTF-8 throw instead of being replaced.
 */
using System;
using System.IO;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tools.Cryptography
{
	public abstract class Decoder
	{
		#region Abtract members

		/// <summary>
		/// Every overload below ends up calling this one.
		/// </summary>
		public abstract void Decode([NotNull] Stream input, [NotNull] Stream output);

		#endregion

		#region Public members

		public void Decode([NotNull] Stream input, out byte[] output)
		{
			if (input == null)
			{
				throw new ArgumentNullException("input");
			}

			using (MemoryStream memoryStream = new MemoryStream())
			{
				Decode(input, memoryStream);
				// ToArray copies only the bytes written, not the stream's spare capacity.
				output = memoryStream.ToArray();
			}
		}

		public void Decode([NotNull] Stream input, out string output)
		{
			if (input == null)
			{
				throw new ArgumentNullException("input");
			}

			using (MemoryStream memoryStream = new MemoryStream())
			{
				Decode(input, memoryStream);
				// GetBuffer avoids a copy, but its array can be longer than the data, so only
				// Length bytes are decoded.
				output = Encoder.Utf8Encoding.GetString(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
			}
		}

		#endregion

		#region Wrappers

		public void Decode([NotNull] byte[] input, [NotNull] Stream output)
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
				Decode(memoryStream, output);
			}
		}

		public void Decode([NotNull] byte[] input, out byte[] output)
		{
			if (input == null)
			{
				throw new ArgumentNullException("input");
			}

			using (MemoryStream memoryStream = new MemoryStream(input))
			{
				Decode(memoryStream, out output);
			}
		}

		public void Decode([NotNull] byte[] input, out string output)
		{
			if (input == null)
			{
				throw new ArgumentNullException("input");
			}

			using (MemoryStream memoryStream = new MemoryStream(input))
			{
				Decode(memoryStream, out output);
			}
		}

		public void Decode([NotNull] string input, [NotNull] Stream output)
		{
			if (input == null)
			{
				throw new ArgumentNullException("input");
			}

			if (output == null)
			{
				throw new ArgumentNullException("output");
			}

			// The string is taken as Base64, the form Encoder's string outputs produce; malformed
			// Base64 throws FormatException.
			byte[] decodedInput = Convert.FromBase64String(input);
			Decode(decodedInput, output);
		}

		public void Decode([NotNull] string input, out byte[] output)
		{
			if (input == null)
			{
				throw new ArgumentNullException("input");
			}

			byte[] decodedInput = Convert.FromBase64String(input);
			Decode(decodedInput, out output);
		}

		public void Decode([NotNull] string input, out string output)
		{
			if (input == null)
			{
				throw new ArgumentNullException("input");
			}

			byte[] decodedInput = Convert.FromBase64String(input);
			Decode(decodedInput, out output);
		}

		#endregion
	}
}
