using System;
using System.IO;
using Zenledor.DomainObjects;

namespace Zenledor.AstdFilesCommon
	{
	public class CheckFileType : CheckFileTypeBase
		{
		public Astd3DataFileTypes GetFileType(string PathFile)
			{
			// The small buffer size of 8 matches the 8-byte reads done here.
			FileStream rFileStream = null;
			try
				{
				rFileStream = new FileStream(PathFile, System.IO.FileMode.Open, FileAccess.Read, FileShare.Read, 8);
				rFileStream.Seek(0, SeekOrigin.Begin);

				byte[] rBufferSignature = new byte[8];
				rFileStream.Read(rBufferSignature, 0, rBufferSignature.Length);

				// Files that have no generic header carry their type signature at offset 0.
				if (!IsSignature(rBufferSignature))
					{
					return GetFileType(rBufferSignature);
					}

				// The same buffer is reused; a short read leaves old bytes in it, which may then
				// match nothing.
				rFileStream.Seek(DataTypeSeek, SeekOrigin.Begin);
				rFileStream.Read(rBufferSignature, 0, rBufferSignature.Length);
				return GetFileType(rBufferSignature);
				}
			catch (Exception)
				{
				return (Astd3DataFileTypes.ErrorFile);
				}
			finally
				{
				if (rFileStream != null)
					{
					rFileStream.Close();
					rFileStream.Dispose();
					}
				}
			}

		/// <summary>
		/// True only when the file starts with the generic 8-byte header; any error gives false.
		/// </summary>
		public bool CheckSignature(string PathFile)
			{
			FileStream rFileStream = null;
			try
				{
				rFileStream = new FileStream(PathFile, System.IO.FileMode.Open, FileAccess.Read, FileShare.Read, 8);
				byte[] rBufferSignature = new byte[8];
				rFileStream.Read(rBufferSignature, 0, 8);
				return IsSignature(rBufferSignature);
				}
			catch (Exception)
				{
				return false;
				}
			finally
				{
				if (rFileStream != null)
					{
					rFileStream.Close();
					rFileStream.Dispose();
					}
				}
			}
		}
	}
