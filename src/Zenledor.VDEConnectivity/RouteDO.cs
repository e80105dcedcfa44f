/*
 * Describes a route as a Route properties object plus a list of RoutePointDO. IsChanged looks only
 * at the properties and the route's own flag. IsGlobalChanged also asks every point, which in turn
 * asks its channels, so a change anywhere below marks the whole route. GetDeviceProgramVersion
 * reduces the points' program versions to one value.
 */
using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;

namespace Zenledor.VDEConnectivity
{
    [Serializable]
    public class RouteDO : Zenledor.VDEFacade.BaseDO
    {

        #region Public's properties

        public override bool IsChanged
        {
            get
            {
                return m_Properties.IsChanged || m_IsChanged;
            }
        }

        public override bool IsGlobalChanged
        {
            get
            {
                // Если дочерние объекты изменены, то и маршрут тоже изменился, проверим дочерние
                for (int i = 0; i < m_RoutePoints.Count; i++)
                {
                    if (m_RoutePoints[i].IsGlobalChanged)
                    {
                        return true;
                    }
                }

                return m_Properties.IsChanged || m_IsGlobalChanged;
            }
        }

        public Route Properties
        {
            get
            {
                return m_Properties;
            }
            set
            {
                m_Properties = value;
                m_IsChanged = true;
                m_IsGlobalChanged = true;
            }
        }

        /// <summary>
        /// The live list is returned, so adding or removing points raises no flag on the route;
        /// only the flags of the points it holds are checked.
        /// </summary>
        public List<RoutePointDO> Points
        {
            get
            {
                return m_RoutePoints;
            }
        }

        /// <summary>
        /// Returns the highest point version, or 0 for a route with no points. It returns
        /// UInt32.MaxValue as soon as any point carries that value: versions 3, 7, 5 give 7, while
        /// 3, MaxValue, 9 give MaxValue without reading 9.
        /// </summary>
        public uint GetDeviceProgramVersion()
        {
            uint maxDeviceProgramVersion = 0;

            foreach (RoutePointDO pointDO in m_RoutePoints)
            {
                if (pointDO.DeviceProgramVersion == UInt32.MaxValue)
                {
                    return UInt32.MaxValue;
                }
                else
                {
                    if (maxDeviceProgramVersion < pointDO.DeviceProgramVersion)
                    {
                        maxDeviceProgramVersion = pointDO.DeviceProgramVersion; 
                    }
                }
            }

            return maxDeviceProgramVersion;
        }

        #endregion

        #region Private's fields

        private Route m_Properties = new Route();

        private readonly List<RoutePointDO> m_RoutePoints = new List<RoutePointDO>();

        #endregion
    }
}
