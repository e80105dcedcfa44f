using System;
using System.IO;

namespace Zenledor.VDEFacade
{
    /// <summary>
    /// Reads a file in fixed-size blocks, reopening it on each call and locating the next block
    /// from the count of blocks read. Writes always append.
    /// </summary>
    internal class FileTransfer
    {
        private long m_BlocksRead;
        private readonly long m_DefaultBlockSize = 2097152;
        private long m_TransferedSize;
        private readonly string m_FileName;

        public long TransferedSize
        {
            get { return m_TransferedSize; }
        }

        public FileTransfer(string fileName, int defaultBlockSize)
        {
            // This replaces the 2097152 initializer of the readonly field.
            m_DefaultBlockSize = defaultBlockSize;
            m_FileName = fileName;
            m_TransferedSize = 0;
        }

        /// <summary>
        /// A 5242880-byte file in 2097152-byte blocks reads 2097152, 2097152, then 1048576. The
        /// third returns DataBeOver with remainBufferSize 1048576.
        /// </summary>
        public FileTransferBlock ReadBlock(out FileTransferReadResult transferResult, out long remainBufferSize)
        {
            // Creating the block reads the file length before the stream is opened.
            var block = new FileTransferBlock(m_FileName);
            FileStream stream = null;
            try
            {
                stream = new FileStream(m_FileName, FileMode.Open, FileAccess.Read);

                //количество успешно переданных байт
                long basePosition = m_BlocksRead * m_DefaultBlockSize;

                //количество байт, ещё не переданных
                long readingBytes = stream.Length - basePosition;

                // читаем не весь файл. Только m_DefaultBlockSize байт.
                long readedBytes = Math.Min(readingBytes, m_DefaultBlockSize);

                // ставим указатель чтения на значение basePosition
                stream.Seek(basePosition, SeekOrigin.Begin);


                // создаём массив считанный байт
                block.DataBlock = new byte[readedBytes];

                // добавляем общий объём успешно переданных файлов к объекту FileTransferBlock
                block.TransferedSize = m_TransferedSize;

                // пишем информацию в массив block.DataBlock из потока
                stream.Read(block.DataBlock, 0, block.DataBlock.Length);


                // увеличивает значение m_TransferedSize на count byte
                m_TransferedSize += readedBytes;

                // увеличивает значение m_BlocksRead на 1 
                m_BlocksRead++;

                // определяем, нужно ли читать файл дальше.
                transferResult = (m_TransferedSize == block.FileSize || readingBytes <= readedBytes)
                                     ? FileTransferReadResult.DataBeOver
                                     : FileTransferReadResult.MustContinue;


                //оставшийся буфер
                remainBufferSize = m_DefaultBlockSize - readedBytes;
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }
            }

            return block;
        }

        /// <summary>
        /// Appends the block to the file, creating it if absent. Each call opens and closes the
        /// file.
        /// </summary>
        public void WriteBlock(FileTransferBlock block)
        {
            FileStream stream = null;
            try
            {
                stream = new FileStream(m_FileName, FileMode.Append);
                stream.Write(block.DataBlock, 0, block.DataBlock.Length);

                stream.Close();
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }
            }
        }
    }
}
