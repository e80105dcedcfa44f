using System;
using System.IO;
using System.Security.Cryptography;

namespace Zenledor.VDEFacade
{
	/// <summary>
	/// Encrypts and decrypts whole remoting streams with the shared key of a connection. The
	/// result is a new memory stream positioned at its start, so the caller may close the source.
	/// </summary>
	public static class CryptoWorker
	{
		public static Stream GetEncryptedStream(Stream source, SymmetricAlgorithm provider)
		{
			return Transform(source, provider.CreateEncryptor());
		}

		public static Stream GetDecryptedStream(Stream source, SymmetricAlgorithm provider)
		{
			return Transform(source, provider.CreateDecryptor());
		}

		private static Stream Transform(Stream source, ICryptoTransform transform)
		{
			MemoryStream result = new MemoryStream();
			using (transform)
			{
				CryptoStream cryptoStream = new CryptoStream(result, transform, CryptoStreamMode.Write);
				byte[] buffer = new byte[4096];
				int read;
				while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
				{
					cryptoStream.Write(buffer, 0, read);
				}
				cryptoStream.FlushFinalBlock();
			}
			// The crypto stream is not closed, as closing it would close the result.
			result.Position = 0;
			return result;
		}
	}
}
