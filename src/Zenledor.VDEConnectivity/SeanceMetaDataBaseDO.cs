/*
 * Base for the seance metadata records, holding only a non-empty device id. That id alone decides
 * this type's equality and hash code; derived classes add their own fields to equality.
 */
using System;

namespace Zenledor.VDEConnectivity
{
    [Serializable]
    public class SeanceMetaDataBaseDO : IEquatable<SeanceMetaDataBaseDO>
    {
        #region Public's methods

        public SeanceMetaDataBaseDO(Guid deviceID)
        {
            // Guid.Empty is refused with ArgumentOutOfRangeException, so every instance carries a
            // non-empty device id.
            if (deviceID.Equals(Guid.Empty))
            {
                throw new ArgumentOutOfRangeException("SeancesMetaDataBaseDO: Идентификатор прибора не может быть пустым.");
            }
            m_DeviceID = deviceID;
        }// SeanceMetaDataBaseDO


        /// <summary>
        /// Only the device id is compared; a null other throws. GetHashCode is overridden to
        /// match.
        /// </summary>
        public bool Equals(SeanceMetaDataBaseDO other)
        {
            return DeviceID.Equals(other.DeviceID);
        }

        public override int GetHashCode()
        {
            // Hashing the same field that Equals compares keeps equal objects in one bucket. The
            // derived types do not override this, so records that differ only in their other
            // fields share a hash code.
            return m_DeviceID.GetHashCode();
        }

        #endregion

        #region Public's properties

        public Guid DeviceID
        {
            get
            {
                return m_DeviceID;
            }
        }//DeviceID

        #endregion

        #region Private's fields

        protected readonly Guid m_DeviceID;
        #endregion
    }// SeanceMetaDataBaseDO
}
