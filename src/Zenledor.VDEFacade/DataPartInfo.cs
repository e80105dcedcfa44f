/*
 * Holds a size and a file count for one data part, as DBPropertiesDO keeps them per key.
 */
using System;

namespace Zenledor.VDEFacade
{
    [Serializable]
    public sealed class DataPartInfo
    {
        private long m_Size;
        private long m_FilesCount = 0;

        public long Size { get { return m_Size; } set { m_Size = value; } }
        public long FilesCount { get { return m_FilesCount; } set { m_FilesCount = value; } }
    }
}
