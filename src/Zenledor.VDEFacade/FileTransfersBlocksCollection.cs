/*
 * A batch returned by one FileTransferCollection.ReadBlock call: the blocks read, in order, and
 * whether more calls are needed. An empty batch still reports DataBeOver.
 */
using System;
using System.Collections.Generic;

namespace Zenledor.VDEFacade
{
    [Serializable]
    public sealed class FileTransfersBlocksCollection
    {
        private readonly List<FileTransferBlock> m_TransfersBlocks = new List<FileTransferBlock>();

        private FileTransferReadResult m_ReadResult = FileTransferReadResult.DataBeOver;
        public FileTransferReadResult Result
        {
            get { return m_ReadResult; }
            set { m_ReadResult = value; }
        }

        public List<FileTransferBlock> TransfersBlocks
        {
            get { return m_TransfersBlocks; }
        }
    }
}
