using System;

namespace Zenledor.VDEaxApfTndVO
{
    /// <summary>
    /// Validity codes of trend points, as the packers rank them (GetValidityLevel): not set,
    /// deleted, unused, archived, stored, normal point, valid point. A valid point has code 0, as
    /// the trend data of the analysis mode carries; the other codes are chosen here.
    /// </summary>
    internal static class TrendCommon
    {
        public const SByte VALIDITY_NOT_SET = -1;
        public const SByte VALIDITY_VALID_POINT = 0;
        public const SByte VALIDITY_NORMAL_POINT = 1;
        public const SByte VALIDITY_STORED = 2;
        public const SByte VALIDITY_ARCHIVED = 3;
        public const SByte VALIDITY_UNUSED = 4;
        public const SByte VALIDITY_DELETED = 5;
    }
}
