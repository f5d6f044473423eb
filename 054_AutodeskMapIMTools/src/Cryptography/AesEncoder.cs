using System;
using System.IO;
using System.Security.Cryptography;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Tools.Cryptography
{
	/// <summary>
	/// Helper for Advanced Encryption Standard (AES) cryptography. Facilitates encoding of data.
	/// </summary>
	public class AesEncoder : Encoder, IDisposable
	{
		/// <summary>
		/// Encode generates a new IV on this shared instance on every call.
		/// </summary>
		private readonly Aes aes;

		/// <summary>
		/// Initializes a new instance of the AesEncoder class.
		/// </summary>
		/// <param name="key">The AES key.</param>
		public AesEncoder([NotNull] byte[] key)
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

			// Key bits are the byte count times 8, e.g. 32 bytes gives 256. Other lengths are
			// rejected.
			aes.KeySize = key.Length << 3;
			aes.Key = key;
			aes.Mode = CipherMode.CBC;
			// Mode and padding must match AesDecoder.
			aes.Padding = PaddingMode.PKCS7;
			this.aes = aes;
		}

		public override void Encode(Stream input, Stream output)
		{
			if (input == null)
			{
				throw new ArgumentNullException("input");
			}

			if (output == null)
			{
				throw new ArgumentNullException("output");
			}

			//Write initialization vector
			aes.GenerateIV();
			// A fresh random IV is written in clear ahead of the ciphertext, and AesDecoder reads
			// it back from there. Equal plaintexts therefore give different output.
			output.Write(aes.IV, 0, aes.IV.Length);

			using (ICryptoTransform encryptor = aes.CreateEncryptor())
			{
				byte[] inputBuffer = new byte[encryptor.InputBlockSize];
				byte[] outputBuffer = new byte[encryptor.OutputBlockSize];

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

						// PKCS7 always adds padding. Empty input yields 16 IV bytes plus 16
						// ciphertext bytes; 16 input bytes yield 16 plus 32.
						if (read == 0)
						{
							//Final input block size
							byte[] finalOutputBuffer = encryptor.TransformFinalBlock(inputBuffer, 0, inputBufferBytesRead);
							output.Write(finalOutputBuffer, 0, finalOutputBuffer.Length);
							return;
						}
					}

					//Full input block size
					int outputBytesCount = encryptor.TransformBlock(inputBuffer, 0, inputBuffer.Length, outputBuffer, 0);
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
