/*
 * Abstract base for record readers: the constructor stores the format version, code page and time
 * bias, and subclasses keep the record's file span, its bytes and the source reader in the
 * protected fields.
 */
using System;

using Zenledor.AstdFilesCommon.Raw;

namespace Zenledor.AstdFilesCommon.Astd2Inspection.Raw
{
    internal abstract class BaseRaw
    {
        protected int m_Version;
        protected int m_CodePage;
        protected long m_TimeBias;

        protected BINARY_DATA m_RawSpot;
        protected byte[] m_RawData;
        protected IASTD2InspectionRaw m_ASTD2InspectionRaw;

        internal BaseRaw(int Version, int CodePage, long TimeBias)
        {
            m_Version = Version;
            m_TimeBias = TimeBias;
            m_CodePage = CodePage;
            m_RawData = null;
            m_ASTD2InspectionRaw = null;
        }

        /// <summary>
        /// Subclasses implement Scan to work out a record's length into spot.Size and Fill to load
        /// that span and index its fields.
        /// </summary>
        internal abstract void Fill(IASTD2InspectionRaw ASTD2InspectionRaw, ref BINARY_DATA spot);
        internal abstract void Scan(IASTD2InspectionRaw ASTD2InspectionRaw, ref BINARY_DATA spot);
    }
}
