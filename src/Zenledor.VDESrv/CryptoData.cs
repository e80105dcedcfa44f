/*
 * Encrypts strings to Base64 text and decrypts them back with one shared Rijndael instance.
 * EncryptData encodes the text as UTF-8, encrypts it through a CryptoStream and Base64-encodes the
 * result; DecryptData reverses each step. Every call uses the key and IV last set through the
 * properties, so both sides must use the same values.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Zenledor.VDESrv
{
	internal class CryptoData
    {
#region Private Data

		private static readonly RijndaelManaged rij = new RijndaelManaged();

#endregion Private Data

#region Private functions

        private static byte[] ToByteArray(String s)
		{
			return UTF8Encoding.UTF8.GetBytes(s);
		}

		private static byte[] EncodeBytes(byte[] sourceBytes)
		{
			MemoryStream ms= new MemoryStream();
			CryptoStream encStream = new CryptoStream(ms, rij.CreateEncryptor(), CryptoStreamMode.Write);
			encStream.Write(sourceBytes, 0, sourceBytes.Length);
			// FlushFinalBlock writes the padded last block; without it the output would lack its
			// final bytes.
			encStream.FlushFinalBlock();
		    ms.Position = 0;
			byte[] result = new byte[ms.Length];
			ms.Read(result, 0, result.Length);
			return result;
		}

		private static byte[] DecodeBytes(byte[] sourceBytes)
		{
			MemoryStream ms = new MemoryStream();
			ms.Position = 0;
			ms.Write(sourceBytes, 0, sourceBytes.Length);
			ms.Position = 0;
			CryptoStream decStream = new CryptoStream(ms, rij.CreateDecryptor(), CryptoStreamMode.Read);
			MemoryStream outStream = new MemoryStream();
			int cur_count = 0;
			// Decrypted output is copied in 2048-byte chunks until Read returns 0 at the end of
			// the stream.
			byte[] binput = new byte[2048];
			while ((cur_count = decStream.Read(binput, 0, binput.Length)) != 0)
			{
				outStream.Write(binput, 0, cur_count);
			}
			outStream.Position = 0;
			byte[] result = new byte[outStream.Length];
			outStream.Read(result, 0, result.Length);
			return result;
		}

#endregion Private functions

#region Public functions
		public static string DecryptData(string Data)
		{
			byte[] source = Convert.FromBase64String(Data);
			byte[] result = DecodeBytes(source);
			return UTF8Encoding.UTF8.GetString(result);
		}

		public static string EncryptData(string Data)
		{
			byte[] source = ToByteArray(Data);
			byte[] result = EncodeBytes(source);
			return Convert.ToBase64String(result);
		}
#endregion Public functions

        #region Public properties

		/// <summary>
		/// Setter and getter both clone, so a caller's array and the stored IV never share storage.
		/// </summary>
		public static byte[] AlgorythmIV
		{
			set
			{
				rij.IV = (byte[])value.Clone();
			}
			get
			{
				return (byte[]) rij.IV.Clone();
			}
		}

		public static byte[] AlgorythmKey
		{
			set
			{
				// Rijndael accepts only 128-, 192- or 256-bit keys; any other length makes this
				// setter throw.
				rij.Key = (byte[])value.Clone();
			}
			get
			{
				return (byte[]) rij.Key.Clone();
			}
		}
		#endregion
	}
}
