/*
 * Runs the server's remote entry point, which checks each client's culture, version and
 * credentials and keeps one ClientHandler per client Guid in a shared static dictionary.
 * ConnectToServer and InternalConnectToServer fill that dictionary, and GetOperationObject and
 * GetOperationObjectForScheduller read it to wrap the stored handler in a new
 * RemoteInterfacesImpl. A caller must connect before asking for an operation object, or it gets
 * null. User and group management calls pass straight to the ClientCheckerProvider singleton.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Messaging;
using System.Reflection;
using System.Globalization;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;


namespace Zenledor.VDESrv
{
    internal class RemoteInterfacesImplManager : MainServerType
    {
        /// <summary>
        /// Instance lock guarding reads and writes of the static handler dictionary.
        /// </summary>
        private readonly Object m_ConnectionAccessLocker = new Object();

        /// <summary>
        /// Static, so connections made through one instance are visible to every instance in the
        /// process.
        /// </summary>
        private static readonly Dictionary<Guid, ClientHandler> m_ClientHandlers = new Dictionary<Guid, ClientHandler>();

        #region MainServerType Members

        /// <summary>
        /// Under .NET Remoting, a null lease gives the object an unlimited lifetime, so it is not
        /// collected while clients hold proxies.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public override List<string> ConnectToServer(string Name, string Password, int compatibleVersion, CultureInfo clientCulture)
        {
            CultureInfo serverCulture = CommonLocaleInfo.GetVdeInstalledCulture();

            // A client sending the invariant culture skips the collation check entirely.
            if (clientCulture.LCID != CultureInfo.InvariantCulture.LCID)
            {
                if (serverCulture.CompareInfo.Name != clientCulture.CompareInfo.Name)
                {
                    VDESIncompatibleCulture incompCulture = new VDESIncompatibleCulture(Name, "", ResourceLoaderStr.GetString("ConnectToServerAction"), ResourceLoaderStr.GetString("ConnectToServerAction"), ReportType.Information, DetailType.Simple);
                    throw incompCulture;
                }
            }
            
            // checking an assembly version
            if (compatibleVersion != 6)
            {
                // Only protocol version 6 is accepted, so a client reporting 5 or 7 gets this
                // warning with both numbers in the reason text.
                VDESIncompatibleVersion vdes = new VDESIncompatibleVersion(null, 
                    Name,
                    "", 
                    ResourceLoaderStr.GetString("ConnectToServerAction"),
                    "ConnectToServer",
                    ResourceLoaderStr.GetString("ConnectToServerIncompatibleVersionMessage"),
                    String.Format(ResourceLoaderStr.GetString("ConnectToServerIncompatibleVersionReason"), compatibleVersion, 6),
                    ResourceLoaderStr.GetString("ConnectToServerIncompatibleVersionRecomendation"),
                    ReportType.Warning, DetailType.Simple);
                throw vdes;
            }

            // The client's Guid and locality come from the remoting call context, not from the
            // parameters.
            ClientIDProperty clientId = (ClientIDProperty)CallContext.GetData("ClientID");

            if (clientId == null)
                return null;

            Guid clientGuid = clientId.ID;
            bool localConnection = clientId.IsLocalIP;

            if (!clientId.IsLocalIP && clientId.MustCheckLocal)
            {
                //Check if remote connections are allowed
                throw new VDESRemoteConnectionsProhibited("SetClientID", ReportType.Warning, default(DetailType));
            }

            List<string> list = new List<string>();

            lock (m_ConnectionAccessLocker)
            {
                // Any earlier session for this Guid is dropped before the credentials are checked,
                // so a failed login also leaves the client with no handler.
                if (m_ClientHandlers.ContainsKey(clientGuid))
                    m_ClientHandlers.Remove(clientGuid);

                // Getting data from checker
                ClientHandler currentHandler = ClientCheckerProvider.GetInstance().CheckUser(Name, Password, localConnection);
                if (currentHandler == null)
                    return null;

                currentHandler.IsLocalIP = localConnection;
                m_ClientHandlers.Add(clientGuid, currentHandler);

                // The result has two entries in fixed order: the user's rights at index 0 and the
                // group name at index 1.
                list.Add(ClientCheckerProvider.GetInstance().GetUserRights(currentHandler));
                list.Add(ClientCheckerProvider.GetInstance().GetGroupName(Name));
            }
            return list;
        }

        /// <summary>
        /// Returns one flag per requested name, in input order, telling whether the server
        /// implements that interface.
        /// </summary>
        public override bool[] CheckImplementationInterfaces(string[] interfacesList)
        {
            bool[] results = new bool[interfacesList.Length];
            TypeFilter f = new TypeFilter(InterfaceFilter);
            ClientHandler currentHandler = new ClientHandler();

            // The base type MainServerType is checked first, not the runtime type of this
            // instance.
            Type t = new MainServerType().GetType();

            for (int i = 0; i < interfacesList.Length; i++)
            {
                Type[] interfaceObj = t.FindInterfaces(f, interfacesList[i]);
                results[i] = (interfaceObj.Length > 0);
            }

            Type t1 = new RemoteInterfacesImpl(currentHandler).GetType();
            // The second pass looks only at names the first pass did not find. For example, ["A",
            // "B"] with A on MainServerType and B on neither gives [true, false].
            for (int i = 0; i < interfacesList.Length; i++)
            {
                if (!(results[i]))
                {
                    Type[] interfaceObj = t1.FindInterfaces(f, interfacesList[i]);
                    results[i] = (interfaceObj.Length > 0);
                }
            }

            return results;
        }

        /// <summary>
        /// Matches by the type's ToString text, which for an interface is its namespace-qualified
        /// name, so the caller must send full names.
        /// </summary>
        public static bool InterfaceFilter(Type typeObj, Object criteriaObj)
        {
            return typeObj.ToString() == criteriaObj.ToString();
        }

        public override CultureInfo GetInstalledVDELanguage()
        {
            return CommonLocaleInfo.GetVdeInstalledCulture();
        }

        public override Version GetServerVersion()
        {
            // Reports the version of the assembly this code runs in.
            return Assembly.GetExecutingAssembly().GetName().Version;
        }

        #endregion

        #region Internal

        /// <summary>
        /// Registers the scheduler under its fixed Guid without credentials, replacing any earlier
        /// scheduler session, and always reports success.
        /// </summary>
        internal bool InternalConnectToServer()
        {
            Guid schedulerGuid = VDEScheduler.SchedulerGuid;

            lock (m_ConnectionAccessLocker)
            {
                if (m_ClientHandlers.ContainsKey(schedulerGuid))
                    m_ClientHandlers.Remove(schedulerGuid);

                ClientHandler currentHandler = ClientCheckerProvider.GetInstance().SetInternalConnect();
                m_ClientHandlers.Add(schedulerGuid, currentHandler);
            }
            return true;
        }

        #endregion

        #region User management

        /// <summary>
        /// The user management calls below check no rights here and pass straight to the provider.
        /// </summary>
        public override UserInfoDO AddUser(string Name, string Password, Guid groupGuid, bool isNoLocalPassword)
        {
            return ClientCheckerProvider.GetInstance().AddUser(Name, Password, groupGuid, isNoLocalPassword);
        }

        public override void DeleteUser(UserInfoDO userInfoDO)
        {
            ClientCheckerProvider.GetInstance().DeleteUser(userInfoDO);
        }

        public override UserInfoDO ChangeUser(UserInfoDO userInfoDO, string NewPassword, bool isNoLocalPassword)
        {
            return ClientCheckerProvider.GetInstance().ChangeUser(userInfoDO, NewPassword, isNoLocalPassword);
        }

        public override UserInfoDO ChangeAdmin(UserInfoDO userInfoDO, string NewPassword, bool isNoLocalPassword)
        {
            return ClientCheckerProvider.GetInstance().ChangeAdmin(userInfoDO, NewPassword, isNoLocalPassword);
        }

        public override List<GroupInfoDO> GetGroupsList()
        {
            return ClientCheckerProvider.GetInstance().GetGroupsList();
        }

        public override List<UserInfoDO> GetUsersList()
        {
            return ClientCheckerProvider.GetInstance().GetUsersList();
        }

        public override bool SetPrgUser()
        {
            return ClientCheckerProvider.GetInstance().SetPrgUser();
        }

        public override string[] GetPrgUser()
        {
            return ClientCheckerProvider.GetInstance().GetPrgUser();
        }

        #endregion

        #region Operation Object

        /// <summary>
        /// Each call builds a new RemoteInterfacesImpl around the handler stored for the calling
        /// client.
        /// </summary>
        public override CommonConnectivityType GetOperationObject()
        {
            ClientIDProperty clientId = (ClientIDProperty)CallContext.GetData("ClientID");

            // Null when the call carries no client identity.
            if (clientId == null) 
                return null;

            Guid clientGuid = clientId.ID;

            lock (m_ConnectionAccessLocker)
            {
                // Null when the client has not connected or its last login failed.
                return m_ClientHandlers.ContainsKey(clientGuid) ? new RemoteInterfacesImpl(m_ClientHandlers[clientGuid]) : null;
            }
        }

        /// <summary>
        /// Only works after InternalConnectToServer has stored the scheduler's handler, and returns
        /// null before that.
        /// </summary>
        internal CommonConnectivityType GetOperationObjectForScheduller()
        {
            Guid clientGuid = VDEScheduler.SchedulerGuid;

            lock (m_ConnectionAccessLocker)
            {
                return m_ClientHandlers.ContainsKey(clientGuid) ? new RemoteInterfacesImpl(m_ClientHandlers[clientGuid]) : null;
            }
        }

       #endregion
    }
}
