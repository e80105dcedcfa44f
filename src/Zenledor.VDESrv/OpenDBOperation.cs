/*
 * Opens a client's database. It runs the full load only when the context object does not already
 * report the database as open for this client's ID. That load checks the SQL service and the
 * database directory, then reads the schema version and rejects any version other than 118, with
 * version 22 rejected by its own exception. It may run a forced update as a child operation and
 * block until that update's completion handler signals. It then fills one RefTable from reference
 * tables read over m_SQLConnection and, for data objects, from a version repository, hands it to
 * SetDBConnection, and starts wave deletion. Between steps DoOperation sends rising progress
 * percentages, checks IsStopped and resets the dispatcher's timer for the handler. The finally
 * block marks the database open only if no exception was caught, and always calls Complete.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Data;
using System.Data.SqlClient;
using Zenledor.VDFObjects;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Класс серверной операции открытия базы данных.
    /// </summary>
    class OpenDBOperation : BaseOperation
    {
        /// <summary>
        /// Событие окончания обновления базы данных.
        /// </summary>
        private ManualResetEvent m_UpdateCompleteEvent;
        /// <summary>
        /// Параметры для события окончания обновления базы данных.
        /// </summary>
        private OperationAsyncCompletedEventArgs m_UpdateCompleteEventArgs;
        /// <summary>
        /// Имя БД. Присваивается при открытии SQL-подключения.
        /// </summary>
        private string m_DBName = "";

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="parentOperation">Родительская операция.</param>
        /// <param name="contextObject">Контекстный объект</param>
        public OpenDBOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject)
            : base(parentOperation, contextObject)
        {
            // m_OperationName appears later in every version exception, in the wrapped "not
            // created" exception and in the cancellation message, so it must be set before
            // DoOperation runs.
            m_OperationName = ResourceLoaderStr.GetString("OpOpenDBName");
            m_ActivityName = ResourceLoaderStr.GetString("OpOpenDBInit");
            // The struct-read action type, block state and rights set here belong to the base
            // operation's handler and are assigned before the dispatcher starts the operation.
            m_OperationAction = OperationActionType.StructRead;

            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            m_CurrentHandler.Rights = ReqRights.S;

            // DoOperation never opens a connection itself; it reads through m_SQLConnection, and
            // this flag is set on the base class here.
            m_UseSQL = true;
            // Version 22 is also below 118. Because the unsupported list is checked before the
            // range checks, a database at version 22 raises VDESUnsupportedDBVersion rather than
            // VDESDBOutOfDate.
            unsupportedVersions.Add(22);
        }

        /// <summary>
        /// Имя базы данных.
        /// </summary>
        public string DBName
        {
            // Combined with m_ContextObject.DBCatalog to build the directory that must exist. It
            // is also the database name passed to exceptions and reports, so callers set it before
            // the operation starts.
            get { return m_DBName; }
            set { m_DBName = value; }
        }

        /// <summary>
        /// A field initializer runs before the constructor body, so the list already exists when
        /// the constructor adds to it.
        /// </summary>
        private readonly List<int> unsupportedVersions = new List<int>();

        /// <summary>
        /// Метод, выполняющий серверную операцию при получении специального сообщения.
        /// </summary>
        /// <param name="numberToCheck">Номер сообщения для проверки.</param>
        /// <param name="asyncOp">Обработчик уведомлений.</param>
        protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp)
        {
            // Stays null on success. The finally block uses it both to decide whether to call
            // DBOpen and as the error passed to Complete.
            Exception thrownEx = null;
            // The SQL objects are declared outside the try so the finally block can dispose
            // whichever of them were created before a failure.
            SqlCommand sqlCommand = null;
            SqlCommand sqlCommandLocale = null;
            SqlDataReader sqlReader = null;

            try
            {
                // The do/while(false) gives the stop checks a way out. Each break leaves the loop
                // at once, skipping the 99% progress message, and lands on the IsStopped check
                // after the loop, which turns the stop into an exception.
                do
                {
                    // When the database is already open for this client, the whole load is
                    // skipped. Only the 99% progress is sent, and the finally block still calls
                    // DBOpen again for the client.
                    if (!m_ContextObject.IsDBOpened(m_CurrentHandler.CurrentClientHandler.ClientId))
                    {
                        if (IsStopped())
                        {
                            break;
                        }
                        // Reset between long steps so the dispatcher's timer for this handler
                        // restarts after each completed stage. The same reset is repeated after
                        // most reference-table loads below.
                        m_Dispatcher.ResetTimerOperation(m_CurrentHandler);

                        if (IsStopped())
                        {
                            break;
                        }

                        // Progress runs 10, 20, 30, 40, 45, 50, 55, 60, 65, 70, 75 and then 99, so
                        // each stage reports a larger value than the one before it.
                        SendProgress(10, asyncOp, ResourceLoaderStr.GetString("OpOpenDBConnect"));
                        //Проверяем подключение к SQL-серверу.
                        m_ContextSQL.CheckSQLService();

                        // The database is expected as a directory named m_DBName directly under
                        // the catalog, joined with a backslash. For example, catalog "D:\Db" and
                        // name "Main" give "D:\Db\Main".
                        string dbName = m_ContextObject.DBCatalog + "\\" + m_DBName;

                        if (!Directory.Exists(dbName))
                        {
                            // Thrown before any SQL query runs. Like every failure in the try
                            // block, it goes to the catch block, which closes the client's
                            // database connection and reports the error.
                            throw new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName, "DoOperation",
                                MessageType.DatabaseNotFound, -1, m_OperationName, ResourceLoaderStr.GetString("DBIsNotCreated"), ReportType.Local);
                        }

                        // Every query below, the version read and all the reference-table
                        // adapters, shares this one connection.
                        SqlConnection sqlLocalConnection = m_SQLConnection;
                        sqlCommandLocale = new SqlCommand("SELECT LOCALE_ID FROM TLOCALE_INFO", sqlLocalConnection);
                        sqlCommandLocale.Dispose();
                        sqlCommandLocale = null;

                        //проверка версии базы данных
                        sqlCommand = new SqlCommand("SELECT DBVERSION_NUM FROM TVERSION_INFO", sqlLocalConnection);

                        // The value stays 0 if no row comes back. Zero is not in the unsupported
                        // list and is below 118, so an empty TVERSION_INFO ends in
                        // VDESDBOutOfDate.
                        int currentDbVersion = 0;
                        // Without MARS, ADO.NET allows only one open reader per connection.
                        // Closing the reader right after the row is read frees the connection for
                        // the adapters that follow. If no row is read, the reader stays open until
                        // the finally block.
                        sqlReader = sqlCommand.ExecuteReader();
                        if (sqlReader != null)
                        {
                            if (sqlReader.Read())
                            {
                                // Convert.ToInt32 throws on a DBNull value, so a null version
                                // column fails the open with a general error rather than a version
                                // exception.
                                currentDbVersion = Convert.ToInt32(sqlReader[0]);
                                sqlReader.Close();
                            }
                        }

                        // The checks run in order: unsupported list first, then above 118, then
                        // below 118. Only exactly 118 gets past them. Traced: 22 raises
                        // Unsupported, 119 raises Newest, and 117 raises OutOfDate.
                        if (unsupportedVersions.Contains(currentDbVersion))
                        {
                            VDESUnsupportedDBVersion ustex = new VDESUnsupportedDBVersion
                                (m_CurrentHandler.CurrentClientHandler.ClientName, m_DBName, currentDbVersion, m_OperationName, m_OperationName);
                            throw ustex;
                        }
                        else if (currentDbVersion > 118)
                        {
                            // This exception and the out-of-date one are built with the client
                            // name "Admin", local reporting and technical detail, whichever client
                            // requested the open. The catch block later replaces their database
                            // name with "VDEServer".
                            VDESDBNewest dbx = new VDESDBNewest("Admin", m_DBName, m_OperationName, "DoOperation", ReportType.Local, DetailType.Technical);
                            throw dbx;
                        }
                        else if (currentDbVersion < 118)
                        {
                            VDESDBOutOfDate dbex =
                               new VDESDBOutOfDate("Admin", m_DBName, m_OperationName, "DoOperation", ReportType.Local, DetailType.Technical);
                            throw dbex;
                        }

                        //Если текущая версия базы данных меньше версии ПО, запускается операция обновления базы данных.
                        if (UpdateDBOperation.NeedForceUpdate())
                        {
                            // The update runs as a child of this operation on the same context
                            // object and is started with a null argument.
                            UpdateDBOperation updateOp = new UpdateDBOperation(this, m_ContextObject);
                            updateOp.OperationCompleted +=
                                new OperationCompletedEventHandler(OnUpdateDBCompleted);

                            // The order here matters. The completion handler is attached before
                            // Start, and the reset event is created before Start, because
                            // OnUpdateDBCompleted calls Set on m_UpdateCompleteEvent and could run
                            // as soon as the update finishes.
                            updateOp.Initialize(m_Dispatcher, this.CurrentClientHandler);
                            m_UpdateCompleteEvent = new ManualResetEvent(false);
                            updateOp.Start(null);
                            // Blocks this thread with no timeout and without checking IsStopped
                            // until OnUpdateDBCompleted signals. A stop request therefore takes
                            // effect only after the update has completed.
                            m_UpdateCompleteEvent.WaitOne();
                            // OnUpdateDBCompleted stores the event arguments before calling Set,
                            // so they are already assigned when WaitOne returns. An update error
                            // is wrapped and rethrown, and the open fails.
                            if (m_UpdateCompleteEventArgs.Error != null)
                            {
                                throw new VDSrvException(m_UpdateCompleteEventArgs.Error);
                            }
                        }

                        // The 20% and 30% steps use the same message. The stop check and timer
                        // reset sit between them, before any reference table is read.
                        SendProgress(20, asyncOp, ResourceLoaderStr.GetString("OpOpenDBReadReferenceTables"));
                        if (IsStopped())
                        {
                            break;
                        }
                        m_Dispatcher.ResetTimerOperation(m_CurrentHandler);


                        SendProgress(30, asyncOp, ResourceLoaderStr.GetString("OpOpenDBReadReferenceTables"));

                        // Removing the handler and then adding it means it is attached once here
                        // even if an earlier run left it on this static event. Delegates created
                        // from the same instance and method compare equal, so the removal matches.
                        // The finally block removes it again.
                        DomainObjects.EnumerationConverter.OnValueNotIncluded -=
                                new EventHandler<DomainObjects.EnumerationConverter.EnumConverterEventArgs>(OnValueNotIncluded);
                        DomainObjects.EnumerationConverter.OnValueNotIncluded +=
                            new EventHandler<DomainObjects.EnumerationConverter.EnumConverterEventArgs>(OnValueNotIncluded);

                        //Справочные таблицы базы данных
                        RefTable dbreftable = new RefTable();

                        // Each Fill method reads its tables over the shared connection and adds
                        // entries to dbreftable. Any exception from them, such as a cast of a null
                        // column, aborts the whole open through the catch block.
                        FillDevicesRefTables(dbreftable, sqlLocalConnection);
                        SendProgress(40, asyncOp, ResourceLoaderStr.GetString("OpOpenDBReadReferenceTables"));
                        if (IsStopped())
                        {
                            break;
                        }

                        m_Dispatcher.ResetTimerOperation(m_CurrentHandler);

                        FillUnitTypesRefTables(dbreftable, sqlLocalConnection);
                        SendProgress(45, asyncOp, ResourceLoaderStr.GetString("OpOpenDBReadReferenceTables"));
                        if (IsStopped())
                        {
                            break;
                        }

                        m_Dispatcher.ResetTimerOperation(m_CurrentHandler);

                        FillDirectionTypesRefTables(dbreftable, sqlLocalConnection);
                        SendProgress(50, asyncOp, ResourceLoaderStr.GetString("OpOpenDBReadReferenceTables"));
                        if (IsStopped())
                        {
                            break;
                        }

                        m_Dispatcher.ResetTimerOperation(m_CurrentHandler);

                        FillAverageTypesRefTables(dbreftable, sqlLocalConnection);
                        SendProgress(55, asyncOp, ResourceLoaderStr.GetString("OpOpenDBReadReferenceTables"));
                        if (IsStopped())
                        {
                            break;
                        }

                        m_Dispatcher.ResetTimerOperation(m_CurrentHandler);

                        FillSyncTypesRefTables(dbreftable, sqlLocalConnection);
                        SendProgress(60, asyncOp, ResourceLoaderStr.GetString("OpOpenDBReadReferenceTables"));
                        if (IsStopped())
                        {
                            break;
                        }

                        m_Dispatcher.ResetTimerOperation(m_CurrentHandler);

                        FillWindowTypesRefTables(dbreftable, sqlLocalConnection);
                        SendProgress(65, asyncOp, ResourceLoaderStr.GetString("OpOpenDBReadReferenceTables"));
                        if (IsStopped())
                        {
                            break;
                        }

                        m_Dispatcher.ResetTimerOperation(m_CurrentHandler);

                        FillMachineStatesRefTables(dbreftable, sqlLocalConnection);
                        SendProgress(70, asyncOp, ResourceLoaderStr.GetString("OpOpenDBReadReferenceTables"));
                        if (IsStopped())
                        {
                            break;
                        }

                        m_Dispatcher.ResetTimerOperation(m_CurrentHandler);

                        // The machine-regime, transducer-type and data-object loads run back to
                        // back, with no stop check or timer reset between them.
                        FillMachineRegimesRefTables(dbreftable, sqlLocalConnection);

                        FillTrsTypesRefTables(dbreftable, sqlLocalConnection);

                        // Unlike the other loaders, this one takes no connection; it builds
                        // entries from DeviceVersionsProvider rather than from SQL.
                        FilDataObjectsRefTables(dbreftable);

                        SendProgress(75, asyncOp, ResourceLoaderStr.GetString("OpOpenDBReadReferenceTables"));

                        // Hands the filled reference tables to the SQL context with a null first
                        // argument. It runs only on the path that actually loaded the database.
                        m_ContextSQL.SetDBConnection(null, dbreftable);
                        m_Dispatcher.ResetTimerOperation(m_CurrentHandler);

                        // Wave deletion is started only after the reference tables have been set,
                        // and only when this call did the full load, not when the database was
                        // already open.
                        DeleteWavesFromFiles.DeleteWavesAsync(m_ContextDataManage.WavesDataManager,
                                                              m_CurrentHandler, m_ContextObject);
                    }

                    // Reached both after a full load and when the database was already open, but
                    // skipped on any break taken by a stop check.
                    SendProgress(99, asyncOp, ResourceLoaderStr.GetString("OpOpenDBEnd"));
                }
                while (false);

                // Any run that was stopped ends in an exception. It rethrows m_StartException if
                // one was recorded, otherwise it throws a generic exception built from the
                // localized cancel text and the operation name. Either way thrownEx becomes
                // non-null, so DBOpen is not called.
                if (IsStopped())
                {
                    if (m_StartException != null)
                    {
                        throw m_StartException;
                    }

                    var cancelMessage = String.Format(ResourceLoaderStr.GetString("OperationCanceledMsg"), m_OperationName);
                    throw new Exception(cancelMessage);
                }
            }

            catch (Exception ex)
            {
                // Closing the client's database connection is attempted on every failure. An error
                // while closing is reported on its own and swallowed, so the original exception is
                // still the one reported and passed to Complete.
                try
                {
                    base.m_ContextSQL.CloseDatBConnection(m_CurrentHandler.CurrentClientHandler.ClientId);
                }
                catch (Exception ex2)
                {
                    VDException.Report(ex2, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                }

                // Capturing the exception here, rather than rethrowing it, is what lets the
                // finally block skip DBOpen and hand the error to Complete.
                thrownEx = ex;

                // Version errors are reported against the name "VDEServer", and their DBName is
                // overwritten to match. All other errors are reported against m_DBName.
                if (thrownEx is VDESDBOutOfDate || thrownEx is VDESDBNewest || thrownEx is VDESUnsupportedDBVersion)
                {
                    (thrownEx as VDException).DBName = "VDEServer";
                    VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, "VDEServer");
                }
                else
                {
                    VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_DBName);
                }

                // After a failed open the client handler is left with no database name. On success
                // this property is not touched here.
                CurrentClientHandler.DBName = string.Empty;
            }
            finally
            {
                // Runs on every path, including failures that happened before the handler was
                // attached.
                DomainObjects.EnumerationConverter.OnValueNotIncluded -=
                    new EventHandler<DomainObjects.EnumerationConverter.EnumConverterEventArgs>(OnValueNotIncluded);

                // The reader may already have been closed after the version row was read; here it
                // is closed again and then disposed.
                if (sqlReader != null)
                {
                    sqlReader.Close();
                    sqlReader.Dispose();
                }

                if (sqlCommand != null)
                {
                    sqlCommand.Dispose();
                }

                if (sqlCommandLocale != null)
                {
                    sqlCommandLocale.Dispose();
                }

                // Only a run that caught no exception marks the database open for the client. This
                // covers both the full load and the already-open case.
                if (thrownEx == null)
                {
                    m_ContextObject.DBOpen(m_CurrentHandler.CurrentClientHandler.ClientId);
                }

                // Called exactly once per run, with null on success or with the caught exception,
                // after all cleanup above has finished.
                Complete(thrownEx, asyncOp);
            }
        }

        /// <summary>
        /// The body is empty. It is attached to EnumerationConverter.OnValueNotIncluded only while
        /// the reference tables load, and += and -= must use this same method for the removal to
        /// match.
        /// </summary>
        private void OnValueNotIncluded(object sender, DomainObjects.EnumerationConverter.EnumConverterEventArgs e)
        {
        }

        /// <summary>
        /// Считывает справочные параметры для типов устройств.
        /// </summary>
        /// <param name="dbreftable">Справочные таблицы базы данных.</param>
        /// <param name="connection">SQL-соединение.</param>
        protected void FillDevicesRefTables(RefTable dbreftable, SqlConnection connection)
        {
            // Reads three result sets in order. First come the device groups; then the portable
            // device types and the online device types, each joined with TDEVICE_TYPES. Each row
            // becomes a reference entry only if its identifiers are defined.
            SqlDataAdapter sqlDataAdapter = null;
            SqlDataAdapter sqlDataAdapterAdd = null;
            DataTable sqlDataTable = null;

            try
            {
                DataTable dataTableSrv;
                DataSet dataSetInstanceSrv = new DataSet();

                sqlDataAdapterAdd = new SqlDataAdapter("SELECT * FROM dbo.TDEVICE_GROUPS", connection);
                sqlDataAdapterAdd.Fill(dataSetInstanceSrv);
                // DataAdapter.Fill names the first result table "Table", which is why each loader
                // looks the table up under that name.
                dataTableSrv = dataSetInstanceSrv.Tables["Table"];

                for (int i = 0; i < dataTableSrv.Rows.Count; i++)
                {
                    DataRow row = dataTableSrv.Rows[i];
                    if (row != null)
                    {
                        RefTableDeviceGroup htd = new RefTableDeviceGroup();
                        // IndexOf returns -1 when a column is absent. The property is then left
                        // unset, and the row may still be added if its ID check passes.
                        int columnIndex = dataTableSrv.Columns.IndexOf("GROUP_NAME");
                        if (columnIndex != -1)
                        {
                            // A direct string cast throws InvalidCastException on DBNull, so a
                            // null group name aborts the whole open.
                            htd.Name = (string)row.ItemArray[columnIndex];
                        }

                        columnIndex = dataTableSrv.Columns.IndexOf("GROUP_TYPE_ID");
                        if (columnIndex != -1)
                        {
                            // Unboxing the column value straight to the enum succeeds only when
                            // the column holds the enum's underlying integer type; any other type
                            // throws.
                            htd.GroupID = (DeviceGroups)row.ItemArray[columnIndex];
                        }

                        // Groups whose ID equals VDFBaseDTO.UndefinedValueINT are dropped rather
                        // than added.
                        if (!htd.GroupID.Equals((DeviceGroups)VDFBaseDTO.UndefinedValueINT))
                        {
                            dbreftable.DeviceTypes.AddDeviceGroup(htd);
                        }
                    }
                }

                DataSet dataSetInstanceAdditionalSrv = new DataSet();

                // SELECT * over the join returns DEVICE_TYPE_ID from both tables. IndexOf finds
                // one of those columns by name, so only one of the two values is read.
                sqlDataAdapter = new SqlDataAdapter("SELECT * FROM dbo.TPORTABLEDEVICE_TYPES " +
                                                       "INNER JOIN " +
                                                       "dbo.TDEVICE_TYPES ON dbo.TDEVICE_TYPES.DEVICE_TYPE_ID = dbo.TPORTABLEDEVICE_TYPES.DEVICE_TYPE_ID", connection);
                sqlDataAdapter.Fill(dataSetInstanceAdditionalSrv);
                sqlDataTable = dataSetInstanceAdditionalSrv.Tables["Table"];

                for (int i = 0; i < sqlDataTable.Rows.Count; i++)
                {
                    DataRow rowAdd = sqlDataTable.Rows[i];
                    if (rowAdd != null)
                    {
                        RefTablePortableDeviceType htd = new RefTablePortableDeviceType();
                        int columnIndexA = sqlDataTable.Columns.IndexOf("DEVICE_TYPE_ID");
                        if (columnIndexA != -1)
                        {
                            htd.DeviceTypeID = (DataSourceTypes)rowAdd.ItemArray[columnIndexA];
                        }

                        columnIndexA = sqlDataTable.Columns.IndexOf("GROUP_TYPE_ID");
                        if (columnIndexA != -1)
                        {
                            htd.DeviceGroupID = (DeviceGroups)rowAdd.ItemArray[columnIndexA];
                        }

                        columnIndexA = sqlDataTable.Columns.IndexOf("DEVICE_TYPE_NAME");
                        if (columnIndexA != -1)
                        {
                            htd.DeviceTypeName = (string)rowAdd.ItemArray[columnIndexA];
                        }

                        columnIndexA = sqlDataTable.Columns.IndexOf("DEVICE_TYPE_SHORTNAME");
                        if (columnIndexA != -1)
                        {
                            htd.DeviceTypeShortName = (string)rowAdd.ItemArray[columnIndexA];
                        }

                        columnIndexA = sqlDataTable.Columns.IndexOf("CHANNELS_NUMBER");
                        if (columnIndexA != -1)
                        {
                            // The column must hold a boxed int. A null or a differently typed
                            // number throws during unboxing.
                            htd.ChannelsNumber = (int)rowAdd.ItemArray[columnIndexA];
                        }

                        columnIndexA = sqlDataTable.Columns.IndexOf("IS_CHANNELSCONF");
                        if (columnIndexA != -1)
                        {
                            // The flag columns must hold smallint values. 1 maps to true and every
                            // other value maps to false, so 0 and 2 both give false.
                            htd.IsChannelsConf = (short)rowAdd.ItemArray[columnIndexA] == 1 ? true : false;
                        }

                        columnIndexA = sqlDataTable.Columns.IndexOf("IS_TRSCONF");
                        if (columnIndexA != -1)
                        {
                            htd.IsTrsConf = (short)rowAdd.ItemArray[columnIndexA] == 1 ? true : false;
                        }

                        columnIndexA = sqlDataTable.Columns.IndexOf("IS_UNITSSENSCNF");
                        if (columnIndexA != -1)
                        {
                            htd.IsTrsUnitSensConf = (short)rowAdd.ItemArray[columnIndexA] == 1 ? true : false;
                        }

                        columnIndexA = sqlDataTable.Columns.IndexOf("IS_PLUGANDPLAY");
                        if (columnIndexA != -1)
                        {
                            htd.IsPlugAndPlay = (short)rowAdd.ItemArray[columnIndexA] == 1 ? true : false;
                        }

                        // A portable type is added only when both its group and its device type
                        // are defined. A missing column can leave either one unset.
                        if (!htd.DeviceGroupID.Equals((DeviceGroups)VDFBaseDTO.UndefinedValueINT) &&
                            !htd.DeviceTypeID.Equals((DataSourceTypes)VDFBaseDTO.UndefinedValueINT))
                        {
                            dbreftable.DeviceTypes.AddDeviceType(htd);
                        }
                    }
                }

                // The same adapter and table variables are reused for the online query, replacing
                // the portable ones.
                dataSetInstanceAdditionalSrv = new DataSet();

                sqlDataAdapter = new SqlDataAdapter("SELECT * FROM dbo.TONLINEDEVICE_TYPES " +
                                                       "INNER JOIN " +
                                                       "dbo.TDEVICE_TYPES ON dbo.TDEVICE_TYPES.DEVICE_TYPE_ID = dbo.TONLINEDEVICE_TYPES.DEVICE_TYPE_ID", connection);
                sqlDataAdapter.Fill(dataSetInstanceAdditionalSrv);
                sqlDataTable = dataSetInstanceAdditionalSrv.Tables["Table"];

                for (int i = 0; i < sqlDataTable.Rows.Count; i++)
                {
                    DataRow rowAdd = sqlDataTable.Rows[i];
                    if (rowAdd != null)
                    {
                        // Starts as the undefined value. If the GROUP_TYPE_ID column is missing,
                        // the row is skipped by the check below.
                        DeviceGroups localGroup = (DeviceGroups)VDFBaseDTO.UndefinedValueINT;

                        int columnIndexA = sqlDataTable.Columns.IndexOf("GROUP_TYPE_ID");
                        if (columnIndexA != -1)
                        {
                            // The value is unboxed to int? and passed to EnumerationConverter
                            // while DoOperation's OnValueNotIncluded handler is attached. A DBNull
                            // here throws during unboxing.
                            localGroup = (DeviceGroups)EnumerationConverter.ConvertToEnumValue(typeof(DeviceGroups), (int?)rowAdd.ItemArray[columnIndexA]);
                        }

                        if (!localGroup.Equals((DeviceGroups)VDFBaseDTO.UndefinedValueINT))
                        {
                            // Rows in the PROEGM group get the extended online type, and every
                            // other group gets the base type. Both are filled with the same
                            // columns.
                            RefTableOnlineDeviceType htt = localGroup.Equals(DeviceGroups.PROEGM) ?
                                                               new RefTableExtendedOnlineDeviceType():
                                                               new RefTableOnlineDeviceType();

                            htt.DeviceGroupID = localGroup;

                            columnIndexA = sqlDataTable.Columns.IndexOf("DEVICE_TYPE_ID");
                            if (columnIndexA != -1)
                            {
                                htt.DeviceTypeID = (DataSourceTypes)(rowAdd.ItemArray[columnIndexA]);
                            }

                            columnIndexA = sqlDataTable.Columns.IndexOf("DEVICE_TYPE_NAME");
                            if (columnIndexA != -1)
                            {
                                htt.DeviceTypeName = (string)rowAdd.ItemArray[columnIndexA];
                            }

                            columnIndexA = sqlDataTable.Columns.IndexOf("DEVICE_TYPE_SHORTNAME");
                            if (columnIndexA != -1)
                            {
                                htt.DeviceTypeShortName = (string)rowAdd.ItemArray[columnIndexA];
                            }

                            columnIndexA = sqlDataTable.Columns.IndexOf("VIBRO_CHANNELS_NUMBER");
                            if (columnIndexA != -1)
                            {
                                htt.VibroChannelsNumber = (int)rowAdd.ItemArray[columnIndexA];
                            }

                            columnIndexA = sqlDataTable.Columns.IndexOf("TACHO_CHANNELS_NUMBER");
                            if (columnIndexA != -1)
                            {
                                htt.TachoChannelsNumber = (int)rowAdd.ItemArray[columnIndexA];
                            }

                            columnIndexA = sqlDataTable.Columns.IndexOf("REGIME_CHANNELS_NUMBER");
                            if (columnIndexA != -1)
                            {
                                htt.RegimeChannelsNumber = (int)rowAdd.ItemArray[columnIndexA];
                            }

                            // The group was already checked above, so in practice this test
                            // filters on the device type ID.
                            if (!htt.DeviceGroupID.Equals((DeviceGroups)VDFBaseDTO.UndefinedValueINT) &&
                                !htt.DeviceTypeID.Equals((DataSourceTypes)VDFBaseDTO.UndefinedValueINT))
                            {
                                dbreftable.DeviceTypes.AddDeviceType(htt);
                            }
                        }
                    }
                }
            }
            finally
            {
                if (sqlDataAdapter != null)
                {
                    sqlDataAdapter.Dispose();
                }

                if (sqlDataTable != null)
                {
                    sqlDataTable.Dispose();
                }
            }
        }

        /// <summary>
        /// Считывает групповые справочные параметры для единиц измерения.
        /// </summary>
        /// <param name="dbreftable">Справочные таблицы базы данных.</param>
        /// <param name="connection">SQL-соединение.</param>
        protected void FillUnitTypesRefTables(RefTable dbreftable, SqlConnection connection)
        {
            // Builds the unit reference data in stages. It reads the current notation and the
            // notation list, then the unit groups, then the units into a sorted dictionary. Next
            // it reads the unit-to-notation links split by notation and the unit-to-group links.
            // Finally it adds each unit to each of its groups under each notation it is linked to.
            SqlDataAdapter sqlDataAdapter;
            SqlDataAdapter sqlDataAdapterTypes = null;
            SqlDataAdapter sqlDataAdapterGroups = null;
            SqlDataAdapter sqlDataAdapterNotationsCommon = null;
            SqlDataAdapter sqlDataAdapterShow = null;

            try
            {
                DataTable dataTableSrv;
                DataSet dataSetInstanceSrv = new DataSet();

                sqlDataAdapter = new SqlDataAdapter("SELECT NOTATION_TYPE_ID FROM TNOTATION_CURRENT", connection);
                sqlDataAdapter.Fill(dataSetInstanceSrv);
                dataTableSrv = dataSetInstanceSrv.Tables["Table"];

                CalcNotations notationCurrent = CalcNotations.New;
                // Only the first row is used. An empty TNOTATION_CURRENT, or a missing column,
                // leaves the current notation at New.
                if (dataTableSrv.Rows.Count != 0)
                {
                    DataRow rowcur = dataTableSrv.Rows[0];
                    if (rowcur != null)
                    {
                        int columnIndex = dataTableSrv.Columns.IndexOf("NOTATION_TYPE_ID");
                        if (columnIndex != -1)
                        {
                            notationCurrent = (CalcNotations) (int)rowcur.ItemArray[columnIndex];
                        }
                    }
                }

                // The current notation is set before any notation or unit is added.
                dbreftable.UnitsTables.SetCurrentNotation(notationCurrent);

                DataSet dataSetInstanceSrvNotations = new DataSet();
                sqlDataAdapterNotationsCommon = new SqlDataAdapter("SELECT * FROM dbo.TNOTATION_TYPES", connection);
                sqlDataAdapterNotationsCommon.Fill(dataSetInstanceSrvNotations);
                dataTableSrv = dataSetInstanceSrvNotations.Tables["Table"];

                for (int i = 0; i < dataTableSrv.Rows.Count; i++)
                {
                    DataRow row = dataTableSrv.Rows[i];
                    if (row != null)
                    {
                        RefTableNotation sqlconverter = new RefTableNotation();

                        int columnIndex = dataTableSrv.Columns.IndexOf("NOTATION_TYPE_ID");
                        if (columnIndex != -1)
                        {
                            sqlconverter.NotationID = (CalcNotations) (int)row.ItemArray[columnIndex];
                        }

                        columnIndex = dataTableSrv.Columns.IndexOf("NOTATION_TYPE_NAME");
                        if (columnIndex != -1)
                        {
                            sqlconverter.NotationName = (string)row.ItemArray[columnIndex];
                        }

                        columnIndex = dataTableSrv.Columns.IndexOf("NOTATION_TYPE_ABBREV");
                        if (columnIndex != -1)
                        {
                            sqlconverter.NotationNameAbbrev = (string)row.ItemArray[columnIndex];
                        }

                        // Notations with the Undefined ID are skipped; every other row is added.
                        if (!sqlconverter.NotationID.Equals(CalcNotations.Undefined))
                        {
                            dbreftable.UnitsTables.AddNotation(sqlconverter);
                        }
                    }
                }

                DataSet dataSetInstanceSrvGroups = new DataSet();
                sqlDataAdapterGroups = new SqlDataAdapter("SELECT * FROM dbo.TUNIT_GROUP_TYPES", connection);
                sqlDataAdapterGroups.Fill(dataSetInstanceSrvGroups);
                DataTable sqlDataTableSrvGroups = dataSetInstanceSrvGroups.Tables["Table"];

                for (int i = 0; i < sqlDataTableSrvGroups.Rows.Count; i++)
                {
                    DataRow rowg = sqlDataTableSrvGroups.Rows[i];
                    if (rowg != null)
                    {
                        RefTableUnitGroup ug = new RefTableUnitGroup();

                        int columnIndex = sqlDataTableSrvGroups.Columns.IndexOf("UNIT_GROUP_TYPE_ID");
                        if (columnIndex != -1)
                        {
                            ug.GroupId = (UnitGroups)(int)rowg.ItemArray[columnIndex];
                        }

                        columnIndex = sqlDataTableSrvGroups.Columns.IndexOf("UNIT_GROUP_TYPE_NAME");
                        if (columnIndex != -1)
                        {
                            ug.UnitGroupName = (string)rowg.ItemArray[columnIndex];
                        }

                        columnIndex = sqlDataTableSrvGroups.Columns.IndexOf("UNIT_GROUP_TYPE_SYMBOL");
                        if (columnIndex != -1)
                        {
                            ug.UnitGroupNameSymbol = (string)rowg.ItemArray[columnIndex];
                        }

                        // Groups with the Undefined ID are skipped.
                        if (!ug.GroupId.Equals(UnitGroups.Undefined))
                        {
                            dbreftable.UnitsTables.AddUnitGroup(ug);
                        }
                    }
                }

                DataSet dataSetInstanceSrvTypes = new DataSet();
                sqlDataAdapterTypes = new SqlDataAdapter("Select * FROM dbo.TUNIT_TYPES", connection);
                sqlDataAdapterTypes.Fill(dataSetInstanceSrvTypes);
                DataTable sqlDataTableSrvTypes = dataSetInstanceSrvTypes.Tables["Table"];

                // Keyed by unit type and kept sorted, which fixes the order in which units are
                // later added to groups. Add throws on a repeated UNIT_TYPE_ID, which aborts the
                // open.
                SortedDictionary<UnitTypes, RefTableUnit> unitsDict = new SortedDictionary<UnitTypes, RefTableUnit>();
                for (int i = 0; i < sqlDataTableSrvTypes.Rows.Count; i++)
                {
                    DataRow rowu = sqlDataTableSrvTypes.Rows[i];
                    if (rowu != null)
                    {
                        RefTableUnit uu = new RefTableUnit();

                        int columnIndex = sqlDataTableSrvTypes.Columns.IndexOf("UNIT_TYPE_ID");
                        if (columnIndex != -1)
                        {
                            uu.UnitID = (UnitTypes)(int)rowu.ItemArray[columnIndex];
                        }

                        columnIndex = sqlDataTableSrvTypes.Columns.IndexOf("UNIT_TYPE_NAME");
                        if (columnIndex != -1)
                        {
                            uu.UnitName = (string)rowu.ItemArray[columnIndex];
                        }

                        columnIndex = sqlDataTableSrvTypes.Columns.IndexOf("UNIT_TYPE_ABBREV");
                        if (columnIndex != -1)
                        {
                            uu.UnitNameAbbrev = (string)rowu.ItemArray[columnIndex];
                        }

                        if (!uu.UnitID.Equals(UnitTypes.Undefined))
                        {
                            // Only units whose ID is not Undefined enter the dictionary, and only
                            // units in the dictionary can end up in any group.
                            unitsDict.Add(uu.UnitID, uu);
                        }
                    }
                }

                DataSet dataSetInstanceSrvNotation = new DataSet();
                sqlDataAdapterShow = new SqlDataAdapter("SELECT * FROM dbo.TUNIT_TYPE_NOTATION_LINKS", connection);
                sqlDataAdapterShow.Fill(dataSetInstanceSrvNotation);
                DataTable sqlDataTableSrvShowType = dataSetInstanceSrvNotation.Tables["Table"];

                // Only the keys of these two dictionaries are used later; the stored row index is
                // not. A unit linked twice under the same notation makes Add throw.
                SortedDictionary<UnitTypes, int> ruIndexLinksDict = new SortedDictionary<UnitTypes, int>();
                SortedDictionary<UnitTypes, int> siIndexLinksDict = new SortedDictionary<UnitTypes, int>();
                for (int i = 0; i < sqlDataTableSrvShowType.Rows.Count; i++)
                {
                    DataRow row = sqlDataTableSrvShowType.Rows[i];
                    if (row != null)
                    {
                        // If the NOTATION_TYPE_ID column is missing, the link is treated as
                        // belonging to New.
                        CalcNotations curNotation = CalcNotations.New;
                        int columnIndex = sqlDataTableSrvShowType.Columns.IndexOf("NOTATION_TYPE_ID");
                        if (columnIndex != -1)
                        {
                            curNotation = (CalcNotations)(int)row.ItemArray[columnIndex];
                        }

                        UnitTypes unittype = UnitTypes.Undefined;
                        columnIndex = sqlDataTableSrvShowType.Columns.IndexOf("UNIT_TYPE_ID");
                        if (columnIndex != -1)
                        {
                            unittype = (UnitTypes)(int)row.ItemArray[columnIndex];
                        }

                        // The converted value is used only for the Undefined check; the raw
                        // unittype is what gets stored.
                        var type = EnumerationConverter.ConvertToEnumValue
                                                                (typeof(UnitTypes), (int?)unittype);

                        if (!type.Equals(UnitTypes.Undefined))
                        {
                            // Links under New go to one dictionary and links under Old to the
                            // other. Links with any other notation value are ignored.
                            if (curNotation == CalcNotations.New)
                            {
                                ruIndexLinksDict.Add(unittype, i);
                            }
                            else if (curNotation == CalcNotations.Old)
                            {
                                siIndexLinksDict.Add(unittype, i);
                            }
                        }
                    }
                }

                DataSet dataSetInstanceSrvUnitGroupLinks = new DataSet();
                sqlDataAdapterShow = new SqlDataAdapter("SELECT * FROM dbo.TUNIT_TYPE_GROUP_LINKS", connection);
                sqlDataAdapterShow.Fill(dataSetInstanceSrvUnitGroupLinks);
                DataTable sqlDataTableSrvUnitGroupLinks = dataSetInstanceSrvUnitGroupLinks.Tables["Table"];

                // Keyed by row index rather than by unit, so one unit can appear in several
                // groups. For example, rows 0 and 1 could link unit U to groups G1 and G2.
                Dictionary<int, KeyValuePair<UnitTypes, UnitGroups>> sqlUnitGroupType = new Dictionary<int, KeyValuePair<UnitTypes, UnitGroups>>();
                for (int i = 0; i < sqlDataTableSrvUnitGroupLinks.Rows.Count; i++)
                {
                    DataRow row = sqlDataTableSrvUnitGroupLinks.Rows[i];
                    if (row != null)
                    {
                        UnitGroups usu = UnitGroups.Null;
                        UnitTypes unitgroup = UnitTypes.Undefined;

                        int columnIndex = sqlDataTableSrvUnitGroupLinks.Columns.IndexOf("UNIT_GROUP_TYPE_ID");
                        if (columnIndex != -1)
                        {
                            usu = (UnitGroups) (int)(row.ItemArray[columnIndex]);
                        }

                        columnIndex = sqlDataTableSrvUnitGroupLinks.Columns.IndexOf("UNIT_TYPE_ID");
                        if (columnIndex != -1)
                        {
                            unitgroup = (UnitTypes) (int)(row.ItemArray[columnIndex]);
                        }

                        // A link is kept only if both its group and its unit convert to defined
                        // values.
                        var typevalue = EnumerationConverter.ConvertToEnumValue
                            (typeof(UnitGroups), (int?)usu);

                        if (!typevalue.Equals(UnitGroups.Undefined))
                        {
                            var value1 = EnumerationConverter.ConvertToEnumValue
                                (typeof(UnitTypes), (int?)unitgroup);

                            if (!value1.Equals(UnitTypes.Undefined))
                            {
                                sqlUnitGroupType.Add(i, new KeyValuePair<UnitTypes, UnitGroups>(unitgroup, usu));
                            }
                        }
                    }
                }

                // Every unit is compared against every group link. Traced: unit U has links to G1
                // and G2 and appears only in the New dictionary. This gives AddUnitToGroup(New,
                // G1, U) and AddUnitToGroup(New, G2, U). A unit with no group link or no notation
                // link is never added.
                foreach (var item in unitsDict)
                {
                    foreach (var group in sqlUnitGroupType)
                    {
                        if (group.Value.Key == item.Key)
                        {
                            if (ruIndexLinksDict.ContainsKey(item.Key))
                            {
                                dbreftable.UnitsTables.AddUnitToGroup(CalcNotations.New, group.Value.Value, item.Value);
                            }

                            // A unit linked under both notations is added once for each notation,
                            // within the same group.
                            if (siIndexLinksDict.ContainsKey(item.Key))
                            {
                                dbreftable.UnitsTables.AddUnitToGroup(CalcNotations.Old, group.Value.Value, item.Value);
                            }
                        }
                    }
                }
            }
            finally
            {
                if (sqlDataAdapterTypes != null)
                {
                    sqlDataAdapterTypes.Dispose();
                }

                if (sqlDataAdapterGroups != null)
                {
                    sqlDataAdapterGroups.Dispose();
                }

                if (sqlDataAdapterShow != null)
                {
                    sqlDataAdapterShow.Dispose();
                }

                if (sqlDataAdapterNotationsCommon != null)
                {
                    sqlDataAdapterNotationsCommon.Dispose();
                }
            }
        }

        /// <summary>
        /// Считывает справочные параметры для типов отсчетов.
        /// </summary>
        /// <param name="dbreftable">Справочные таблицы базы данных.</param>
        /// <param name="connection">SQL-соединение.</param>
        protected void FillDirectionTypesRefTables(RefTable dbreftable, SqlConnection connection)
        {
            // Loads TDIRECTION_TYPES into the direction reference table. Here the excluded ID is
            // DirectionTypes.Null rather than an Undefined value.
            SqlDataAdapter sqlDataAdapter = null;
            DataTable sqlDataTable = null;

            try
            {
                DataSet dataSetInstance = new DataSet();
                sqlDataAdapter = new SqlDataAdapter("SELECT * FROM dbo.TDIRECTION_TYPES", connection);
                sqlDataAdapter.Fill(dataSetInstance);
                sqlDataTable = dataSetInstance.Tables["Table"];

                for (int i = 0; i < sqlDataTable.Rows.Count; i++)
                {
                    DataRow row = sqlDataTable.Rows[i];
                    if (row != null)
                    {
                        RefTableDirection direction = new RefTableDirection();
                        int columnIndex = sqlDataTable.Columns.IndexOf("DIRECTION_TYPE_ID");
                        if (columnIndex != -1)
                        {
                            // The column must hold a boxed int. The value is unboxed and then cast
                            // to the enum.
                            direction.TypeID = (DirectionTypes) (int)row.ItemArray[columnIndex];
                        }

                        columnIndex = sqlDataTable.Columns.IndexOf("DIRECTION_TYPE_NAME");
                        if (columnIndex != -1)
                        {
                            direction.NameFull = (string)row.ItemArray[columnIndex];
                        }

                        columnIndex = sqlDataTable.Columns.IndexOf("DIRECTION_TYPE_ABBREV");
                        if (columnIndex != -1)
                        {
                            direction.NameAbbrev = (string)row.ItemArray[columnIndex];
                        }

                        columnIndex = sqlDataTable.Columns.IndexOf("DIRECTION_TYPE_SYMBOL");
                        if (columnIndex != -1)
                        {
                            direction.NameSymbol = (string)row.ItemArray[columnIndex];
                        }

                        if (!direction.TypeID.Equals(DirectionTypes.Null))
                        {
                            dbreftable.DirectionTypes.AddDirection(direction);
                        }
                    }
                }
            }
            finally
            {
                if (sqlDataAdapter != null)
                {
                    sqlDataAdapter.Dispose();
                }

                if (sqlDataTable != null)
                {
                    sqlDataTable.Dispose();
                }
            }
        }


        /// <summary>
        /// Builds data objects without SQL, from the device versions repository's data for its last
        /// version. It creates one RefTableDataObject per entry, with that entry's capability
        /// values and its data type full names.
        /// </summary>
        protected void FilDataObjectsRefTables(RefTable dbreftable)
        {
            foreach (var deviceCapabilities in DeviceVersionsProvider.DeviceVersionsRepository.FullDataForLastVersion)
            {
                // Every object is created with the same type name; only its text, values and type
                // names differ.
                RefTableDataObject dataObject = new RefTableDataObject("Zenledor.VDECommon.DeviceCapabilities");

                // The entry key's text has every "DataSource" removed. A key printing as
                // "DataSourceAlpha" would give "Data for Alpha".
                dataObject.Text = "Data for " + deviceCapabilities.Key.ToString().Replace("DataSource", "");

                foreach (var capability in deviceCapabilities.Value)
                {
                    // Each capability is added as a property-name and value pair, in the order the
                    // repository yields them.
                    dataObject.AddValueByPropertyName(capability.Key, capability.Value);
                }

                foreach (var typeName in DeviceVersionsProvider.DeviceVersionsRepository.GetAllDataTypeFullNamesForLastVersionBy(deviceCapabilities.Key))
                {
                    dataObject.AddFullNameOfType(typeName);
                }

                dbreftable.DataObjects.AddDataObject(dataObject);
            }
        }

        /// <summary>
        /// Считывает справочные параметры для типов усреднения.
        /// </summary>
        /// <param name="dbreftable">Справочные таблицы базы данных.</param>
        /// <param name="connection">SQL-соединение.</param>
        protected void FillAverageTypesRefTables(RefTable dbreftable, SqlConnection connection)
        {
            // Loads TAVERAGE_TYPES. Rows with the Undefined ID are dropped.
            SqlDataAdapter sqlDataAdapter = null;
            DataTable sqlDataTable = null;

            try
            {
                DataSet dataSetInstance = new DataSet();
                sqlDataAdapter = new SqlDataAdapter("SELECT * FROM dbo.TAVERAGE_TYPES", connection);
                sqlDataAdapter.Fill(dataSetInstance);
                sqlDataTable = dataSetInstance.Tables["Table"];

                for (int i = 0; i < sqlDataTable.Rows.Count; i++)
                {
                    DataRow row = sqlDataTable.Rows[i];
                    if (row != null)
                    {
                        RefTableAverage average = new RefTableAverage();
                        int columnIndex = sqlDataTable.Columns.IndexOf("AVERAGE_TYPE_ID");
                        if (columnIndex != -1)
                        {
                            average.TypeID = (AverageTypes) (int)row.ItemArray[columnIndex];
                        }

                        columnIndex = sqlDataTable.Columns.IndexOf("AVERAGE_TYPE_NAME");
                        if (columnIndex != -1)
                        {
                            // A string cast throws on DBNull, so a null name aborts the open.
                            average.Name = (string)row.ItemArray[columnIndex];
                        }

                        if (!average.TypeID.Equals(AverageTypes.Undefined))
                        {
                            dbreftable.AverageTypes.AddAverage(average);
                        }
                    }
                }
            }
            finally
            {
                if (sqlDataAdapter != null)
                {
                    sqlDataAdapter.Dispose();
                }

                if (sqlDataTable != null)
                {
                    sqlDataTable.Dispose();
                }
            }
        }

        /// <summary>
        /// Считывает справочные параметры для типов синхронизации.
        /// </summary>
        /// <param name="dbreftable">Справочные таблицы базы данных.</param>
        /// <param name="connection">SQL-соединение.</param>
        protected void FillSyncTypesRefTables(RefTable dbreftable, SqlConnection connection)
        {
            // Reads TAVERAGE_SYNC_TYPES into the sync reference table. Rows with the Undefined ID
            // are dropped.
            SqlDataAdapter sqlDataAdapter = null;
            DataTable sqlDataTable = null;

            try
            {
                DataSet dataSetInstance = new DataSet();
                sqlDataAdapter = new SqlDataAdapter("SELECT * FROM dbo.TAVERAGE_SYNC_TYPES", connection);
                sqlDataAdapter.Fill(dataSetInstance);
                sqlDataTable = dataSetInstance.Tables["Table"];

                for (int i = 0; i < sqlDataTable.Rows.Count; i++)
                {
                    DataRow row = sqlDataTable.Rows[i];
                    if (row != null)
                    {
                        RefTableSync sync = new RefTableSync();
                        int columnIndex = sqlDataTable.Columns.IndexOf("AVERAGE_SYNC_TYPE_ID");
                        if (columnIndex != -1)
                        {
                            sync.TypeID = (SyncTypes) (int)row.ItemArray[columnIndex];
                        }

                        columnIndex = sqlDataTable.Columns.IndexOf("AVERAGE_SYNC_TYPE_NAME");
                        if (columnIndex != -1)
                        {
                            sync.Name = (string)row.ItemArray[columnIndex];
                        }

                        if (!sync.TypeID.Equals(SyncTypes.Undefined))
                        {
                            dbreftable.SyncTypes.AddSync(sync);
                        }
                    }
                }
            }
            finally
            {
                if (sqlDataAdapter != null)
                {
                    sqlDataAdapter.Dispose();
                }

                if (sqlDataTable != null)
                {
                    sqlDataTable.Dispose();
                }
            }
        }

        /// <summary>
        /// Считывает справочные параметры для типов окон.
        /// </summary>
        /// <param name="dbreftable">Справочные таблицы базы данных.</param>
        /// <param name="connection">SQL-соединение.</param>
        protected void FillWindowTypesRefTables(RefTable dbreftable, SqlConnection connection)
        {
            // Loads TWINDOW_TYPES into the window reference table. Rows with the Undefined ID are
            // dropped.
            SqlDataAdapter sqlDataAdapter = null;
            DataTable sqlDataTable = null;

            try
            {
                DataSet dataSetInstance = new DataSet();
                sqlDataAdapter = new SqlDataAdapter("SELECT * FROM dbo.TWINDOW_TYPES", connection);
                sqlDataAdapter.Fill(dataSetInstance);
                sqlDataTable = dataSetInstance.Tables["Table"];

                for (int i = 0; i < sqlDataTable.Rows.Count; i++)
                {
                    DataRow row = sqlDataTable.Rows[i];
                    if (row != null)
                    {
                        RefTableWindow window = new RefTableWindow();

                        int columnIndex = sqlDataTable.Columns.IndexOf("WINDOW_TYPE_ID");
                        if (columnIndex != -1)
                        {
                            window.TypeID = (WindowTypes) (int)row.ItemArray[columnIndex];
                        }

                        columnIndex = sqlDataTable.Columns.IndexOf("WINDOW_TYPE_NAME");
                        if (columnIndex != -1)
                        {
                            window.Name = (string)row.ItemArray[columnIndex];
                        }

                        if (!window.TypeID.Equals(WindowTypes.Undefined))
                        {
                            dbreftable.WindowTypes.AddWindow(window);
                        }
                    }
                }
            }
            finally
            {
                if (sqlDataAdapter != null)
                {
                    sqlDataAdapter.Dispose();
                }

                if (sqlDataTable != null)
                {
                    sqlDataTable.Dispose();
                }
            }
        }

        /// <summary>
        /// Считывает справочные параметры для состояний машины.
        /// </summary>
        /// <param name="dbreftable">Справочные таблицы базы данных.</param>
        /// <param name="connection">SQL-соединение.</param>
        protected void FillMachineStatesRefTables(RefTable dbreftable, SqlConnection connection)
        {
            // Loads TMACHINE_STATE_TYPES. Unlike the other loaders, it has no ID filter: every row
            // is added, even one whose ID column is missing.
            SqlDataAdapter sqlDataAdapter = null;
            DataTable sqlDataTable = null;

            try
            {
                DataSet dataSetInstance = new DataSet();
                sqlDataAdapter = new SqlDataAdapter("SELECT * FROM dbo.TMACHINE_STATE_TYPES", connection);
                sqlDataAdapter.Fill(dataSetInstance);
                sqlDataTable = dataSetInstance.Tables["Table"];

                for (int i = 0; i < sqlDataTable.Rows.Count; i++)
                {
                    DataRow row = sqlDataTable.Rows[i];
                    if (row != null)
                    {
                        RefTableMachineState machineState = new RefTableMachineState();

                        int columnIndex = sqlDataTable.Columns.IndexOf("MACHINE_STATE_TYPE_ID");
                        if (columnIndex != -1)
                        {
                            machineState.TypeID = (MachineStateTypes) (int)row.ItemArray[columnIndex];
                        }

                        columnIndex = sqlDataTable.Columns.IndexOf("MACHINE_STATE_TYPE_NAME");
                        if (columnIndex != -1)
                        {
                            machineState.Name = (string)row.ItemArray[columnIndex];
                        }

                        dbreftable.MachineStates.AddMachineState(machineState);
                    }
                }
            }
            finally
            {
                if (sqlDataAdapter != null)
                {
                    sqlDataAdapter.Dispose();
                }

                if (sqlDataTable != null)
                {
                    sqlDataTable.Dispose();
                }
            }
        }

        /// <summary>
        /// Считывает справочные параметры для режимов работы машины.
        /// </summary>
        /// <param name="dbreftable">Справочные таблицы базы данных.</param>
        /// <param name="connection">SQL-соединение.</param>
        protected void FillMachineRegimesRefTables(RefTable dbreftable, SqlConnection connection)
        {
            // Loads TMACHINE_REGIME_TYPES. Rows with the Undefined ID are dropped.
            SqlDataAdapter sqlDataAdapter = null;
            DataTable sqlDataTable = null;

            try
            {
                DataSet dataSetInstance = new DataSet();
                sqlDataAdapter = new SqlDataAdapter("SELECT * FROM dbo.TMACHINE_REGIME_TYPES", connection);
                sqlDataAdapter.Fill(dataSetInstance);
                sqlDataTable = dataSetInstance.Tables["Table"];

                for (int i = 0; i < sqlDataTable.Rows.Count; i++)
                {
                    DataRow row = sqlDataTable.Rows[i];
                    if (row != null)
                    {
                        RefTableMachineRegime machineRegime = new RefTableMachineRegime();

                        int columnIndex = sqlDataTable.Columns.IndexOf("MACHINE_REGIME_TYPE_ID");
                        if (columnIndex != -1)
                        {
                            machineRegime.TypeID = (MachineRegimeTypes) (int)row.ItemArray[columnIndex];
                        }

                        columnIndex = sqlDataTable.Columns.IndexOf("MACHINE_REGIME_TYPE_NAME");
                        if (columnIndex != -1)
                        {
                            machineRegime.Name = (string)row.ItemArray[columnIndex];
                        }

                        if (!machineRegime.TypeID.Equals(MachineRegimeTypes.Undefined))
                        {
                            dbreftable.MachineRegimes.AddMachineRegime(machineRegime);
                        }
                    }
                }
            }
            finally
            {
                if (sqlDataAdapter != null)
                {
                    sqlDataAdapter.Dispose();
                }

                if (sqlDataTable != null)
                {
                    sqlDataTable.Dispose();
                }
            }
        }

        /// <summary>
        /// Loads TTRANSDUCER_TYPES, pairing each transducer type with a unit group and a name.
        /// </summary>
        protected void FillTrsTypesRefTables(RefTable dbreftable, SqlConnection connection)
        {
            SqlDataAdapter sqlDataAdapter = null;
            DataTable sqlDataTable = null;

            try
            {
                DataSet dataSetInstance = new DataSet();
                sqlDataAdapter = new SqlDataAdapter("SELECT * FROM dbo.TTRANSDUCER_TYPES", connection);
                sqlDataAdapter.Fill(dataSetInstance);
                sqlDataTable = dataSetInstance.Tables["Table"];

                for (int i = 0; i < sqlDataTable.Rows.Count; i++)
                {
                    DataRow row = sqlDataTable.Rows[i];
                    if (row != null)
                    {
                        RefTrsType type = new RefTrsType();
                        int columnIndex = sqlDataTable.Columns.IndexOf("TRANSDUCER_TYPE_ID");
                        if (columnIndex != -1)
                        {
                            type.TransducerType = (TransducerTypes) (int)row.ItemArray[columnIndex];
                        }

                        columnIndex = sqlDataTable.Columns.IndexOf("UNIT_GROUP_TYPE_ID");
                        if (columnIndex != -1)
                        {
                            type.UnitGroup = (UnitGroups) (int)row.ItemArray[columnIndex];
                        }

                        columnIndex = sqlDataTable.Columns.IndexOf("TRANSDUCER_TYPE_NAME");
                        if (columnIndex != -1)
                        {
                            type.Name = (string)row.ItemArray[columnIndex];
                        }

                        // Rows are kept or dropped by their unit group, not by their transducer
                        // type. A row with an Undefined unit group is skipped whatever its
                        // transducer type.
                        if (!type.UnitGroup.Equals(UnitGroups.Undefined))
                        {
                            dbreftable.TrsTypes.AddTrsType(type);
                        }
                    }
                }
            }
            finally
            {
                if (sqlDataAdapter != null)
                {
                    sqlDataAdapter.Dispose();
                }

                if (sqlDataTable != null)
                {
                    sqlDataTable.Dispose();
                }
            }
        }

        /// <summary>
        /// Метод обработчик события о окончании обновления базы данных.
        /// </summary>
        private void OnUpdateDBCompleted(object sender, OperationAsyncCompletedEventArgs e)
        {
            // The arguments must be stored before Set. DoOperation reads them as soon as WaitOne
            // returns, so setting first could expose the previous or null value.
            m_UpdateCompleteEventArgs = e;
            m_UpdateCompleteEvent.Set();
        }
    }
}
