/*
 * TndBBStream over memory: the empty constructor starts an expandable stream, and the byte-array
 * one wraps an existing buffer that cannot grow. ToArray returns the contents.
 */
namespace Zenledor.Astd3DataFiles
{
	using System.IO;

	internal class TndBBMemoryStream : TndBBStream
    {
        private readonly MemoryStream m_MemStream;
        
        internal TndBBMemoryStream(uint codePage)
            : base(codePage)
        {
            m_MemStream = new MemoryStream();
        }

        internal TndBBMemoryStream(byte[] buffer, uint codePage)
            : base(codePage)
        {
            m_MemStream = new MemoryStream(buffer);
        }

        internal override long Size
        {
            get
            {
                return m_MemStream.Length;
            }
        }

        internal override long Position
        {
            get
            {
                return m_MemStream.Position;
            }
            set
            {
                m_MemStream.Position = value;
            }
        }

        internal override void Write(byte[] aData)
        {
            m_MemStream.Write(aData, 0, aData.Length);
        }

        internal override void Read(uint count, out byte[] aData)
        {
            aData = new byte[count];    
            // If fewer than count bytes remain, the tail of aData stays zero.
            m_MemStream.Read(aData, 0, aData.Length);
        }

        internal byte[] ToArray()
        {
            // Copies the whole stream regardless of Position.
            return m_MemStream.ToArray();
        }
    }
}
