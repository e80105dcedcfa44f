/*
 * Serves as the remoting entry point through which clients log in and then obtain operation
 * objects. Each connect call first refuses a client whose culture differs from the installed one.
 * It then reads the caller's ClientIDProperty from the call context, authenticates the credentials
 * and stores the resulting ClientHandler under the client's Guid. GetOperationObject later looks
 * up that Guid and wraps the stored handler, so a client must connect successfully before it can
 * get an operation object. The handler dictionary is static and so shared by every instance of the
 * manager; each access to it in this class happens inside the lock.
 */
namespace Zenledor.VDESrv {
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using Zenledor.VDEFacade;
    using Zenledor.VDECommon;
    using System.Resources;
    using Zenledor.VDECommonSrv;
    using System.Runtime.Remoting.Messaging;
    using Zenledor.VDEConnectivity;
    using System.Reflection;

    // This object is used by the clients to interact with the VDE Service's facace implementations

    internal class FacadeRemoteInterfacesImplManager : VDEFacadeManager {
        /// <summary>
        /// Maps each client Guid taken from the call context to the handler from that client's last
        /// successful login, with one entry per client.
        /// </summary>
        private static readonly Dictionary<Guid, ClientHandler> m_ClientHandlers = new Dictionary<Guid, ClientHandler>();
        private readonly Object m_ConnectionAccessLocker = new object();
        public FacadeRemoteInterfacesImplManager() {
        }


        /// <summary>
        /// Returning null gives this remoted object no lease, so the remoting infrastructure never
        /// expires it while the service runs.
        /// </summary>
        public override Object InitializeLifetimeService() {
            return null;
        }


        #region Remote Facade implementing functions

        // This function is called by client who don't know the server's instalation language
        public override List<string> ConnectToServerFromStrings(string[] CrStrings, System.Globalization.CultureInfo clientCulture) {
            System.Globalization.CultureInfo Culture = CommonLocaleInfo.GetVdeInstalledCulture();
            // A client sending the invariant culture skips this check. Otherwise its compare-info
            // name must equal the installed one, so a client on fr-FR connecting to an en-US
            // install is refused with VDESIncompatibleCulture.
            if (clientCulture.LCID != System.Globalization.CultureInfo.InvariantCulture.LCID && Culture.CompareInfo.Name != clientCulture.CompareInfo.Name) {
                VDESIncompatibleCulture Exception = new VDESIncompatibleCulture("notIdentified", "", ResourceLoaderStr.GetString("ConnectToServerAction"), ResourceLoaderStr.GetString("ConnectToServerAction"), ReportType.VDESService, DetailType.Minor);
                throw Exception;
            }

            // The ClientID property travels in the remoting call context; when it is absent the
            // call returns null rather than throwing.
            ClientIDProperty ClientProperty = (ClientIDProperty)CallContext.GetData("ClientID");
            if (ClientProperty == null)
                return null;

            Guid ClientId = ClientProperty.ID;
            Boolean UserLocal = ClientProperty.IsLocalIP;

            // A non-local caller is refused only when the property also requires the local check.
            if (ClientProperty.IsLocalIP == false && ClientProperty.MustCheckLocal == true)
                throw new VDESRemoteConnectionsProhibited("SetClientID", ReportType.VDESConnection, DetailType.Normal);

            List<string> ReturningParams = new List<string>();
            lock (m_ConnectionAccessLocker) {
                // The old entry is dropped before authentication, so a failed re-login leaves the
                // client with no handler, and later GetOperationObject calls from it return null.
                if (m_ClientHandlers.ContainsKey(ClientId))
                    m_ClientHandlers.Remove(ClientId);

                ClientHandler UserProperties = ClientCheckerProvider.GetInstance().CheckUser(CrStrings, UserLocal); // OK UserProperties == null user doesn't pass authentication... 
                if (UserProperties == null)
                    return null;

                m_ClientHandlers.Add(ClientId, UserProperties);

                // The result always holds two strings in this order: the user's rights, then the
                // group name. Because no user name is supplied here, the group is looked up for
                // the fixed name notIdentified.
                ReturningParams.Add(ClientCheckerProvider.GetInstance().GetUserRights(UserProperties));
                ReturningParams.Add(ClientCheckerProvider.GetInstance().GetGroupName("notIdentified"));
            }
            return ReturningParams;
        }


        public override List<string> ConnectToServer(String Name, String Password, System.Globalization.CultureInfo clientCulture) {
            System.Globalization.CultureInfo Culture = CommonLocaleInfo.GetVdeInstalledCulture();
            if (clientCulture.LCID != System.Globalization.CultureInfo.InvariantCulture.LCID && Culture.CompareInfo.Name != clientCulture.CompareInfo.Name) {
                VDESIncompatibleCulture Exception = new VDESIncompatibleCulture(Name, "", ResourceLoaderStr.GetString("ConnectToServerAction"), ResourceLoaderStr.GetString("ConnectToServerAction"), ReportType.VDESService, DetailType.Minor);
                throw Exception;
            }

            // we first retrieve the client's fixed id object
            ClientIDProperty ClientProperty = (ClientIDProperty)CallContext.GetData("ClientID");
            if (ClientProperty == null) { // Must be a local connection. This may be a bug in .NET Remoting.
                return null;
            }

            Guid ClientId = ClientProperty.ID;
            Boolean UserLocal = ClientProperty.IsLocalIP;

            if (ClientProperty.IsLocalIP == false && ClientProperty.MustCheckLocal == true)
                throw new VDESRemoteConnectionsProhibited("SetClientID", ReportType.VDESConnection, DetailType.Normal);

            List<string> ReturningParams = new List<string>();
            lock (m_ConnectionAccessLocker) {
                // updating the connection object
                if (m_ClientHandlers.ContainsKey(ClientId))
                    m_ClientHandlers.Remove(ClientId);

                // A null handler means authentication failed, and the caller then gets null
                // instead of an exception.
                ClientHandler UserProperties = ClientCheckerProvider.GetInstance().CheckUser(Name, Password, UserLocal); // OK UserProperties == null user doesn't pass authentication...
                if (UserProperties == null)
                    return null;

                // Records on the stored handler whether the client connected from a local address.
                UserProperties.IsLocalIP = UserLocal;
                m_ClientHandlers.Add(ClientId, UserProperties);

                ReturningParams.Add(ClientCheckerProvider.GetInstance().GetUserRights(UserProperties));
                // Here the group name is looked up by the login name.
                ReturningParams.Add(ClientCheckerProvider.GetInstance().GetGroupName(Name));
            }

            return ReturningParams;
        }


        /// <summary>
        /// For each requested name, the result is true if either this manager's type or the
        /// per-client FacadeRemoteInterfacesImpl type implements an interface whose name matches.
        /// Results keep the order of the input, and an empty list gives an empty array.
        /// </summary>
        public override Boolean[] CheckImplementationInterfaces(String[] interfacesList) {
            Boolean[] ReturningValue = new Boolean[interfacesList.Length];
            TypeFilter MyFilter = new TypeFilter(InterfaceFilter);

            // The blank handler only serves to construct an implementation instance whose type can
            // then be inspected.
            ClientHandler DummyHandler = new ClientHandler();

            FacadeRemoteInterfacesImplManager MainInterfaceInstance = new FacadeRemoteInterfacesImplManager();
            Type MainInterfaceType = MainInterfaceInstance.GetType();
            for (int i = 0; i < interfacesList.Length; i++) {
                Type[] MainInterfaces = MainInterfaceType.FindInterfaces(MyFilter, interfacesList[i]);
                ReturningValue[i] = MainInterfaces.Length > 0;
            }

            Type RemoteInterfaceType = (new FacadeRemoteInterfacesImpl(DummyHandler)).GetType();
            for (int i = 0; i < interfacesList.Length; i++) {
                // Only names not already found on the manager type are looked up on the
                // implementation type.
                if (!ReturningValue[i]) {
                    Type[] MainInterfaces = RemoteInterfaceType.FindInterfaces(MyFilter, interfacesList[i]);
                    ReturningValue[i] = MainInterfaces.Length > 0;
                }
            }
            return ReturningValue;
        }

        public static bool InterfaceFilter(Type typeObj, Object criteriaObj) {
            // Type.ToString yields the namespace-qualified name, so callers must pass full names
            // rather than short ones.
            return typeObj.ToString() == criteriaObj.ToString();
        }


        /// <summary>
        /// Used to get the installed VDE language from the server
        /// </summary>
        /// <returns>The string witth the installed VDE language</returns>
        public override System.Globalization.CultureInfo GetInstalledVDELanguage() {
            return CommonLocaleInfo.GetVdeInstalledCulture();
        }

        public override Version GetServerVersion() {
            // Reports the version of the assembly holding this server code, not the client's
            // version.
            return Assembly.GetExecutingAssembly().GetName().Version;
        }

        public override VDEFacadeImpl GetOperationObject() {
            ClientIDProperty ClientProperty = (ClientIDProperty)CallContext.GetData("ClientID");
            if (ClientProperty == null) // Must be a local connection. This may be a bug in .NET Remoting.
            {
                return null;
            }
            Guid ClientId = ClientProperty.ID;
            lock (m_ConnectionAccessLocker) {
                // Every call builds a new RemoteInterfacesImpl around the same stored handler for
                // that client; an unknown client gets null.
                if (m_ClientHandlers.ContainsKey(ClientId) == false)
                    return null;
                else
                    return new RemoteInterfacesImpl(m_ClientHandlers[ClientId]);
            }
        }
        #endregion
    }
}
