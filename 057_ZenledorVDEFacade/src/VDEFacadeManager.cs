using System;

namespace Zenledor.VDEFacade
{
    using System.Runtime.Remoting.Lifetime;
    using System.Runtime.Remoting;
    using System.Runtime.Remoting.Channels;
    using System.Runtime.Remoting.Channels.Ipc;

    using DomainObjects;
    
    public partial class VDEFacadeManager : ContextBoundObject, IServerManager, IServerOperationObjectFabric
    {
        /// <summary>
        /// Fixed endpoint names used to register and reach the remoted facade; client and server
        /// must agree on them.
        /// </summary>
        public const int ServerPort = 4000;
        public const string ServerURI = "VDEFacadeURI";
        public const string IpcChannelPortName = "VD-EXPERT-SERVER-IPC";
    }
}
