/*
 * Dictionary keys for vibration channels: VibroChannelID identifies a measurement point and
 * direction, and VibroSignalChannelID adds a signal type. Both implement IEquatable for their own
 * type and override GetHashCode by XOR-ing their fields, so the default comparer of a dictionary
 * keyed by either type uses them.
 */
using System;
using Zenledor.DomainObjects;

namespace Zenledor.VDEScripting
{
    public class VibroChannelID: IEquatable<VibroChannelID>
    {
        #region Internal data members

        protected internal readonly int m_PointNumber;
        protected internal readonly DirectionTypes m_DirectionType;

        #endregion

        #region Constructor

        public VibroChannelID(int pointNumber, DirectionTypes directionType)
        {
            m_PointNumber = pointNumber;
            m_DirectionType = directionType;
        }

        #endregion

        #region IEquatable<VibroChannelID> Members

        public bool Equals(VibroChannelID other)
        {
            // A null other throws NullReferenceException.
            return m_PointNumber == other.m_PointNumber && m_DirectionType == other.m_DirectionType;
        }

        #endregion

        #region Overrides

        public override int GetHashCode()
        {
            // Equal keys get equal hashes; collisions are allowed, for example point 3 with a
            // direction of underlying value 1 hashes to 2, the same as point 2 with value 0.
            return m_PointNumber ^ (int) m_DirectionType;
        }

        #endregion
    }

    public class VibroSignalChannelID: VibroChannelID, IEquatable<VibroSignalChannelID>
    {
        #region Internal data members

        private readonly SignalTypes m_SignalType;

        #endregion


        #region Constructor

        public VibroSignalChannelID(SignalTypes signalType, int pointNumber, DirectionTypes directionType):
            base(pointNumber, directionType)
        {
            m_SignalType = signalType;
        }

        #endregion

        #region IEquatable<VibroSignalChannelID> Members

        /// <summary>
        /// Compares all three fields, so one point and direction gives a distinct key for each
        /// signal type.
        /// </summary>
        public bool Equals(VibroSignalChannelID other)
        {
            return m_SignalType == other.m_SignalType &&
                   m_PointNumber == other.m_PointNumber &&
                   m_DirectionType == other.m_DirectionType;
        }

        #endregion

        #region Public methods

        public override int GetHashCode()
        {
            return (int) m_SignalType ^ m_PointNumber ^ (int) m_DirectionType;
        }

        #endregion
    }
}
