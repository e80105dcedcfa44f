/*
 * Describes one route point: its number, point, machine and rotation ids, the channels measured
 * there, and a device program version. The id and number setters raise both inherited change
 * flags. IsGlobalChanged also reports true when any channel reports a global change, and RouteDO
 * relies on this for its own flag. The program version is set through a method and read by
 * RouteDO.GetDeviceProgramVersion.
 */
using System;
using System.Collections.Generic;

namespace Zenledor.VDEConnectivity
{
    [Serializable]
    public class RoutePointDO : Zenledor.VDEFacade.BaseDO
    {
        #region Public's properties

        /// <summary>
        /// IsChanged is not overridden, so channel changes affect only the point's global flag, not
        /// its local one.
        /// </summary>
        public override bool IsGlobalChanged
        {
            get
            {
                // Если дочерние объекты изменены, то и точка маршрута тоже изменилась, проверим дочерние
                for (int i = 0; i < m_arrChannels.Count; i++)
                {
                    if (m_arrChannels[i].IsGlobalChanged)
                    {
                        return true;
                    }
                }

                return m_IsGlobalChanged;
            }
        }

        public Guid PointId
        {
            get
            {
                return m_PointId;
            }
            set
            {
                m_PointId = value;
                m_IsChanged = true;
                m_IsGlobalChanged = true;

            }
        }

        public Guid MachineId
        {
            get
            {
                return m_MachineId;
            }
            set
            {
                m_MachineId = value;
                m_IsChanged = true;
                m_IsGlobalChanged = true;

            }
        }

        public Guid RotationId
        {
            get
            {
                return m_RotationId;
            }
            set
            {
                m_RotationId = value;
                m_IsChanged = true;
                m_IsGlobalChanged = true;

            }
        }

        /// <summary>
        /// The live list is returned, so adding or removing channels raises no flag.
        /// </summary>
        public List<RouteChannelDO> Channels
        {
            get
            {
                return m_arrChannels;
            }
        }

        public int RoutePointNumber
        {
            get
            {
                return m_RoutePointNumber;
            }
            set
            {
                m_RoutePointNumber = value;
                m_IsChanged = true;
                m_IsGlobalChanged = true;
            }
        }

        public uint DeviceProgramVersion
        {
            get
            {
                return m_DeviceProgramVersion;
            }
        }

        /// <summary>
        /// Unlike the property setters, this leaves both change flags untouched. Assigning
        /// UInt32.MaxValue makes RouteDO.GetDeviceProgramVersion return that value for the whole
        /// route.
        /// </summary>
        public void SetDeviceProgramVersion(uint deviceProgramVersion)
        {
            m_DeviceProgramVersion = deviceProgramVersion;
        }

        #endregion

        #region Private's fields

        private int m_RoutePointNumber;
        private Guid m_PointId = Guid.Empty;
        private Guid m_MachineId = Guid.Empty;
        private Guid m_RotationId = Guid.Empty;
        /// <summary>
        /// Stays 0 until SetDeviceProgramVersion is called.
        /// </summary>
        private uint m_DeviceProgramVersion = 0;

        private readonly List<RouteChannelDO> m_arrChannels = new List<RouteChannelDO>();

        #endregion
    }
}
