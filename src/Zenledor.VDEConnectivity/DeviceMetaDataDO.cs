/*
 * Adds a program identifier to the device id of SeanceMetaDataBaseDO. Construction rejects a null
 * identifier, and equality needs both the device id and the identifier to match.
 */
using System;

namespace Zenledor.VDEConnectivity
{
    [Serializable]
    public class DeviceMetaDataDO : SeanceMetaDataBaseDO, IEquatable<DeviceMetaDataDO>
    {
        #region Public's methods

        public DeviceMetaDataDO(Guid deviceID, SeanceDescriptionDO.SystemID_ForSeance programID)
            : base(deviceID)
        {
            // data checking section
            if (programID == null)
            {
                throw new ArgumentNullException("DeviceMetaDataDO: Ссылка на programID не может быть равна null.");
            }
            // The reference is stored as given, so later edits through the caller's
            // SystemID_ForSeance setters show up in ProgramID and in Equals.
            m_ProgramID = programID;
        }


        public bool Equals(DeviceMetaDataDO other)
        {
            if (!base.Equals(other))
            {
                return false;
            }
            return m_ProgramID.Equals(other.m_ProgramID);
        }// Equals

        #endregion

        #region Public's properties

        public SeanceDescriptionDO.SystemID_ForSeance ProgramID
        {
            get
            {
                return m_ProgramID;
            }
        }// ProgramID

        #endregion


        #region Private's fields

        protected SeanceDescriptionDO.SystemID_ForSeance m_ProgramID;
        #endregion
    }// DeviceMetaDataDO
}
