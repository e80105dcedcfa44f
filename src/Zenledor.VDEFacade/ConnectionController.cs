using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting;
using System.Threading;

using Zenledor.DomainObjects;

namespace Zenledor.VDEFacade
{
	/// <summary>
	/// Client side of the connection to the server facade. A derived controller logs in
	/// (Connect), sets m_DBManager and the keep-alive sponsor and raises Connected; this class runs
	/// the database operations over the remote IDbManager, turns failures into VDException
	/// (CheckException) and reports a keep-alive failure to the next caller
	/// (CheckConnectionException).
	/// </summary>
	public abstract class ConnectionController : BaseProgressController, IDisposable
	{
		#region Events
		public delegate void ConnectedEventHandler(Object sender, EventArgs e);
		public delegate void DisconnectedEventHandler(Object sender, EventArgs e);

		/// <summary>
		/// Raised by a derived controller after a successful login.
		/// </summary>
		public event ConnectedEventHandler Connected;

		/// <summary>
		/// Raised by Dispose when a connection was open.
		/// </summary>
		public event DisconnectedEventHandler Disconnected;
		#endregion

		#region Protected fields
		/// <summary>
		/// RemotingConfiguration.Configure may run once per AppDomain.
		/// </summary>
		protected static bool m_IsClientConfigured = false;

		protected readonly CultureInfo m_AppCulture;
		protected int m_ServerPort;
		/// <summary>
		/// Keep-alive period in milliseconds.
		/// </summary>
		protected int m_ServerPollingTime = 10000;
		protected readonly object m_SyncThis = new object();
		protected IKeepAlive m_Sponsor;
		protected Timer m_KeepAliveTimer;
		/// <summary>
		/// Set after a successful login; null while not connected.
		/// </summary>
		protected IDbManager m_DBManager;
		/// <summary>
		/// Server manager of the facade, obtained by GetServerConnectionType.
		/// </summary>
		protected IServerManager m_ServerManager;
		protected string m_ConnectedServerName = String.Empty;
		/// <summary>
		/// Failure recorded by the keep-alive timer; raised by the next CheckConnectionException.
		/// </summary>
		protected Exception m_ConnectionException;
		protected bool m_IsOpenedDB;
		protected string m_OpenedDbName = String.Empty;
		#endregion

		private bool m_IsDisposed = true;

		#region Construction
		protected ConnectionController(CultureInfo appCulture, int serverPort)
		{
			m_AppCulture = appCulture;
			m_ServerPort = serverPort;
		}
		#endregion

		#region Connection
		/// <summary>
		/// Logs in to the server; returns null when the login is refused.
		/// </summary>
		public abstract List<string> Connect(string ServerName, string strUserName, string strPasswd);

		/// <summary>
		/// The remote operation object of the current session.
		/// </summary>
		public abstract VDEFacadeImpl RemoteType { get; }

		public CultureInfo AppCulture
		{
			get { return m_AppCulture; }
		}

		public bool IsDisposed
		{
			get { return m_IsDisposed; }
			protected set { m_IsDisposed = value; }
		}

		/// <summary>
		/// True while logged in. Throws VDELostConnectionException after a keep-alive failure.
		/// </summary>
		public bool IsConnected
		{
			get
			{
				CheckConnectionException(ResourceLoaderStr.GetString("ConnectionOperation"));
				return m_DBManager != null;
			}
		}

		public string ConnectedServerName
		{
			get { return m_ConnectedServerName; }
		}

		/// <summary>
		/// Name of the open database; empty when none is open.
		/// </summary>
		public string OpenedDbName
		{
			get { return m_OpenedDbName; }
		}

		/// <summary>
		/// True for the names of this machine: localhost, ".", "(local)", the loopback addresses and
		/// the host name.
		/// </summary>
		public static bool IsLocalServer(string serverName)
		{
			if (String.IsNullOrEmpty(serverName))
			{
				return false;
			}
			string name = serverName.Trim();
			if (String.Compare(name, "localhost", StringComparison.OrdinalIgnoreCase) == 0
				|| name == "."
				|| String.Compare(name, "(local)", StringComparison.OrdinalIgnoreCase) == 0
				|| String.Compare(name, Environment.MachineName, StringComparison.OrdinalIgnoreCase) == 0
				|| String.Compare(name, Dns.GetHostName(), StringComparison.OrdinalIgnoreCase) == 0)
			{
				return true;
			}
			IPAddress address;
			return IPAddress.TryParse(name, out address) && IPAddress.IsLoopback(address);
		}

		/// <summary>
		/// Obtains the facade's server manager: over IPC for a local server, over TCP otherwise.
		/// </summary>
		public virtual void GetServerConnectionType(string ServerName)
		{
			string connectionString = string.Format("ipc://{0}/{1}",
				VDEFacadeManager.IpcChannelPortName, VDEFacadeManager.ServerURI);
			if (!IsLocalServer(ServerName))
			{
				connectionString = string.Format("tcp://{0}:{1}/{2}",
					ServerName, m_ServerPort, VDEFacadeManager.ServerURI);
			}
			m_ServerManager = (IServerManager)Activator.GetObject(typeof(VDEFacadeManager), connectionString);
		}

		/// <summary>
		/// One flag per interface name, in the same order.
		/// </summary>
		public virtual bool[] CheckImplementationInterfaces(string[] interfacesList)
		{
			string operationName = ResourceLoaderStr.GetString("CheckImplementationInterfaces");
			CheckConnected(operationName);
			bool[] res = new bool[interfacesList.Length];
			try
			{
				res = m_ServerManager.CheckImplementationInterfaces(interfacesList);
			}
			catch (Exception e)
			{
				CheckException(e, operationName);
			}
			return res;
		}

		public Version GetServerVersion()
		{
			string operationName = ResourceLoaderStr.GetString("GetServerVersionOperation");
			CheckConnected(operationName);
			try
			{
				return m_ServerManager.GetServerVersion();
			}
			catch (Exception e)
			{
				CheckException(e, operationName);
			}
			return null;
		}

		/// <summary>
		/// Ends the session: stops the keep-alive timer, releases the remote session and raises
		/// Disconnected if a connection was open.
		/// </summary>
		public virtual void Dispose()
		{
			lock (m_SyncThis)
			{
				if (m_KeepAliveTimer != null)
				{
					m_KeepAliveTimer.Dispose();
					m_KeepAliveTimer = null;
				}
				m_Sponsor = null;
			}

			IDbManager dbManager = m_DBManager;
			m_DBManager = null;
			m_IsOpenedDB = false;
			m_OpenedDbName = String.Empty;
			m_ConnectionException = null;
			IsDisposed = true;

			if (dbManager != null)
			{
				IDisposable remoteSession = dbManager as IDisposable;
				if (remoteSession != null)
				{
					try
					{
						remoteSession.Dispose();
					}
					catch (Exception)
					{
						// The server may already be unreachable; the session is dropped anyway.
					}
				}
				OnDisconnected(EventArgs.Empty);
			}
		}

		protected virtual void OnConnected(EventArgs e)
		{
			if (Connected != null)
			{
				Connected(this, e);
			}
		}

		protected virtual void OnDisconnected(EventArgs e)
		{
			if (Disconnected != null)
			{
				Disconnected(this, e);
			}
		}
		#endregion

		#region Exceptions
		/// <summary>
		/// Throws VDELostConnectionException when the keep-alive timer has recorded a failure.
		/// </summary>
		public void CheckConnectionException(string operationName)
		{
			Exception connectionException = m_ConnectionException;
			if (connectionException != null)
			{
				throw new VDELostConnectionException(connectionException, m_OpenedDbName, operationName, "VDE");
			}
		}

		/// <summary>
		/// Does nothing for null. A VDException is rethrown as it is; a failure of the channel
		/// becomes VDENoConnectionException (not connected) or VDELostConnectionException; any
		/// other exception is wrapped in VDEFacadeException.
		/// </summary>
		public void CheckException(Exception e, string operationName)
		{
			if (e == null)
			{
				return;
			}
			if (e is VDException)
			{
				throw e;
			}
			if (e is SocketException || e is RemotingException || e is WebException)
			{
				if (m_DBManager == null)
				{
					throw new VDENoConnectionException(e, m_OpenedDbName, operationName, "VDE");
				}
				throw new VDELostConnectionException(e, m_OpenedDbName, operationName, "VDE");
			}
			VDEFacadeException facadeException = new VDEFacadeException(e);
			facadeException.OperationName = operationName;
			facadeException.DBName = m_OpenedDbName;
			throw facadeException;
		}

		/// <summary>
		/// Throws VDENoConnectionException when not logged in.
		/// </summary>
		private void CheckConnected(string operationName)
		{
			CheckConnectionException(operationName);
			if (m_DBManager == null)
			{
				throw new VDENoConnectionException(null, "", operationName, "VDE");
			}
		}
		#endregion

		#region Databases
		public string[] DBList()
		{
			string operationName = ResourceLoaderStr.GetString("OpGetDBList");
			CheckConnected(operationName);
			try
			{
				return m_DBManager.GetDBList();
			}
			catch (Exception e)
			{
				CheckException(e, operationName);
			}
			return null;
		}

		public void OpenDB(string dbName)
		{
			IDbManager dbManager = m_DBManager;
			RunOperation(ResourceLoaderStr.GetString("OpOpenDBName"), delegate
			{
				AsyncOperationController operation = new AsyncOperationController(this);
				dbManager.BeginOpenDB(dbName);
				return operation;
			});
			m_IsOpenedDB = true;
			m_OpenedDbName = dbName;
		}

		/// <summary>
		/// The server opens the new database after creating it.
		/// </summary>
		public void CreateDB(string dbName, CalcNotations calcNotation)
		{
			IDbManager dbManager = m_DBManager;
			RunOperation(ResourceLoaderStr.GetString("OpCreateDBName"), delegate
			{
				AsyncOperationController operation = new AsyncOperationController(this);
				dbManager.BeginCreateDB(dbName, calcNotation);
				return operation;
			});
			m_IsOpenedDB = true;
			m_OpenedDbName = dbName;
		}

		public void CloseDB()
		{
			IDbManager dbManager = m_DBManager;
			RunOperation(ResourceLoaderStr.GetString("OpCloseDBName"), delegate
			{
				AsyncOperationController operation = new AsyncOperationController(this);
				dbManager.BeginCloseDB();
				return operation;
			});
			m_IsOpenedDB = false;
			m_OpenedDbName = String.Empty;
		}

		public void DeleteDB(string dbName)
		{
			IDbManager dbManager = m_DBManager;
			RunOperation(ResourceLoaderStr.GetString("OpDeleteDBName"), delegate
			{
				AsyncOperationController operation = new AsyncOperationController(this);
				dbManager.BeginDeleteDB(dbName);
				return operation;
			});
		}

		public void UpdateDB(string dbName)
		{
			IDbManager dbManager = m_DBManager;
			RunOperation(ResourceLoaderStr.GetString("OpUpdateDBName"), delegate
			{
				AsyncOperationController operation = new AsyncOperationController(this);
				dbManager.BeginUpdateDB(dbName);
				return operation;
			});
		}

		/// <summary>
		/// Backs up dbName on the server and stores the archive under fileName.
		/// </summary>
		public void BackupDB(string dbName, string fileName, string comment)
		{
			RunOperation(ResourceLoaderStr.GetString("OpBackupDBName"), delegate
			{
				return new AOCBackupDB(this, dbName, fileName, comment);
			});
		}

		/// <summary>
		/// Restores dbName on the server from the archive fileName.
		/// </summary>
		public void RestoreDB(string dbName, string fileName, bool VDStandartArchiveFormat, CalcNotations VDStandartArchiveCalcNotation)
		{
			RunOperation(ResourceLoaderStr.GetString("OpRestoreDBName"), delegate
			{
				return new AOCRestoreDB(this, dbName, VDStandartArchiveFormat, VDStandartArchiveCalcNotation, fileName);
			});
		}

		public void ClearDB(string dbName)
		{
			string operationName = ResourceLoaderStr.GetString("ClearDBOperation");
			CheckConnected(operationName);
			try
			{
				m_DBManager.ClearDB(dbName);
			}
			catch (Exception e)
			{
				CheckException(e, operationName);
			}
		}

		public DBPropertiesDO GetDBProperties(string dbName)
		{
			string operationName = ResourceLoaderStr.GetString("GetDBPropertiesOperation");
			CheckConnected(operationName);
			try
			{
				return m_DBManager.GetDBProperties(dbName);
			}
			catch (Exception e)
			{
				CheckException(e, operationName);
			}
			return null;
		}

		/// <summary>
		/// Reference tables of the open database.
		/// </summary>
		public RefTable GetReferenceTable()
		{
			string operationName = ResourceLoaderStr.GetString("RefTableOperation");
			CheckConnected(operationName);
			try
			{
				return m_DBManager.GetRefTable();
			}
			catch (Exception e)
			{
				CheckException(e, operationName);
			}
			return null;
		}

		/// <summary>
		/// True once after the structure of the open database changed.
		/// </summary>
		public bool StructChanged
		{
			get
			{
				string operationName = ResourceLoaderStr.GetString("StructChangedOperation");
				CheckConnected(operationName);
				try
				{
					return m_DBManager.StructChanged();
				}
				catch (Exception e)
				{
					CheckException(e, operationName);
				}
				return false;
			}
		}

		/// <summary>
		/// True once after the data of the open database changed.
		/// </summary>
		public bool DataChanged
		{
			get
			{
				string operationName = ResourceLoaderStr.GetString("DataChangedOperation");
				CheckConnected(operationName);
				try
				{
					return m_DBManager.DataChanged();
				}
				catch (Exception e)
				{
					CheckException(e, operationName);
				}
				return false;
			}
		}

		/// <summary>
		/// Starts a configuration (edition) phase on the open database; paired with EndConfig.
		/// </summary>
		public void BeginConfig()
		{
			string operationName = ResourceLoaderStr.GetString("BeginConfigOperation");
			CheckConnected(operationName);
			try
			{
				m_DBManager.BeginConfig();
			}
			catch (Exception e)
			{
				CheckException(e, operationName);
			}
		}

		public void EndConfig()
		{
			string operationName = ResourceLoaderStr.GetString("EndConfigOperation");
			CheckConnected(operationName);
			try
			{
				m_DBManager.EndConfig();
			}
			catch (Exception e)
			{
				CheckException(e, operationName);
			}
		}
		#endregion

		#region Asynchronous operations
		private delegate AsyncOperationController OperationStarter();

		/// <summary>
		/// Starts the server operation on a worker thread and waits for its final state there,
		/// while this thread shows the progress (BeginProgress returns after EndProgress). The
		/// error of the final state, or of the start, is raised through CheckException.
		/// </summary>
		private void RunOperation(string operationName, OperationStarter starter)
		{
			CheckConnected(operationName);
			Exception operationException = null;
			Thread thread = new Thread(delegate()
			{
				try
				{
					using (AsyncOperationController operation = starter())
					{
						operation.StateChanged += delegate(Object sender, ServerStateArgs e)
						{
							DisplayProgress(e.OperationSt.OperationName, e.OperationSt.ActivityName, e.OperationSt.ProgressPercentage);
							if (e.OperationSt.IsFinalised)
							{
								operationException = e.OperationSt.Error;
							}
						};
						operation.WaitOperation();
					}
				}
				catch (Exception e)
				{
					operationException = e;
				}
				finally
				{
					EndProgress();
				}
			});
			thread.Name = operationName;
			thread.CurrentCulture = m_AppCulture;
			thread.CurrentUICulture = m_AppCulture;
			thread.Start();
			BeginProgress(operationName);
			thread.Join();
			CheckException(operationException, operationName);
		}
		#endregion
	}
}
