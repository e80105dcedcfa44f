/*
 * Orders parameter IDs by the uint each one maps to in the dictionary given to the constructor,
 * using the default UInt32 ordering.
 */
using System;
using System.Collections.Generic;
using Zenledor.VDEConnectivity;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv
{
    internal class FamilyFastTrendComparer : IComparer<UInt32>
    {
        private readonly Dictionary<UInt32, uint> m_ParamsInfo;
        
        public FamilyFastTrendComparer(Dictionary<UInt32, uint> paramsInfo)
        {
            m_ParamsInfo = paramsInfo;
        }

        #region IComparer<uint> Members
        public int Compare(UInt32 x, UInt32 y)
        {
            // If either ID has no entry, the pair compares equal.
            if (m_ParamsInfo.ContainsKey(x) && m_ParamsInfo.ContainsKey(y))
                return Comparer<UInt32>.Default.Compare(m_ParamsInfo[x], m_ParamsInfo[y]);

            return 0;
        }
        #endregion
    }
}
