/*
 * Carries one chunk of a file between reader and writer: the source file name, the whole file's
 * length, the chunk's bytes and how many bytes of the file came before it.
 */
using System;
using System.IO;

namespace Zenledor.VDEFacade
{
    [Serializable]
    public sealed class FileTransferBlock
    {
        private string m_FileName;
        private long m_FileSize;
        private long m_TransferedSize;

        public string FileName
        {
            get { return m_FileName; }
            set { m_FileName = value; }
        }

        public byte[] DataBlock
        {
            get { return m_DataBlock; }
            set { m_DataBlock = value; }
        }

        public long FileSize
        {
            get { return m_FileSize; }
            set { m_FileSize = value; }
        }

        public long TransferedSize
        {
            get { return m_TransferedSize; }
            set { m_TransferedSize = value; }
        }

        public FileTransferBlock() { }

        public FileTransferBlock(string fileName)
            : this()
        {
            m_FileName = fileName;
            // Built from a name, the block takes the file's current length from disk, so the file
            // must exist when this constructor runs.
            m_FileSize = new FileInfo(m_FileName).Length;
        }

        private byte[] m_DataBlock;
    }
}
