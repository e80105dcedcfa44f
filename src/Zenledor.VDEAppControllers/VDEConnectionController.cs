/*
 * Manages the client side of a .NET Remoting connection to the server: it configures remoting,
 * builds an IPC or TCP proxy, logs in, keeps the remote sponsor alive on a timer and exposes the
 * server's user, memory, database and SQL property operations. Connect must succeed before the
 * other calls, since it sets m_MainRemoteType, m_RemoteType, m_DBManager and m_DBInfoManager and
 * only then raises Connected. Most operations throw VDENoConnectionException when no manager is
 * set, run CheckConnectionException, call the remote object, and pass any failure to
 * CheckException, returning a fallback value if that returns.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Threading;
using System.Windows.Forms;
using System.Net.Sockets;

using Zenledor.VDEConnectivity;
using Zenledor.VDECommon;
using Zenledor.VDEFacade;
using Zenledor.ASTDMessages;

using System.Runtime.Remoting.Proxies;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting;
using System.Globalization;
using System.IO;

namespace Zenledor.VDEAppControllers {
    public class VDEConnectionController: ConnectionController {

        private const string TCP_CONNECTION_STRING = "tcp://{0}:{1}/{2}";
        /// <summary>
        /// Formatted with the port name and object URI; used when the server is local.
        /// </summary>
        private const string IPC_CONNECTION_STRING = "ipc://{0}/{1}";

        private IWin32Window m_DialogOwner = null;

        private CommonConnectivityType m_RemoteType = null;
        private MainServerType m_MainRemoteType = null;
	    private IDbInfoManager m_DBInfoManager;
        private ProgressForm m_ProgressForm;

        public VDEConnectionController(string ConfigFileName, IWin32Window dialogOwner)
            : base(CommonLocaleInfo.GetVdeInstalledCulture(), 0) {
            // Both thread cultures are set from m_AppCulture, so localized strings loaded on this
            // thread follow it.
            Thread.CurrentThread.CurrentCulture = m_AppCulture;
            Thread.CurrentThread.CurrentUICulture = m_AppCulture;

            // Default TCP port for remote servers; this constructor does not read it from
            // configuration.
            m_ServerPort = 4000;

            try
            {
                m_DialogOwner = dialogOwner;
                // The progress form exists only when there is an owner window; with none,
                // BeginProgress, DisplayProgress and EndProgress return at once.
                if (null != m_DialogOwner)
                {
                    m_ProgressForm = new ProgressForm(false);
                }

                // The flag is set only after configuration and the polling time have been read, so
                // a failure here leaves it false and a later instance tries again.
                if (!m_IsClientConfigured)
                {
                    string fileName = ConfigFileName;
                    // A relative config file name is resolved against the application base
                    // directory, not the current working directory.
                    if (!Path.IsPathRooted(fileName))
                        fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
                    System.Runtime.Remoting.RemotingConfiguration.Configure(fileName, false);

                    String key = GetType().FullName;
                    // The key uses the runtime type's full name, e.g.
                    // Zenledor.VDEAppControllers.VDEConnectionController_ServerPollingTime for
                    // this class. When the key is absent the polling time keeps its previous
                    // value, and a non-numeric value makes int.Parse throw a FormatException that
                    // is rethrown unchanged.
                    String FsettingStr = ConfigurationManager.AppSettings[key + "_ServerPollingTime"];
                    if (FsettingStr != null)
                    {
                        m_ServerPollingTime = int.Parse(FsettingStr);
                    }
                    m_IsClientConfigured = true;
                }
            }
            catch (Exception e) 
            {
                // Only socket errors are wrapped as VDENoConnectionException; everything else is
                // rethrown with throw; so its stack trace is kept.
                if (e is SocketException)
                {
                    Exception ne = new VDENoConnectionException(e, "",
                                                    ResourceLoaderStr.GetString("ConnectionOperation"),
                                                    "VDE");
                    throw ne;
                }
                throw;
            }
        }

        public override List<string> Connect(string ServerName, string strUserName, string strPasswd)
        {
            // Any stored connection failure is checked first, then Dispose runs and IsDisposed is
            // reset to false before the new connection is built.
            CheckConnectionException(ResourceLoaderStr.GetString("ConnectionOperation"));
            Dispose();
            IsDisposed = false;

            List<string> availableDbNames = null;
            try
            {               
                // Only builds the proxy; the server is first contacted by ConnectToServer below.
                GetServerConnectionType(ServerName);
                CultureInfo currentCulture = CommonLocaleInfo.GetVdeInstalledCulture();
                availableDbNames = m_MainRemoteType.ConnectToServer(strUserName, strPasswd, 6, currentCulture);
                // On a null list, m_RemoteType is cleared and the method returns null without
                // starting the keep-alive timer or raising Connected.
                if (availableDbNames == null)
                {
                    m_RemoteType = null;
                    return null;
                }
                m_RemoteType = m_MainRemoteType.GetOperationObject();

                // The sponsor is set under m_SyncThis because DoKeepAlive reads it under the same
                // lock from a timer thread.
                lock (m_SyncThis)
                {
                    m_Sponsor = RemoteType;
                }

                TimerCallback timerCB = new TimerCallback(DoKeepAlive);
                // Due time 0 fires the first keep-alive at once; later ticks come every
                // m_ServerPollingTime milliseconds.
                m_KeepAliveTimer = new System.Threading.Timer( timerCB, null, 0, m_ServerPollingTime );

                // Each read of RemoteType runs CheckConnectionException again before returning
                // m_RemoteType.
                m_DBManager = RemoteType;
                m_DBInfoManager = (IDbInfoManager)RemoteType;

                m_ConnectedServerName = ServerName;
                // Connected is raised last, so handlers such as the event log controller's
                // ServerConnected read a RemoteType that is already set.
                OnConnected(System.EventArgs.Empty);
            }
            catch (Exception e)
            {
                // If CheckException returns, the method still returns availableDbNames, which is
                // already non-null when a step after ConnectToServer failed.
                CheckException(e, ResourceLoaderStr.GetString("ConnectionOperation"));
            }
            return availableDbNames;
        }

        /// <summary>
        /// The user and group methods call m_MainRemoteType directly, with no no-connection check,
        /// and return a fallback when CheckException returns: null, or true for SetPrgUser.
        /// </summary>
        public VDEConnectivity.UserInfoDO AddUser(string Name, string Password, Guid groupGuid, bool isNoLocalPassword) {
            try
            {
                return m_MainRemoteType.AddUser(Name, Password, groupGuid, isNoLocalPassword);
            }
            catch (Exception e)
            {
                CheckException(e, ResourceLoaderStr.GetString("ConnectionOperation"));
            }
            return null;
        }

        public void DeleteUser(VDEConnectivity.UserInfoDO userInfoDO) {
            try
            {
                m_MainRemoteType.DeleteUser(userInfoDO);
            }
            catch (Exception e)
            {
                CheckException(e, ResourceLoaderStr.GetString("ConnectionOperation"));
            }
        }

        public VDEConnectivity.UserInfoDO ChangeUser(VDEConnectivity.UserInfoDO userInfoDO, string NewPassword, bool isNoLocalPassword) {
            try
            {
                return m_MainRemoteType.ChangeUser(userInfoDO, NewPassword, isNoLocalPassword);
            }
            catch (Exception e)
            {
                CheckException(e, ResourceLoaderStr.GetString("ConnectionOperation"));
            }
            return null;
        }

        public VDEConnectivity.UserInfoDO ChangeAdmin(VDEConnectivity.UserInfoDO userInfoDO, string NewPassword, bool isNoLocalPassword) {
            try
            {
                return m_MainRemoteType.ChangeAdmin(userInfoDO, NewPassword, isNoLocalPassword);
            }
            catch (Exception e)
            {
                CheckException(e, ResourceLoaderStr.GetString("ConnectionOperation"));
            }
            return null;
        }

        public List<GroupInfoDO> GetGroupsList() {
            try
            {
                return m_MainRemoteType.GetGroupsList();
            }
            catch (Exception e)
            {
                CheckException(e, ResourceLoaderStr.GetString("ConnectionOperation"));
            }
            return null;
        }

        public List<UserInfoDO> GetUsersList() {
            try
            {
                return m_MainRemoteType.GetUsersList();
            }
            catch (Exception e)
            {
                CheckException(e, ResourceLoaderStr.GetString("ConnectionOperation"));
            }
            return null;
        }

        public bool SetPrgUser() {
            try
            {
                return m_MainRemoteType.SetPrgUser();
            }
            catch (Exception e)
            {
                CheckException(e, ResourceLoaderStr.GetString("ConnectionOperation"));
            }
            return true;
        }

        public string[] GetPrgUser() {
            try
            {
                return m_MainRemoteType.GetPrgUser();
            }
            catch (Exception e)
            {
                CheckException(e, ResourceLoaderStr.GetString("ConnectionOperation"));
            }
            return null;
        }
        
        
        public override bool[] CheckImplementationInterfaces(string[] interfacesList)
        {
            if (m_DBManager == null)
            {
                Exception ne = new VDENoConnectionException(null, "",
                                                ResourceLoaderStr.GetString("CheckImplementationInterfaces"),
                                                "VDE");
                throw ne;
            }
            // Preallocated so that, if CheckException returns, the caller gets one false per
            // requested name, e.g. two names give {false, false}. A null list throws
            // NullReferenceException here.
            bool[] res = new bool[interfacesList.Length];
            try
            {
                // The query goes to the main server proxy, not to RemoteType, even though the
                // guard above tests m_DBManager.
                IServerManager sm = m_MainRemoteType;
                res = sm.CheckImplementationInterfaces(interfacesList);
            }
            catch (Exception e)
            {
                CheckException(e, ResourceLoaderStr.GetString("CheckImplementationInterfaces"));
            }
            return res;
        }

        public bool GetEventLogState(out MessageType messageType, DateTime timeFrom)
        {
            // Assigned up front so the out value is defined on the false-return path after
            // CheckException.
            messageType = MessageType.Information;
            if(m_DBManager == null)
            {
                Exception ne = new VDENoConnectionException(null, "",
							                                    ResourceLoaderStr.GetString("GetEventLogStateOperation"),
							                                    "VDE");
                throw ne;
            }

            CheckConnectionException(ResourceLoaderStr.GetString("GetEventLogStateOperation"));
            try
            {
                return ((IDbInfoManager)RemoteType).GetEventLogState(out messageType, timeFrom);
            }
            catch (Exception e)
            {
                CheckException(e, ResourceLoaderStr.GetString("GetEventLogStateOperation"));
                return false;
            }
        }

        public void GetServerMemory(
                                        out UInt64 sqlServerMaxMemory, 
                                        out UInt64 sqlServerUsedMemory, 
                                        out UInt64 systemTotalMemory, 
                                        out UInt64 systemFreeMemory)
        {
            // Zeroed first so callers see 0 for all four values if the remote call fails and
            // CheckException returns.
            sqlServerMaxMemory = 0;
            sqlServerUsedMemory = 0;
            systemTotalMemory = 0;
            systemFreeMemory = 0;

            // The localized name is looked up once and reused for the exception, the connection
            // check and the failure path.
            string operationName = ResourceLoaderStr.GetString("GetServerMemoryOperation");
			if (m_DBManager == null)
			{
				Exception ne = new VDENoConnectionException(null, "",
							                                operationName,
							                                "VDE");
				throw ne;
			}

            CheckConnectionException(operationName);
			try 
			{
                ((IVDEServerMemoryManager)RemoteType).GetServerMemory(out sqlServerMaxMemory, 
                    out sqlServerUsedMemory, out systemTotalMemory, out systemFreeMemory);
			}
			catch (Exception e)
			{
				CheckException(e, operationName);
			}
        }

        public void SetSqlServerMaxMemory(UInt32 maxMemory)
        {
            string operationName = ResourceLoaderStr.GetString("SetSqlServerMaxMemoryOperation");
            if (m_DBManager == null)
            {
                Exception ne = new VDENoConnectionException(null, "",
                                                            operationName,
                                                            "VDE");
                throw ne;
            }

            CheckConnectionException(operationName);
            try
            {
                ((IVDEServerMemoryManager)RemoteType).SetSqlServerMaxMemory(maxMemory);
            }
            catch (Exception e)
            {
                CheckException(e, operationName);
            }
        }

        public string GetSQLServerVersion() 
        {
            string operationName = ResourceLoaderStr.GetString("GetSQLServerVersionOperation");
            if (m_DBManager == null)
            {
                Exception ne = new VDENoConnectionException(null, "",
                                                            operationName,
                                                            "VDE");
                throw ne;
            }

            CheckConnectionException(operationName);
            try
            {
                return ((IVDEServerMemoryManager)RemoteType).GetSQLServerVersion();
            }
            catch (Exception e)
            {
                CheckException(e, operationName);
            }
            return string.Empty;
        }

        public DBPropertiesDO GetDBProperties()
        {
            // Without an opened database the method returns null before any connection check, so
            // null can also mean no database is open.
            if(!m_IsOpenedDB)
                return null;

			if (m_DBManager == null)
			{
				Exception ne = new VDENoConnectionException(null, "",
							                                ResourceLoaderStr.GetString("GetDBPropertiesOperation"),
							                                "VDE");
				throw ne;
			}

			CheckConnectionException(ResourceLoaderStr.GetString("GetDBPropertiesOperation"));
			try 
			{
                return ((IDbInfoManager)RemoteType).GetDBProperties();
			}
			catch (Exception e)
			{
				CheckException(e, ResourceLoaderStr.GetString("GetDBPropertiesOperation"));
                return null;
			}
        }

        public void DecreaseDBVersion(int lowerVersion)
        {
            // Does nothing, silently, when no database is opened.
            if (!m_IsOpenedDB)
                return;

            string operationName = ResourceLoaderStr.GetString("DecreaseDBVersionOperation");
			if (m_DBManager == null)
			{
				Exception ne = new VDENoConnectionException(null, "",
                                                            operationName,
							                                "VDE");
				throw ne;
			}

			CheckConnectionException(operationName);
			try 
			{
                ((IDbInfoManager)RemoteType).DecreaseDBVersion(lowerVersion);
			}
			catch (Exception e)
			{
				CheckException(e, operationName);
			}
        }

        public void DisposeRtCache()
        {
            // This guard tests m_DBInfoManager, which Connect sets alongside m_DBManager, and
            // failures are reported under the ConnectionOperation label.
            if(m_DBInfoManager == null)
            {
                Exception ne = new VDENoConnectionException(null, "",
							                                    ResourceLoaderStr.GetString("RefTableOperation"),
							                                    "VDE");
                throw ne;
            }

            try
            {
                m_DBInfoManager.DisposeRtCache();
            }
            catch (Exception e)
            {
                CheckException(e, ResourceLoaderStr.GetString("ConnectionOperation"));
            }
            return;
        }

        #region Public Properties

        public override Zenledor.VDEFacade.VDEFacadeImpl RemoteType
        {
            get 
            {
                // Every read runs the connection check first, so reading this property can throw
                // even while m_RemoteType is set.
                CheckConnectionException(ResourceLoaderStr.GetString("RemoteTypeOperation"));
                return m_RemoteType;
            }
        }

        public IWin32Window DialogOwner
        {
            get
            {
                CheckConnectionException(ResourceLoaderStr.GetString("DialogOwnerOperation"));
                return m_DialogOwner;
            }
            set
            {
                CheckConnectionException(ResourceLoaderStr.GetString("DialogOwnerOperation"));
                m_DialogOwner = value;

                // Setting an owner creates the progress form once; setting null later keeps the
                // existing form.
                if (null != m_DialogOwner)
                {
                    if (null == m_ProgressForm)
                    {
                        m_ProgressForm = new ProgressForm(false);
                    }
                }
            }
        }

        #endregion

        #region Public Methods

        public override void GetServerConnectionType(string ServerName)
        {
            // The base implementation runs first; this override then replaces m_MainRemoteType.
            base.GetServerConnectionType(ServerName);
            string connectionString = string.Format(IPC_CONNECTION_STRING, 
                "VD-EXPERT-SERVER-IPC",
                "VDEServerURI");
            
            if (!ConnectionController.IsLocalServer(ServerName))
            {
                connectionString = string.Format(TCP_CONNECTION_STRING, ServerName, m_ServerPort,
               "VDEServerURI");
            }

            // Activator.GetObject only creates a proxy for the URL; no server call happens until a
            // method is invoked.
            m_MainRemoteType = (MainServerType)Activator.GetObject(typeof(MainServerType), connectionString);

            VdeCryptingProxy proxyObj = new VdeCryptingProxy(typeof(MainServerType), m_MainRemoteType);
            // The transparent proxy of VdeCryptingProxy replaces the raw proxy, so every later
            // call on m_MainRemoteType passes through that wrapper.
            m_MainRemoteType = (MainServerType)proxyObj.GetTransparentProxy();
        }

        private void DoKeepAlive(Object state)
        {

            // Timer callbacks run on thread-pool threads, so the culture is set on each tick.
            Thread.CurrentThread.CurrentCulture = Application.CurrentCulture;
            Thread.CurrentThread.CurrentUICulture = Application.CurrentCulture;

            // If the lock is held, by Connect or by an earlier tick still waiting on the server,
            // this tick is skipped instead of queued.
            if (!Monitor.TryEnter(m_SyncThis))
            {
                return;
            }

            try
            {
                if (m_Sponsor != null)
                {
                    m_Sponsor.KeepAlive();
                }
            }
            catch (Exception e)
            {
	            // The failure is kept in m_ConnectionException and the timer is disposed, so
	            // keep-alives stop after the first error until a new Connect creates another
	            // timer.
	            m_ConnectionException = e;
                if (m_KeepAliveTimer != null)
                {
                    m_KeepAliveTimer.Dispose();
                    m_KeepAliveTimer = null;
                }
            }
            finally
            {
                Monitor.Exit(m_SyncThis);
            }
        }
        #endregion

        #region Protected member functions
        protected override void BeginProgress(string OperationName)
        {
            if (null == m_ProgressForm)
            {
                return;
            }
            // The form is reset before it is shown, so values from a previous operation do not
            // appear.
            m_ProgressForm.Progress = 0;
            m_ProgressForm.Operation = "";
            m_ProgressForm.Activity = "";

            // ShowDialog blocks until the form closes, which EndProgress requests by setting its
            // state to CanClose.
            m_ProgressForm.ShowDialog(DialogOwner);
        }

        protected override void DisplayProgress(string operationName, string currActivity, int progressLevel)
        {
            if (null == m_ProgressForm)
            {
                return;
            }

            // Clamped to 0..100, e.g. 130 shows 100 and -5 shows 0.
            m_ProgressForm.Progress = Math.Min(100, Math.Max(0, progressLevel));
            m_ProgressForm.Activity = currActivity;
            m_ProgressForm.Operation = operationName;
        }

        protected override void EndProgress()
        {
            if (null == m_ProgressForm)
            {
                return;
            }
            m_ProgressForm.State = OperationStateInProgressForm.CanClose;
        }

        #endregion
        #region Operation access extantion
        public bool TryGetParameterTypeFullNamesForMethod(string methodName, int parametersCount,
                                                out string[] parameterTypeFullNames)
        {
            parameterTypeFullNames = null;
            // A single-name query, so res[0] tells whether the server implements
            // IGetServerKnowledges; on false the out array stays null.
            bool[] res = CheckImplementationInterfaces(new string[] { typeof(IGetServerKnowledges).FullName });
            if (!res[0])
            {
                return false;
            }
            // This call is outside any try block, so a remote failure propagates to the caller
            // instead of going to CheckException.
            parameterTypeFullNames = ((IGetServerKnowledges)RemoteType).GetParameterTypeFullNamesForMethod(
                                        methodName, parametersCount);
            return true;

        }
		#endregion
        #region Sql Properties Checking/Repairing
        public bool CheckCurrentDbSqlProperties()
        {
            // With no opened database the properties count as fine and true is returned; true is
            // also the fallback when CheckException returns.
            if (!m_IsOpenedDB)

            {
                return true;
            }

            string operationName = ResourceLoaderStr.GetString("CheckCurrentDbSqlProperties");
            if (m_DBManager == null)
            {
                Exception ne = new VDENoConnectionException(null, "",
                                                            operationName,
                                                            "VDE");
                throw ne;
            }

            CheckConnectionException(operationName);
            try
            {
                return ((IDbSqlPropertiesManager)RemoteType).CheckCurrentDbSqlProperties();
            }
            catch (Exception e)
            {
                CheckException(e, operationName);
            }
            return true;
        }

        public void RepairCurrentDbSqlProperties()
        {
            // Does nothing when no database is opened.
            if (!m_IsOpenedDB)
            {
                return;
            }

            string operationName = ResourceLoaderStr.GetString("RepairCurrentDbSqlProperties");
            if (m_DBManager == null)
            {
                Exception ne = new VDENoConnectionException(null, "",
                                                            operationName,
                                                            "VDE");
                throw ne;
            }

            CheckConnectionException(operationName);
            try
            {
                ((IDbSqlPropertiesManager)RemoteType).RepairCurrentDbSqlProperties();
            }
            catch (Exception e)
            {
                CheckException(e, operationName);
            }
        }

        #endregion
    }
}
