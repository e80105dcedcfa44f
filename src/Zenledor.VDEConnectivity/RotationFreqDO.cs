/*
 * Holds a rotation id and a channel id as a BaseDO. Each setter raises both inherited change
 * flags, even when the new value equals the current one.
 */
using System;

namespace Zenledor.VDEConnectivity
{
    [Serializable]
    public class RotationFreqDO : Zenledor.VDEFacade.BaseDO
    {
        /// <summary>
        /// Both ids stay Guid.Empty until a setter is called.
        /// </summary>
        private Guid m_RotationId = Guid.Empty;
        private Guid m_ChannelId = Guid.Empty;

        #region Public's properties

        public Guid RotationId
        {
            set
            {
                m_RotationId = value;
                m_IsChanged = true;
                m_IsGlobalChanged = true;
            }//set

            get
            {
                return m_RotationId;
            }//get
        }//RotationId

        public Guid ChannelId
        {
            set
            {
                m_ChannelId = value;
                m_IsChanged = true;
                m_IsGlobalChanged = true;
            }//set

            get
            {
                return m_ChannelId;
            }//get
        }//ChannelId


        #endregion

    }//class RotationFreqDO
}
