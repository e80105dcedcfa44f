using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using System.Security.Permissions;
using System.Security.Cryptography;
using System.Runtime.Serialization.Formatters.Binary;

namespace Zenledor.VDEDatabaseStructXml
{
	internal static class XmlSigner
	{
		public static void ComputeAndWriteFileHash(FileStream fs)
		{
            fs.Flush();
			// waiting for a given signature according to our format 
			string waitingHash = GetNullHash();
			long hashPos;
			bool fFound = internalFindHashPos(fs, waitingHash, out hashPos);
			// если не нашли в файле данных должной хэш-функции
			if (!fFound)
				throw new ApplicationException("internalFindHashPos -> false");
			string val = internalComputeFileHash(fs, hashPos + waitingHash.Length);
			fs.Position = hashPos;
			fs.Write(Encoding.ASCII.GetBytes(val), 0, val.Length);
            fs.Flush();
		}

		public static string GetNullHash()
		{
			byte[] emptyKey = new Byte[16];
			return Convert.ToBase64String (emptyKey);
		}

		public static bool ComputeAndVerifyFileHash(FileStream fs, string xmlHashString)
		{
			// save initial position & restore it later
			long initialPos = fs.Position;
			long hashPos;
			bool fFound = internalFindHashPos(fs, xmlHashString, out hashPos);
			if (! fFound)
				return false;
			string val = internalComputeFileHash(fs, hashPos + xmlHashString.Length);
			fs.Position = initialPos;
			return (val == xmlHashString);
		}

		/// <summary>
		/// compute the hash starting with a given startPos shift in stream
		/// </summary>
		/// <param name="fs"></param>
		/// <param name="startPos"></param>
		/// <returns></returns>
		private static string internalComputeFileHash(FileStream fs, long startPos)
		{
			fs.Position = startPos;
			MD5 md5 = new MD5CryptoServiceProvider ();
			return Convert.ToBase64String( md5.ComputeHash(fs) );
		}

		/// <summary>
		/// find hash signature in a given file stream
		/// </summary>
		/// <param name="fs">stream</param>
		/// <param name="stringToFind">signature (string)</param>
		/// <param name="hashPos">position of signature in a stream</param>
		/// <returns>if valid signature was found in a given stream</returns>
		private static bool internalFindHashPos(FileStream fs, string stringToFind, out long hashPos)
		{
			BinaryReader br;
			fs.Position = 0;
			br = new BinaryReader(fs, Encoding.ASCII);
			char[] buffer = br.ReadChars(1000);
			hashPos = -1;
			bool bSuccess = false;
			for (int c = 0; c < buffer.Length - stringToFind.Length; c++)
			{
				if (buffer[c] == stringToFind[0])
				{
					StringBuilder sb = new StringBuilder(stringToFind.Length);
					sb.Append(buffer, c, stringToFind.Length);
					if (sb.ToString() == stringToFind)
					{
						hashPos = c;
						bSuccess = true;
						break;
					}
				}
			}
			if (bSuccess)
				return true;
			else
			{
				hashPos = -1;
				return false;
			}
		}
	}
}
