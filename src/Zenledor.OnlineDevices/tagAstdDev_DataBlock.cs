using System;

namespace Zenledor.OnlineDevices
{
    /// <summary>
    /// One block of received data handed to a converter: pData points to m_dwDataSize bytes,
    /// which must stay pinned while the converter reads them.
    /// </summary>
    public struct tagAstdDev_DataBlock
    {
        public int m_hypState;
        public uint Channel;
        public int m_fFirst;
        public int m_fLast;
        public int m_fEndOfPeration;
        public uint m_dwBlockNumber;
        public uint m_dwDataSize;
        public IntPtr pData;
    }
}
