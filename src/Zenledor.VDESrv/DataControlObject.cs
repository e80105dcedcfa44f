/*
 * Serves one named database on behalf of many clients: each request is checked against the
 * database's open and existence state and then turned into an operation object that runs through
 * one shared DataDispatcher. Short requests build an operation, initialize it, run it on the
 * caller's thread and unbox its result. Long requests go through InitializeOperation, which gives
 * each client a single tracked slot and subscribes CompletedOperation to free that slot when the
 * operation ends. Opens and closes are reference-counted per client under m_Locker, and each
 * client keeps at most one cached SqlConnection. A single real-time work session per database,
 * guarded by m_RTWorkSessionLock, carries the RT operations and the periodic command dispatcher,
 * and CompletedRTOperation decides when that session is torn down.
 */
namespace Zenledor.VDESrv
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Data.SqlClient;
	using System.IO;
	using System.ServiceProcess;
	using System.Threading;
	using Zenledor.DomainObjects;
	using Zenledor.VDECommon;
	using Zenledor.VDEConnectivity;
	using Zenledor.VDESrv.RT;
	using Zenledor.VDESrv.RT.Cache;
	using Zenledor.VDEDataArrayFilesManager;
	using Zenledor.VDEFacade;
	using Zenledor.VDESrv.Operations.StoreInspection2DB;
	using Zenledor.VDESrv.Operations.RT;
	using Zenledor.VDESrv;

	/// <summary>
	/// Exposes its members through several narrower interfaces, so other parts of the server can
	/// hold just the slice they use: main properties, data requests, SQL connections or change
	/// broadcasts. Each instance serves one database name, fixed in the constructor, and keeps all
	/// of that name's per-client state: operation slots, open counts, cached connections and the
	/// real-time session.
	/// </summary>
	internal class DataControlObject :
		IDisposable,
		IDCObject_MainProperties,
		IDCObject_DataManage,
		IDCObject_SQLConnection,
		IDCObject_ChangeBroadCast
	{

		#region Fields
		/// <summary>
		/// Goes into every exception this class throws, and is copied into DBName on the open,
		/// delete and monitoring-formula operations. Backup, restore and update instead take their
		/// database name from the caller's argument.
		/// </summary>
		private readonly string m_DBName;
		/// <summary>
		/// True from the first DBOpen until the DBClose that brings m_OpenedCounter back to zero.
		/// Most request guards read it without a lock, so a guard can pass just before another
		/// thread's last close clears it.
		/// </summary>
		private bool m_IsDBOpened;
		/// <summary>
		/// Set only by CheckDB. It is true when the data file is missing but the database folder
		/// still holds files at its top level. InitializeDBOpen and InitializeDBCreate both refuse
		/// to go on while it is true.
		/// </summary>
		private bool m_IsDirectoryHaveNotEmpt;
		/// <summary>
		/// Sum of every outstanding DBOpen over all clients. It changes only under m_Locker, but
		/// the OpenedCounter property reads it without that lock.
		/// </summary>
		private int m_OpenedCounter;
		/// <summary>
		/// Written from disk by CheckDB and from operation outcomes by DBCreated and DBDeleted, so
		/// between those calls it can lag behind the files. Delete, backup and update read it as it
		/// stands, without calling CheckDB first.
		/// </summary>
		private bool m_IsDBExists;
		// Здесь будем хранить указатели на выполняющиеся в данный момент операции
		// Ключ - Id клиента (пока что)
		private readonly Dictionary<int, BaseOperation> m_OperationsList = new Dictionary<int, BaseOperation>();
		/// <summary>
		/// Lock for m_OperationsList. ClearUnusedClientOperations takes m_SyncAllOperationsList
		/// while holding this one, so code that holds the second lock must not wait for this one.
		/// </summary>
		private readonly object m_SyncOperationsList = new object();

		/// <summary>
		/// Keyed by OperationID and guarded by m_SyncAllOperationsList. It holds every registered
		/// operation until that operation completes or is cleared.
		/// </summary>
		private readonly Dictionary<int, BaseOperation> m_AllOperationsList = new Dictionary<int, BaseOperation>();
		/// <summary>
		/// Lock for m_AllOperationsList. RegisterOperation and UnregisterOperation take it, and it
		/// is the inner lock whenever both operation locks are held together.
		/// </summary>
		private readonly object m_SyncAllOperationsList = new object();

		/// <summary>
		/// Passed to the Initialize of every operation, synchronous or not, so all of them share
		/// one dispatcher. CloseRTWorkSession also hands the session's handle back to it.
		/// </summary>
		private readonly DataDispatcher m_DataDispatcher;

		/// <summary>
		/// Set by the first SetDBConnection of an open cycle and cleared by the last DBClose.
		/// MetaDataForInspections and ReferenseTable read it without m_Locker.
		/// </summary>
		private RefTable m_RefTable;

		/// <summary>
		/// Static, so one service controller is shared by every database instance in the process.
		/// </summary>
		private static ServiceController m_SQLServiceController;

		// SQL-соединения, открытые в данном экземпляре сервера БД
		// Ключ - Id клиента (пока что)
		private readonly Dictionary<int, SqlConnection> m_SQLConnections = new Dictionary<int, SqlConnection>();
		/// <summary>
		/// Guards m_SQLConnections. DBClose reaches it through CloseDatBConnection while holding
		/// m_Locker, so this is the inner lock of that pair.
		/// </summary>
		private readonly object m_SyncSQLConnections = new object();

		// Счётчики открытых сессий для каждого клиента
		private readonly Dictionary<int, int> m_OpenCounters = new Dictionary<int, int>();

		/// <summary>
		/// Guards every read and write of m_RTWorkSessionOperation.
		/// </summary>
		private readonly object m_RTWorkSessionLock = new object();
		/// <summary>
		/// Null while no real-time session exists. RT operations are built with this session as
		/// their parent, and BeginRTConnect refuses to make a second one while the field is set.
		/// </summary>
		private Zenledor.VDESrv.RT.WorkSessionOperation m_RTWorkSessionOperation;

		/// <summary>
		/// One file manager per database instance, rooted at the Waves subfolder of the database
		/// folder. The path is fixed when the object is built and does not follow later catalog
		/// changes.
		/// </summary>
		private readonly FloatDataArrayFileManager m_WavesDataManager;
		/// <summary>
		/// Filled on the first read of MetaDataForInspections. Nothing in this class sets it back
		/// to null.
		/// </summary>
		private DBMetaProvider m_MetaDataForInspections;

		/// <summary>
		/// Serializes open and close counting together with the change broadcasts.
		/// </summary>
		private readonly object m_Locker = new object();

		/// <summary>
		/// Shared signature of both change notifications. The argument is the client whose request
		/// caused the change, so subscribers can tell the source apart from other clients.
		/// </summary>
		public delegate void StructChangedDelegate( ClientHandler client );
		/// <summary>
		/// A plain delegate field behind a property, not an event. Assigning through the setter
		/// replaces every subscriber at once, and any holder of the object can invoke or clear it.
		/// </summary>
		private StructChangedDelegate m_OnStructChanged;
		public StructChangedDelegate OnStructChanged
		{
			get { return m_OnStructChanged; }
			set { m_OnStructChanged = value; }
		}

		private StructChangedDelegate m_OnDataChanged;
		/// <summary>
		/// Same shape as OnStructChanged. A += on this property compiles as read, combine, then
		/// write, so two threads adding subscribers at the same moment can each write back a list
		/// without the other's handler.
		/// </summary>
		public StructChangedDelegate OnDataChanged
		{
			get { return m_OnDataChanged; }
			set { m_OnDataChanged = value; }
		}

		#endregion

		#region Constructors
		/// <summary>
		/// Builds only in-memory parts. Nothing on disk or in SQL Server is touched here, and the
		/// object starts closed with every counter at zero.
		/// </summary>
		public DataControlObject( string Name, bool isExists )
		{
			// The name is fixed for the object's lifetime and is used both as the SQL database
			// name and as the folder name under DBCatalog.
			m_DBName = Name;
			// This is only the initial value; CheckDB and DBCreated or DBDeleted overwrite it
			// later.
			m_IsDBExists = isExists;

			// Компоненты БД
			m_DataDispatcher = new DataDispatcher();

			// Создаём менеджер файлов с данными
			string sdataPath = CommonConstants.DBCatalog + @"\" + m_DBName + @"\Waves" + @"\";
			// With DBCatalog "D:\VD" and the name "Plant1", the manager is given
			// "D:\VD\Plant1\Waves\", trailing backslash included. The path is plain concatenation
			// with no normalization.
			m_WavesDataManager = new FloatDataArrayFileManager( sdataPath );
		}
		#endregion

		#region IDisposable Members

		/// <summary>
		/// The real-time session is disposed under its own lock before the SQL connections are
		/// freed, so no RT call can pick up a session whose connection is already gone.
		/// </summary>
		public void Dispose()
		{
			lock( m_RTWorkSessionLock )
			{
				if( m_RTWorkSessionOperation != null )
				{
					m_RTWorkSessionOperation.Dispose();
					// Once the field is null, later RT calls on this object find no session and
					// throw their "not opened" warning instead of reaching a disposed session.
					m_RTWorkSessionOperation = null;
				}
			}

			// The connection cleanup runs after the session lock is released, so the two locks are
			// never held together on this path.
			FreeResources();
		}

		/// <summary>
		/// Every cached per-client connection is switched to master before Close. Connections
		/// returned to the ADO.NET pool then do not keep this database as their current one, which
		/// would block a later detach or delete of its files.
		/// </summary>
		private void FreeResources()
		{
			// The lock is held for the whole loop, so GetDatBConnection and CloseDatBConnection on
			// other threads wait until every cached connection has been closed.
			lock( m_SyncSQLConnections )
			{
				foreach( SqlConnection currentConnection in m_SQLConnections.Values )
				{
					if( currentConnection != null )
					{
						// ChangeDatabase throws if the connection is not open. An exception here
						// leaves the remaining connections open and the dictionary uncleared.
						currentConnection.ChangeDatabase( "master" );
						// Close and then Dispose run for each connection; for SqlConnection,
						// Dispose after Close is harmless and returns nothing further to the pool.
						currentConnection.Close();
						currentConnection.Dispose();
					}
				}
				m_SQLConnections.Clear();
			}
		}

		#endregion

		/// <summary>
		/// Rejects a request while the same client still has a tracked operation in
		/// m_OperationsList. Synchronous requests call this too but never add themselves, so they
		/// only block while an asynchronous operation of that client is pending. The operation name
		/// in the exception is always "BeginDBOpen", whichever request made the call.
		/// </summary>
		private void CheckClientOperation( ClientHandler currentClientHandler )
		{
			lock( m_SyncOperationsList )
			{
				// The lookup uses ClientId, the same key InitializeOperation adds under. A client
				// with one tracked operation is therefore refused any other request that calls
				// this check, whatever that request is.
				if( m_OperationsList.ContainsKey( currentClientHandler.ClientId ) )
					throw new VDSrvException( currentClientHandler.ClientName, m_DBName, "BeginDBOpen", MessageType.Error, -1,
							"DataControlObject", ResourceLoaderStr.GetString( "ClientIsWorking" ), ReportType.MessageAndReport );
			}
		}

		/// <summary>
		/// Guard used by most data requests: the database must both exist and be open. The
		/// operation name passed to the exception is always "CreatePortableDevice", whichever
		/// request made the call.
		/// </summary>
		private void CheckDBStatusForExecute( ClientHandler currentClientHandler )
		{
			// Both flags are read without a lock, and m_IsDBExists is the cached value, not
			// refreshed from disk. Both the closed and the not-created state produce the same
			// message key.
			if( !m_IsDBOpened || !m_IsDBExists )
			{
				throw new VDSrvException( currentClientHandler.ClientName, m_DBName, "CreatePortableDevice", MessageType.Error, -1,
						"DataControlObject", ResourceLoaderStr.GetString( "DBProblem" ), ReportType.MessageAndReport );
			}
		}

		#region IDCObject_MainProperties Members

		/// <summary>
		/// Returns the single manager built in the constructor, so every caller shares the same
		/// instance and the same Waves folder.
		/// </summary>
		public IFloatDataArrayFileManager WavesDataManager
		{
			get { return m_WavesDataManager; }
		}

		/// <summary>
		/// Created lazily on first access from the open database's reference table. m_RefTable is
		/// null until SetDBConnection runs, and again after the last DBClose, so reading this then
		/// throws NullReferenceException. Once built, the provider is kept even after m_RefTable is
		/// reset.
		/// </summary>
		public DBMetaProvider MetaDataForInspections
		{
			get
			{
				if( m_MetaDataForInspections == null )
				{
					// Both tables are read from m_RefTable at build time. Later changes to
					// m_RefTable, including its reset on the last close, do not reach a provider
					// that already exists.
					m_MetaDataForInspections = new DBMetaProvider( m_RefTable.UnitsTables, m_RefTable.DirectionTypes );
				}
				return m_MetaDataForInspections;
			}
		}

		/// <summary>
		/// Invoked under m_Locker, the same lock DBOpen and DBClose use. A subscriber that blocks
		/// or calls back into DBOpen or DBClose from another thread holds up open and close for the
		/// whole database.
		/// </summary>
		public void DBDataChangedBroadcast( ClientHandler clientSource )
		{
			lock( m_Locker )
			{
				// A null delegate means nobody subscribed, and the broadcast then does nothing and
				// returns.
				if( OnDataChanged != null )
				{
					// Every subscriber in the invocation list runs in order. If one throws, the
					// rest are skipped and the exception reaches the caller once m_Locker is
					// released.
					OnDataChanged( clientSource );
				}
			}
		}

		/// <summary>
		/// Same locking as the data-change broadcast. Subscribers run synchronously on the thread
		/// of the client that caused the change.
		/// </summary>
		public void DBStructChangedBroadcast( ClientHandler clientSource )
		{
			lock( m_Locker )
			{
				if( OnStructChanged != null )
				{
					// Same invocation rules as the data-change broadcast: subscribers run in
					// order, and an exception from one stops the rest.
					OnStructChanged( clientSource );
				}
			}
		}

		/// <summary>
		/// Works out m_IsDBExists from the file system alone: the database counts as present only
		/// if &lt;DBCatalog&gt;\&lt;name&gt;\&lt;name&gt;.mdf exists. For example, with DBCatalog
		/// "D:\VD" and name "Plant1", the path checked is D:\VD\Plant1\Plant1.mdf.
		/// </summary>
		private void CheckDB()
		{
			// The database folder is the catalog root plus the name, with no trailing separator;
			// later paths append their own.
			string dbDir = CommonConstants.DBCatalog + @"\" + m_DBName;

			// The data file name repeats the database name inside its own folder, so a rename of
			// either would break the match.
			string pathToMdf = dbDir + @"\" + m_DBName + ".mdf";               //Название основного файла с данными
			if( !File.Exists( pathToMdf ) )                                    //Если файла с данными не существует
			{
				// With no data file, an empty database directory is removed. A directory that
				// still holds files is flagged instead, and the open and create requests then
				// refuse to use that name.
				try
				{
					// GetFiles lists only files in the top level of the directory, so a directory
					// that holds only subfolders counts as empty here. Directory.Delete without
					// the recursive flag then throws IOException on such a directory, and the
					// catch below swallows it.
					string[] hourReports = Directory.GetFiles( dbDir );
					// If the folder itself is missing, GetFiles throws DirectoryNotFoundException,
					// the empty catch swallows it, and m_IsDirectoryHaveNotEmpt keeps whatever
					// value an earlier call left.
					if( hourReports.Length == 0 )
					{
						Directory.Delete( dbDir );
						m_IsDirectoryHaveNotEmpt = false;
					}
					else
					{
						m_IsDirectoryHaveNotEmpt = true;
					}
				}
				catch( Exception )
				{
				}
				// Existence is set false in every case without a data file: whether the folder was
				// removed, kept, or could not be read.
				m_IsDBExists = false;
			}
			else
			{
				m_IsDBExists = true;
				// When the data file is present, the leftover-files flag is cleared, so extra
				// files next to an existing .mdf never block opening.
				m_IsDirectoryHaveNotEmpt = false;
			}
		}

		/// <summary>
		/// Starts an asynchronous open. The order matters: CheckDB refreshes the existence flags
		/// from disk first, and the checks that follow depend on those fresh values.
		/// </summary>
		public BaseOperation InitializeDBOpen( ClientHandler currentClientHandler )
		{
			CheckDB();

			if( !m_IsDBExists )
			{
				// The message template takes the database name as its only format argument.
				string msg = string.Format( ResourceLoaderStr.GetString( "DBIsNotExistsMsg" ), m_DBName );
				throw new VDSrvException( currentClientHandler.ClientName, m_DBName,
										ResourceLoaderStr.GetString( "OpOpenDBName" ), MessageType.Error, -1, "DataControlObject",
										msg, ReportType.MessageAndReport );
			}

			// A directory without a data file but with other files is treated as foreign data, and
			// the open is refused. When m_IsDBExists is false, the request has already thrown
			// above, so this test only matters once the flags have changed between the two reads.
			if( m_IsDirectoryHaveNotEmpt )
			{
				throw new VDSrvException( currentClientHandler.ClientName, m_DBName,
											ResourceLoaderStr.GetString( "OpOpenDBName" ), MessageType.Error, -1,
											"DataControlObject", ResourceLoaderStr.GetString( "ExDataAlreadyExistsMsg" ),
											ResourceLoaderStr.GetString( "ExDataAlreadyExistsReason" ),
											ResourceLoaderStr.GetString( "ExDataAlreadyExistsRecom" ), ReportType.MessageAndReport );
			}

			// The per-client check comes after the disk checks, so a client with a pending
			// operation still gets the existence error first when the files are missing.
			CheckClientOperation( currentClientHandler );

			// Only DBName is set here. The open itself happens when the returned operation runs,
			// so m_IsDBOpened has not changed by the time this method returns.
			OpenDBOperation operation = new OpenDBOperation( null, this );
			operation.DBName = m_DBName;
			// The client handler is bound to this database name before the operation starts, so
			// the name stays set even if the open later fails.
			currentClientHandler.DBName = m_DBName;

			// This method does not run the operation. It checks, initializes and tracks it, then
			// hands it back.
			InitializeOperation( operation, currentClientHandler );
			return operation;
		}

		/// <summary>
		/// Sweeps the per-client slots and removes every operation that reports itself not busy, so
		/// its client can start new work. The candidates are copied into a separate list first,
		/// because removing from a Dictionary while enumerating its Values throws
		/// InvalidOperationException.
		/// </summary>
		public void ClearUnusedClientOperations()
		{
			ArrayList clientOperationsList;
			lock( m_SyncOperationsList )
			{
				clientOperationsList = new ArrayList();
				foreach( BaseOperation currentOperation in m_OperationsList.Values )
				{
					// IsBusy is asked of each operation while m_SyncOperationsList is held, so a
					// slow IsBusy delays every request that needs the client-slot check.
					if( !currentOperation.IsBusy() )
						clientOperationsList.Add( currentOperation );
				}

				foreach( BaseOperation currentOperation in clientOperationsList )
				{
					// The slot is found through the operation's own client id. This matches the
					// key InitializeOperation used, as long as the client handler's ClientId does
					// not change while the operation is alive.
					m_OperationsList.Remove( currentOperation.CurrentClientHandler.ClientId );
					// UnregisterOperation takes m_SyncAllOperationsList while m_SyncOperationsList
					// is still held here. Any new code that takes these two locks in the opposite
					// order risks deadlock.
					UnregisterOperation( currentOperation.Handler );
				}

				clientOperationsList = null;
			}
		}

		/// <summary>
		/// Starts an asynchronous close. The client's change flags are cleared first so that no
		/// pending broadcast state carries over. DBName is emptied as soon as the operation is
		/// queued, not when the close completes.
		/// </summary>
		public BaseOperation InitializeDBClose( ClientHandler currentClientHandler )
		{
			// Only the global open flag is tested. A client that never opened the database can
			// therefore queue a close while another client has it open, and DBClose then treats
			// that unknown client as a no-op.
			if( !m_IsDBOpened )
			{
				throw new VDSrvException( currentClientHandler.ClientName, m_DBName, "BeginDBClose",
											MessageType.Error, -1, "InitializeDBClose",
											ResourceLoaderStr.GetString( "DBIsNotOpen" ), ReportType.MessageAndReport );
			}
			CheckClientOperation( currentClientHandler );
			// The flags are reset before the per-client check could be retried, and they are reset
			// even though the close has not run yet.
			currentClientHandler.DataChanged = false;
			currentClientHandler.StructChanged = false;

			// Unlike open and delete, the close operation gets no DBName here.
			CloseDBOperation operation = new CloseDBOperation( null, this );

			InitializeOperation( operation, currentClientHandler );
			currentClientHandler.DBName = string.Empty;

			return operation;
		}

		/// <summary>
		/// Creation requires that there is no data file and no non-empty leftover directory.
		/// CheckDB runs first so that both flags reflect the disk at this moment.
		/// </summary>
		public BaseOperation InitializeDBCreate( ClientHandler currentClientHandler, CalcNotations currentCalcNotation )
		{
			CheckDB();

			if( m_IsDirectoryHaveNotEmpt )
			{
				throw new VDSrvException( currentClientHandler.ClientName, m_DBName,
											ResourceLoaderStr.GetString( "OpCreateDBName" ), MessageType.Error, -1,
											"DataControlObject", ResourceLoaderStr.GetString( "ExDataAlreadyExistsMsg" ),
											ResourceLoaderStr.GetString( "ExDataAlreadyExistsReason" ),
											ResourceLoaderStr.GetString( "ExDataAlreadyExistsRecom" ), ReportType.MessageAndReport );
			}

			// m_IsDBOpened is also tested because an open instance might have its data file
			// missing from the path CheckDB looks at.
			if( m_IsDBOpened || m_IsDBExists )
			{
				throw new VDSrvException( currentClientHandler.ClientName, m_DBName,
											ResourceLoaderStr.GetString( "OpCreateDBName" ), MessageType.Error, -1,
											"DataControlObject", ResourceLoaderStr.GetString( "DBAlreadyCreated" ),
											ReportType.MessageAndReport );
			}

			CheckClientOperation( currentClientHandler );

			// The calculation notation is passed to the operation unchanged; nothing here checks
			// it.
			CreateDBOperation operation = new CreateDBOperation( null, this, currentCalcNotation );

			// Creation does not look at the real-time session or the per-client open counts; only
			// the flags and the client slot are checked.
			InitializeOperation( operation, currentClientHandler );
			return operation;
		}

		/// <summary>
		/// Delete is refused while the database is open in any client session or when no data file
		/// has been registered. Both refusals are reported before they are thrown, so they reach
		/// the server log even if the caller swallows the exception.
		/// </summary>
		public BaseOperation InitializeDeleteDB( ClientHandler currentClientHandler )
		{
			// This tests the global flag, so an open session of any client blocks deletion,
			// including one held by the caller itself.
			if( m_IsDBOpened )
			{
				// The exception carries the client handler's DBName, while the report call below
				// passes m_DBName, so the two can name different databases.
				VDSrvException ex = new VDSrvException( currentClientHandler.ClientName, currentClientHandler.DBName,
											ResourceLoaderStr.GetString( "OpDeleteDBName" ), MessageType.Warning, -1,
											"DoOperation", ResourceLoaderStr.GetString( "OpDeleteDBErrorMessage" ),
											ResourceLoaderStr.GetString( "OpDeleteDBErrorReason" ),
											ResourceLoaderStr.GetString( "OpDeleteDBErrorRecomendation" ),
											ReportType.MessageAndReport, DetailType.Informational );
				VDException.Report( ex, currentClientHandler.ClientName, m_DBName );
				throw ex;
			}

			// m_IsDBExists is not refreshed first, so this decision uses the value left by the
			// last CheckDB, DBCreated or DBDeleted.
			if( !m_IsDBExists )
			{
				VDSrvException ex = new VDSrvException( currentClientHandler.ClientName, currentClientHandler.DBName,
											ResourceLoaderStr.GetString( "OpDeleteDBName" ), MessageType.Warning, -1,
											"DoOperation", ResourceLoaderStr.GetString( "OpDeleteDBErrorMessage" ),
											ResourceLoaderStr.GetString( "DBIsNotCreated" ),
											ResourceLoaderStr.GetString( "OpDeleteDBErrorRecomendation" ),
											ReportType.MessageAndReport, DetailType.Informational );
				VDException.Report( ex, currentClientHandler.ClientName, m_DBName );
				throw ex;
			}

			CheckClientOperation( currentClientHandler );

			DeleteDBOperation operation = new DeleteDBOperation( null, this );
			// The operation is told this instance's name, not the client's.
			operation.DBName = m_DBName;

			InitializeOperation( operation, currentClientHandler );
			return operation;
		}

		/// <summary>
		/// Backup needs an existing database that no client has open. The operation takes its name
		/// from the DbName argument, not from m_DBName.
		/// </summary>
		public BaseOperation InitializeBackupDB( ClientHandler currentClientHandler, string DbName, string comment, string localFileName )
		{
			// Existence is tested before openness, so a missing database reports not-created even
			// when the open flag is set.
			if( !m_IsDBExists )
			{
				throw new VDSrvException( currentClientHandler.ClientName, m_DBName, "BeginBackupDB",
											MessageType.Error, -1, "DataControlObject",
											ResourceLoaderStr.GetString( "DBIsNotCreated" ), ReportType.MessageAndReport );
			}
			
			if( m_IsDBOpened )
			{
				// The warning reuses the delete reason and recommendation texts, with the backup
				// operation name and message.
				VDSrvException ex = new VDSrvException( currentClientHandler.ClientName, currentClientHandler.DBName,
										ResourceLoaderStr.GetString( "OpBackupDBName" ), MessageType.Warning, -1,
										"DoOperation", ResourceLoaderStr.GetString( "OpBackupDBErrorMessage" ),
										ResourceLoaderStr.GetString( "OpDeleteDBErrorReason" ),
										ResourceLoaderStr.GetString( "OpDeleteDBErrorRecomendation" ),
										ReportType.MessageAndReport, DetailType.Informational );
				VDException.Report( ex, currentClientHandler.ClientName, m_DBName );
				throw ex;
			}
			
			CheckClientOperation( currentClientHandler );

			// The comment and local file name go to the operation as given.
			BackupDBOperation operation = new BackupDBOperation( null, this, comment, localFileName );
			operation.DBName = DbName;

			InitializeOperation( operation, currentClientHandler );
			return operation;
		}

		/// <summary>
		/// Restore only requires that this instance is not open. It does not check existence, so it
		/// can target a name with no database yet. The target name comes from the DbName argument.
		/// </summary>
		public BaseOperation InitializeRestoreDB( ClientHandler currentClientHandler, string DbName,
											bool VDStandartArchiveFormat, CalcNotations VDStandartArchiveCalcNotation,
											string localFileName )
		{
			// A database open in any client's session blocks a restore, including one held by the
			// caller.
			if( m_IsDBOpened )
			{
				throw new VDSrvException( currentClientHandler.ClientName, m_DBName, "BeginRestoreDB",
											MessageType.Error, -1, "DataControlObject",
											ResourceLoaderStr.GetString( "DBIsOpen" ), ReportType.MessageAndReport );
			}
			
			CheckClientOperation( currentClientHandler );

			// The archive format flag, its calculation notation and the local file name all pass
			// straight to the operation.
			RestoreDBOperation operation = new RestoreDBOperation( null, this, VDStandartArchiveFormat, VDStandartArchiveCalcNotation, localFileName );
			operation.DBName = DbName;

			InitializeOperation( operation, currentClientHandler );

			return operation;
		}

		/// <summary>
		/// Runs synchronously on the calling thread and disposes the operation afterwards. It never
		/// enters m_OperationsList, so it does not block other requests from the same client.
		/// </summary>
		public void ClearDB( ClientHandler currentClientHandler, string dbName )
		{
			if( m_IsDBOpened )
			{
				throw new VDSrvException( currentClientHandler.ClientName, m_DBName, "ClearDB",
											MessageType.Error, -1, "DataControlObject",
											ResourceLoaderStr.GetString( "DBIsOpen" ), ReportType.MessageAndReport );
			}
			
			CheckClientOperation( currentClientHandler );

			ClearDBOperation operation = new ClearDBOperation( null, this, dbName );
			// Initialize binds the shared dispatcher and the client before ExecuteOperation runs.
			// The dbName argument, not m_DBName, was given to the operation above.
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			// Dispose runs only when ExecuteOperation returns normally; an exception from it skips
			// this step.
			operation.Dispose();
		}

		public BaseOperation InitializeExportDBStruct( ClientHandler currentClientHandler, ExportDBStructMode exportMode )
		{
			// Only m_IsDBOpened is tested here, not existence on disk.
			if( !m_IsDBOpened )
			{
				throw new VDSrvException( currentClientHandler.ClientName, m_DBName, "BeginExportDBStruct",
											MessageType.Error, -1, "DataControlObject",
											ResourceLoaderStr.GetString( "DBIsOpen" ), ReportType.MessageAndReport );
			}
			
			CheckClientOperation( currentClientHandler );

			// The export mode is handed to the operation unchanged.
			ExportDBStructureOperation operation = new ExportDBStructureOperation( null, this, exportMode );

			InitializeOperation( operation, currentClientHandler );
			return operation;
		}

		public BaseOperation InitializeImportDBStruct( ClientHandler currentClientHandler, ImportDBStructMode importMode )
		{
			// Same guard as the export: the database must be open in some session.
			if( !m_IsDBOpened )
			{
				throw new VDSrvException( currentClientHandler.ClientName, m_DBName, "BeginExportDBStruct",
											MessageType.Error, -1, "DataControlObject",
											ResourceLoaderStr.GetString( "DBIsOpen" ), ReportType.MessageAndReport );
			}
			
			CheckClientOperation( currentClientHandler );

			// The import mode is handed to the operation unchanged.
			ImportDBStructureOperation operation = new ImportDBStructureOperation( null, this, importMode );

			InitializeOperation( operation, currentClientHandler );
			return operation;
		}

		/// <summary>
		/// filesCount reaches the operation as given; zero or negative values are not rejected
		/// here.
		/// </summary>
		public BaseOperation InitializeImportASTD2BBFile( ClientHandler currentClientHandler, int filesCount )
		{
			if( !m_IsDBOpened )
			{
				throw new VDSrvException( currentClientHandler.ClientName, m_DBName, "BeginExportDBStruct",
											MessageType.Error, -1, "DataControlObject",
											ResourceLoaderStr.GetString( "DBIsOpen" ), ReportType.MessageAndReport );
			}
			
			CheckClientOperation( currentClientHandler );

			ImportASTD2BBFileOperation operation = new ImportASTD2BBFileOperation( null, this, filesCount );

			InitializeOperation( operation, currentClientHandler );
			return operation;
		}

		/// <summary>
		/// The three flags, together with filesCount, pass to the operation unchanged; this method
		/// does not require any of them to be true.
		/// </summary>
		public BaseOperation InitializeImportFiles( ClientHandler currentClientHandler, int filesCount, bool importInspections,
													bool importFastTrends, bool importDiagReports )
		{
			if( !m_IsDBOpened )
			{
				throw new VDSrvException( currentClientHandler.ClientName, m_DBName, "ImportFilesOperation",
											MessageType.Error, -1, "DataControlObject",
											ResourceLoaderStr.GetString( "DBIsOpen" ), ReportType.MessageAndReport );
			}
			
			CheckClientOperation( currentClientHandler );

			ImportFilesOperation operation = new ImportFilesOperation( null, this, filesCount, importInspections,
													importFastTrends, importDiagReports );

			InitializeOperation( operation, currentClientHandler );
			return operation;
		}
		/// <summary>
		/// Synchronous request pattern used by most members below: check state, build the
		/// operation, Initialize, ExecuteOperation on the caller's thread, then unbox the result
		/// with GetResult. A result of an unexpected type fails at the cast with
		/// InvalidCastException, and a null result fails for value-type casts such as bool or Guid.
		/// </summary>
		public bool IsDBEmpty( ClientHandler currentClientHandler )
		{
			CheckDBStatusForExecute( currentClientHandler );

			CheckClientOperation( currentClientHandler );

			// Built with a null parent, like every non-RT operation in this class.
			CheckIsDBEmptyOperation operation = new CheckIsDBEmptyOperation( null, this );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object deleted;
			operation.GetResult( out deleted );
			// Direct unboxing: a null or non-bool result throws, not returns false.
			return (bool)deleted;
		}

		/// <summary>
		/// Unlike the import requests, update checks existence rather than openness, so it can be
		/// queued on a closed database.
		/// </summary>
		public BaseOperation InitializeUpdateDB( ClientHandler currentClientHandler, string DbName )
		{
			if( !m_IsDBExists )
			{
				throw new VDSrvException( currentClientHandler.ClientName, m_DBName, "BeginUpdateDB",
											MessageType.Error, -1, "DataControlObject",
											ResourceLoaderStr.GetString( "DBIsNotCreated" ), ReportType.MessageAndReport );
			}
			
			CheckClientOperation( currentClientHandler );

			UpdateDBOperation operation = new UpdateDBOperation( null, this );
			// The name comes from the argument, so an update can be aimed at a different database
			// name than this instance's.
			operation.DBName = DbName;

			InitializeOperation( operation, currentClientHandler );
			return operation;
		}

		public BaseOperation InitializeImportDiagRep( ClientHandler currentClientHandler, int fileCount )
		{
			if( !m_IsDBOpened )
			{
				throw new VDSrvException( currentClientHandler.ClientName, m_DBName, "ImportDiagRep",
											MessageType.Error, -1, "DataControlObject",
											ResourceLoaderStr.GetString( "DBIsOpen" ), ReportType.MessageAndReport );
			}
			
			CheckClientOperation( currentClientHandler );

			// fileCount reaches the operation as given.
			ImportDiagRepOperation operation = new ImportDiagRepOperation( null, this, fileCount );

			InitializeOperation( operation, currentClientHandler );
			return operation;
		}

		public BaseOperation InitializeGetDiagRep( ClientHandler currentClientHandler, DiagRepFilterDO filter )
		{
			if( !m_IsDBOpened )
			{
				throw new VDSrvException( currentClientHandler.ClientName, m_DBName, "GetDiagRep",
											MessageType.Error, -1, "DataControlObject",
											ResourceLoaderStr.GetString( "DBIsOpen" ), ReportType.MessageAndReport );
			}
			
			CheckClientOperation( currentClientHandler );

			// The filter is passed to the operation as is; it is not checked or copied here.
			GetDiagRepOperation operation = new GetDiagRepOperation( null, this, filter );

			InitializeOperation( operation, currentClientHandler );
			return operation;
		}
		#endregion

		#region PortableDevice
		public PortableDevice[] GetPortableDevicesList( ClientHandler currentClientHandler )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetPortableDevicesListOperation operation = new GetPortableDevicesListOperation( null, this );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object result;
			operation.GetResult( out result );

			// Array casts accept null, so a null result comes back as null here rather than
			// throwing.
			return (PortableDevice[])result;
		}

		public PortableDevice CreatePortableDevice( ClientHandler currentClientHandler, PortableDevice devInfo )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			CreatePortableDeviceOperation operation = new CreatePortableDeviceOperation( null, this, devInfo );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			object pInfo;
			operation.GetResult( out pInfo );

			// A null result passes this reference cast and is returned as null.
			return (PortableDevice)pInfo;
		}

		public void DeletePortableDevice( ClientHandler currentClientHandler, Guid guidPortDev )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			DeletePortableDeviceOperation operation = new DeletePortableDeviceOperation( null, this, guidPortDev );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			// No result is read. A failure shows only as an exception from ExecuteOperation.
			operation.ExecuteOperation( null );
		}

		public void UpdatePortableDevice( ClientHandler currentClientHandler, PortableDevice devInfo )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			UpdatePortableDeviceOperation operation = new UpdatePortableDeviceOperation( null, this, devInfo );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			// Same fire-and-return shape as the delete above: no result is read.
			operation.ExecuteOperation( null );
		}
		#endregion

		#region ElementModel
		public ElementModelDO[] GetElementModelsList( ClientHandler currentClientHandler, Guid elementModelID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetElementModelsListOperation operation =
									new GetElementModelsListOperation( null, this, elementModelID );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object currentModels;
			operation.GetResult( out currentModels );
			// A reference cast, so a null result comes back as null.
			return (ElementModelDO[])currentModels;
		}

		public Guid AddElementModel( ClientHandler currentClientHandler, ElementModel elementModel )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			AddElementModelOperation operation = new AddElementModelOperation( null, this, elementModel );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			object currentModelId;
			operation.GetResult( out currentModelId );
			// Guid is a value type, so this unboxing needs a boxed Guid exactly.
			return (Guid)currentModelId;
		}

		public void DeleteElementModel( ClientHandler currentClientHandler, Guid elModelId )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			DeleteElementModelOperation operation = new DeleteElementModelOperation( null, this, elModelId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			// The element model id goes to the operation unchanged; no result is read.
			operation.ExecuteOperation( null );
		}

		public void UpdateElementModel( ClientHandler currentClientHandler, ElementModel elementModel )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			UpdateElementModelOperation operation = new UpdateElementModelOperation( null, this, elementModel );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
		}
		#endregion

		#region Point


		public void GetElementModelsPoints( ClientHandler currentClientHandler, Guid ElementModelId,
											out ModelPointsDO arrModelPoints )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// This uses GetModelsPointsOperation, while GetFullElementModelPoints below uses
			// GetElementModelsPointsOperation with an entity type.
			GetModelsPointsOperation operation =
						new GetModelsPointsOperation( null, this, ElementModelId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object currentPoints;
			operation.GetResult( out currentPoints );
			arrModelPoints = (ModelPointsDO)currentPoints;
		}

		public void GetFullElementModelPoints( ClientHandler currentClientHandler, Guid EntityId,
											out ModelPointsDO arrModelPoints )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetElementModelsPointsOperation operation =
					new GetElementModelsPointsOperation( null, this, EntityId, ElementEntityType.ElementModel );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object currentPoints;
			operation.GetResult( out currentPoints );
			arrModelPoints = (ModelPointsDO)currentPoints;
		}

		public void GetFullMachineElementModelPoints( ClientHandler currentClientHandler, Guid EntityId,
													 bool bIsMachine, out MachinePointsDO machinePointsDO )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// With bIsMachine true the id is treated as a machine-model element, otherwise as an
			// element model. The result is cast to MachinePointsDO in both cases.
			ElementEntityType elementEntityType = bIsMachine ? ElementEntityType.MachineModelElement : ElementEntityType.ElementModel;

			GetElementModelsPointsOperation operation =
					new GetElementModelsPointsOperation( null, this, EntityId, elementEntityType );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object currentPoints;
			operation.GetResult( out currentPoints );
			machinePointsDO = (MachinePointsDO)currentPoints;
		}

		public void GetElementModelPoint( ClientHandler currentClientHandler, List<Guid> pointSettingID,
										out Dictionary<Guid, ExtendedModelPointDO> modelPoint )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// The list of point-setting ids is passed to the operation as given.
			GetModelPointOperation operation = new GetModelPointOperation( null, this, pointSettingID );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object currentModelPoint;
			operation.GetResult( out currentModelPoint );
			modelPoint = (Dictionary<Guid, ExtendedModelPointDO>)currentModelPoint;
		}

		public void AddElementModelPoint( ClientHandler currentClientHandler, Guid ElementModelId, out ModelPointDO modelPoint )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// The element model id is the only input; the new point comes back through the out
			// parameter.
			AddElementModelPointOperation operation = new AddElementModelPointOperation( null, this, ElementModelId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object currentModelPoint;
			operation.GetResult( out currentModelPoint );
			modelPoint = (ModelPointDO)currentModelPoint;
		}

		public void DeleteElementModelPoint( ClientHandler currentClientHandler, Guid pointId )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			DeleteElementModelPointOperation operation = new DeleteElementModelPointOperation( null, this, pointId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
		}

		public void SetPointProperties( ClientHandler currentClientHandler, ModelPointProperties pointProperties,
										SlideBearingDO slideBearingDo, List<RollingBearingDO> rollingBearings,
										List<GearingDO> gearings )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// All four property parts are handed together to one operation.
			SetPointPropertiesOperation operation = new SetPointPropertiesOperation( null, this, pointProperties,
																					slideBearingDo, rollingBearings, gearings );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
		}
		public ScriptResultInfo CheckFormulaSynax( ClientHandler currentClientHandler, String formulaText )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// The formula text is passed unchanged; the result describes the check.
			CheckFormulaSynaxOperation operation =
					new CheckFormulaSynaxOperation( null, this, formulaText );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object currentFormulaSynaxResult;
			operation.GetResult( out currentFormulaSynaxResult );
			return (ScriptResultInfo)currentFormulaSynaxResult;
		}

		/// <summary>
		/// Formula tests are long-running: they take the client's slot through InitializeOperation
		/// instead of running here.
		/// </summary>
		public BaseOperation BeginCalcMachineFormulaTest( ClientHandler currentClientHandler, Guid machineModelID,
									String formulaText )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			CalcMachineFormulaTestOperation operation =
					new CalcMachineFormulaTestOperation( null, this, machineModelID, formulaText );
			InitializeOperation( operation, currentClientHandler );
			return operation;
		}

		public BaseOperation BeginCalcPointFormulaTest( ClientHandler currentClientHandler, Guid pointSettingsID,
														SignalTypes signalType, String formulaText )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// The signal type and formula text pass unchanged to the operation.
			CalcPointFormulaTestOperation operation =
					new CalcPointFormulaTestOperation( null, this, pointSettingsID, signalType, formulaText );
			InitializeOperation( operation, currentClientHandler );
			return operation;
		}
		public byte[] GetFormulaEditorConfiguration( ClientHandler currentClientHandler )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetFormulaEditorConfigurationOperation operation =
								new GetFormulaEditorConfigurationOperation( null, this );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object currentConfig;
			operation.GetResult( out currentConfig );

			// A reference cast, so a null configuration comes back as null.
			return (byte[])currentConfig;
		}
		public void SetPointSignals( ClientHandler currentHandler, Guid elementModelID, ModelPointDO modelPoint )
		{
			CheckDBStatusForExecute( currentHandler );
			CheckClientOperation( currentHandler );

			// The element model id and the point are passed together to one operation.
			SetPointSignalsOperation operation = new SetPointSignalsOperation( null, this, elementModelID, modelPoint );
			operation.Initialize( m_DataDispatcher, currentHandler );
			operation.ExecuteOperation( null );
		}

		public void SetPointControlParameters( ClientHandler currentHandler, Guid elementModelID,
												ModelPointControlParametersDO controlParameters )
		{
			CheckDBStatusForExecute( currentHandler );
			CheckClientOperation( currentHandler );

			// The control parameters go to the operation unchanged.
			SetPointControlParametersOperation operation =
					new SetPointControlParametersOperation( null, this, elementModelID, controlParameters );
			operation.Initialize( m_DataDispatcher, currentHandler );
			operation.ExecuteOperation( null );
		}

		public void GetElementModelPointControlParameters( ClientHandler currentClientHandler, Guid ElementModelId,
													Guid ModelPointID, out ModelPointControlParametersDO arrControlParameters )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// Both the element model id and the model point id are passed to the operation.
			GetElementModelPointCP operation = new GetElementModelPointCP( null, this,
											ElementModelId, ModelPointID );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object currentCPs;
			operation.GetResult( out currentCPs );
			arrControlParameters = (ModelPointControlParametersDO)currentCPs;
		}

		public void GetORTPoints( ClientHandler currentClientHandler, Guid machineId,
								out PointDO[] arrPoints )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetORTPointsOperation operation = new GetORTPointsOperation( null, this, machineId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object currentPoints;
			operation.GetResult( out currentPoints );
			// A reference cast, so a null result leaves arrPoints null.
			arrPoints = (PointDO[])currentPoints;
		}

		public void SetORTPoints( ClientHandler currentClientHandler, PointDO orPointProperties )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// No machine id is passed here, unlike DeleteORTPoint below.
			UpdateORPointOperation operation =
					new UpdateORPointOperation( null, this, orPointProperties );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
		}

		public void DeleteORTPoint( ClientHandler currentClientHandler, Guid machineId, Guid pointId )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			DeleteORTPointOperation operation =
					new DeleteORTPointOperation( null, this, machineId, pointId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
		}


		public void GetLSPoints( ClientHandler currentClientHandler, Guid machineId,
								out PointDO[] arrPoints )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// Same shape as GetORTPoints, with its own operation type.
			GetLSPointsOperation operation = new GetLSPointsOperation( null, this, machineId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object currentPoints;
			operation.GetResult( out currentPoints );
			arrPoints = (PointDO[])currentPoints;
		}

		public void GetDeviceAPFPoints( ClientHandler currentClientHandler, Guid machineId,
								out PointDO[] arrPoints )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetDeviceAPFPointsOperation operation = new GetDeviceAPFPointsOperation( null, this, machineId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object currentPoints;
			operation.GetResult( out currentPoints );
			// A reference cast, so a null result leaves arrPoints null.
			arrPoints = (PointDO[])currentPoints;
		}

		public void GetBumpTestPoints( ClientHandler currentClientHandler, Guid machineId,
								out PointDO[] arrPoints )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetBumpTestPointsOperation operation = new GetBumpTestPointsOperation( null, this, machineId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object currentPoints;
			operation.GetResult( out currentPoints );
			arrPoints = (PointDO[])currentPoints;
		}

		public void DeleteLSPoint( ClientHandler currentClientHandler, Guid machineId, Guid pointId )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// Both ids go to the operation; no result is read.
			DeleteLongSignalPointOperation operation =
					new DeleteLongSignalPointOperation( null, this, machineId, pointId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
		}
		public void DeleteDeviceAPFPoint( ClientHandler currentClientHandler, Guid machineId, Guid pointId )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			DeleteDeviceAPFPointOperation operation =
					new DeleteDeviceAPFPointOperation( null, this, machineId, pointId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
		}

		public void DeleteBumpTestPoint( ClientHandler currentClientHandler, Guid machineId, Guid pointId )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// Same pattern as the other point deletions.
			DeleteBumpTestPointOperation operation =
					new DeleteBumpTestPointOperation( null, this, machineId, pointId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
		}

		public PointExistingAdditionalDataTypes GetPointExistingAdditionalData( ClientHandler currentClientHandler,
																				Guid machineID, Guid pointID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetPointExistingAdditionalDataOperation operation =
										new GetPointExistingAdditionalDataOperation( null, this, machineID, pointID );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object currentPointExistingAdditionalDataTypes;
			operation.GetResult( out currentPointExistingAdditionalDataTypes );

			// Unboxed directly, so the operation must return exactly this type.
			return (PointExistingAdditionalDataTypes)currentPointExistingAdditionalDataTypes;
		}
		#endregion

		#region Rotation
		public RotationDO[] GetRotationList( ClientHandler currentClientHandler, Guid ElementModelId )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// The element model id selects the rotations the operation returns.
			GetRotationsOperation operation = new GetRotationsOperation( null, this, ElementModelId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object currentrots;
			operation.GetResult( out currentrots );
			return (RotationDO[])currentrots;
		}

		public void SetRotationList( ClientHandler currentClientHandler, Guid ElementModelId,
												RotationDO[] rotationDOs )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// The whole array is passed in one call.
			SetRotationsOperation operation = new SetRotationsOperation( null, this, ElementModelId, rotationDOs );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
		}

		public bool GetRotationDependencies( ClientHandler currentClientHandler, Guid RotationId )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetRotationDependenciesOperation operation = new GetRotationDependenciesOperation( null, this, RotationId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object currentVal;
			operation.GetResult( out currentVal );
			// A bool unboxing, so the operation must return a boxed bool.
			return (bool)currentVal;
		}
		#endregion

		#region Machine
		public Guid AddMachineModel( ClientHandler currentClientHandler, MachineModel machineModel )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// The new machine model's id comes back as the result.
			AddMachineModelOperation operation = new AddMachineModelOperation( null, this, machineModel );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object currentMachineId;
			operation.GetResult( out currentMachineId );
			return (Guid)currentMachineId;
		}

		public MachineModelElementDO AddMachineModelElement( ClientHandler currentClientHandler, Guid machineModelId,
														Guid elementModelId, MachineModelElement properties )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// Three inputs go to the operation; the new element comes back as the result.
			AddMachineModelElementOperation operation = new AddMachineModelElementOperation( null, this, machineModelId,
																				elementModelId, properties );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object currentMMElement;
			operation.GetResult( out currentMMElement );
			return (MachineModelElementDO)currentMMElement;
		}

		public Guid AddOnLineDeviceModel( ClientHandler currentClientHandler, Guid machineModelId,
												OnLineDeviceModelDO deviceModel )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			AddOnLineDeviceModelOperation operation = new AddOnLineDeviceModelOperation( null, this, machineModelId, deviceModel );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object currentOnLineDeviceId;
			operation.GetResult( out currentOnLineDeviceId );
			return (Guid)currentOnLineDeviceId;
		}

		public void DeleteMachineModel( ClientHandler currentClientHandler, Guid machineId )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			DeleteMachineModelOperation operation = new DeleteMachineModelOperation( null, this, machineId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object outData;
			// The result is read and dropped; only the call's side effects matter to the caller.
			operation.GetResult( out outData );
		}

		public void DeleteMachineElementModel( ClientHandler currentClientHandler, Guid elementId )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			DeleteMachineModelElementOperation operation = new DeleteMachineModelElementOperation( null, this, elementId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object outData;
			// Same read-and-drop pattern as DeleteMachineModel.
			operation.GetResult( out outData );
		}

		public void DeleteOnLineDeviceModel( ClientHandler currentClientHandler, Guid deviceId )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			DeleteOnLineDeviceModelOperation operation = new DeleteOnLineDeviceModelOperation( null, this, deviceId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object outData;
			operation.GetResult( out outData );
		}

		public MachineModelDO[] GetMachineModelList( ClientHandler currentClientHandler )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetMachineModelListOperation operation = new GetMachineModelListOperation( null, this );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object currentModels;
			operation.GetResult( out currentModels );
			// A reference cast, so a null result comes back as null.
			return (MachineModelDO[])currentModels;
		}

		public MachineModelDO GetMachineModel( ClientHandler currentClientHandler, Guid machineModelID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetMachineModelOperation operation = new GetMachineModelOperation( null, this, machineModelID );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object currentModel;
			operation.GetResult( out currentModel );
			return (MachineModelDO)currentModel;
		}

		public OnLineDeviceModelDO[] GetOnLineDeviceModelsList( ClientHandler currentClientHandler,
																Guid machineModelId )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetOnLineDeviceModelListOperation operation =
									new GetOnLineDeviceModelListOperation( null, this, machineModelId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object currentModels;
			operation.GetResult( out currentModels );
			return (OnLineDeviceModelDO[])currentModels;
		}

		public OnLineDeviceModelDO GetOnLineDeviceModel( ClientHandler currentClientHandler,
														Guid onlineDevModelId )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetOnLineDeviceModelOperation operation =
									new GetOnLineDeviceModelOperation( null, this, onlineDevModelId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object currentModelProps;
			operation.GetResult( out currentModelProps );
			return (OnLineDeviceModelDO)currentModelProps;
		}

		public void UpdateMachineModel( ClientHandler currentClientHandler, MachineModelDO machineModel )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			UpdateMachineModelOperation operation = new UpdateMachineModelOperation( null, this, machineModel );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object outData;
			// The result is read and dropped, as in the delete requests above.
			operation.GetResult( out outData );
		}

		public Guid DuplicateMachineModel( ClientHandler currentClientHandler, Guid machineModelID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			DuplicateMachineModelOperation operation = new DuplicateMachineModelOperation( null, this, machineModelID );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object outData;
			operation.GetResult( out outData );
			// The id of the copy comes back boxed as a Guid.
			return (Guid)outData;
		}

		public Guid[] DuplicatePointModel( ClientHandler currentClientHandler, Guid modelPointID, int numberOfPoints )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// numberOfPoints passes unchanged; the ids of the created copies come back as an
			// array.
			DuplicatePointModelOperation operation = new DuplicatePointModelOperation( null, this, modelPointID, numberOfPoints );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object outData;
			operation.GetResult( out outData );
			return (Guid[])outData;
		}

		public Guid DuplicateElementModel( ClientHandler currentClientHandler, Guid elementModelID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			DuplicateElementModelOperation operation = new DuplicateElementModelOperation( null, this, elementModelID );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object outData;
			operation.GetResult( out outData );
			return (Guid)outData;
		}

		public Dictionary<Guid, KeyValuePair<SlideBearingDO, SlideBearingDO>> GetMachineSlideBearings(
															ClientHandler currentClientHandler,
															Guid machineID, Guid machineElementID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetMachineSlideBearingsOperation operation = new GetMachineSlideBearingsOperation( null, this, machineID, machineElementID );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object outData;
			operation.GetResult( out outData );
			// Each value pairs two records of the same type per key; the layout is set by the
			// operation.
			return (Dictionary<Guid, KeyValuePair<SlideBearingDO, SlideBearingDO>>)outData;
		}

		public Dictionary<Guid, KeyValuePair<List<RollingBearingDO>, List<RollingBearingDO>>> GetMachineRollingBearings(
															ClientHandler currentClientHandler,
															Guid machineID, Guid machineElementID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetMachineRollingBearingsOperation operation = new GetMachineRollingBearingsOperation( null, this, machineID, machineElementID );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object outData;
			operation.GetResult( out outData );
			// Same key-to-pair layout, with lists of rolling bearings on each side.
			return (Dictionary<Guid, KeyValuePair<List<RollingBearingDO>, List<RollingBearingDO>>>)outData;
		}


		public Dictionary<Guid, KeyValuePair<List<GearingDO>, List<GearingDO>>> GetMachineGearings(
															ClientHandler currentClientHandler,
															Guid machineID, Guid machineElementID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetMachineGearingsOperation operation = new GetMachineGearingsOperation( null, this, machineID, machineElementID );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object outData;
			operation.GetResult( out outData );
			// Same key-to-pair layout, with lists of gearings on each side.
			return (Dictionary<Guid, KeyValuePair<List<GearingDO>, List<GearingDO>>>)outData;
		}

		public Dictionary<Guid, SlideBearingDO> GetElementSlideBearings( ClientHandler currentClientHandler,
																		 Guid elementID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetElementSlideBearingsOperation operation = new GetElementSlideBearingsOperation( null, this, elementID );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object outData;
			operation.GetResult( out outData );
			return (Dictionary<Guid, SlideBearingDO>)outData;
		}

		public Dictionary<Guid, List<RollingBearingDO>> GetElementRollingBearings( ClientHandler currentClientHandler,
																		 Guid elementID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetElementRollingBearingsOperation operation = new GetElementRollingBearingsOperation( null, this, elementID );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object outData;
			operation.GetResult( out outData );
			return (Dictionary<Guid, List<RollingBearingDO>>)outData;
		}

		public Dictionary<Guid, List<GearingDO>> GetElementGearings( ClientHandler currentClientHandler,
																	 Guid elementID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetElementGearingsOperation operation = new GetElementGearingsOperation( null, this, elementID );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object outData;
			operation.GetResult( out outData );
			return (Dictionary<Guid, List<GearingDO>>)outData;
		}

		public void SetMachineSlideBearings( ClientHandler currentClientHandler, Guid machineID, Guid machineElementID,
											 Guid pointSettingID, SlideBearingProperties slideBearingProperties )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// The machine, element and point-setting ids together select where the properties are
			// written.
			SetMachineSlideBearingsOperation operation =
								new SetMachineSlideBearingsOperation( null, this, machineID, machineElementID,
																	  pointSettingID, slideBearingProperties );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
		}

		public void SetMachineRollingBearings( ClientHandler currentClientHandler, Guid machineID, Guid machineElementID,
											 Guid pointSettingID, List<RollingBearingDO> rollingBearings )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			SetMachineRollingBearingsOperation operation =
								new SetMachineRollingBearingsOperation( null, this, machineID, machineElementID,
																	  pointSettingID, rollingBearings );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
		}

		public void SetMachineGearings( ClientHandler currentClientHandler, Guid machineID, Guid machineElementID,
											 Guid pointSettingID, List<GearingDO> gearings )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			SetMachineGearingsOperation operation =
								new SetMachineGearingsOperation( null, this, machineID, machineElementID,
																	  pointSettingID, gearings );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
		}

		public void UpdateMachineModelElement( ClientHandler currentClientHandler, MachineModelElement machineModelElement )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			UpdateMachineModelElementOperation operation =
								new UpdateMachineModelElementOperation( null, this, machineModelElement );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
		}

		public void UpdateOnLineDeviceModel( ClientHandler currentClientHandler, OnlineDeviceProperties deviceModel )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			UpdateOnLineDeviceModelOperation operation = new UpdateOnLineDeviceModelOperation( null, this, deviceModel );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object outData;
			operation.GetResult( out outData );
		}

		public void SetOnLineDeviceChannels( ClientHandler currentClientHandler, Guid deviceId,
											List<ChannelConfigDO> arrVibro,
											List<ChannelConfigDO> arrTacho,
											List<SauChannelConfigDO> arrSau )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			SetOnLineDeviceModelChannelsOperation operation =
									new SetOnLineDeviceModelChannelsOperation( null, this, deviceId,
																			arrVibro, arrTacho, arrSau );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object outData;
			operation.GetResult( out outData );
		}

		public bool IsOnlineDeviceLogicalNumberAvailable( ClientHandler currentClientHandler, Guid machineID, Guid deviceID, int number )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			CheckOnlineDeviceNumberOperation operation =
									new CheckOnlineDeviceNumberOperation( null, this, machineID, deviceID, number );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object outData;
			operation.GetResult( out outData );

			// A bool unboxing, so the operation must return a boxed bool.
			return (bool)outData;
		}

		public void GetMachineModelPoints( ClientHandler currentClientHandler, Guid machineModelId, out PointsDO arrPoints, SignalTypes signalType )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetMachineModelPointsOperation operation =
								new GetMachineModelPointsOperation( null, this, machineModelId, signalType );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object currentModelPoints;
			operation.GetResult( out currentModelPoints );
			// The signal type is passed to the operation, and the result comes back through the
			// out parameter.
			arrPoints = (PointsDO)currentModelPoints;
		}

		public BaseOperation BeginSetMachineModelPoints( ClientHandler currentClientHandler, Guid machineModelId,
													PointsDO arrPoints, bool allCreateNew )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// A long-running setter: it takes the client's slot and returns without running.
			SetMachineModelsPointsOperation operation =
							new SetMachineModelsPointsOperation( null, this, machineModelId, arrPoints, allCreateNew );
			InitializeOperation( operation, currentClientHandler );
			return operation;
		}

		public BaseOperation BeginSetElementModelPoints( ClientHandler currentClientHandler, Guid elementModelId,
													ModelPointsDO arrModelPoints, bool allCreateNew )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			SetElementModelPointsOperation operation =
							new SetElementModelPointsOperation( null, this, elementModelId, arrModelPoints, allCreateNew );
			InitializeOperation( operation, currentClientHandler );
			return operation;
		}

		public MonitoringFormulaDO[] GetMachineModelMonitoringFormulas( ClientHandler currentClientHandler,
											 Guid MachineModelId )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetMachineModelMonitoringFormulasOperation operation =
						new GetMachineModelMonitoringFormulasOperation( null, this, MachineModelId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object currentModelFormulas;
			operation.GetResult( out currentModelFormulas );
			return (MonitoringFormulaDO[])currentModelFormulas;
		}

		public BaseOperation BeginSetMachineModelMonitoringFormulas( ClientHandler currentClientHandler,
								Guid MachineModelId, MonitoringFormulaDO[] formulasDO, bool allCreateNew )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			SetMachineModelMonitoringFormulasOperation operation =
									new SetMachineModelMonitoringFormulasOperation( null, this, MachineModelId,
																				formulasDO, allCreateNew );
			// Of the three async model setters here, this one alone copies m_DBName into the
			// operation.
			operation.DBName = m_DBName;
			InitializeOperation( operation, currentClientHandler );
			return operation;
		}

		public RotationFreqDO[] GetMachineModelRotations( ClientHandler currentClientHandler,
											 Guid MachineModelElementId )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetMachineModelRotationOperation operation =
					new GetMachineModelRotationOperation( null, this, MachineModelElementId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object rotations;
			operation.GetResult( out rotations );
			return (RotationFreqDO[])rotations;
		}

		public void SetMachineModelRotation( ClientHandler currentClientHandler, Guid MachineModelElementId, RotationFreqDO[] rotationsDO,
											bool deleteMeasurements )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// deleteMeasurements passes to the operation unchanged.
			SetMachineModelRotationOperation operation =
					new SetMachineModelRotationOperation( null, this, MachineModelElementId,
																rotationsDO, deleteMeasurements );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
		}

		public FamilyDO[] GetMachineModelFamilies( ClientHandler currentClientHandler,
													 Guid MachineModelId )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetMachineModelFamilyOperation operation =
					new GetMachineModelFamilyOperation( null, this, MachineModelId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object dataOfFamilies;
			operation.GetResult( out dataOfFamilies );
			return (FamilyDO[])dataOfFamilies;
		}

		public void SetMachineModelFamilies( ClientHandler currentClientHandler, Guid MachineModelId,
														FamilyDO[] familiesDO )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// The families array is passed in one call.
			SetMachineModelFamilyOperation operation =
					new SetMachineModelFamilyOperation( null, this, MachineModelId, familiesDO );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
		}
		#endregion

		#region DataBase
		public DBPropertiesDO GetDBProperties( ClientHandler currentClientHandler )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetDBPropertiesOperation operation = new GetDBPropertiesOperation( null, this );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			object db;
			operation.GetResult( out db );
			// as returns null for a missing or wrongly typed result, so this method never throws
			// at the cast.
			return db as DBPropertiesDO;
		}

		/// <summary>
		/// Unlike the overload above, this one skips the database-state check, and the dbName
		/// argument is not used; the operation reads this instance's database.
		/// </summary>
		public DBPropertiesDO GetDBProperties( ClientHandler currentClientHandler, string dbName )
		{
			CheckClientOperation( currentClientHandler );

			// Same operation type as the overload above.
			GetDBPropertiesOperation operation = new GetDBPropertiesOperation( null, this );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			object db;
			operation.GetResult( out db );
			return db as DBPropertiesDO;
		}

		/// <summary>
		/// There is no database-state check here, only the per-client check.
		/// </summary>
		public void SetDBProperties( ClientHandler currentClientHandler, Zenledor.DomainObjects.Database dbProps )
		{
			CheckClientOperation( currentClientHandler );

			// The properties object is passed to the operation unchanged.
			SetDBPropertiesOperation operation = new SetDBPropertiesOperation( null, this, dbProps );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
		}

		/// <summary>
		/// The dbName argument is not used, and there is no database-state check. A null result
		/// fails the DateTime unboxing.
		/// </summary>
		public DateTime GetDBCreationDate( ClientHandler currentClientHandler, string dbName )
		{
			CheckClientOperation( currentClientHandler );

			GetDBCreationDateOperation operation = new GetDBCreationDateOperation( null, this );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			object date;
			operation.GetResult( out date );
			// A DateTime unboxing, so the operation must return a boxed DateTime.
			return (DateTime)date;
		}
		#endregion

		#region Organization
		public Guid AddOrganization( ClientHandler currentClientHandler, OrganizationDO organization )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			AddOrganizationOperation operation = new AddOrganizationOperation( null, this, organization );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object organizationId;
			operation.GetResult( out organizationId );
			// The new organization's id comes back as a Guid.
			return (Guid)organizationId;
		}

		public OrganizationDO DuplicateOrganization( ClientHandler currentClientHandler, Guid fromOrganization )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			DuplicateOrganizationOperation operation = new DuplicateOrganizationOperation( null, this, fromOrganization );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object newOrganization;
			operation.GetResult( out newOrganization );
			// The copy comes back as an OrganizationDO.
			return (OrganizationDO)newOrganization;
		}

		public VDEFacade.PlantDO DuplicatePlant( ClientHandler currentClientHandler, Guid fromPlant, Guid toOrganization )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			DuplicatePlantOperation operation = new DuplicatePlantOperation( null, this, fromPlant, toOrganization );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object newPlant;
			operation.GetResult( out newPlant );
			return (PlantDO)newPlant;
		}
		public VDEFacade.DivisionDO DuplicateDivision( ClientHandler currentClientHandler, Guid fromDivision, Guid toPlant, Guid toDivision )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// The source division and both target ids are passed to the operation.
			DuplicateDivisionOperation operation = new DuplicateDivisionOperation( null, this, fromDivision, toPlant, toDivision );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object newDivision;
			operation.GetResult( out newDivision );
			return (DivisionDO)newDivision;
		}
		public VDEFacade.WorkShopDO DuplicateWorkShop( ClientHandler currentClientHandler, Guid fromWorkShop, Guid toPlant, Guid toDivision )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			DuplicateWorkShopOperation operation = new DuplicateWorkShopOperation( null, this, fromWorkShop, toPlant, toDivision );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object newWorkShop;
			operation.GetResult( out newWorkShop );
			return (WorkShopDO)newWorkShop;
		}
		public VDEFacade.MachineDO DuplicateMachine( ClientHandler currentClientHandler, Guid fromMachine, Guid toWorkShop )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			DuplicateMachineOperation operation = new DuplicateMachineOperation( null, this, fromMachine, toWorkShop );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object newMachine;
			operation.GetResult( out newMachine );
			return (MachineDO)newMachine;
		}
		public VDEFacade.OrganizationDO[] GetOrganizations( ClientHandler currentClientHandler )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetOrganizationsOperation operation = new GetOrganizationsOperation( null, this );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object organizations;
			operation.GetResult( out organizations );

			// A reference cast, so a null result comes back as null.
			return (OrganizationDO[])organizations;
		}

		public void DeleteOrganization( ClientHandler currentClientHandler, Guid organizationId )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			DeleteOrganizationOperation operation = new DeleteOrganizationOperation( null, this, organizationId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object currentOrganizationId;
			operation.GetResult( out currentOrganizationId );
		}

		public void UpdateOrganization( ClientHandler currentClientHandler, OrganizationDO organization )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			UpdateOrganizationOperation operation = new UpdateOrganizationOperation( null, this, organization );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
		}

		public int AddRecomendation( ClientHandler currentClientHandler, RecomendationDO recomendation )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			AddRecomendationOperation operation = new AddRecomendationOperation( null, this, recomendation );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object recomendationCode;
			operation.GetResult( out recomendationCode );
			// An int unboxing, so the operation must return exactly a boxed int.
			return (int)recomendationCode;
		}

		public void DeleteRecomendation( ClientHandler currentClientHandler, int recomendationId )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			DeleteRecomendationOperation operation = new DeleteRecomendationOperation( null, this, recomendationId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object deletedCode;
			operation.GetResult( out deletedCode );
		}

		public void UpdateRecomendation( ClientHandler currentClientHandler, int curCode,
															RecomendationDO recomendation )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			UpdateRecomendationOperation operation = new UpdateRecomendationOperation( null, this, curCode, recomendation );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			// The current code and the new record are passed together.
			operation.ExecuteOperation( null );
		}

		public RecomendationDO[] GetRecomendations( ClientHandler currentClientHandler )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetRecomendationsOperation operation = new GetRecomendationsOperation( null, this );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object reccs;
			operation.GetResult( out reccs );
			return (RecomendationDO[])reccs;
		}

		public Guid AddPlant( ClientHandler currentClientHandler, Guid organizationId, PlantDO plant )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			AddPlantOperation operation = new AddPlantOperation( null, this, organizationId, plant );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object plantId;
			operation.GetResult( out plantId );
			// The new plant's id comes back as a Guid.
			return (Guid)plantId;
		}

		public PlantDO[] GetPlants( ClientHandler currentClientHandler, Guid organizationId )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetPlantsOperation operation = new GetPlantsOperation( null, this, organizationId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object plantList;
			operation.GetResult( out plantList );

			return (PlantDO[])plantList;
		}

		public void DeletePlant( ClientHandler currentClientHandler, Guid plantId )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			DeletePlantOperation operation = new DeletePlantOperation( null, this, plantId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object currentPlantId;
			operation.GetResult( out currentPlantId );
		}

		public void UpdatePlant( ClientHandler currentClientHandler, PlantDO plant )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			UpdatePlantOperation operation = new UpdatePlantOperation( null, this, plant );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
		}
		#endregion

		#region WorkShop
		public Guid AddWorkshop( ClientHandler currentClientHandler, Guid plantId, Guid divisionId, WorkShopDO workshop )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// Both the plant and the division ids are passed, together with the workshop.
			AddWorkshopOperation operation = new AddWorkshopOperation( null, this, plantId, divisionId, workshop );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object shopId;
			operation.GetResult( out shopId );
			return (Guid)shopId;
		}

		public WorkShopDO[] GetWorkshops( ClientHandler currentClientHandler, Guid plantId, Guid divisionId )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetWorkshopsOperation operation = new GetWorkshopsOperation( null, this, plantId, divisionId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object workshopList;
			operation.GetResult( out workshopList );
			return (WorkShopDO[])workshopList;
		}

		public void DeleteWorkshop( ClientHandler currentClientHandler, Guid workshopId )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			DeleteWorkShopOperation operation = new DeleteWorkShopOperation( null, this, workshopId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object currentWorkShopId;
			operation.GetResult( out currentWorkShopId );
		}

		public void UpdateWorkshop( ClientHandler currentClientHandler, WorkShopDO workshop )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			UpdateWorkshopOperation operation = new UpdateWorkshopOperation( null, this, workshop );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
		}

		public Guid AddWorkshopServer( ClientHandler currentClientHandler, Guid workshopId, WorkShopServerDO workshopServer )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			AddWorkShopServerOperation operation = new AddWorkShopServerOperation( null, this, workshopId, workshopServer );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object wsServerId;
			operation.GetResult( out wsServerId );
			// The new server's id comes back as a Guid.
			return (Guid)wsServerId;
		}

		public WorkShopServerDO GetWorkshopServer( ClientHandler currentClientHandler, Guid workshopId )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetWorkshopServerOperation operation = new GetWorkshopServerOperation( null, this, workshopId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object wsList;
			operation.GetResult( out wsList );
			return (WorkShopServerDO)wsList;
		}

		public void DeleteWorkshopServer( ClientHandler currentClientHandler, Guid workshopId )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			DeleteWorkshopServerOperation operation = new DeleteWorkshopServerOperation( null, this, workshopId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object currentWorkshopId;
			operation.GetResult( out currentWorkshopId );
		}

		public void UpdateWorkshopServer( ClientHandler currentClientHandler,	WorkShopServerDO workshopServer )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			UpdateWorkshopServerOperation operation = new UpdateWorkshopServerOperation( null, this, workshopServer );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
		}
		#endregion

		#region Division
		public Guid AddDivision( ClientHandler currentClientHandler, Guid PlantId, Guid SubDivisionId, DivisionDO division )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// PlantId and SubDivisionId are passed together with the division.
			AddDivisionOperation operation = new AddDivisionOperation( null, this, PlantId, SubDivisionId, division );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object subDivId;
			operation.GetResult( out subDivId );
			return (Guid)subDivId;
		}

		public DivisionDO[] GetDivisions( ClientHandler currentClientHandler, Guid plantId, Guid subDivisionId )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetDivisionsOperation operation = new GetDivisionsOperation( null, this, plantId, subDivisionId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object divisionList;
			operation.GetResult( out divisionList );

			// A reference cast, so a null result comes back as null.
			return (DivisionDO[])divisionList;
		}

		public void DeleteDivision( ClientHandler currentClientHandler, Guid divisionId )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			DeleteDivisionOperation operation = new DeleteDivisionOperation( null, this, divisionId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object currentDivisionId;
			operation.GetResult( out currentDivisionId );
		}

		public void UpdateDivision( ClientHandler currentClientHandler, DivisionDO division )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			UpdateDivisionOperation operation = new UpdateDivisionOperation( null, this, division );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
		}
		#endregion

		#region Machine
		public Guid AddMachine( ClientHandler currentClientHandler, Guid MachineModelId,
								Guid ShopId, MachineDO machine )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// The machine is created from the given model inside the given shop.
			AddMachineOperation operation = new AddMachineOperation( null, this, MachineModelId, ShopId, machine );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object addedMachineId;
			operation.GetResult( out addedMachineId );
			return (Guid)addedMachineId;
		}

		public MachineDO[] GetMachines( ClientHandler currentClientHandler, Guid ShopId )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetMachineOperation operation = new GetMachineOperation( null, this, ShopId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object machineList;
			operation.GetResult( out machineList );

			return (MachineDO[])machineList;
		}

		public void DeleteMachine( ClientHandler currentClientHandler, Guid machineId )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			DeleteMachineOperation operation = new DeleteMachineOperation( null, this, machineId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object currentMachineId;
			operation.GetResult( out currentMachineId );
		}

		public void UpdateMachine( ClientHandler currentClientHandler, MachineDO machine )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			UpdateMachineOperation operation = new UpdateMachineOperation( null, this, machine );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
		}

		public ElementDO[] GetMachineElements( ClientHandler currentClientHandler, Guid MachineId )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetMachineElementsListOperation operation =
											new GetMachineElementsListOperation( null, this, MachineId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object elements;
			operation.GetResult( out elements );
			// A reference cast, so a null result comes back as null.
			return (ElementDO[])elements;
		}

		public void UpdateMachineElement( ClientHandler currentClientHandler, ElementDO element )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			UpdateMachineElementOperation operation = new UpdateMachineElementOperation( null, this, element );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
		}
		#endregion

		#region OnLineDevices
		public OnLineDeviceDO[] GetOnLineDevices( ClientHandler currentClientHandler, Guid MachineId )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetOnLineDeviceListOperation operation =
											new GetOnLineDeviceListOperation( null, this, MachineId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object devices;
			operation.GetResult( out devices );
			// A reference cast, so a null result comes back as null.
			return (OnLineDeviceDO[])devices;
		}

		public void SetOnLineDevice( ClientHandler currentClientHandler, OnLineDeviceDO onLineDevice )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			SetOnLineDeviceOperation operation = new SetOnLineDeviceOperation( null, this, onLineDevice );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
		}
		#endregion

		#region Routes
		public RouteDO[] GetRoutes( ClientHandler currentClientHandler, Guid shopId )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetRoutesOperation operation = new GetRoutesOperation( null, this, shopId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object routes;
			operation.GetResult( out routes );
			return (RouteDO[])routes;
		}

		public RouteDO[] GetRoutes( ClientHandler currentClientHandler,
									Guid organisationId,
									Guid plantId, Guid shopId,
									RefTableDataObjects deviceParams )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// This overload adds the organisation, plant and reference-table inputs to the same
			// operation type.
			GetRoutesOperation operation = new GetRoutesOperation( null, this, organisationId,
																plantId, shopId, deviceParams );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object routes;
			operation.GetResult( out routes );
			return (RouteDO[])routes;
		}

		/// <summary>
		/// Any failure to look up the version is reported as uint.MaxValue, not as an exception.
		/// Callers can only tell a failure apart by that value.
		/// </summary>
		public uint GetLastProgramVersionFor( DataSourceTypes deviceType )
		{
			try
			{
				// The lookup goes through a type-level member, not through this instance, so it
				// needs neither an open database nor a client.
				return DeviceVersionsProvider.DeviceVersionsRepository.GetLastKeyForData( deviceType );
			}
			catch
			{
				return uint.MaxValue;
			}
		}

		public void SetRoutes( ClientHandler currentClientHandler, Guid shopId,
								RouteDO[] arrRoutes )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			SetRoutesOperation operation =
							new SetRoutesOperation( null, this, shopId, arrRoutes );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
		}
		#endregion

		#region Operations

		public BaseOperation ImportInspectionsDataToDB( ClientHandler currentClientHandler, bool isHaveManualData, int filesCount,
										InspectionsSource inspectionsSource )
		{
			// Inspections import needs the database both open and present.
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );
			ImportFile2DBOperation operation = new ImportFile2DBOperation( null, this, isHaveManualData, filesCount, inspectionsSource );

			InitializeOperation( operation, currentClientHandler );

			return operation;
		}
		/// <summary>
		/// These import entry points all build the same ImportFile2DBOperation from the same
		/// arguments; they differ only in the public name the client calls.
		/// </summary>
		public BaseOperation ImportORTPointsDataToDB( ClientHandler currentClientHandler, bool isHaveManualData, int filesCount,
										InspectionsSource inspectionsSource )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );
			ImportFile2DBOperation operation = new ImportFile2DBOperation( null, this, isHaveManualData, filesCount, inspectionsSource );

			InitializeOperation( operation, currentClientHandler );

			return operation;
		}
		public BaseOperation ImportBumpTestPointsDataToDB( ClientHandler currentClientHandler, bool isHaveManualData, int filesCount,
										InspectionsSource inspectionsSource )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );
			ImportFile2DBOperation operation = new ImportFile2DBOperation( null, this, isHaveManualData, filesCount, inspectionsSource );

			InitializeOperation( operation, currentClientHandler );

			return operation;
		}
		public BaseOperation ImportAPFRunUpCoastDownPointsDataToDB( ClientHandler currentClientHandler, bool isHaveManualData, int filesCount,
										InspectionsSource inspectionsSource )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );
			ImportFile2DBOperation operation = new ImportFile2DBOperation( null, this, isHaveManualData, filesCount, inspectionsSource );

			InitializeOperation( operation, currentClientHandler );

			return operation;
		}
		public BaseOperation ImportLongSignalPointsDataToDB( ClientHandler currentClientHandler, bool isHaveManualData, int filesCount,
										InspectionsSource inspectionsSource )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );
			ImportFile2DBOperation operation = new ImportFile2DBOperation( null, this, isHaveManualData, filesCount, inspectionsSource );

			InitializeOperation( operation, currentClientHandler );

			return operation;
		}

		public BaseOperation ImportInspections2DB( ClientHandler currentClientHandler, bool isHaveManualData, int filesCount,
										InspectionsSource inspectionsSource )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );
			// Same operation and arguments as the other import entry points.
			ImportFile2DBOperation operation = new ImportFile2DBOperation( null, this, isHaveManualData, filesCount, inspectionsSource );

			InitializeOperation( operation, currentClientHandler );

			return operation;
		}

		public BaseOperation ExportInspectionsDataToFile( ClientHandler currentClientHandler, Guid[] machines, ExportDataFormat formatAs, ExportRange range, DateTime rangeBegin, DateTime rangeEnd, ExportStorageOption storeAs, bool generateMonthlyFolders, string destination )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// Every export argument reaches this operation, unlike the point exports below.
			ExportInspectionsOperation operation = new ExportInspectionsOperation( null, this, machines, formatAs, range, rangeBegin, rangeEnd, storeAs, generateMonthlyFolders, destination );

			InitializeOperation( operation, currentClientHandler );

			return operation;
		}
		/// <summary>
		/// Only the shop, machine, point ids, destination and storage option reach the operation.
		/// The format, range, dates and monthly-folder flag are accepted but not passed on.
		/// </summary>
		public BaseOperation ExportORTPointsDataToFile( ClientHandler currentClientHandler,
							Guid shopID, Guid machineID, Guid[] ortPointIDs, ExportDataFormat formatAs, ExportRange range, DateTime rangeBegin, DateTime rangeEnd,
							ExportStorageOption storeAs, bool generateMonthlyFolders, string destination )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			ExportORTPointsOperation operation = new ExportORTPointsOperation( null, this, shopID, machineID, ortPointIDs, destination, storeAs );

			InitializeOperation( operation, currentClientHandler );

			return operation;
		}
		public BaseOperation ExportBumpTestPointsDataToFile( ClientHandler currentClientHandler,
							Guid shopID, Guid machineID, Guid[] bumpTestPointIDs,
							ExportDataFormat formatAs, ExportRange range, DateTime rangeBegin, DateTime rangeEnd,
							ExportStorageOption storeAs, bool generateMonthlyFolders, string destination )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// Same narrowing as ExportORTPointsDataToFile: the format, range, dates and
			// monthly-folder flag stop here.
			ExportBumpTestPointsOperation operation = new ExportBumpTestPointsOperation( null, this, shopID, machineID, bumpTestPointIDs, destination, storeAs );

			InitializeOperation( operation, currentClientHandler );

			return operation;
		}
		public BaseOperation ExportAPFRunUpCoastDownPointsDataToFile( ClientHandler currentClientHandler,
							Guid shopID, Guid machineID, Guid[] pointIDs, ExportDataFormat formatAs, ExportRange range,
							DateTime rangeBegin, DateTime rangeEnd,
							ExportStorageOption storeAs, bool generateMonthlyFolders, string destination )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			ExportAPFRunUpCoastDownPointsOperation operation = new ExportAPFRunUpCoastDownPointsOperation( null, this, shopID, machineID, pointIDs, destination, storeAs );

			InitializeOperation( operation, currentClientHandler );

			return operation;
		}
		public BaseOperation ExportLongSignalPointsDataToFile( ClientHandler currentClientHandler,
							Guid shopID, Guid machineID, Guid[] pointIDs, ExportDataFormat formatAs, ExportRange range,
							DateTime rangeBegin, DateTime rangeEnd,
							ExportStorageOption storeAs, bool generateMonthlyFolders, string destination )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// The operation gets the shop, machine, point ids, destination and storage option
			// only.
			ExportLongSignalPointsOperation operation = new ExportLongSignalPointsOperation( null, this, shopID, machineID, pointIDs, destination, storeAs );

			InitializeOperation( operation, currentClientHandler );

			return operation;
		}

		#endregion

		#region ModelTransducers
		public Guid AddModelTransducer( ClientHandler currentClientHandler, ModelTransducerDO modelTransducer )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			AddModelTransducerOperation operation = new AddModelTransducerOperation( null, this, modelTransducer );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			object currentModelTransducerId;
			operation.GetResult( out currentModelTransducerId );
			// The new transducer's id comes back as a Guid.
			return (Guid)currentModelTransducerId;
		}

		public void DeleteModelTransducer( ClientHandler currentClientHandler, Guid mtrsId )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			DeleteModelTransducerOperation operation = new DeleteModelTransducerOperation( null, this, mtrsId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
		}

		public ModelTransducerDO[] GetModelTransducersList( ClientHandler currentClientHandler )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetModelTransducersListOperation operation = new GetModelTransducersListOperation( null, this );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object result;
			operation.GetResult( out result );
			return (ModelTransducerDO[])result;
		}

		public void UpdateModelTransducer( ClientHandler currentClientHandler, ModelTransducerDO modelTransducer )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			UpdateModelTransducerOperation operation = new UpdateModelTransducerOperation( null, this, modelTransducer );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
		}

		#endregion

		#region Analysis
		/// <summary>
		/// Declared virtual, so a subclass can replace this lookup; the three analysis requests are
		/// the only virtual members of the class.
		/// </summary>
		public virtual PointInfoDO[] GetPointInfo( ClientHandler currentClientHandler, Guid machineID, Guid[] pointID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetPointInfoOperation operation = new GetPointInfoOperation( null, this, machineID, pointID );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object pointDescr;
			operation.GetResult( out pointDescr );

			return (PointInfoDO[])pointDescr;
		}

		public virtual ChannelInfoDO[] GetChannelInfo( ClientHandler currentClientHandler, Guid machineModelID, Guid elementInMMID, Guid[] channelID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetChannelInfoOperation operation = new GetChannelInfoOperation( null, this, machineModelID, elementInMMID, channelID );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object channelDescr;
			operation.GetResult( out channelDescr );
			return (ChannelInfoDO[])channelDescr;
		}

		public virtual ParameterInfoDO[] GetMMParameterInfo( ClientHandler currentClientHandler, ParameterInfoDO[] parameterID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetMMParameterInfoOperation operation = new GetMMParameterInfoOperation( null, this, parameterID );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object parameterInfo;
			operation.GetResult( out parameterInfo );
			// The parameter array that describes the request is also the shape of the result.
			return (ParameterInfoDO[])parameterInfo;
		}
		#endregion

		#region Config
		/// <summary>
		/// Unlike the other operations, the edit context is initialized but neither placed in
		/// m_OperationsList nor given a completion handler. It runs only when EndConfig executes
		/// it, and EndConfig ignores a null operation.
		/// </summary>
		public BaseOperation BeginConfig( ClientHandler currentClientHandler )
		{
			// Both checks run at the start of the edit, but nothing checks again when the edit
			// ends.
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			EditionContextOperation operation =
						new EditionContextOperation( null, this, currentClientHandler );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			return operation;
		}

		public void EndConfig( ClientHandler currentClientHandler, BaseOperation operation )
		{
			if( operation != null )
			{
				// Whatever BeginConfig returned is run as is, even if the database has been closed
				// in between; no client or state check is repeated.
				operation.ExecuteOperation( null );
			}
		}
		#endregion

		/// <summary>
		/// Returns null instead of throwing when the database is not open.
		/// </summary>
		public BaseOperation BeginTestOperation( ClientHandler currentClientHandler )
		{
			if( !m_IsDBOpened )
			{
				return null;
			}
			// The per-client check still runs, so a client with a pending operation gets an
			// exception, not null.
			CheckClientOperation( currentClientHandler );

			TestOperation operation = new TestOperation( null, this );
			InitializeOperation( operation, currentClientHandler );
			return operation;
		}
		#region Trends
		/// <summary>
		/// The trend requests below skip both the database-state and the per-client checks. They
		/// run synchronously and dispose the operation themselves before returning. The result is
		/// cast with as, so a result of the wrong type comes back as null.
		/// </summary>
		public TrendsFamilyDataDO GetPointParameterTrends( ClientHandler currentClientHandler, Guid machineID, Guid pointID,
					DirectionTypes directionType, DateTime beginDateTime, DateTime endDateTime, NamesPointsShowModes smNamePoint )
		{
			GetPointParameterTrendsOperation operation = new GetPointParameterTrendsOperation( null, this,
													machineID, pointID, directionType, beginDateTime, endDateTime, smNamePoint );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object res;
			operation.GetResult( out res );
			operation.Dispose();
			// Dispose runs after GetResult, so the result is read before the operation is
			// released.
			return res as TrendsFamilyDataDO;
		}

		public TrendsFamilyDataDO GetORTPointParameterTrends( ClientHandler currentClientHandler, Guid machineID,
									Guid pointID, Guid channelSettingID, DateTime beginDateTime, DateTime endDateTime )
		{
			GetORTPointParameterTrendsOperation operation = new GetORTPointParameterTrendsOperation( null, this,
													machineID, pointID, channelSettingID,
													beginDateTime, endDateTime );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object res;
			operation.GetResult( out res );
			operation.Dispose();
			return res as TrendsFamilyDataDO;
		}

		public TrendsFamilyDataDO GetSingleRegimeParameterTrend( ClientHandler currentClientHandler,
							Guid machineID, Guid pointID, DateTime beginDateTime, DateTime endDateTime )
		{
			GetRegimeParameterTrendsOperation operation = new GetRegimeParameterTrendsOperation( null, this,
															machineID, pointID, beginDateTime, endDateTime );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object res;
			operation.GetResult( out res );
			operation.Dispose();

			return res as TrendsFamilyDataDO;
		}

		public TrendsFamilyDataDO GetRegimeParameterTrends( ClientHandler currentClientHandler, Guid machineID,
																DateTime beginDateTime, DateTime endDateTime )
		{
			GetRegimeParameterTrendsOperation operation = new GetRegimeParameterTrendsOperation( null, this,
															machineID, Guid.Empty, beginDateTime, endDateTime );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object res;
			operation.GetResult( out res );
			operation.Dispose();

			return res as TrendsFamilyDataDO;
		}

		public TrendsFamilyDataDO GetSingleMachineFormulaTrend( ClientHandler currentClientHandler,
							Guid machineID, Guid parameterID, DateTime beginDateTime, DateTime endDateTime )
		{
			GetMachineFormulaTrendsOperation operation = new GetMachineFormulaTrendsOperation( null, this,
																machineID, parameterID, beginDateTime, endDateTime );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object res;
			operation.GetResult( out res );
			operation.Dispose();

			return res as TrendsFamilyDataDO;
		}

		public TrendsFamilyDataDO GetMachineFormulaTrends( ClientHandler currentClientHandler, Guid machineID,
														DateTime beginDateTime, DateTime endDateTime )
		{
			GetMachineFormulaTrendsOperation operation = new GetMachineFormulaTrendsOperation( null, this,
																machineID, Guid.Empty, beginDateTime, endDateTime );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object res;
			operation.GetResult( out res );
			operation.Dispose();

			return res as TrendsFamilyDataDO;
		}

		public TrendsFamilyDataDO GetArcTrends( ClientHandler currentClientHandler, Guid machineID, Guid familyID,
							DateTime beginDateTime, DateTime endDateTime, NamesPointsShowModes smNamePoint )
		{
			GetArcTrendsFamilyOperation operation =
				new GetArcTrendsFamilyOperation( null, this, machineID, familyID, beginDateTime, endDateTime,
												 smNamePoint );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object res;
			operation.GetResult( out res );
			operation.Dispose();

			return res as TrendsFamilyDataDO;
		}

		public TrendsFamilyAPFDataDO GetAPFDataTrends( ClientHandler currentClientHandler, Guid machineID,
										   Guid pointID, Guid channelSettingID )
		{
			// No date range is passed; the operation gets only the machine, point and channel ids.
			GetAPFDataTrendsOperation operation =
				new GetAPFDataTrendsOperation( null, this, machineID, pointID, channelSettingID);

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object res;
			operation.GetResult( out res );
			operation.Dispose();

			return res as TrendsFamilyAPFDataDO;
		}

		public DataIdentifierTrendsFamilyDataDO GetDataIdentifierTrends( ClientHandler currentClientHandler,
							DataIdentifierDO[] dataIdentifiers, DateTime beginDateTime, DateTime endDateTime )
		{
			// The identifier array and the time range go to the operation unchanged.
			GetDataIdentifierTrendsOperation operation =
				new GetDataIdentifierTrendsOperation( null, this, dataIdentifiers, beginDateTime, endDateTime ) ;

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object res;
			operation.GetResult( out res );
			operation.Dispose();

			return res as DataIdentifierTrendsFamilyDataDO;
		}

		#endregion

		#region Reports

		public SignalPointInspectionListDO GetSignalPointInspectionList( ClientHandler currentClientHandler,
											Guid machineID, Guid pointID, SignalTypes signalType )
		{
			// Unlike the trend requests, the report requests run both checks before building the
			// operation.
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetSignalPointInspectionListOperation operation =
				new GetSignalPointInspectionListOperation( null, this, machineID, pointID, signalType );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object res;
			operation.GetResult( out res );
			operation.Dispose();

			// as returns null for a wrongly typed result.
			return res as SignalPointInspectionListDO;
		}

		public SignalPointInspectionListDO GetSignalORTPointInspectionList( ClientHandler currentClientHandler,
											Guid machineID, Guid pointID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetSignalORTPointInspectionListOperation operation =
				new GetSignalORTPointInspectionListOperation( null, this, machineID, pointID );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object res;
			operation.GetResult( out res );
			operation.Dispose();

			return res as SignalPointInspectionListDO;
		}

		public SignalPointInspectionListDO GetLongSignalElementPointInspectionList( ClientHandler currentClientHandler,
											Guid machineID, Guid pointID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetLongSignalElementPointInspectionListOperation operation =
				new GetLongSignalElementPointInspectionListOperation( null, this, machineID, pointID);

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object res;
			operation.GetResult( out res );
			operation.Dispose();

			return res as SignalPointInspectionListDO;
		}

		public SignalPointInspectionListDO GetLongSignalMachinePointInspectionList( ClientHandler currentClientHandler, Guid machineID,
											Guid pointID, DateTime beginDateTime, DateTime endDateTime )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetLongSignalMachinePointInspectionListOperation operation =
				new GetLongSignalMachinePointInspectionListOperation( null, this, machineID, pointID,
																	  beginDateTime, endDateTime );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object res;
			operation.GetResult( out res );
			operation.Dispose();

			return res as SignalPointInspectionListDO;
		}

		public OrbitPointInspectionListDO GetOrbitPointInspectionList( ClientHandler currentClientHandler, Guid machineID,
																	   Guid pointID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetOrbitPointInspectionListOperation operation =
				new GetOrbitPointInspectionListOperation( null, this, machineID, pointID );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object res;
			operation.GetResult( out res );
			operation.Dispose();

			return res as OrbitPointInspectionListDO;
		}


		public OrbitPointInspectionListDO GetOrbitORTPointInspectionList( ClientHandler currentClientHandler, Guid machineID,
																	   Guid pointID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetOrbitORTPointInspectionListOperation operation =
				new GetOrbitORTPointInspectionListOperation( null, this, machineID, pointID );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object res;
			operation.GetResult( out res );
			// The result is returned straight after GetResult; as returns null for a wrongly typed
			// result.
			return res as OrbitPointInspectionListDO;
		}

		public SignalChannelDataDO[] GetSignalChannelDatas( ClientHandler currentClientHandler, Guid[] dataIds,
																		SignalTypes signalType )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetSignalChannelDatasOperation operation =
				new GetSignalChannelDatasOperation( null, this, dataIds, signalType );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object res;
			operation.GetResult( out res );
			// as on an array type returns null for any result that is not that array type.
			return res as SignalChannelDataDO[];
		}
		public SignalChannelDataDO[] GetSignalORTChannelDatas( ClientHandler currentClientHandler, Guid[] dataIds)
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetSignalORTChannelDatasOperation operation =
				new GetSignalORTChannelDatasOperation( null, this, dataIds );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object res;
			operation.GetResult( out res );
			return res as SignalChannelDataDO[];
		}

		public SignalChannelDataDO[] GetLongSignalChannelDatas( ClientHandler currentClientHandler, Guid[] dataIds )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetLongSignalChannelDatasOperation operation =
				new GetLongSignalChannelDatasOperation( null, this, dataIds );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object res;
			operation.GetResult( out res );
			return res as SignalChannelDataDO[];
		}

		public float GetRotationData( ClientHandler currentClientHandler, Guid machineID, int pointNumber, Guid eventID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetRotationDataOperation operation =
					new GetRotationDataOperation( null, this, machineID, pointNumber, eventID );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object res;
			operation.GetResult( out res );
			operation.Dispose();

			// A float unboxing, so the operation must return a boxed float.
			return (float)res;
		}

		public void SetMeasurementCommens( ClientHandler currentClientHandler, Guid dataId, string comments )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			SetMeasurementCommentOperation operation =
					new SetMeasurementCommentOperation( null, this, dataId, comments );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object res;
			operation.GetResult( out res );
			// The result is read and dropped before Dispose; the method returns nothing.
			operation.Dispose();
		}

		public void DeleteDatas( ClientHandler currentClientHandler, Guid[] datasId )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			DeleteDatasOperation operation = new DeleteDatasOperation( null, this, datasId );
				
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			// No result is read before disposal.
			operation.Dispose();
		}

		public string DeleteNodeData( ClientHandler currentClientHandler, string nodeFullPath, Guid machineID, Guid nodeID,
						DeleteDataNodeType nodeType, DateTime timeFrom, DateTime timeTo, DeleteDataModes deleteMode )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			DeleteNodeDataOperation operation =
					new DeleteNodeDataOperation( null, this, nodeFullPath, machineID, nodeID, nodeType,
						timeFrom, timeTo, deleteMode );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object res;
			operation.GetResult( out res );

			operation.Dispose();

			// A string cast, so a null result comes back as null.
			return (string)res;
		}

		public List<FamilyInfoCacheItem> GetFamiliesForFastTrends( ClientHandler currentClientHandler, Guid machineID,
																		Guid sliceID, bool getExtended )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetFamiliesForFastTrendsOperation operation =
						new GetFamiliesForFastTrendsOperation( null, this, machineID, sliceID, getExtended );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object res;
			operation.GetResult( out res );

			operation.Dispose();

			// A reference cast, so a null result comes back as null.
			return (List<FamilyInfoCacheItem>)res;
		}

		public Dictionary<Guid, FastTrendInspectionInfoDO> GetMachineTrendsDates( ClientHandler currentClientHandler,
																			Guid machineID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetMachineTrendsDatesOperation operation =
						new GetMachineTrendsDatesOperation( null, this, machineID );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object res;
			operation.GetResult( out res );

			operation.Dispose();

			// A reference cast, so a null result comes back as null.
			return ( Dictionary<Guid, FastTrendInspectionInfoDO>)res;
		}

		public Dictionary<Guid, FastTrendInspectionInfoDO> GetPointTrendsDates( ClientHandler currentClientHandler,
																				Guid machineID, Guid pointID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetPointTrendsDatesOperation operation =
						new GetPointTrendsDatesOperation( null, this, machineID, pointID );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object res;
			operation.GetResult( out res );

			operation.Dispose();

			return (Dictionary<Guid, FastTrendInspectionInfoDO>)res;
		}

		public FastTrendsFamilyDO GetFastTrendsChannel( ClientHandler currentClientHandler,
													Guid machineID, Guid pointID, Guid channelSettingID, Guid sliceID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetFastTrendsChannelOperation operation =
					new GetFastTrendsChannelOperation( null, this, machineID, pointID, channelSettingID, sliceID );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object res;
			operation.GetResult( out res );

			operation.Dispose();

			// A reference cast, so a null result comes back as null.
			return (FastTrendsFamilyDO)res;
		}

		public FastTrendsFamilyDO GetFastTrendsFamily( ClientHandler currentClientHandler, Guid machineID,
													Guid sliceID, FamilyInfoCacheItem family )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetFastTrendsFamilyOperation operation =
					new GetFastTrendsFamilyOperation( null, this, machineID, sliceID, family );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object res;
			operation.GetResult( out res );

			operation.Dispose();

			return (FastTrendsFamilyDO)res;
		}

		public IDictionary<DiscreteTrendRefTableIDs, ICollection<KeyValuePair<int, string>>> GetDiscreteTrendValues( ClientHandler currentClientHandler )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetDiscreteTrendValuesOperation operation =
					new GetDiscreteTrendValuesOperation( null, this );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object res;
			operation.GetResult( out res );

			operation.Dispose();

			// The result must be the exact interface-typed dictionary or be null.
			return (IDictionary<DiscreteTrendRefTableIDs, ICollection<KeyValuePair<int, string>>>)res;
		}

		public void DeleteTrendSlice( ClientHandler currentClientHandler, Guid sliceID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			DeleteTrendSliceOperation operation = new DeleteTrendSliceOperation( null, this, sliceID );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			// No result is read before disposal.
			operation.Dispose();
		}

		public Dictionary<Guid, DateTime> GetPointStopWaysDates( ClientHandler currentClientHandler, Guid machineID, Guid pointID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetPointStopWaysDatesOperation operation = new GetPointStopWaysDatesOperation( null, this, machineID, pointID );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object res;
			operation.GetResult( out res );
			operation.Dispose();

			return (Dictionary<Guid, DateTime>)res;
		}

		public RTTrends GetPointStopWays( ClientHandler currentClientHandler, Guid machineID, Guid pointID,
							Guid channelSettingID, Guid sliceID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetPointStopWaysOperation operation =
				new GetPointStopWaysOperation( null, this, machineID, pointID, channelSettingID, sliceID );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object res;
			operation.GetResult( out res );
			operation.Dispose();

			// A reference cast, so a null result comes back as null.
			return (RTTrends)res;
		}

		public DataPathDO[] GetSignalDataPath( ClientHandler currentClientHandler, Guid[] datasId )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetSignalDataPathOperation operation = new GetSignalDataPathOperation( null, this, datasId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object deleted;
			operation.GetResult( out deleted );

			operation.Dispose();

			// as returns null for a missing or wrongly typed result.
			return deleted as DataPathDO[];
		}

		public List<OrbitPointDataDO> GetOrbitPointData( ClientHandler currentClientHandler,
													List<Guid> inspectionId, Guid pointID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetOrbitPointDataOperation operation = new GetOrbitPointDataOperation( null, this, inspectionId, pointID );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object res;
			operation.GetResult( out res );

			operation.Dispose();

			// as returns null for a missing or wrongly typed result.
			return res as List<OrbitPointDataDO>;
		}

		public List<OrbitPointDataDO> GetOrbitORTPointData( ClientHandler currentClientHandler,
													List<Guid> inspectionId, Guid pointID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetOrbitORTPointDataOperation operation = new GetOrbitORTPointDataOperation( null, this, inspectionId, pointID );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object res;
			operation.GetResult( out res );

			operation.Dispose();

			return res as List<OrbitPointDataDO>;
		}

		/// <summary>
		/// Only the per-client check is done. The calculation is initialized but not registered, so
		/// it does not occupy the client's slot and is not cleared by CompletedOperation. The
		/// caller has to execute and dispose it.
		/// </summary>
		public BaseOperation BeginCalculateInspectionData( ClientHandler currentHandler,List<Guid> machineIDs)
		{
			CheckClientOperation( currentHandler);

			// The last constructor argument is always false from this entry point.
			CalcInspectionDataOperation operation = new CalcInspectionDataOperation(null, this, machineIDs, false );
			operation.Initialize(m_DataDispatcher, currentHandler );
			return operation;
		}

		/// <summary>
		/// Same contract as BeginCalculateInspectionData: initialized only, not registered or
		/// executed.
		/// </summary>
		public BaseOperation BeginCalculateFastTrendData( ClientHandler currentHandler, Guid machineID, Guid sliceID )
		{
			CheckClientOperation( currentHandler );

			// The machine and slice ids are the only inputs; the caller runs the operation.
			CalcFastTrendDataOperation operation = new CalcFastTrendDataOperation( null, this, machineID, sliceID );
			operation.Initialize(m_DataDispatcher, currentHandler );
			return operation;
		}

		#endregion

		#region Alarm-trip
		public Dictionary<Guid, SubEntitiesDO> GetDatabaseAlarms( ClientHandler currentClientHandler )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetDatabaseAlarmsOperation operation = new GetDatabaseAlarmsOperation( null, this );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object currentAlarmData;
			operation.GetResult( out currentAlarmData );
			// A reference cast, so a null result comes back as null.
			return (Dictionary<Guid, SubEntitiesDO>)currentAlarmData;
		}

		public PointAlarmsDO GetPointAlarms( ClientHandler currentClientHandler, Guid machineID,
											Guid pointID, DateTime timeFrom, DateTime timeTo )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetPointAlarmsOperation operation = new GetPointAlarmsOperation( null, this, machineID,
																pointID, timeFrom, timeTo );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object currentAlarmData;
			operation.GetResult( out currentAlarmData );
			// A reference cast, so a null result comes back as null.
			return (PointAlarmsDO)currentAlarmData;
		}

		public Dictionary<Guid, EventStatusTypes> GetOrbitAlarms( ClientHandler currentClientHandler, Guid machineID,
								Guid pointID,DateTime timeFrom, DateTime timeTo )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetOrbitAlarmsOperation operation = new GetOrbitAlarmsOperation( null, this,
															machineID, pointID, timeFrom, timeTo );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object currentAlarmData;
			operation.GetResult( out currentAlarmData );
			return (Dictionary<Guid, EventStatusTypes>)currentAlarmData;
		}

		#endregion

		#region Inspections

		public DateTime[] GetMinMaxDatesForMeasurementData( ClientHandler currentClientHandler, Guid[] machineIDs,
															MachineEventTypes[] eventTypes )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetMinMaxDatesForMeasurementDataOperation operation =
					new GetMinMaxDatesForMeasurementDataOperation( null, this, machineIDs, eventTypes);

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object res;
			operation.GetResult( out res );

			// DateTime[] is a reference type, so a null result passes this cast.
			return (DateTime[])res;
		}

		public InspectionsListDO GetInspectionsList( ClientHandler currentClientHandler, Guid machineID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetInspectionsListOperation operation =
						new GetInspectionsListOperation( null, this, machineID );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object res;
			operation.GetResult( out res );

			// A reference cast, so a null result comes back as null.
			return (InspectionsListDO)res;
		}

		public void DeleteInspection( ClientHandler currentClientHandler, Guid eventID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			DeleteInspectionOperation operation = new DeleteInspectionOperation( null, this, eventID );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			// No result is read; failures show only as exceptions.
			operation.ExecuteOperation( null );
		}

		public void SetInspectionBasic( ClientHandler currentClientHandler, Guid eventID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			SetInspectionBasicOperation operation = new SetInspectionBasicOperation( null, this, eventID );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
		}

		public void SetInspectionComment( ClientHandler currentClientHandler, Guid eventID, string comment )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			SetInspectionCommentOperation operation = new SetInspectionCommentOperation( null, this, eventID, comment );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
		}

		public void SetInspectionRecomendation( ClientHandler currentClientHandler, Guid eventID, InspectionRecommendationDO recomendation )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			SetInspectionRecommendation operation = new SetInspectionRecommendation( null, this, eventID, recomendation );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
		}

		public void DeleteInspectionRecomendation( ClientHandler currentClientHandler, Guid eventRecomendationID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			DeleteInspectionRecomendation operation = new DeleteInspectionRecomendation( null, this, eventRecomendationID );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
		}

		public InspectionMissingDataDO GetInspectionMissingData( ClientHandler currentClientHandler,
																	Guid eventID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetInspectionMissingDataOperation operation =
						new GetInspectionMissingDataOperation( null, this, eventID );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			object missingData;
			operation.GetResult( out missingData );

			// A reference cast, so a null result comes back as null.
			return (InspectionMissingDataDO)missingData;
		}

		public Dictionary<Guid, MachineEventParametersValuesDO> GetMachineParamValues( ClientHandler currentClientHandler, Guid machineID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetMachineParametersValuesOperation operation =
						new GetMachineParametersValuesOperation( null, this, machineID );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object outData;
			operation.GetResult( out outData );

			return (Dictionary<Guid, MachineEventParametersValuesDO>)outData;
		}

		#endregion

		#region GUIControl
		//Guid MachineID - Guid PointItem
		public Dictionary<Guid, Dictionary<Guid, Guid[]>> GetLongSignalPointsForGUI( ClientHandler currentClientHandler )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetLongSignalPointsForGUIOperation operation =
					new GetLongSignalPointsForGUIOperation( null, this );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object outData;
			operation.GetResult( out outData );

			// Each machine id maps to point entries and their id arrays; the layout is set by the
			// operation.
			return (Dictionary<Guid, Dictionary<Guid, Guid[]>>)outData;
		}

		public Dictionary<Guid, Dictionary<Guid, Guid[]>> GetAPFRunUpCoastDownPointsForGUI( ClientHandler currentClientHandler )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetAPFRunUpCoastDownPointsForGUIOperation operation =
					new GetAPFRunUpCoastDownPointsForGUIOperation( null, this );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object outData;
			operation.GetResult( out outData );

			return (Dictionary<Guid, Dictionary<Guid, Guid[]>>)outData;
		}

		//Guid MachineID - Guid PointItem
		public Dictionary<Guid, List<Guid>> GetORTPointsToDisplay( ClientHandler currentClientHandler,
																		DateTime timeFrom, DateTime timeTo )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetORTPointsToDisplayOperation operation =
					new GetORTPointsToDisplayOperation( null, this, timeFrom, timeTo );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object outData;
			operation.GetResult( out outData );

			// A reference cast, so a null result comes back as null.
			return (Dictionary<Guid, List<Guid>>)outData;
		}
		//Guid MachineID - Guid PointItem
		public Dictionary<Guid, List<Guid>> GetLongSignalsToDisplay( ClientHandler currentClientHandler,
																		DateTime timeFrom, DateTime timeTo )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetLongSignalsToDisplayOperation operation =
					new GetLongSignalsToDisplayOperation( null, this, timeFrom, timeTo );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object outData;
			operation.GetResult( out outData );

			return (Dictionary<Guid, List<Guid>>)outData;
		}

		public void SetMachineRegime( ClientHandler currentClientHandler, List<Guid> eventsToRunning,
																			List<Guid> eventsToStop )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// Both event lists go to one operation unchanged; an event present in both lists is
			// not filtered here.
			SetMachineRegimeOperation operation =
					new SetMachineRegimeOperation( null, this, eventsToRunning, eventsToStop );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
		}

		public void DeleteSynchroData( ClientHandler currentClientHandler, Guid machineID, Guid tachoPointID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			DeleteSynchWavesOperation operation =
					new DeleteSynchWavesOperation( null, this, machineID, tachoPointID );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			// The machine and tacho-point ids are passed unchanged; no result is read.
			operation.ExecuteOperation( null );
		}

		public void GetMinMaxEventTime( ClientHandler currentClientHandler, out DateTime minEventTime,
												out DateTime maxEventTime )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetMinMaxEventTimeOperation operation = new GetMinMaxEventTimeOperation( null, this );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object outData;
			operation.GetResult( out outData );
			// The operation returns a two-element object array: index 0 is the earliest event time
			// and index 1 the latest. A shorter array throws IndexOutOfRangeException, and a null
			// element fails the unboxing.
			minEventTime = (DateTime)((Object[])outData)[0];
			maxEventTime = (DateTime)((Object[])outData)[1];
		}

		public Dictionary<DirectionTypes, TrendsAPFDataDO> GetAPFDataForStartStopWays( ClientHandler currentClientHandler,
								Guid machineID, Guid pointID, Guid eventID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetAPFDataForStartStopWaysOperation operation =
						new GetAPFDataForStartStopWaysOperation( null, this, machineID, pointID, eventID );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object outData;
			operation.GetResult( out outData );

			// A reference cast, so a null result comes back as null.
			return (Dictionary<DirectionTypes, TrendsAPFDataDO>)outData;
		}

		public Dictionary<int, Dictionary<DirectionTypes, TrendsAPFDataDO>> GetRelBandAPFDataForStartStopWays(
							ClientHandler currentClientHandler, Guid machineID, Guid pointID, Guid eventID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetRelBandAPFDataForStartStopWaysOperation operation =
					new GetRelBandAPFDataForStartStopWaysOperation( null, this, machineID, pointID, eventID );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object outData;
			operation.GetResult( out outData );

			// A reference cast, so a null result comes back as null.
			return (Dictionary<int, Dictionary<DirectionTypes, TrendsAPFDataDO>>)outData;
		}

		//Guid EventId, event start and stop time DTO
		public Dictionary<Guid, MachineEventDO> GetEventDatesForAPFStartCoastDown(ClientHandler currentClientHandler,
																		Guid machineID, Guid pointID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetEventDatesForAPFStartCoastDownOperation operation =
					new GetEventDatesForAPFStartCoastDownOperation( null, this, machineID, pointID );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object outData;
			operation.GetResult( out outData );

			return (Dictionary<Guid, MachineEventDO>)outData;
		}

		public Dictionary<Guid, MachineEventDO2> GetEventDatesForRelBandAPFStartCoastDown( ClientHandler currentClientHandler,
																		Guid machineID, Guid pointID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetEventDatesForRelBandAPFStartCoastDownOperation operation =
					new GetEventDatesForRelBandAPFStartCoastDownOperation( null, this, machineID, pointID );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object outData;
			operation.GetResult( out outData );

			// A reference cast, so a null result comes back as null.
			return (Dictionary<Guid, MachineEventDO2>)outData;
		}

		public void DeleteMachineEventData( ClientHandler currentClientHandler, Guid eventID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			DeleteMachineEventDataOperation operation =
					new DeleteMachineEventDataOperation( null, this, eventID );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
		}

		public BumpTestDataDO GetBumpTestEvent(	ClientHandler currentClientHandler,
												Guid machineID, Guid pointID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetBumpTestEventOperation operation =
							new GetBumpTestEventOperation( null, this, machineID, pointID );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object retValue;
			operation.GetResult( out retValue );

			// A reference cast, so a null result comes back as null.
			return (BumpTestDataDO)retValue;
		}

		public TrendsFamilyDO GetTrendsFamilyDO( ClientHandler currentClientHandler,
										GetTrendsFamilyDO_Operation.OperationParametersDO operationParametersDO )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetTrendsFamilyDO_Operation operation =
						new GetTrendsFamilyDO_Operation( null, this, operationParametersDO );

			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object retValue;
			operation.GetResult( out retValue );

			// The parameters object is passed as is and the family comes back by reference cast.
			return ( TrendsFamilyDO)retValue;
		}

		/// <summary>
		/// Uses the inline open check and not CheckDBStatusForExecute, so existence on disk is not
		/// rechecked.
		/// </summary>
		public BaseOperation InitializeSetMachineParamValues( ClientHandler currentClientHandler,
										Dictionary<Guid, MachineEventParametersValuesDO> values )
		{
			if( !m_IsDBOpened )
			{
				throw new VDSrvException( currentClientHandler.ClientName, m_DBName, "BeginGetInspectionReport",
										MessageType.Error, -1, "DataControlObject",
										ResourceLoaderStr.GetString( "DBIsOpen" ), ReportType.MessageAndReport );
			}
			CheckClientOperation( currentClientHandler );

			SetMachineParametersValuesOperation operation = new SetMachineParametersValuesOperation( null, this, values );

			InitializeOperation( operation, currentClientHandler );
			return operation;
		}

		/// <summary>
		/// The float value and the two extra ids are passed only to the operation; nothing here
		/// checks them.
		/// </summary>
		public BaseOperation InitializeSetRotationData( ClientHandler currentClientHandler, Guid machineID,
							int pointNumber, Guid eventID, float value, Guid vibroPointID, Guid channelID )
		{
			if( !m_IsDBOpened )
			{
				throw new VDSrvException( currentClientHandler.ClientName, m_DBName, "SetRotationData",
										MessageType.Error, -1, "DataControlObject",
										ResourceLoaderStr.GetString( "DBIsOpen" ), ReportType.MessageAndReport );
			}
			CheckClientOperation( currentClientHandler );

			SetRotationDataOperation operation = new SetRotationDataOperation( null, this,
										machineID, pointNumber, eventID, value, vibroPointID, channelID );

			// A long-running setter: it takes the client's slot and returns without running.
			InitializeOperation( operation, currentClientHandler );
			return operation;
		}
		#endregion

		#region RTWorkSession

		/// <summary>
		/// The caller must hold m_RTWorkSessionLock. On failure the field is already assigned,
		/// which lets BeginRTConnect's catch close the half-opened session.
		/// </summary>
		private void OpenRTWorkSession( ClientHandler currentClientHandler )
		{
			m_RTWorkSessionOperation = new WorkSessionOperation( null, this );

			m_RTWorkSessionOperation.Initialize( m_DataDispatcher, currentClientHandler );
			// OpenSession runs on the caller's thread while the session lock is held, so every RT
			// call waits until it returns.
			m_RTWorkSessionOperation.OpenSession();
		}

		/// <summary>
		/// The caller must hold m_RTWorkSessionLock, and the session must be non-null; otherwise
		/// this throws NullReferenceException. The session handle is released back to the
		/// dispatcher before the field is cleared, so a new connect can open a fresh session.
		/// </summary>
		private void CloseRTWorkSession()
		{
			// CloseSession runs before the handle is released. If it throws, the handle is not
			// released and the field stays set.
			m_RTWorkSessionOperation.CloseSession();
			m_DataDispatcher.ReleaseOperation( m_RTWorkSessionOperation.Handler );
			m_RTWorkSessionOperation = null;
		}

		/// <summary>
		/// Throws when no real-time session is open. The data is read under the session lock, so a
		/// concurrent close cannot null the session halfway through the read.
		/// </summary>
		public SortedDictionary<Guid, ParamsED_DO> GetParamsEDData( ClientHandler currentClientHandler )
		{
			lock( m_RTWorkSessionLock )
			{
				if( m_RTWorkSessionOperation == null )
				{
					string opName = ResourceLoaderStr.GetString( "RTOpName_WorkSession" );
					string exMsg = ResourceLoaderStr.GetString( "RTMsg_ParamsEDError" );
					string exReas = ResourceLoaderStr.GetString( "RTMsg_WorkSessionNotOpened" );
					string exRec = ResourceLoaderStr.GetString( "RTMsg_OpenWorkSession" );

					throw new VDSrvException( currentClientHandler.ClientName, m_DBName, opName,
						MessageType.Warning, 0, "DataControlObject", exMsg, exReas, exRec,
						ReportType.MessageAndReport, DetailType.Informational );
				}

				// The lock covers only this read; the caller uses the returned dictionary after
				// the lock has been released.
				return m_RTWorkSessionOperation.ParamsEDData;
			}
		}

		/// <summary>
		/// Splits the requests by command type: a type of -1 marks an invalid request, and any
		/// other type is recorded in the returned list. Only the invalid ones are added to
		/// notValidQueryParameterShell, so the removal loop below leaves the valid ones in
		/// dataForCommands. The session call only runs if that list still holds items.
		/// </summary>
		public List<int> TryInitializeRTCommands( ClientHandler currentClientHandler, List<QueryParameterShellDO> dataForCommands,bool canInitializeSeparatly )
		{
			List<int> sucessedIndexes = new List<int>( dataForCommands.Count );
			List<QueryParameterShellDO> notValidQueryParameterShell = new List<QueryParameterShellDO>( dataForCommands.Count );

			// Example: requests with types 2, -1 and 5 give [2, 5]. With canInitializeSeparatly
			// false the method returns there and dataForCommands keeps all three. With it true,
			// the -1 entry is removed and the other two go to the session.
			foreach( QueryParameterShellDO queryParameterShellDO in dataForCommands )
			{
				// Equals on an int compares the value, the same as ==.
				if( queryParameterShellDO.RealTimeCommandTypeAsInt.Equals( -1 ) )
				{
					notValidQueryParameterShell.Add( queryParameterShellDO );
				}
				else
				{
					sucessedIndexes.Add( queryParameterShellDO.RealTimeCommandTypeAsInt );
				}
			}
			// In all-or-nothing mode the call returns before touching the session whenever at
			// least one request is invalid.
			if( !canInitializeSeparatly )
			{
				if( !notValidQueryParameterShell.Count.Equals( 0 ) )
				{
					return sucessedIndexes;
				}
			}

			foreach( QueryParameterShellDO notvalidQP in notValidQueryParameterShell )
			{
				// This edits the caller's list in place; the caller sees the removals.
				dataForCommands.Remove( notvalidQP );
			}
			// If every request was invalid, the list is now empty and the method returns without
			// looking for a session, so no "not opened" warning arises in that case.
			if( dataForCommands.Count > 0 )
			{
				lock( m_RTWorkSessionLock )
				{
					if( m_RTWorkSessionOperation != null )
					{
						m_RTWorkSessionOperation.InitializeRTCommands( dataForCommands );
					}
					else
					{
						string opName = ResourceLoaderStr.GetString( "RTOpName_WorkSession" );
						string exMsg = ResourceLoaderStr.GetString( "RTMsg_ParamsEDError" );
						string exReas = ResourceLoaderStr.GetString( "RTMsg_WorkSessionNotOpened" );
						string exRec = ResourceLoaderStr.GetString( "RTMsg_OpenWorkSession" );

						throw new VDSrvException( currentClientHandler.ClientName, m_DBName, opName,
							MessageType.Warning, 0, "DataControlObject", exMsg, exReas, exRec,
							ReportType.MessageAndReport, DetailType.Informational );
					}
				}
			}

			// The returned list holds the RealTimeCommandTypeAsInt values of the valid requests,
			// in input order.
			return sucessedIndexes;
		}

		public void AddShaftCLFilterEDForPoint( ClientHandler currentClientHandler, Guid deviceGuid,
												List<ShaftCLChannelIndexes> indexes )
		{
			lock( m_RTWorkSessionLock )
			{
				if( m_RTWorkSessionOperation != null )
				{
					// The filter is added while the session lock is held, so it cannot race a
					// session close.
					m_RTWorkSessionOperation.AddShaftCLFilterEDForPoint( deviceGuid, indexes );
				}
				else
				{
					string opName = ResourceLoaderStr.GetString( "RTOpName_SetShaftCLFilterEDForPoint" );
					string exMsg = ResourceLoaderStr.GetString( "RTMsg_CannotPerformOperation" );
					string exReas = ResourceLoaderStr.GetString( "RTMsg_WorkSessionNotOpened" );
					string exRec = ResourceLoaderStr.GetString( "RTMsg_OpenWorkSession" );

					throw new VDSrvException( currentClientHandler.ClientName, m_DBName, opName,
						MessageType.Warning, 0, "DataControlObject", exMsg, exReas, exRec,
						ReportType.MessageAndReport, DetailType.Informational );
				}
			}
		}

		public void ClearShaftCLFilterED( ClientHandler currentClientHandler )
		{
			lock( m_RTWorkSessionLock )
			{
				if( m_RTWorkSessionOperation != null )
				{
					// With no session this does nothing, while AddShaftCLFilterEDForPoint above
					// throws in the same case.
					m_RTWorkSessionOperation.ClearShaftCLFilterED();
				}
			}
		}

		/// <summary>
		/// Completion hook for real-time operations. A connect that failed or was cancelled tears
		/// the session down, so the next BeginRTConnect is not refused as "already opened". A
		/// disconnect closes the session only if it succeeded. Other RT operations need no action
		/// here.
		/// </summary>
		public void CompletedRTOperation( object sender, OperationAsyncCompletedEventArgs e )
		{
			lock( m_RTWorkSessionLock )
			{
				// The as casts pick the branch. Any other RT operation type falls through both
				// checks and leaves the session unchanged.
				ConnectOperation connectOper = sender as ConnectOperation;
				if( connectOper != null )
				{
					// A connect that succeeded leaves the session open for the other RT starters
					// to use.
					if( e.Error != null || e.Cancelled )
					{
						CloseRTWorkSession();
					}
					return;
				}

				DisconnectOperation disconnectOper = sender as DisconnectOperation;
				if( disconnectOper != null )
				{
					if( e.Error == null )
					{
						// A disconnect that ends with an error keeps the session. The same client
						// can then retry the disconnect or close it with RTCloseSession.
						CloseRTWorkSession();
					}
					return;
				}
			}
		}

		/// <summary>
		/// Only one real-time session per database may exist. A second connect, even from the same
		/// client, is refused while one is open, and the error names the client that holds it.
		/// </summary>
		public BaseOperation BeginRTConnect( ClientHandler currentClientHandler, Guid machineID )
		{
			// The client check runs before the session lock is taken, so it is not part of the
			// guarded section.
			CheckClientOperation( currentClientHandler );
			ConnectOperation operation;

			lock( m_RTWorkSessionLock )
			{
				if( m_RTWorkSessionOperation != null )
				{
					string opName = ResourceLoaderStr.GetString( "RTOpName_Connect" );
					string exMsg = ResourceLoaderStr.GetString( "RTMsg_CannotPerformOperation" );
					// The reason text names the client that holds the session, taken from the
					// session's own client handler.
					string exReason = string.Format( ResourceLoaderStr.GetString( "RTMsg_WorkSessionAlreadyOpened" ),
											m_RTWorkSessionOperation.CurrentClientHandler.ClientName );
					string exRec = ResourceLoaderStr.GetString( "RTMsg_TryPerformOperationLater" );

					throw new VDSrvException( currentClientHandler.ClientName, m_DBName, opName,
						MessageType.Warning, 0, "DataControlObject", exMsg, exReason, exRec,
						ReportType.MessageAndReport, DetailType.Informational );
				}

				// If opening fails, the partly built session is closed so it does not block later
				// connects. The error is reported, then rethrown with its original stack.
				try
				{
					OpenRTWorkSession( currentClientHandler );
				}
				catch( Exception ex )
				{
					if( m_RTWorkSessionOperation != null )
					{
						CloseRTWorkSession();
					}

					VDException.Report( ex, currentClientHandler.ClientName, m_DBName );

					throw;
				}

				// The connect runs inside the session it just opened. Both handlers are attached:
				// the general one frees the client slot, and CompletedRTOperation decides whether
				// the session survives.
				operation = new ConnectOperation( m_RTWorkSessionOperation, this, machineID );

				InitializeOperation( operation, currentClientHandler );
				// CompletedRTOperation is subscribed after InitializeOperation. A connect that
				// finished during Initialize would not trigger session teardown.
				operation.OperationCompleted += CompletedRTOperation;
			}
			return operation;
		}

		/// <summary>
		/// A disconnect needs an open session. The session is closed only when the disconnect
		/// completes without error.
		/// </summary>
		public BaseOperation BeginRTDisconnect( ClientHandler currentClientHandler )
		{
			CheckClientOperation( currentClientHandler );
			DisconnectOperation operation;

			lock( m_RTWorkSessionLock )
			{
				if( m_RTWorkSessionOperation == null )
				{
					string opName = ResourceLoaderStr.GetString( "RTOpName_Disconnect" );
					string exMsg = ResourceLoaderStr.GetString( "RTMsg_CannotPerformOperation" );
					string exReason = ResourceLoaderStr.GetString( "RTMsg_WorkSessionNotOpened" );

					throw new VDSrvException( currentClientHandler.ClientName, m_DBName, opName,
						MessageType.Warning, 0, "DataControlObject", exMsg, exReason, "",
						ReportType.MessageAndReport, DetailType.Informational );
				}

				// The disconnect runs inside the current session, passed as its parent.
				operation = new DisconnectOperation( m_RTWorkSessionOperation, this );

				InitializeOperation( operation, currentClientHandler );
				operation.OperationCompleted += CompletedRTOperation;
			}
			return operation;
		}

		public BaseOperation BeginRTGetSeanceList( ClientHandler currentClientHandler, Guid deviceID, SeanceDescriptionDO.SystemID_ForSeance programId )
		{
			CheckClientOperation( currentClientHandler );
			GetSeanceListOperation operation;

			lock( m_RTWorkSessionLock )
			{
				if( m_RTWorkSessionOperation == null )
				{
					string opName = ResourceLoaderStr.GetString( "RTOpName_GetSeanceList" );
					string exMsg = ResourceLoaderStr.GetString( "RTMsg_CannotPerformOperation" );
					string exReason = ResourceLoaderStr.GetString( "RTMsg_WorkSessionNotOpened" );

					throw new VDSrvException( currentClientHandler.ClientName, m_DBName, opName,
						MessageType.Warning, 0, "DataControlObject", exMsg, exReason, "",
						ReportType.MessageAndReport, DetailType.Informational );
				}

				// Device id and program id pass unchanged to the operation.
				operation = new GetSeanceListOperation( m_RTWorkSessionOperation, this, deviceID, programId );

				InitializeOperation( operation, currentClientHandler );
				operation.OperationCompleted += CompletedRTOperation;
			}
			return operation;
		}

		/// <summary>
		/// Runs synchronously against whatever session is current. The field is read without
		/// m_RTWorkSessionLock and may be null. The operation itself is returned so the caller can
		/// read its result.
		/// </summary>
		public BaseOperation GetDeviceStateOperation( ClientHandler currentClientHandler, Guid deviceID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetDeviceStateOperation operation = new GetDeviceStateOperation( m_RTWorkSessionOperation, this, deviceID );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object result;
			operation.GetResult( out result );
			return operation;
		}

		public BaseOperation GetDeviceMemoryInfoOperation( ClientHandler currentClientHandler, Guid deviceID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// Same synchronous shape as GetDeviceStateOperation, reading the session field without
			// the session lock.
			GetDeviceMemoryInfoOperation operation = new GetDeviceMemoryInfoOperation( m_RTWorkSessionOperation, this, deviceID );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object result;
			operation.GetResult( out result );
			return operation;
		}

		public BaseOperation BeginGetExecutingSeanceOperation( ClientHandler currentClientHandler, SeanceDescriptionDO.SystemID_ForSeance programId, Guid deviceID )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );
			// The argument order here is device id then program id, the reverse of this method's
			// parameters.
			GetExecutingSeanceOperation operation = new GetExecutingSeanceOperation( m_RTWorkSessionOperation, this, deviceID, programId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object result;
			operation.GetResult( out result );
			return operation;
		}

		public BaseOperation GetWelnozaTrendsOperaton( ClientHandler currentClientHandler,
				SeanceDescriptionDO.SystemID_ForSeance programId, Guid deviceID, DateTime beginTime )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// The start time is passed to the operation together with the device and program ids.
			GetRTWelnozaTrendsOperation operation = new  GetRTWelnozaTrendsOperation( m_RTWorkSessionOperation, this,
																				deviceID, programId, beginTime );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object result;
			operation.GetResult( out result );
			return operation;
		}

		public BaseOperation BeginRTLoadSeanceData( ClientHandler currentClientHandler, Guid deviceID, string seanceID )
		{
			CheckClientOperation( currentClientHandler );
			LoadSeanceDataOperation operation;

			lock( m_RTWorkSessionLock )
			{
				if( m_RTWorkSessionOperation == null )
				{
					string opName = ResourceLoaderStr.GetString( "RTOpName_LoadSeanceData" );
					string exMsg = ResourceLoaderStr.GetString( "RTMsg_CannotPerformOperation" );
					string exReason = ResourceLoaderStr.GetString( "RTMsg_WorkSessionNotOpened" );

					throw new VDSrvException( currentClientHandler.ClientName, m_DBName, opName,
						MessageType.Warning, 0, "DataControlObject", exMsg, exReason, "",
						ReportType.MessageAndReport, DetailType.Informational );
				}

				// The seance id is passed as a string, unlike the Guid device id.
				operation = new LoadSeanceDataOperation( m_RTWorkSessionOperation, this, deviceID, seanceID );

				InitializeOperation( operation, currentClientHandler );
				operation.OperationCompleted += CompletedRTOperation;
			}
			return operation;
		}

		public BaseOperation BeginRTDeleteSeance( ClientHandler currentClientHandler, Guid deviceID, string seanceID )
		{
			CheckClientOperation( currentClientHandler );
			DeleteSeanceOperation operation;

			lock( m_RTWorkSessionLock )
			{
				if( m_RTWorkSessionOperation == null )
				{
					string opName = ResourceLoaderStr.GetString( "RTOpName_DeleteSeance" );
					string exMsg = ResourceLoaderStr.GetString( "RTMsg_CannotPerformOperation" );
					string exReason = ResourceLoaderStr.GetString( "RTMsg_WorkSessionNotOpened" );

					throw new VDSrvException( currentClientHandler.ClientName, m_DBName, opName,
						MessageType.Warning, 0, "DataControlObject", exMsg, exReason, "",
						ReportType.MessageAndReport, DetailType.Informational );
				}

				// The device and seance ids are passed unchanged.
				operation = new DeleteSeanceOperation( m_RTWorkSessionOperation, this, deviceID, seanceID );

				InitializeOperation( operation, currentClientHandler );
				operation.OperationCompleted += CompletedRTOperation;
			}
			return operation;
		}

		public BaseOperation BeginRTTimeSync( ClientHandler currentClientHandler )
		{
			CheckClientOperation( currentClientHandler );
			TimeSyncOperation operation;

			lock( m_RTWorkSessionLock )
			{
				if( m_RTWorkSessionOperation == null )
				{
					string opName = ResourceLoaderStr.GetString( "RTOpName_TimeSync" );
					string exMsg = ResourceLoaderStr.GetString( "RTMsg_CannotPerformOperation" );
					string exReason = ResourceLoaderStr.GetString( "RTMsg_WorkSessionNotOpened" );

					throw new VDSrvException( currentClientHandler.ClientName, m_DBName, opName,
						MessageType.Warning, 0, "DataControlObject", exMsg, exReason, "",
						ReportType.MessageAndReport, DetailType.Informational );
				}

				// The only input is the session; the operation takes no extra arguments.
				operation = new TimeSyncOperation( m_RTWorkSessionOperation, this );

				InitializeOperation( operation, currentClientHandler );
				operation.OperationCompleted += CompletedRTOperation;
			}
			return operation;
		}

		public BaseOperation BeginRTStartSeance( ClientHandler currentClientHandler )
		{
			CheckClientOperation( currentClientHandler );
			BaseOperation operation;

			lock( m_RTWorkSessionLock )
			{
				if( m_RTWorkSessionOperation == null )
				{
					string opName = ResourceLoaderStr.GetString( "RTOpName_StartSeance" );
					string exMsg = ResourceLoaderStr.GetString( "RTMsg_CannotPerformOperation" );
					string exReason = ResourceLoaderStr.GetString( "RTMsg_WorkSessionNotOpened" );

					throw new VDSrvException( currentClientHandler.ClientName, m_DBName, opName,
						MessageType.Warning, 0, "DataControlObject", exMsg, exReason, "",
						ReportType.MessageAndReport, DetailType.Informational );
				}

				StartSeanceOperation sOperation = new StartSeanceOperation( m_RTWorkSessionOperation, this );

				InitializeOperation( sOperation, currentClientHandler );
				sOperation.OperationCompleted += CompletedRTOperation;
				// The operation is returned as BaseOperation, so callers see no
				// StartSeance-specific members.
				operation = sOperation;
			}
			return operation;
		}

		public BaseOperation BeginRTStopSeance( ClientHandler currentClientHandler )
		{
			CheckClientOperation( currentClientHandler );
			BaseOperation operation;

			lock( m_RTWorkSessionLock )
			{
				if( m_RTWorkSessionOperation == null )
				{
					string opName = ResourceLoaderStr.GetString( "RTOpName_StopSeance" );
					string exMsg = ResourceLoaderStr.GetString( "RTMsg_CannotPerformOperation" );
					string exReason = ResourceLoaderStr.GetString( "RTMsg_WorkSessionNotOpened" );

					throw new VDSrvException( currentClientHandler.ClientName, m_DBName, opName,
						MessageType.Warning, 0, "DataControlObject", exMsg, exReason, "",
						ReportType.MessageAndReport, DetailType.Informational );
				}

				StopSeanceOperation sOperation = new StopSeanceOperation( m_RTWorkSessionOperation, this );

				InitializeOperation( sOperation, currentClientHandler );
				sOperation.OperationCompleted += CompletedRTOperation;
				// Same shape as the start: a typed local, then returned as BaseOperation.
				operation = sOperation;
			}
			return operation;
		}

		public BaseOperation BeginRTGetOrbit( ClientHandler currentClientHandler, Guid deviceID, List<ushort> vibroChannels )
		{
			CheckClientOperation( currentClientHandler );
			GetOrbitOperation operation;

			lock( m_RTWorkSessionLock )
			{
				if( m_RTWorkSessionOperation == null )
				{
					string opName = ResourceLoaderStr.GetString( "RTOpName_GetOrbitData" );
					string exMsg = ResourceLoaderStr.GetString( "RTMsg_CannotPerformOperation" );
					string exReason = ResourceLoaderStr.GetString( "RTMsg_WorkSessionNotOpened" );

					throw new VDSrvException( currentClientHandler.ClientName, m_DBName, opName,
						MessageType.Warning, 0, "DataControlObject", exMsg, exReason, "",
						ReportType.MessageAndReport, DetailType.Informational );
				}

				// The vibration channel list passes to the operation unchanged.
				operation = new GetOrbitOperation( m_RTWorkSessionOperation, this, deviceID, vibroChannels );

				InitializeOperation( operation, currentClientHandler );
				operation.OperationCompleted += CompletedRTOperation;
			}
			return operation;
		}

		public BaseOperation BeginRTGetInspectionFromCurrentSeance( ClientHandler currentClientHandler,
																	DeviceFileMetaDataDO deviceFileMetaData,
																	List<ushort> vibroChannels )
		{
			CheckClientOperation( currentClientHandler );
			GetInspectionFromCurrentSeanceOperation operation;

			lock( m_RTWorkSessionLock )
			{
				if( m_RTWorkSessionOperation == null )
				{
					string opName = ResourceLoaderStr.GetString( "RTOpName_GetInspectionFromCurrentSeanceData" );
					string exMsg = ResourceLoaderStr.GetString( "RTMsg_CannotPerformOperation" );
					string exReason = ResourceLoaderStr.GetString( "RTMsg_WorkSessionNotOpened" );

					throw new VDSrvException( currentClientHandler.ClientName, m_DBName, opName,
						MessageType.Warning, 0, "DataControlObject", exMsg, exReason, "",
						ReportType.MessageAndReport, DetailType.Informational );
				}

				// The file metadata and channel list go to the operation as given.
				operation = new GetInspectionFromCurrentSeanceOperation(
													m_RTWorkSessionOperation, this, deviceFileMetaData, vibroChannels );

				InitializeOperation( operation, currentClientHandler );
				operation.OperationCompleted += CompletedRTOperation;
			}
			return operation;
		}

		public BaseOperation BeginRTGetInspection( ClientHandler currentClientHandler, InspectionsSource inspectionsSource )
		{
			CheckClientOperation( currentClientHandler );
			GetInspectionOperation operation;

			lock( m_RTWorkSessionLock )
			{
				if( m_RTWorkSessionOperation == null )
				{
					string opName = ResourceLoaderStr.GetString( "RTOpName_GetInspectionData" );
					string exMsg = ResourceLoaderStr.GetString( "RTMsg_CannotPerformOperation" );
					string exReason = ResourceLoaderStr.GetString( "RTMsg_WorkSessionNotOpened" );

					throw new VDSrvException( currentClientHandler.ClientName, m_DBName, opName,
						MessageType.Warning, 0, "DataControlObject", exMsg, exReason, "",
						ReportType.MessageAndReport, DetailType.Informational );
				}

				// The inspections source is the only extra argument.
				operation = new GetInspectionOperation(
													m_RTWorkSessionOperation, this, inspectionsSource );

				InitializeOperation( operation, currentClientHandler );
				operation.OperationCompleted += CompletedRTOperation;
			}
			return operation;
		}

		/// <summary>
		/// Unlike the other RT starters, there is no per-client check and no open-session check.
		/// The operation is built with the current session, which may be null.
		/// </summary>
		public BaseOperation BeginRTSaveSelectedOrbits( ClientHandler currentClientHandler, List<OrbitDO> orbitsToSave, Guid machineID )
		{
			SaveSelectedOrbitsOperation operation;

			lock( m_RTWorkSessionLock )
			{
				// The session field may be null here, and the operation is still built and
				// tracked.
				operation = new SaveSelectedOrbitsOperation( m_RTWorkSessionOperation, this, orbitsToSave, machineID );

				InitializeOperation( operation, currentClientHandler );
				operation.OperationCompleted += CompletedRTOperation;
			}
			return operation;
		}

		public BaseOperation BeginRTGetTrend( ClientHandler currentClientHandler, List<Guid> deviceID, Guid nodeID, bool isNodeMachine,
													List<Guid> wrongPoints )
		{
			CheckClientOperation( currentClientHandler );
			GetTrendOperation operation;

			lock( m_RTWorkSessionLock )
			{
				if( m_RTWorkSessionOperation == null )
				{
					string opName = ResourceLoaderStr.GetString( "RTOpName_GetTrendData" );
					string exMsg = ResourceLoaderStr.GetString( "RTMsg_CannotPerformOperation" );
					string exReason = ResourceLoaderStr.GetString( "RTMsg_WorkSessionNotOpened" );

					throw new VDSrvException( currentClientHandler.ClientName, m_DBName, opName,
						MessageType.Warning, 0, "DataControlObject", exMsg, exReason, "",
						ReportType.MessageAndReport, DetailType.Informational );
				}

				// All four inputs go to the operation unchanged.
				operation = new GetTrendOperation(
										m_RTWorkSessionOperation, this, deviceID, nodeID, isNodeMachine, wrongPoints );

				InitializeOperation( operation, currentClientHandler );
				operation.OperationCompleted += CompletedRTOperation;
			}
			return operation;
		}

		/// <summary>
		/// Only the client that opened the session can close it this way. Calls from any other
		/// client, or with no session, do nothing.
		/// </summary>
		public void RTCloseSession( ClientHandler currentClientHandler )
		{
			lock( m_RTWorkSessionLock )
			{
				// The owner is compared by ClientId, not by handler reference, so a reconnected
				// handler with the same id still counts as the owner.
				if( m_RTWorkSessionOperation != null && m_RTWorkSessionOperation.CurrentClientHandler.ClientId == currentClientHandler.ClientId )
				{
					// The close runs under the lock, so no RT starter can pick up the session
					// while it is torn down.
					CloseRTWorkSession();
				}
			}
		}

		public IEnumerable<TrendsFamilyDO> GetFamilyMetaDataFor( ClientHandler currentClientHandler, Guid machineId )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetFamilyMetaDataOperation operation = new GetFamilyMetaDataOperation( null, this, machineId );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );

			Object result;
			operation.GetResult( out result );

			// as returns null for a missing or wrongly typed result.
			return result as IEnumerable<TrendsFamilyDO>;
		}

		#endregion

		#region Inspection report

		public BaseOperation InitializeGetInspectionReport( ClientHandler currentClientHandler,
															InspRep_FilterDO filter )
		{
			// Only the open flag is tested, not existence on disk.
			if( !m_IsDBOpened )
			{
				throw new VDSrvException( currentClientHandler.ClientName, m_DBName, "BeginGetInspectionReport",
										MessageType.Error, -1, "DataControlObject",
										ResourceLoaderStr.GetString( "DBIsOpen" ), ReportType.MessageAndReport );
			}
			
			CheckClientOperation( currentClientHandler );

			GetInspRepOperation operation = new GetInspRepOperation( null, this, filter );

			InitializeOperation( operation, currentClientHandler );
			return operation;
		}

		#endregion

		#region HDA server method

		public void ReadRaw( ClientHandler currentClientHandler,
							ref long[] startTime, ref long[] endTime,
							int numValues, int startBound, int endBound, StructNodeID[] nodeIDs,
							out OpcHDAItem[] itemValues, out uint[] errors )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// The arrays are passed by reference value, so the operation receives the caller's own
			// arrays.
			SyncReadRawOperation operation = new SyncReadRawOperation( null, this, startTime, endTime,
										numValues, startBound, endBound, nodeIDs );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object opRes;
			operation.GetResult( out opRes );

			// The result layout is [0] start times, [1] end times, [2] item values, [3] error
			// codes. The ref arrays are replaced by the values the operation returns, not updated
			// in place.
			object[] res = (object[])opRes;
			startTime = (long[])res[0];
			endTime = (long[])res[1];
			itemValues = (OpcHDAItem[])res[2];
			errors = (uint[])res[3];
		}

		public void ReadAtTime( ClientHandler currentClientHandler,
							long[] timeStamps, StructNodeID[] nodeIDs,
							out OpcHDAItem[] itemValues, out uint[] errors )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// The timestamps and node ids go to the operation as given.
			SyncReadAtTimeOperation operation = new SyncReadAtTimeOperation( null, this, timeStamps, nodeIDs );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object atTimeRes;
			operation.GetResult( out atTimeRes );

			// The result layout is [0] item values and [1] error codes.
			Object[] res = (object[])atTimeRes;
			itemValues = (OpcHDAItem[])res[0];
			errors = (uint[])res[1];
		}

		public void ReadAttribute( ClientHandler currentClientHandler,
							ref long startTime, ref long endTime,
							StructNodeID nodeID, uint[] attributeIDs,
							out OPCHDA_ATTRIBUTE[] attributeValues, out uint[] errors )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// The ref arguments pass the current values into the constructor; after the run, the
			// final values come from the result array below, overwriting whatever the constructor
			// wrote.
			ReadAttributeOperation operation = new ReadAttributeOperation( null, this, ref startTime, ref endTime,
																nodeID, attributeIDs);
			
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object opRes;
			operation.GetResult( out opRes );

			// The result layout is [0] attribute values, [1] error codes, [2] start time, [3] end
			// time. The boxed times must be long, or the unboxing throws.
			object[] res = (object[])opRes;
			attributeValues = (OPCHDA_ATTRIBUTE[])res[0];
			errors = (uint[])res[1];
			startTime = (long)res[2];
			endTime = (long)res [3];
		}
		#endregion

		#region ShaftCL operations
		public ShaftCentralLineDO[] GetArcTrendsShaftCL( ClientHandler currentClientHandler, ShaftCLFilterDO[] filter )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetArcTrendsShaftCLOperation operation = new GetArcTrendsShaftCLOperation( null, this, filter );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object shaftCL;
			operation.GetResult( out shaftCL );

			// A reference cast, so a null result comes back as null.
			return (ShaftCentralLineDO[])shaftCL;
		}

		public ShaftCentralLineDO[] GetFastTrendsShaftCL( ClientHandler currentClientHandler, ShaftCLFilterDO[] filter )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetFastTrendsShaftCLOperation operation = new GetFastTrendsShaftCLOperation( null, this, filter );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object shaftCL;
			operation.GetResult( out shaftCL );

			return (ShaftCentralLineDO[])shaftCL;
		}

		public ShaftCentralLineDO[] GetStopWaysShaftCL( ClientHandler currentClientHandler, ShaftCLFilterDO[] filter )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// The filter array is passed unchanged.
			GetStopWaysShaftCLoperation operation = new GetStopWaysShaftCLoperation( null, this, filter );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object shaftCL;
			operation.GetResult( out shaftCL );

			return (ShaftCentralLineDO[])shaftCL;
		}

		#endregion

		/// <summary>
		/// Common path for every long-running operation handed back to a client. Initialize runs
		/// first so the operation has its dispatcher and client before it becomes visible in the
		/// lists. Dictionary.Add throws ArgumentException if the client already has an entry. The
		/// usual callers run CheckClientOperation first, but the check and this Add sit under
		/// separate lock scopes, so two calls from one client can both pass the check and the
		/// second then fails here.
		/// </summary>
		private void InitializeOperation( BaseOperation operation, ClientHandler currentClientHandler )
		{
			operation.Initialize( m_DataDispatcher, currentClientHandler );

			lock( m_SyncOperationsList )
			{
				// Keyed by client id, so each client holds at most one tracked operation at a
				// time. That single slot is what CheckClientOperation tests.
				m_OperationsList.Add( currentClientHandler.ClientId, operation );
			}
			// Registration comes after the per-client slot is taken. If the Add above throws, the
			// operation is never subscribed to CompletedOperation and never lands in
			// m_AllOperationsList.
			RegisterOperation( operation );
		}

		/// <summary>
		/// Subscribes the completion handler before the operation is stored by its OperationID. Add
		/// throws on a duplicate OperationID, and in that case the handler stays attached.
		/// </summary>
		private void RegisterOperation( BaseOperation operation )
		{
			operation.OperationCompleted += CompletedOperation;

			lock( m_SyncAllOperationsList )
			{
				// OperationID is the key, so two operations can share a client yet stay separate
				// here.
				m_AllOperationsList.Add( operation.Handler.OperationID, operation );
			}
		}

		/// <summary>
		/// Safe to call twice or for an unknown id: the ContainsKey guard makes a second call a
		/// no-op. The handler is detached through the stored instance, not through the handler
		/// argument, because only the stored BaseOperation holds the subscription.
		/// </summary>
		private void UnregisterOperation( OperationHandler operation )
		{
			// Здесь синхронизация блокировкой
			lock( m_SyncAllOperationsList )
			{
				if( m_AllOperationsList.ContainsKey( operation.OperationID ) )
				{
					// Detaching here stops a later completion event from re-entering
					// CompletedOperation for an operation that was already cleared.
					m_AllOperationsList[operation.OperationID].OperationCompleted -= CompletedOperation;
					m_AllOperationsList.Remove( operation.OperationID );
				}
			}
		}

		/// <summary>
		/// Makes sure the local SQL Server service instance is running before a connection is used.
		/// The controller is static and shared across all databases. Refresh is needed because
		/// ServiceController caches Status from its last query.
		/// </summary>
		public void CheckSQLService()
		{
			if( m_SQLServiceController == null )
			{
				// The service name is a fixed literal. A fresh controller queries the service on
				// its first Status read, so no Refresh is needed on this path.
				m_SQLServiceController = new ServiceController( "SQL Server (VDE_SQL_SERVER)" );
			}
			else
			{
				m_SQLServiceController.Refresh();
			}
			// Status is cached after a query, so both reads in this condition see the same value.
			if( ( m_SQLServiceController.Status == ServiceControllerStatus.Stopped ) ||
				( m_SQLServiceController.Status == ServiceControllerStatus.StopPending ) )
			{
				// StopPending must settle to Stopped before Start; calling Start during a pending
				// stop throws InvalidOperationException. WaitForStatus has no timeout here, so a
				// service that never reaches the state blocks the caller forever.
				m_SQLServiceController.WaitForStatus( ServiceControllerStatus.Stopped );
				m_SQLServiceController.Start();
				m_SQLServiceController.WaitForStatus( ServiceControllerStatus.Running );
				// A fixed 3000 ms pause follows each transition to Running, on top of waiting for
				// the Running status.
				Thread.Sleep( 3000 );
			}
			// After the start branch the cached status is Running, so this branch is skipped; it
			// only runs when the status read above was Paused.
			if( m_SQLServiceController.Status == ServiceControllerStatus.Paused )
			{
				// Continue resumes the paused service, and the wait and pause below match the
				// start branch.
				m_SQLServiceController.Continue();
				m_SQLServiceController.WaitForStatus( ServiceControllerStatus.Running );
				Thread.Sleep( 3000 );
			}
		}

		public void SetDatabaseSettingsOperation( ClientHandler currentClientHandler, DbSettingsDO mDO )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// The settings object is passed to the operation unchanged.
			SetDatabaseSettingsOperation operation = new SetDatabaseSettingsOperation( null, this, mDO );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
		}

		public DbSettingsDO GetDatabaseSettingsOperation( ClientHandler currentClientHandler )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			GetDatabaseSettingsOperation operation = new GetDatabaseSettingsOperation( null, this );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
			Object mDO;
			operation.GetResult( out mDO );

			// as returns null for a missing or wrongly typed result.
			return mDO as DbSettingsDO;
		}

		public void DecreaseDBVersionOperation( ClientHandler currentClientHandler, int lowerVersion )
		{
			CheckDBStatusForExecute( currentClientHandler );
			CheckClientOperation( currentClientHandler );

			// lowerVersion reaches the operation as given.
			var operation = new DecreaseDBVersionOperation( null, this, lowerVersion );
			operation.Initialize( m_DataDispatcher, currentClientHandler );
			operation.ExecuteOperation( null );
		}

		/// <summary>
		/// Uses the per-client trend cache and hands it this client's cached connection, creating
		/// one if needed. It does not check whether the database is open.
		/// </summary>
		public bool SaveTrendToFile( ClientHandler currentClientHandler, Guid machineID, Guid elementID, DateTime fromTime, DateTime toTime )
		{
			// The cache is looked up by client id, so each client has its own trend cache
			// instance.
			TrendsCacheRT trendsCache = TrendsCacheRT.GetInstance(currentClientHandler.ClientId);
			// GetDatBConnection may start the SQL service and open a new connection before the
			// cache does any work, and the cache then uses the client's shared cached connection.
			trendsCache.SetConnection( GetDatBConnection( currentClientHandler.ClientId ) );
			return trendsCache.SaveTrendToFile( currentClientHandler, this, m_DataDispatcher,
													machineID, elementID, fromTime, toTime );
		}

		public bool CheckCurrentDbSqlProperties(ClientHandler currentClientHandler)
		{
			CheckDBStatusForExecute(currentClientHandler);
			CheckClientOperation(currentClientHandler);

			var operation = new CheckDbSqlPropertiesOperation(null, this);
			operation.Initialize(m_DataDispatcher, currentClientHandler);
			operation.ExecuteOperation(null);
			object result;
			operation.GetResult(out result);
			// A bool unboxing, so the operation must return a boxed bool.
			return (bool)result;
		}

		public void RepairCurrentDbSqlProperties(ClientHandler currentClientHandler)
		{
			CheckDBStatusForExecute(currentClientHandler);
			CheckClientOperation(currentClientHandler);

			var operation = new RepairDbSqlPropertiesOperation(null, this);
			operation.Initialize(m_DataDispatcher, currentClientHandler);
			// No result is read; failures show only as exceptions.
			operation.ExecuteOperation(null);
		}

		/// <summary>
		/// Starts the session's periodic command dispatcher if it is not running. It returns
		/// whether the dispatcher is active after the call, so true means it is running.
		/// </summary>
		public bool ActivateServerDispatcher( ClientHandler currentClientHandler )
		{
			lock( m_RTWorkSessionLock )
			{
				if( m_RTWorkSessionOperation != null )
				{
					if( !m_RTWorkSessionOperation.PeriodicOperatoinsDispatcher.IsActivated )
					{
						// Activation happens only from the inactive state, so repeated calls do
						// not activate twice.
						m_RTWorkSessionOperation.PeriodicOperatoinsDispatcher.Activate();
					}

					return m_RTWorkSessionOperation.PeriodicOperatoinsDispatcher.IsActivated;
				}
				else
				{
					string opName = ResourceLoaderStr.GetString( "RTOpName_WorkSession" );
					string exMsg = ResourceLoaderStr.GetString( "RTMsg_ParamsEDError" );
					string exReas = ResourceLoaderStr.GetString( "RTMsg_WorkSessionNotOpened" );
					string exRec = ResourceLoaderStr.GetString( "RTMsg_OpenWorkSession" );

					throw new VDSrvException( currentClientHandler.ClientName, m_DBName, opName,
						MessageType.Warning, 0, "DataControlObject", exMsg, exReas, exRec,
						ReportType.MessageAndReport, DetailType.Informational );
				}
			}
		}

		/// <summary>
		/// The inverse of activation: returns true when the dispatcher is inactive after the call.
		/// </summary>
		public bool DeActivateServerDispatcher( ClientHandler currentClientHandler )
		{
			lock( m_RTWorkSessionLock )
			{
				if( m_RTWorkSessionOperation != null )
				{
					if( m_RTWorkSessionOperation.PeriodicOperatoinsDispatcher.IsActivated )
					{
						// Deactivation happens only from the active state, so repeated calls are
						// harmless.
						m_RTWorkSessionOperation.PeriodicOperatoinsDispatcher.Deactivate();
					}

					return !m_RTWorkSessionOperation.PeriodicOperatoinsDispatcher.IsActivated;
				}
				else
				{
					string opName = ResourceLoaderStr.GetString( "RTOpName_WorkSession" );
					string exMsg = ResourceLoaderStr.GetString( "RTMsg_ParamsEDError" );
					string exReas = ResourceLoaderStr.GetString( "RTMsg_WorkSessionNotOpened" );
					string exRec = ResourceLoaderStr.GetString( "RTMsg_OpenWorkSession" );

					throw new VDSrvException( currentClientHandler.ClientName, m_DBName, opName,
						MessageType.Warning, 0, "DataControlObject", exMsg, exReas, exRec,
						ReportType.MessageAndReport, DetailType.Informational );
				}
			}
		}

		/// <summary>
		/// The periodic-dispatcher requests below share one rule: they act only while a real-time
		/// session is open, and they throw a warning when none is.
		/// </summary>
		public IEnumerable<Guid> GetMissingOperationKeysFor( ClientHandler currentClientHandler, IEnumerable<Guid> operationKeysToTest )
		{
			lock( m_RTWorkSessionLock )
			{
				if( m_RTWorkSessionOperation != null )
				{
					// The dispatcher call runs under the session lock, so a slow call holds up
					// every RT request until it returns.
					return m_RTWorkSessionOperation.PeriodicOperatoinsDispatcher.GetMissingOperationKeysFor( operationKeysToTest );
				}
				else
				{
					string opName = ResourceLoaderStr.GetString( "RTOpName_WorkSession" );
					string exMsg = ResourceLoaderStr.GetString( "RTMsg_ParamsEDError" );
					string exReas = ResourceLoaderStr.GetString( "RTMsg_WorkSessionNotOpened" );
					string exRec = ResourceLoaderStr.GetString( "RTMsg_OpenWorkSession" );

					throw new VDSrvException( currentClientHandler.ClientName, m_DBName, opName,
						MessageType.Warning, 0, "DataControlObject", exMsg, exReas, exRec,
						ReportType.MessageAndReport, DetailType.Informational );
				}
			}
		}

		public PeriodicCommandDO.PeriodicResultDO GetResultForPeriodicOperation( ClientHandler currentClientHandler, Guid operationID )
		{
			lock( m_RTWorkSessionLock )
			{
				if( m_RTWorkSessionOperation != null )
				{
					// One operation id in, one result out, read under the session lock.
					return m_RTWorkSessionOperation.PeriodicOperatoinsDispatcher.GetResultFor( operationID );
				}
				else
				{
					string opName = ResourceLoaderStr.GetString( "RTOpName_WorkSession" );
					string exMsg = ResourceLoaderStr.GetString( "RTMsg_ParamsEDError" );
					string exReas = ResourceLoaderStr.GetString( "RTMsg_WorkSessionNotOpened" );
					string exRec = ResourceLoaderStr.GetString( "RTMsg_OpenWorkSession" );

					throw new VDSrvException( currentClientHandler.ClientName, m_DBName, opName,
						MessageType.Warning, 0, "DataControlObject", exMsg, exReas, exRec,
						ReportType.MessageAndReport, DetailType.Informational );
				}
			}
		}

		public Dictionary<Guid, PeriodicCommandDO.PeriodicResultDO> GetResultsForPeriodicOperations( ClientHandler currentClientHandler, IEnumerable<Guid> operationIDs )
		{
			lock( m_RTWorkSessionLock )
			{
				if( m_RTWorkSessionOperation != null )
				{
					// The batch form of the lookup above, under the same lock.
					return m_RTWorkSessionOperation.PeriodicOperatoinsDispatcher.GetResultsFor( operationIDs );
				}
				else
				{
					string opName = ResourceLoaderStr.GetString( "RTOpName_WorkSession" );
					string exMsg = ResourceLoaderStr.GetString( "RTMsg_ParamsEDError" );
					string exReas = ResourceLoaderStr.GetString( "RTMsg_WorkSessionNotOpened" );
					string exRec = ResourceLoaderStr.GetString( "RTMsg_OpenWorkSession" );

					throw new VDSrvException( currentClientHandler.ClientName, m_DBName, opName,
						MessageType.Warning, 0, "DataControlObject", exMsg, exReas, exRec,
						ReportType.MessageAndReport, DetailType.Informational );
				}
			}
		}

		public bool InsertPeriodicCommandDO( ClientHandler currentClientHandler, PeriodicCommandDO command )
		{
			lock( m_RTWorkSessionLock )
			{
				if( m_RTWorkSessionOperation != null )
				{
					// The dispatcher's own bool is returned unchanged.
					return m_RTWorkSessionOperation.PeriodicOperatoinsDispatcher.InsertPeriodicCommandDO( command );
				}
				else
				{
					string opName = ResourceLoaderStr.GetString( "RTOpName_WorkSession" );
					string exMsg = ResourceLoaderStr.GetString( "RTMsg_ParamsEDError" );
					string exReas = ResourceLoaderStr.GetString( "RTMsg_WorkSessionNotOpened" );
					string exRec = ResourceLoaderStr.GetString( "RTMsg_OpenWorkSession" );

					throw new VDSrvException( currentClientHandler.ClientName, m_DBName, opName,
						MessageType.Warning, 0, "DataControlObject", exMsg, exReas, exRec,
						ReportType.MessageAndReport, DetailType.Informational );
				}
			}
		}

		public void ResetServerDispatcher( ClientHandler currentClientHandler )
		{
			lock( m_RTWorkSessionLock )
			{
				if( m_RTWorkSessionOperation != null )
				{
					// The reset runs under the session lock, so it cannot overlap a session close.
					m_RTWorkSessionOperation.PeriodicOperatoinsDispatcher.Reset();
				}
				else
				{
					string opName = ResourceLoaderStr.GetString( "RTOpName_WorkSession" );
					string exMsg = ResourceLoaderStr.GetString( "RTMsg_ParamsEDError" );
					string exReas = ResourceLoaderStr.GetString( "RTMsg_WorkSessionNotOpened" );
					string exRec = ResourceLoaderStr.GetString( "RTMsg_OpenWorkSession" );

					throw new VDSrvException( currentClientHandler.ClientName, m_DBName, opName,
						MessageType.Warning, 0, "DataControlObject", exMsg, exReas, exRec,
						ReportType.MessageAndReport, DetailType.Informational );
				}
			}
		}

		/// <summary>
		/// Completion handler attached to every operation that goes through RegisterOperation. It
		/// frees the client's single slot in m_OperationsList, so CheckClientOperation lets that
		/// client start a new operation. It then detaches itself and drops the operation from
		/// m_AllOperationsList. The two locks are taken one after the other, never nested, so no
		/// lock-order dependency arises between the two lists.
		/// </summary>
		public void CompletedOperation( object sender, OperationAsyncCompletedEventArgs e )
		{
			lock( m_SyncOperationsList )
			{
				// Dictionary.Remove returns false for a missing key, so a slot already freed stays
				// freed without error.
				m_OperationsList.Remove( e.Operation.CurrentClientHandler.ClientId );
			}

			// e.Operation is the handler object, which supplies the OperationID key for the
			// all-operations list.
			UnregisterOperation( e.Operation );
		}

		#region DBOperationsControl
		/// <summary>
		/// Called by operations to record the outcome of create, restore or delete in the existence
		/// flag. CheckDB later recomputes the flag from disk.
		/// </summary>
		public void DBCreated()
		{
			// The flag is set without m_Locker, like every other write to it.
			m_IsDBExists = true;
		}

		public void DBDeleted()
		{
			m_IsDBExists = false;
		}

		/// <summary>
		/// Only the first reference table offered is kept. Later calls keep the existing table
		/// until DBClose resets it on the last close. The connection argument is not stored.
		/// </summary>
		public void SetDBConnection( SqlConnection dbconnection, RefTable reftable )
		{
			if( m_RefTable == null )
			{
				// The reference table is set only when none is held, so later opens in the same
				// cycle keep the first one.
				m_RefTable = reftable;
			}
		}

		/// <summary>
		/// Reference-counts opens under m_Locker. m_OpenedCounter counts opens across all clients
		/// and m_OpenCounters counts them per client. Both branches increment the global counter;
		/// the first open also sets m_IsDBOpened. Example: client 7 opens twice and client 9 once,
		/// giving m_OpenedCounter = 3 and m_OpenCounters = {7: 2, 9: 1}.
		/// </summary>
		public void DBOpen( int clientId )
		{
			lock( m_Locker )
			{
				if( !m_IsDBOpened )
				{
					m_IsDBOpened = true;
					++m_OpenedCounter;
				}
				else
				{
					++m_OpenedCounter;
				}

				if( m_OpenCounters.ContainsKey( clientId ) )
				{
					++m_OpenCounters[clientId];
				}
				else
				{
					// ContainsKey and Add run under the same m_Locker, so Add cannot meet a
					// duplicate here.
					m_OpenCounters.Add( clientId, 1 );
				}
			}
		}

		/// <summary>
		/// Undoes one DBOpen for the client and returns the remaining global count. An unknown
		/// client leaves all counts unchanged. When the client's own count reaches zero, its cached
		/// connection is closed and its entry removed. Continuing the example, DBClose(9) returns 2
		/// and drops 9's connection, while m_IsDBOpened stays true.
		/// </summary>
		public int DBClose( int clientId )
		{
			lock( m_Locker )
			{
				if( !m_OpenCounters.ContainsKey( clientId ) )
				{
					// For a client with no entry the global count is returned as it is, without
					// any decrement.
					return m_OpenedCounter;
				}

				int clientsOpenCounter = m_OpenCounters[clientId];
				--clientsOpenCounter;
				// The global count cannot go below zero here: only clients with an entry reach
				// this point, and each entry's count is part of the global total.
				--m_OpenedCounter;

				// Здесь переменную m_RefTable сбрасывать, т.к. её нужно перечитать из БД,
				// когда будешь открыаться в следующий раз
				if( m_OpenedCounter == 0 )
				{
					// When the last open is released, the reference table is dropped so the next
					// open reloads it. MetaDataForInspections, however, keeps the provider it
					// already built.
					m_RefTable = null;
					m_IsDBOpened = false;
				}

				// The decremented value is written back, then removed if zero, so no zero entry
				// stays in the map after this method.
				m_OpenCounters[clientId] = clientsOpenCounter;
				if( clientsOpenCounter == 0 )
				{
					// CloseDatBConnection takes m_SyncSQLConnections while m_Locker is held. Other
					// code must not take these two locks in the opposite order.
					CloseDatBConnection( clientId );
					m_OpenCounters.Remove( clientId );
				}

				// Returned under the lock, so the value matches the state this call left.
				return m_OpenedCounter;
			}
		}

		/// <summary>
		/// Releases one client's cached connection. It switches the connection to master first for
		/// the same pooling reason as FreeResources. A missing entry is a no-op, and a null entry
		/// is just removed.
		/// </summary>
		public void CloseDatBConnection( int clientId )
		{
			SqlConnection dbConnection;

			lock( m_SyncSQLConnections )
			{
				// TryGetValue returns false for an unknown id, so closing a client that never
				// connected is harmless.
				if( m_SQLConnections.TryGetValue( clientId, out dbConnection ) )
				{
					if( dbConnection != null )
					{
						dbConnection.ChangeDatabase( "master" );
						dbConnection.Close();
						dbConnection.Dispose();
					}

					// The entry is removed even when it held null, so the next GetDatBConnection
					// opens a fresh connection.
					m_SQLConnections.Remove( clientId );
				}
			}
		}

		/// <summary>
		/// The overloads return a fresh connection each time and do not cache it. The caller owns
		/// it and must dispose it.
		/// </summary>
		public SqlConnection SQLConnect( string dbName )
		{
			return SQLConnector.SQLConnect( dbName );
		}

		public SqlConnection SQLConnect()
		{
			// Uses this instance's name; the overload above can target any database name.
			return SQLConnector.SQLConnect( m_DBName );
		}

		/// <summary>
		/// Returns the client's cached connection or creates one. The SQL service is checked first,
		/// which can block for several seconds while it starts.
		/// </summary>
		public SqlConnection GetDatBConnection( int clienId )
		{
			CheckSQLService();
			lock( m_SyncSQLConnections )
			{
				SqlConnection dbConnection;
				if( m_SQLConnections.TryGetValue( clienId, out dbConnection ) )
				{
					// A cached connection is returned as it is, without a state check, so one
					// closed elsewhere comes back closed.
					return dbConnection;
				}
			}

			// The connection is opened outside the lock so that a slow connect does not stall
			// other clients. Two concurrent calls for the same client id can therefore both get
			// past the lookup, and the second Add then throws ArgumentException.
			SqlConnection newConnection = SQLConnector.SQLConnect( m_DBName );

			lock( m_SyncSQLConnections )
			{
				// Dictionary.Add throws on a duplicate key, and in that case the new connection
				// stays open and is not stored.
				m_SQLConnections.Add( clienId, newConnection );
			}
			return newConnection;
		}

		public string DBCatalog
		{
			// Comes from a shared constant, so every instance reports the same root folder.
			get { return CommonConstants.DBCatalog; }
		}

		public string DBName
		{
			get { return m_DBName; }
		}

		/// <summary>
		/// The flag is read without m_Locker.
		/// </summary>
		public bool IsDBOpened()
		{
			// Reads the flag without a lock, so the answer can be stale when the caller acts on
			// it.
			return m_IsDBOpened;
		}

		/// <summary>
		/// Reads m_OpenCounters without m_Locker, so a concurrent DBOpen or DBClose can be seen
		/// half-done. A client whose count has dropped to zero is removed in DBClose, so the == 0
		/// branch only matters for a transient value.
		/// </summary>
		public bool IsDBOpened( int clienId )
		{
			if( !m_OpenCounters.ContainsKey( clienId ) )
				return false;

			if( m_OpenCounters[clienId] == 0 )
				return false;

			return true;
		}

		/// <summary>
		/// Reading this property touches the disk every time, and it can delete an empty database
		/// directory as a side effect through CheckDB.
		/// </summary>
		public bool IsDBExists
		{
			get
			{
				CheckDB();
				return m_IsDBExists;
			}
		}

		public int OpenedCounter
		{
			// Read without m_Locker, so the value can be out of date by the time the caller uses
			// it.
			get { return m_OpenedCounter; }
		}

		public RefTable ReferenseTable
		{
			// Returns null while no open cycle has set the table, and again after the last close.
			get { return m_RefTable; }
		}
		#endregion
	}
}
