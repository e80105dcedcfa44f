/*
 * Describes one stored value in a black-box record. Size is its width on disk: 4 bytes, made of a
 * 2-byte value, a validity byte and a region byte, and ReadRecordData uses it to compute the
 * record size.
 */
#region Using directives
using System;
using Zenledor.AstdFilesCommon;

#endregion

namespace Zenledor.Astd3DataFiles
{
    struct BBValue
    {
        internal UInt16 m_Value;
        internal Zenledor.DomainObjects.ValidityDataTypes m_Validity;
        internal byte m_RegionValue;
        internal static uint Size = 4;
    }
}
