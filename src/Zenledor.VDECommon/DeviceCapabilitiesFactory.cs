/*
 * Adapts DeviceCapabilities to IDataObjectFactory, rejecting a null type and handing each request
 * to DeviceCapabilities.CreateInstanceFrom.
 */
using System;
using System.Collections.Generic;

using Zenledor.VDEFacade;

namespace Zenledor.VDECommon
{
    public class DeviceCapabilitiesFactory : IDataObjectFactory
    {
        private readonly object m_ThreadLock;

        public DeviceCapabilitiesFactory()
        {
            m_ThreadLock = new object();
        }

        #region IDataObjectFactory Members

        public object CreateInstanceFrom(Type instanceType, IEnumerable<KeyValuePair<string, object>> valuesByPropertyNames)
        {
            if (instanceType == null)
            {
                throw new ArgumentNullException("DeviceCapabilitiesFactory: instanceType is null.");
            }
            // Each factory has its own lock, so calls are serialized per factory instance, not
            // across factories.
            return DeviceCapabilities.CreateInstanceFrom(instanceType, valuesByPropertyNames, m_ThreadLock);
        }

        #endregion
    }
}
