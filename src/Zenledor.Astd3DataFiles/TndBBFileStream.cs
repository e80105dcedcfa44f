/*
 * TndBBStream backed by an Astd3DataFileLib file, where size, position, reads and writes go
 * straight to the file's data calls.
 */
namespace Zenledor.Astd3DataFiles
{
    using Astd3DataFileLib;

    internal class TndBBFileStream : TndBBStream
    {
        private readonly IAstd3File m_File;

        internal TndBBFileStream(IAstd3File file, uint codePage)
            : base(codePage)
        {
            m_File = file;
        }
        
        internal override long Size
        {
            get
            {
                return m_File.DataSize;
            }
        }

        internal override long Position
        {
            get
            {
                return m_File.CurrentDataPosition;
            }
            set
            {
                // The file position is a uint, so positions above uint.MaxValue do not fit.
                m_File.CurrentDataPosition = (uint)value;
            }
        }

        internal override void Write(byte[] aData)
        {
            m_File.WriteData(aData);
        }

        internal override void Read(uint count, out byte[] aData)
        {
            // ReadData takes a ref argument, which C# requires to be assigned first.
            aData = null;
            m_File.ReadData(count, ref aData);
        }
    }
}
