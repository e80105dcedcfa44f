/*
 * Declares the server manager and operation factory members that remote clients call. Every member
 * throws NotImplementedException here, so only an overriding class gives them behaviour. Deriving
 * from ContextBoundObject makes instances remotable by reference.
 */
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
        /// Public constants for a port number, an object URI and an IPC port name. Because they are
        /// const, their values are compiled into any code that reads them.
        /// </summary>
        public const int ServerPort = 4000;
        public const string ServerURI = "VDEFacadeURI";
        public const string IpcChannelPortName = "VD-EXPERT-SERVER-IPC";

        // Clients reach the server's derived manager through a remoting proxy of this type; the
        // server overrides every member, as MainServerType does for the VDE server.
        #region IServerManager Members
        public virtual System.Collections.Generic.List<string> ConnectToServer(string Name, string Password, System.Globalization.CultureInfo clientCulture)
        {
            throw new NotImplementedException();
        }

        public virtual System.Collections.Generic.List<string> ConnectToServerFromStrings(string[] CrStrings, System.Globalization.CultureInfo clientCulture)
        {
            throw new NotImplementedException();
        }

        public virtual bool[] CheckImplementationInterfaces(string[] interfacesList)
        {
            throw new NotImplementedException();
        }

        public virtual System.Globalization.CultureInfo GetInstalledVDELanguage()
        {
            throw new NotImplementedException();
        }

        public virtual Version GetServerVersion()
        {
            throw new NotImplementedException();
        }
        #endregion

        #region IServerOperationObjectFabric Members
        /// <summary>
        /// Returns the facade implementation object on an overriding server; this base version only
        /// throws.
        /// </summary>
        public virtual VDEFacadeImpl GetOperationObject()
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
