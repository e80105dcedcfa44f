using System;
using System.IO;
using System.Runtime.InteropServices;
using ComIStream = System.Runtime.InteropServices.ComTypes.IStream;
using ComStatStg = System.Runtime.InteropServices.ComTypes.STATSTG;

namespace Zenledor.DeviceTrendView.Tools
{
	/// <summary>
	/// Implementation of a simple COM <see cref="ComIStream"/> based on a .NET stream
	/// </summary>
	[Serializable]
	[ComVisible(true)]
	internal sealed class StreamWrapper : ComIStream
	{
		private readonly Stream m_Stream;

		public StreamWrapper(Stream stream)
		{
			if(stream == null) throw new ArgumentNullException();
			m_Stream = stream;
		}

		void ComIStream.Clone(out ComIStream ppstm)
		{
			// Clone copies the whole content from the start, so the source position is saved first
			// and restored afterwards.
			long position = m_Stream.Position;

			// copy the whole content of the Stream into a new Stream
			var retObj = new MemoryStream();
			m_Stream.Seek(0, SeekOrigin.Begin);
			m_Stream.CopyTo(retObj);

			// keep the same positions in both streams
			m_Stream.Seek(position, SeekOrigin.Begin);
			// The clone starts at the same position as the source, as COM Clone expects.
			retObj.Seek(position, SeekOrigin.Begin);

			ppstm = new StreamWrapper(retObj);
		}

		void ComIStream.Commit(int grfCommitFlags)
		{
		}

		void ComIStream.CopyTo(ComIStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten)
		{
			if(pstm == null) throw new ArgumentNullException();

			var buffer = new byte[(int) Math.Min((ulong) cb, 81920)];
			long totalRead = 0;

			// Data is copied in blocks until cb bytes are done or the source ends. cb is unsigned,
			// so the largest count (-1 here) means the whole rest of the stream.
			while((ulong) totalRead < (ulong) cb)
			{
				int bytesRead = m_Stream.Read(buffer, 0, (int) Math.Min((ulong) buffer.Length, (ulong) cb - (ulong) totalRead));
				if(bytesRead <= 0) break;
				pstm.Write(buffer, bytesRead, IntPtr.Zero);
				totalRead += bytesRead;
			}

			if(pcbRead != IntPtr.Zero)
				Marshal.WriteInt64(pcbRead, totalRead);

			if(pcbWritten != IntPtr.Zero)
				Marshal.WriteInt64(pcbWritten, totalRead);
		}

		void ComIStream.LockRegion(long libOffset, long cb, int dwLockType)
		{
		}

		void ComIStream.Read(byte[] pv, int cb, IntPtr pcbRead)
		{
			int bytesRead = m_Stream.Read(pv, 0, cb);

			if(pcbRead != IntPtr.Zero)
				Marshal.WriteInt32(pcbRead, bytesRead);
		}

		void ComIStream.Revert()
		{
		}

		void ComIStream.Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition)
		{
			// The cast assumes the COM origin values 0, 1 and 2 line up with SeekOrigin Begin,
			// Current and End.
			long position = m_Stream.Seek(dlibMove, (SeekOrigin) dwOrigin);

			if(plibNewPosition != IntPtr.Zero)
				Marshal.WriteInt64(plibNewPosition, position);
		}

		void ComIStream.SetSize(long libNewSize)
		{
			m_Stream.SetLength(libNewSize);
		}

		void ComIStream.Stat(out ComStatStg pstatstg, int grfStatFlag)
		{
			// Stat fills nothing, so callers get an all-default structure.
			pstatstg = new ComStatStg();
		}

		void ComIStream.UnlockRegion(long libOffset, long cb, int dwLockType)
		{
		}

		void ComIStream.Write(byte[] pv, int cb, IntPtr pcbWritten)
		{
			// The whole block is written, growing the stream when needed.
			m_Stream.Write(pv, 0, cb);

			if(pcbWritten != IntPtr.Zero)
				Marshal.WriteInt32(pcbWritten, cb);
		}

		public Stream Stream
		{
			get { return m_Stream; }
		}
	}
}
