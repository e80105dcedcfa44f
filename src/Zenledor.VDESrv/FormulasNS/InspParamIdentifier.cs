/*
 * Composite key made of three Guids: a point, a channel setting and a parameter setting. Two keys
 * are equal when all three parts match. Keys are ordered by point first, then by channel setting,
 * then by parameter setting. Both interfaces are implemented explicitly, so these methods run only
 * through the interface, for example through Comparer<T>.Default inside sorted collections.
 */
using System;

namespace Zenledor.VDESrv.FormulasNS
{
    internal class InspParamIdentifier : IEquatable<InspParamIdentifier>, IComparable<InspParamIdentifier>
    {
        public Guid m_PointID = Guid.Empty;
        public Guid m_ChannelSettingID = Guid.Empty;
        public Guid m_ParameterSettingID = Guid.Empty;

        /// <summary>
        /// All three parts start as Guid.Empty, so two default instances compare as equal.
        /// </summary>
        public InspParamIdentifier() 
        {
            m_PointID = Guid.Empty;
            m_ChannelSettingID = Guid.Empty;
            m_ParameterSettingID = Guid.Empty;
        }

        public InspParamIdentifier(Guid pointID, Guid channelSettingID, Guid parameterSettingID)
        {
            m_PointID = pointID;
            m_ChannelSettingID = channelSettingID;            
            m_ParameterSettingID = parameterSettingID;
        }

        /// <summary>
        /// Overwrites all three parts in place. Changing an instance that is already a key in a
        /// sorted collection breaks that collection's ordering.
        /// </summary>
        public void SetValue(Guid pointID, Guid channelSettingID, Guid parameterSettingID)
        {
            m_PointID = pointID;
            m_ChannelSettingID = channelSettingID;            
            m_ParameterSettingID = parameterSettingID;
        }

        #region IEquatable<InspParamIdentifier> Members

        bool IEquatable<InspParamIdentifier>.Equals(InspParamIdentifier other)
        {
            // other is dereferenced without a null check, so it must be non-null. This test gives
            // the same answer as CompareTo returning 0.
            return (m_PointID.Equals(other.m_PointID) && m_ChannelSettingID.Equals(other.m_ChannelSettingID) && m_ParameterSettingID.Equals(other.m_ParameterSettingID));
        }

        #endregion

        #region IComparable<InspParamIdentifier> Members

        int IComparable<InspParamIdentifier>.CompareTo(InspParamIdentifier other)
        {
            // Later parts break ties only. For example, keys with different points are ordered by
            // point alone, whatever their channel and parameter settings are.
            int result = m_PointID.CompareTo(other.m_PointID);
            if (result == 0)
            {
                result = m_ChannelSettingID.CompareTo(other.m_ChannelSettingID);
                if (result == 0)
                {
                    result = m_ParameterSettingID.CompareTo(other.m_ParameterSettingID);
                }
            }
            return result;
        }

        #endregion
    }
}
