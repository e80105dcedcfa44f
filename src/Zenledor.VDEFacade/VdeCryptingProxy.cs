/*
 * Wraps remotely activated objects in a proxy that marks every call. The attribute's
 * CreateInstance returns objects of types registered for activation, or as well-known services,
 * unchanged. Any other object that came back as a transparent proxy is wrapped in a
 * VdeCryptingProxy. That proxy adds a property named
 * CryptingClientChannelSink.s_IsSecurePropertyName to each message and passes calls on to the
 * original object's real proxy.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Activation;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Remoting.Services;

namespace Zenledor.VDEFacade
{
    [AttributeUsage(AttributeTargets.Class)]
    public class VdeCryptingProxyAttribute : ProxyAttribute
    {
        public override MarshalByRefObject CreateInstance(Type serverType)
        {
            MarshalByRefObject obj = base.CreateInstance(serverType);
            // Types this application domain may activate are returned unwrapped.
            if (RemotingConfiguration.IsActivationAllowed(serverType))
                return obj;
            
            WellKnownServiceTypeEntry[] wkEntry = RemotingConfiguration.GetRegisteredWellKnownServiceTypes();
            if (wkEntry.Length > 0)
                foreach(WellKnownServiceTypeEntry entry in wkEntry)
                {
                    if (entry.ObjectType == serverType)
                        return obj;
                }

            // Only transparent proxies are wrapped; a local object is returned as created.
            if (RemotingServices.IsTransparentProxy(obj))
            {
                VdeCryptingProxy proxy = new VdeCryptingProxy(serverType, obj);
                MarshalByRefObject proxiedTarget = (MarshalByRefObject)proxy.GetTransparentProxy();
                return proxiedTarget;
            }

            return obj;
        }
    }

    public class VdeCryptingProxy : RealProxy
    {
        private readonly MarshalByRefObject m_target;
       
        public VdeCryptingProxy(Type type, MarshalByRefObject target)
            : base(type)
        {
            m_target = target;
        }

        public override IMessage Invoke(IMessage msg)
        {
            // The same string serves as both key and value.
            msg.Properties.Add(CryptingClientChannelSink.s_IsSecurePropertyName, CryptingClientChannelSink.s_IsSecurePropertyName);

            if (msg is IConstructionCallMessage)
            {
                // Create an activation dispatcher for the construction/activation callback
                IConstructionCallMessage ctor = (IConstructionCallMessage)msg;
                // The constructor call is applied to the target through its own real proxy, and
                // the return message names this wrapper's transparent proxy, so the caller ends up
                // holding the wrapper rather than the target.
                RemotingServices.GetRealProxy(m_target).InitializeServerObject(ctor);

                ObjRef objRef = RemotingServices.Marshal(m_target);
                RemotingServices.Unmarshal(objRef);

                IConstructionReturnMessage ctorReturnMessage =
                    EnterpriseServicesHelper.CreateConstructionReturnMessage(ctor, (MarshalByRefObject)GetTransparentProxy());
                return ctorReturnMessage;
            }
            else
            {
                // delegate remaining calls to target
                IMessage retMsg = RemotingServices.GetRealProxy(m_target).Invoke(msg);

                return retMsg;
            }
        }
    }
}
