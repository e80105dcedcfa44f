/*
 * Wraps a .NET stream so COM code can use it through IStream, passing reads, writes, seeks and
 * resizing straight to the wrapped stream and writing counts or positions into the caller's
 * optional out-pointers. Clone copies the whole stream into memory. Commit, Revert and the region
 * locks do nothing, and Stat returns an empty record.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Zenledor.ApfTrendView.Tools
{
    [ComVisible(true)]
    [Serializable()]
    internal sealed class StreamWrapper : IStream
    {
        private readonly System.IO.Stream m_Stream;

        /// <summary>
        /// The wrapped stream is held for the wrapper's whole life and is exposed unchanged through
        /// the Stream property.
        /// </summary>
        public StreamWrapper(System.IO.Stream stream)
        {
            if (stream == null)
            {
                throw new ArgumentNullException();
            }
            m_Stream = stream;
        }

        /// <summary>
        /// The copy is independent of this stream: it holds all bytes from offset zero and starts
        /// at the same position. The source position is restored after the copy, so the caller sees
        /// no move.
        /// </summary>
        void IStream.Clone(out IStream ppstm)
        {
            long position = m_Stream.Position;
            var stream1 = new System.IO.MemoryStream();
            m_Stream.Seek(0, System.IO.SeekOrigin.Begin);
            m_Stream.CopyTo(stream1);
            m_Stream.Seek(position, System.IO.SeekOrigin.Begin);
            stream1.Seek(position, System.IO.SeekOrigin.Begin);
            ppstm = new StreamWrapper(stream1);
        }

        void IStream.Commit(Int32 grfCommitFlags)
        {
            // Nothing to do here...
        }

        void IStream.CopyTo(IStream pstm, Int64 cb, IntPtr pcbRead, IntPtr pcbWritten)
        {
            if (pstm == null)
            {
                throw new ArgumentNullException();
            }
            // The buffer is sized by cb, limited to what remains in the stream.
            long available = Math.Max(0, m_Stream.Length - m_Stream.Position);
            // Comparing as unsigned makes a negative cb act as a huge request, so it never shrinks
            // the buffer. Example: length 100, position 40 and cb 25 give a 25-byte buffer.
            if ((ulong) cb < (ulong) available)
            {
                available = cb;
            }
            var buffer = new Byte[available];
            // The byte count written is only what was actually read.
            int count = m_Stream.Read(buffer, 0, buffer.Length);
            if (pcbRead != IntPtr.Zero)
            {
                Marshal.WriteInt64(pcbRead, count);
            }
            if (pcbWritten != IntPtr.Zero)
            {
                Marshal.WriteInt64(pcbWritten, 0);
            }
            // The target writes only the bytes actually read and fills pcbWritten itself,
            // replacing the zero set above.
            pstm.Write(buffer, count, pcbWritten);
        }

        void IStream.LockRegion(Int64 libOffset, Int64 cb, Int32 dwLockType)
        {
            // Nothing to do here...
        }

        void IStream.Read(Byte[] pv, Int32 cb, IntPtr pcbRead)
        {
            int nRead = m_Stream.Read(pv, 0, cb);
            if (pcbRead != IntPtr.Zero)
            {
                // IStream's Read reports a 32-bit count, unlike CopyTo and Seek, which write
                // 64-bit values.
                Marshal.WriteInt32(pcbRead, nRead);
            }
        }

        void IStream.Revert()
        {
            // Nothing to do here...
        }

        void IStream.Seek(Int64 dlibMove,
                          Int32 dwOrigin,
                          IntPtr plibNewPosition)
        {
            // The cast works because the COM seek origins 0, 1 and 2 match SeekOrigin Begin,
            // Current and End.
            Int64 position = m_Stream.Seek(dlibMove, (System.IO.SeekOrigin) dwOrigin);
            if (plibNewPosition != IntPtr.Zero)
            {
                Marshal.WriteInt64(plibNewPosition, position);
            }
        }

        void IStream.SetSize(Int64 libNewSize)
        {
            m_Stream.SetLength(libNewSize);
        }

        void IStream.Stat(out System.Runtime.InteropServices.ComTypes.STATSTG pstatstg, Int32 grfStatFlag)
        {
            pstatstg = new System.Runtime.InteropServices.ComTypes.STATSTG();
            // Nothing to do here...
        }

        void IStream.UnlockRegion(Int64 libOffset, Int64 cb, Int32 dwLockType)
        {
            // Nothing to do here...
        }

        void IStream.Write(Byte[] pv, Int32 cb, IntPtr pcbWritten)
        {
            // The whole block is written, growing the stream when needed.
            m_Stream.Write(pv, 0, cb);
            if (pcbWritten != IntPtr.Zero)
            {
                Marshal.WriteInt32(pcbWritten, cb);
            }
        }

        public System.IO.Stream Stream
        {
            get
            {
                return m_Stream;
            }
        }
    }
}
