/*
 * Holds a route channel's channel id, sync point id and sync channel id, plus an optional
 * transducer. Setting any id raises both inherited change flags. Both overridden flag properties
 * also report a change whenever the attached transducer reports one, so edits inside the
 * transducer reach the channel, and through RoutePointDO reach the route.
 */
using System;
using Zenledor.DomainObjects;

namespace Zenledor.VDEConnectivity
{
    [Serializable]
    public class RouteChannelDO : Zenledor.VDEFacade.BaseDO
    {
        #region Public's properties

        public override bool IsChanged
        {
            get
            {
                if (m_ChannelTransducer != null && m_ChannelTransducer.IsChanged)
                {
                    return true;
                }

                return m_IsChanged;
            }
        }

        public override bool IsGlobalChanged
        {
            get
            {
                // The transducer's IsChanged also decides this global result, so both properties
                // return true whenever the transducer has changed.
                if (m_ChannelTransducer != null && m_ChannelTransducer.IsChanged)
                {
                    return true;
                }

                return m_IsGlobalChanged;
            }
        }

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

        public Guid SyncPointId
        {
            set
            {
                m_SyncPointId = value;
                m_IsChanged = true;
                m_IsGlobalChanged = true;
            }//set

            get
            {
                return m_SyncPointId;
            }//get
        }//SyncPointId

        public Guid SyncChannelId
        {
            set
            {
                m_SyncChannelId = value;
                m_IsChanged = true;
                m_IsGlobalChanged = true;
            }//set

            get
            {
                return m_SyncChannelId;
            }//get
        }//SyncChannelId

        public Transducer ChannelTransducer
        {
            set
            {
                // Replacing or clearing the transducer sets no flag here. With a null transducer,
                // both properties fall back to the channel's own flags.
                m_ChannelTransducer = value;
            }//set

            get
            {
                return m_ChannelTransducer;
            }//get
        }//ChannelTransducer

        #endregion

        #region Private's fields

        private Guid m_ChannelId = Guid.Empty;
        private Guid m_SyncPointId = Guid.Empty;
        private Guid m_SyncChannelId = Guid.Empty;
        private Transducer m_ChannelTransducer;

        #endregion
    }
}
