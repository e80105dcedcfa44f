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

			var buffer = new byte[cb];

			// The cast limits one call to int range, and a single Read may return fewer than cb
			// bytes.
			int bytesRead = m_Stream.Read(buffer, 0, (int) cb);

			if(pcbRead != IntPtr.Zero)
				Marshal.WriteInt64(pcbRead, bytesRead);

			// Only the bytes actually read are passed on, so a short read writes a shorter block
			// to pstm.
			pstm.Write(buffer, bytesRead, pcbWritten);
		}

		void ComIStream.LockRegion(long libOffset, long cb, int dwLockType)
		{
		}

		void ComIStream.Read(byte[] pv, int cb, IntPtr pcbRead)
		{
			int bytesRead = m_Stream.Read(pv, 0, cb);

			if(pcbRead != IntPtr.Zero)
				Marshal.WriteInt64(pcbRead, bytesRead);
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
			// A write is cut off at the current length, so this wrapper never grows the stream and
			// bytes past the end are dropped.
			long bytesToEnd = m_Stream.Length - m_Stream.Position;

			if(bytesToEnd < cb)
				cb = (int) bytesToEnd;

			m_Stream.Write(pv, 0, cb);

			if(pcbWritten != IntPtr.Zero)
				Marshal.WriteInt64(pcbWritten, cb);
		}

		public Stream Stream
		{
			get { return m_Stream; }
		}
	}
}
