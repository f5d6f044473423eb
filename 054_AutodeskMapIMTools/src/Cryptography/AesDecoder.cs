using System;
using System.IO;
using System.Security.Cryptography;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tools.Cryptography
{
	/// <summary>
	/// Helper for Advanced Encryption Standard (AES) cryptography. Facilitates decoding of data.
	/// </summary>
	public class AesDecoder : Decoder, IDisposable
	{
		/// <summary>
		/// Decode overwrites the IV on this shared instance on every call.
		/// </summary>
		private readonly Aes aes;

		/// <summary>
		/// Initializes a new instance of the AesDecoder class.
		/// </summary>
		/// <param name="key">The 128/192/256 (16/24/32) bit AES key.</param>
		public AesDecoder([NotNull] byte[] key)
		{
			if (key == null)
			{
				throw new ArgumentNullException("key");
			}

			Aes aes = Aes.Create();

			if (aes == null)
			{
				throw new NotSupportedException("AES is not supported on this system");
			}

			// Bits are the byte count times 8: 16 bytes gives 128, 24 gives 192, 32 gives 256. The
			// KeySize setter rejects any other length.
			aes.KeySize = key.Length << 3;
			aes.Key = key;
			// CBC and PKCS7 must match AesEncoder, or decryption throws or yields wrong bytes.
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;
			this.aes = aes;
		}

		public override void Decode(Stream input, Stream output)
		{
			if (input == null)
			{
				throw new ArgumentNullException("input");
			}

			if (output == null)
			{
				throw new ArgumentNullException("output");
			}

			//Read initialization vector
			int iVBlockSize = aes.BlockSize >> 3;
			// BlockSize is 128 bits, so the IV is the first 16 bytes of input, as written by
			// AesEncoder.
			byte[] iV = new byte[iVBlockSize];
			int iVBytesRead = 0;

			while (true)
			{
				// Read may return fewer bytes than asked, so the loop continues until the block is
				// full. A return of 0 means end of stream.
				int read = input.Read(iV, iVBytesRead, iVBlockSize - iVBytesRead);
				iVBytesRead += read;

				if (iVBytesRead == iVBlockSize)
				{
					break;
				}

				if (read != 0)
				{
					continue;
				}

				// Reached when the input is empty or shorter than one block.
				throw new EndOfStreamException("Stream ended before initialization vector could be read.");
			}

			aes.IV = iV;

			using (ICryptoTransform decryptor = aes.CreateDecryptor())
			{
				byte[] inputBuffer = new byte[decryptor.InputBlockSize];
				byte[] outputBuffer = new byte[decryptor.OutputBlockSize];

				while (true)
				{
					//Ensure full input block size is read
					int inputBufferBytesRead = 0;

					while (true)
					{
						int read = input.Read(inputBuffer, inputBufferBytesRead, inputBuffer.Length - inputBufferBytesRead);
						inputBufferBytesRead += read;

						if (inputBufferBytesRead == inputBuffer.Length)
						{
							break;
						}

						// The last chunk, possibly empty, goes to TransformFinalBlock, which
						// strips the padding. A wrong key or truncated data throws here.
						if (read == 0)
						{
							//Final input block size
							byte[] finalOutputBuffer = decryptor.TransformFinalBlock(inputBuffer, 0, inputBufferBytesRead);
							output.Write(finalOutputBuffer, 0, finalOutputBuffer.Length);
							return;
						}
					}

					//Full input block size
					int outputBytesCount = decryptor.TransformBlock(inputBuffer, 0, inputBuffer.Length, outputBuffer, 0);
					// TransformBlock may hold back the last block for padding removal, so
					// outputBytesCount can be smaller than the input, even 0.
					output.Write(outputBuffer, 0, outputBytesCount);
				}
			}
		}

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting managed resources.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources.
		/// </summary>
		/// <param name="disposing"><c>True</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				aes.Dispose();
			}
		}
	}
}
