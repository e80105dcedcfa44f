/*
 * Server-side operations that each configure their operation name, action type, requested block
 * state, rights and SQL use in the constructor, do their work in DoExecute or DoOperation, and
 * hand back a value through GetResult. The e-mail path chains them: SendInspectionsByEMail first
 * checks the mail settings tables, then for each event runs StoreInspection2FileOperation and
 * SendMailOperation as child operations, blocking on a ManualResetEvent that the shared completion
 * handler sets. SendMailOperation loads the database settings through a nested
 * GetDatabaseSettingsOperation and sends one SMTP message per configured recipient. The other
 * classes read the database creation date, insert a recommendation row, fetch stop ways and trend
 * families through TrendsFileDispatcher, and list event ids and times from TMACHINE_EVENTS for a
 * machine or a measurement point.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Data.SqlClient;
using System.Collections;
using System.Threading;
using System.ComponentModel;

using Zenledor.DomainObjects;


using VDESrv = Zenledor.VDESrv;

using VDEConn = Zenledor.VDEConnectivity;
using VDFacade = Zenledor.VDEFacade;
using AstdMailer = Zenledor.AstdMailer;

using Zenledor.VDESrv.TrendsBBFile;



namespace Zenledor.VDESrv
{
    #region SendInspectionsByEMail
    /// <summary>
    /// Mails inspections for a set of event ids. For each id, in order, it exports the inspection
    /// to a file, waits for the export, mails that file, waits for the mail, then deletes the file.
    /// If the operation is stopped during the export wait, it returns without handling any further
    /// id.
    /// </summary>
    internal sealed class SendInspectionsByEMail : BaseOperation
    {
        /// <summary>
        /// Each id yields one export and one mail, in the collection's enumeration order.
        /// </summary>
        private readonly ICollection<Guid> m_SendedEventIDs;
        /// <summary>
        /// Bit flags tested against the FLAGS of the inspections mail task in
        /// AllowSendSpecifiedInspectionSource.
        /// </summary>
        private readonly VDEFacade.InspectionsSource m_InspectionsSource;
        /// <summary>
        /// Completion arguments of the most recently finished child, written by
        /// OnSubOperationsCompleted and read right after each wait to detect an error.
        /// </summary>
        private OperationAsyncCompletedEventArgs m_SubOperationsDoneEventArgs;
        /// <summary>
        /// Created fresh for each event and signalled by OnSubOperationsCompleted; the same
        /// instance is reset and reused for that event's mail wait.
        /// </summary>
        private ManualResetEvent m_SubOperationsDoneEvent;
        /// <summary>
        /// Path returned by the export. It is deleted after the mail is sent, and again in the
        /// finally block if the file still exists.
        /// </summary>
        private string m_FileNameWithInspections;

        public SendInspectionsByEMail(BaseOperation parentOperation, IDCObject_MainProperties contextObject, 
            ICollection<Guid> sendedEventIDs, VDEFacade.InspectionsSource inspectionsSource)
            : base(parentOperation, contextObject)
        {
            m_SendedEventIDs = sendedEventIDs;
            m_InspectionsSource = inspectionsSource;

            m_OperationName = ResourceLoaderStr.GetString("SendInspectionsByEMailOperation");
            // Read-only action with no block requested and R rights; m_UseSQL provides the
            // connection used by AllowSendSpecifiedInspectionSource.
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockNone;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            try
            {
                // When global mail is disabled or this source is not enabled for the inspections
                // task, nothing is exported or mailed and no error is raised.
                if (!AllowSendSpecifiedInspectionSource())
                {
                    return;
                }

                foreach (Guid eventID in m_SendedEventIDs)
                {
                    // Exporting inspection to file on a server side
                    StoreInspection2FileOperation op1 = new StoreInspection2FileOperation(this, m_ContextObject, eventID);
                    op1.OperationCompleted += new OperationCompletedEventHandler(OnSubOperationsCompleted);
                    // The child shares this operation's dispatcher and client handler.
                    op1.Initialize(m_Dispatcher, CurrentClientHandler);
                    // Must exist before Start, because the completion handler calls Set on it and
                    // may run as soon as the export finishes.
                    m_SubOperationsDoneEvent = new ManualResetEvent(false);
                    op1.Start(null);
                    // Polls every 300 ms so a stop request is noticed while the export is still
                    // running. On stop the operation returns without sending any more mail.
                    while (!m_SubOperationsDoneEvent.WaitOne(300, true))
                    {
                        if (IsStopped())
                        {
                            return;
                        }
                    }
                    // An export error is rethrown as is; the catch below then wraps it in
                    // VDSrvException and reports it.
                    if (m_SubOperationsDoneEventArgs != null && m_SubOperationsDoneEventArgs.Error != null)
                    {
                        throw m_SubOperationsDoneEventArgs.Error;
                    }

                    object fileNameWithInspections;
                    // The export's result is the path of the file it wrote on the server.
                    op1.GetResult(out fileNameWithInspections);
                    m_FileNameWithInspections = (string)fileNameWithInspections;
                    // Clears the export's signal so the mail wait below blocks until
                    // SendMailOperation completes instead of returning at once.
                    m_SubOperationsDoneEvent.Reset();

                    // Sending mail with inspection file
                    SendMailOperation op2 = new SendMailOperation(
                        this, 
                        m_ContextObject, 
                        VDEConn.MailTaskType.Inspections,
                        new string[]{ m_FileNameWithInspections },
                        String.Empty);
                    op2.OperationCompleted += new OperationCompletedEventHandler(OnSubOperationsCompleted);
                    op2.Initialize(m_Dispatcher, CurrentClientHandler);
                    op2.Start(null);
                    // Unlike the export wait, a stop here only leaves the wait loop: the error
                    // check, the file deletion and the next event id still follow.
                    while (!m_SubOperationsDoneEvent.WaitOne(300, true))
                    {
                        if (IsStopped())
                        {
                            break;
                        }
                    }
                    // A mail error is wrapped here and then wrapped once more by the catch block
                    // before being reported and thrown.
                    if (m_SubOperationsDoneEventArgs != null && m_SubOperationsDoneEventArgs.Error != null)
                    {
                        throw new VDFacade.VDSrvException(m_SubOperationsDoneEventArgs.Error);
                    }
                    File.Delete(m_FileNameWithInspections);
                }
            }
            catch (Exception exception)
            {
                // Every failure, including the export and mail errors thrown above, is reported
                // with the client name and database name before the wrapped exception propagates.
                VDFacade.VDSrvException vdsException = new VDFacade.VDSrvException(exception);
                VDFacade.VDException.Report(vdsException, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw vdsException;
            }
            finally
            {
                // Removes an export file left behind after a stop or a failure. File.Exists
                // returns false for a null path, so nothing happens when no export has finished
                // yet.
                if (File.Exists(m_FileNameWithInspections))
                {
                    File.Delete(m_FileNameWithInspections);
                }
            }
        }

        /// <summary>
        /// Produces no result; it returns false with a null value.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = null;
            return false;
        }

        /// <summary>
        /// One handler serves both child operations; it stores the arguments before Set so the
        /// waiting thread sees them once it wakes.
        /// </summary>
        private void OnSubOperationsCompleted(object sender, OperationAsyncCompletedEventArgs e)
        {
            m_SubOperationsDoneEventArgs = e;
            m_SubOperationsDoneEvent.Set();
        }

        /// <summary>
        /// Returns true only if TMAIL_SETTINGS enables mail and the inspections task's FLAGS share
        /// at least one bit with m_InspectionsSource. Example: FLAGS 0b011 with source 0b010 gives
        /// 0b010, so true; with source 0b100 the result is 0, so false.
        /// </summary>
        private bool AllowSendSpecifiedInspectionSource()
        {
            SqlCommand sqlcommand = null;
            SqlCommand sqlFlagsCommand = null;
            try
            {
                // Checking global mail settings Enable
                sqlcommand = new SqlCommand("SELECT ISNULL(ENABLE, 1) FROM TMAIL_SETTINGS", m_SQLConnection);
                Boolean enable = Convert.ToBoolean(sqlcommand.ExecuteScalar());
                if (!enable)
                {
                    return false;
                }

                // Checking flags of inspeciton mail task
                sqlFlagsCommand = new SqlCommand(
                    "SELECT FLAGS FROM TMAIL_TASKS WHERE TYPE_ID = @TYPE_ID", m_SQLConnection);
                sqlFlagsCommand.Parameters.AddWithValue("@TYPE_ID", (int)VDEConn.MailTaskType.Inspections);
                // A timeout of 0 lets the query wait without limit.
                sqlFlagsCommand.CommandTimeout = 0;
                Object result = sqlFlagsCommand.ExecuteScalar();
                // With no inspections task row in TMAIL_TASKS the flags stay 0, and the bit test
                // below then returns false.
                VDFacade.InspectionsSource instype = (VDFacade.InspectionsSource)0;
                if (result != null)
                {
                    // The query is executed a second time here, and its value is unboxed as an int
                    // before the cast to the flags enum.
                    instype = (VDFacade.InspectionsSource)((int)sqlFlagsCommand.ExecuteScalar());
                }
                return (instype & m_InspectionsSource) != 0;
            }
            finally
            {
                // Both commands are disposed on every exit path, including the early return when
                // mail is disabled.
                if (sqlcommand != null)
                {
                    sqlcommand.Dispose();
                }
                if (sqlFlagsCommand != null)
                {
                    sqlFlagsCommand.Dispose();
                }
            }            
        }
    }
    #endregion

    #region SendMailOperation
    /// <summary>
    /// Sends the given files as attachments, with the given body, to each recipient configured for
    /// one mail task. It runs through the asynchronous DoOperation path, reports progress while
    /// sending, and signals its end with Complete so that waiting parents are notified.
    /// </summary>
    internal sealed class SendMailOperation : BaseOperation
    {
        #region Fields
        /// <summary>
        /// Key into the configured mail tasks; it selects the recipient list and the subject.
        /// </summary>
        private readonly VDEConn.MailTaskType m_Task;
        /// <summary>
        /// Each path serves as both the attachment name and its source path.
        /// </summary>
        private readonly string[] m_Files;
        private readonly string m_Body;
        /// <summary>
        /// Kept so that each progress report is sent against the asynchronous operation that
        /// started this run.
        /// </summary>
        private AsyncOperation m_Operation;
        #endregion

        #region Constructor
        public SendMailOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, VDEConn.MailTaskType task,
            string[] files, string body)
            : base(parentOperation, contextObject)
        {
            m_Task = task;
            m_Files = files;
            m_Body = body;

            m_OperationName = ResourceLoaderStr.GetString("OpSendMailOperation");
            m_OperationAction = OperationActionType.DataWrite;
            // Marked as a data write with a read block and R rights.
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;
        }
        #endregion

        #region DoOperation & GetResult
        /// <summary>
        /// Errors are never thrown out of this method. They are caught, reported with the Mail
        /// report type, and passed to Complete, so callers see them only as the Error of the
        /// completion arguments. Complete runs exactly once on both success and failure.
        /// </summary>
        protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp)
        {
            m_Operation = asyncOp;
            Exception exception = null;
            try
            {
                // Settings are loaded synchronously through a nested operation that shares this
                // operation's dispatcher and client handler.
                GetDatabaseSettingsOperation opSettings =
                    new GetDatabaseSettingsOperation(this, m_ContextObject);
                opSettings.Initialize(m_Dispatcher, m_CurrentHandler.CurrentClientHandler);
                opSettings.ExecuteOperation(null);
                Object result;
                opSettings.GetResult(out result);
                // Anything other than a DbSettingsDO result counts as a configuration error, and
                // no message is sent.
                if (result == null || !(result is VDEConn.DbSettingsDO))
                {
                    throw new Exception(ResourceLoaderStr.GetString("OpSendMailConfigError"));
                }
                VDEConn.MailSettingsDO settings =
                    (result as VDEConn.DbSettingsDO).MailSettings;
                // The requested task must be configured; the error text is formatted with the task
                // value.
                if (!settings.Tasks.ContainsKey(m_Task))
                {
                    throw new Exception(String.Format(
                        ResourceLoaderStr.GetString("OpSendMailTaskError"), m_Task));
                }
                // Without a host name, the run fails before any recipient is contacted.
                if (String.IsNullOrEmpty(settings.HostName))
                {
                    throw new Exception(ResourceLoaderStr.GetString("OpSendMailConfigError"));
                }
                
                // Recipients are separated by ';' in one string. For example, "alpha; beta" gives
                // "alpha" and " beta", and Trim below turns the second into "beta".
                List<string> recipients = new List<String>(
                    settings.Tasks[m_Task].Recipient.Split(';'));

                foreach (string recipient in recipients)
                {
                    // Базова конфігурація для відправки повідомлення
                    AstdMailer.AstdMailerStateData stateData = new AstdMailer.AstdMailerStateData();
                    AstdMailer.AstdMailerSMTP sendMessage = new AstdMailer.AstdMailerSMTP();
                    AstdMailer.AstdMailerMessage message = new AstdMailer.AstdMailerMessage(); 
                   
                    sendMessage.Options.Address = settings.HostName;
                    sendMessage.Options.Port = settings.HostPort;
                    sendMessage.Options.Login = settings.UserName;
                    sendMessage.Options.Password = settings.Password;
                    message.From = settings.Sender;
                    message.To = recipient.Trim();
                    message.Subject = settings.Tasks[m_Task].Subject;
                    message.Body = m_Body;
                    // Attachments match m_Files one to one, in the same order.
                    message.Files = new AstdMailer.AstdMailerFile[m_Files.Length];
                    for (int i = 0; i < m_Files.Length; i++)
                    {
                        string file = m_Files[i];
                        message.Files[i] = new AstdMailer.AstdMailerFile();
                        message.Files[i].Name = message.Files[i].Path = file;                        
                    }
                    // Відправка повідомлення з вкладенням
                    sendMessage.Send(message);
                    // Перевірка прогресу виконання
                    do
                    {
                        // Polls the sender every 100 ms and forwards its percent and caption until
                        // Work turns false. The body runs before the first check, so every message
                        // reports progress at least once.
                        Thread.Sleep(100);
                        sendMessage.GetCurrentState(stateData);
                        SendProgress(stateData.ProgressPercent, m_Operation, stateData.ProgressCaption);
                    }
                    while (stateData.Work);
                }
            }
            catch (Exception exc)
            {
                // Kept for Complete, which receives null on success.
                exception = exc;
                VDFacade.VDException.Report(exc, VDFacade.ReportType.Mail,
                    m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
            }
            finally
            {
                Complete(exception, asyncOp);
            }
        }

        /// <summary>
        /// Always true regardless of outcome; success or failure is visible only through the
        /// completion event.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = true;
            return true;
        }
        #endregion
    }
    #endregion

    #region GetDBCreationDateOperation

    /// <summary>
    /// Looks up the creation date of the context database in sys.databases, joined to
    /// sys.master_files on the primary file (file_id 1). If no database matches, ExecuteScalar
    /// returns null and unboxing it to DateTime throws, which is reported through the catch block.
    /// </summary>
    internal sealed class GetDBCreationDateOperation : BaseOperation
    {
        /// <summary>
        /// Stays DateTime.MinValue until DoExecute succeeds; GetResult returns it either way.
        /// </summary>
        private DateTime m_DBCreationDate = DateTime.MinValue;
        private readonly string m_DBName = "";

        public GetDBCreationDateOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject) : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("OpGetDBCreationDate");
            m_DBName = contextObject.DBName;
            m_OperationAction = OperationActionType.StructRead;
            // Needs a structure-read block and S rights.
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            m_CurrentHandler.Rights = ReqRights.S;

            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            SqlCommand command = null;
            try
            {
                command = new SqlCommand(@"SELECT db.create_date
                    FROM sys.master_files mf, sys.databases db(NOLOCK)
                    WHERE db.name = @dbName AND db.database_id = mf.database_id AND file_id = 1", m_SQLConnection);
                // The database name is taken from the context object in the constructor.
                command.Parameters.AddWithValue("@dbName", m_DBName);
               m_DBCreationDate = (DateTime) command.ExecuteScalar();
            }
            catch (Exception exception)
            {
                // The wrapper records the client, the database, the operation name and the
                // activity, with an error message type and the Sql report type.
                VDFacade.VDSrvException vdsException = new VDFacade.VDSrvException(exception, m_CurrentHandler.CurrentClientHandler.ClientName, m_DBName, m_OperationName, VDFacade.MessageType.ErrorMessage, -1, m_ActivityName, exception.Message, "", "", VDFacade.ReportType.Sql, VDFacade.DetailType.NoInfo);
                VDFacade.VDException.Report(vdsException, m_CurrentHandler.CurrentClientHandler.ClientName, m_DBName);

                throw vdsException;
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
                // The client's database connection is closed after every run, whether it succeeded
                // or failed.
                m_ContextSQL.CloseDatBConnection(m_CurrentHandler.CurrentClientHandler.ClientId);
            }
        }

        public override bool GetResult(out Object Result)
        {
            // Reports success unconditionally; a DateTime.MinValue result means no date was read.
            Result = m_DBCreationDate;
            return true;
        }
    }

    #endregion


    #region AddRecomendationOperation

    /// <summary>
    /// Inserts one row into TRECOMENDATIONS using the code, name and system flag of the given
    /// object. The caller supplies the code, which is stored as RECOMENDATION_ID. On failure the
    /// error is reported, the object's Code is set to -1, and the original exception is rethrown.
    /// </summary>
    internal class AddRecomendationOperation : BaseOperation
    {
        private readonly VDEConn.RecomendationDO m_Recomendation;

        public AddRecomendationOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, VDEConn.RecomendationDO recomendation)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("AddRecomendationOperation");
            m_Recomendation = recomendation;
            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForWrite;
            // Writing needs a write block and E rights.
            m_CurrentHandler.Rights = ReqRights.E;

            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            SqlCommand command = null;

            try
            {
                command = m_SQLConnection.CreateCommand();

                command.CommandText = @"INSERT INTO 
                        dbo.TRECOMENDATIONS(RECOMENDATION_ID, RECOMENDATION_NAME, IS_SYSTEMRECOM)
                        VALUES(@Code, @Name, @Is_system)";
                command.Parameters.AddWithValue("@Code", m_Recomendation.Code);
                command.Parameters.AddWithValue("@Name", m_Recomendation.Name);
                command.Parameters.AddWithValue("@Is_system", m_Recomendation.IsSystem);
                command.ExecuteNonQuery();
            }
            catch (Exception exception)
            {
                VDFacade.VDException.Report(exception, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                // Marks the shared object as failed, so GetResult returns false for it.
                m_Recomendation.Code = -1;
                throw;
            }
            finally
            {
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }

        /// <summary>
        /// Success depends only on the code: 5 gives true, while 0 or the -1 set on failure gives
        /// false.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Recomendation.Code;
            return m_Recomendation.Code > 0;
        }
    }

    #endregion


    #region GetPointStopWaysOperation
    /// <summary>
    /// Fetches stop-way data for one machine, point, channel setting and slice from the
    /// TrendsFileDispatcher instance returned for the context catalog and the client's database
    /// name.
    /// </summary>
    internal sealed class GetPointStopWaysOperation : BaseOperation
    {
        private readonly Guid m_MachineID;
        private readonly Guid m_PointID;
        private readonly Guid m_ChannelSettingID;
        private readonly Guid m_SliceID;

        /// <summary>
        /// An empty RTTrends is returned if DoExecute never replaces it.
        /// </summary>
        private VDEConn.RTTrends m_Result = new VDEConn.RTTrends();

        public GetPointStopWaysOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineID,
                Guid pointID, Guid channelSettingID, Guid sliceID)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetPointStopWaysOperationOperation");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;

            m_MachineID = machineID;
            m_PointID = pointID;
            m_ChannelSettingID = channelSettingID;
            m_SliceID = sliceID;
        }

        public override void DoExecute()
        {
            try
            {
                TrendsFileDispatcher trendsFileDispatcher =
                    TrendsFileDispatcher.GetInstance(m_ContextObject.DBCatalog,
                    m_CurrentHandler.CurrentClientHandler.DBName);
                // Connection and reference table are assigned on the dispatcher instance
                // immediately before the query, so that this operation's connection and table are
                // used for the call.
                trendsFileDispatcher.SqlConnection = m_SQLConnection;
                trendsFileDispatcher.RefTable = m_ContextObject.ReferenseTable;
                m_Result =  trendsFileDispatcher.GetStopWays(m_MachineID, m_PointID, m_ChannelSettingID, m_SliceID);
            }
            catch (Exception exception)
            {
                VDFacade.VDSrvException vdsException = new VDFacade.VDSrvException(exception);
                VDFacade.VDException.Report(vdsException, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw vdsException;
            }
        }

        public override bool GetResult(out object Result)
        {
            Result = m_Result;

            return true;
        }
    }
    #endregion

    #region GetFamiliesForFastTrendsOperation

    /// <summary>
    /// Retrieves trend-file family items for one machine and slice from the same kind of
    /// TrendsFileDispatcher instance, optionally in extended form.
    /// </summary>
    internal sealed class GetFamiliesForFastTrendsOperation : BaseOperation
    {
        private readonly Guid m_MachineID;
        private readonly Guid m_SliceID; 
        /// <summary>
        /// Passed straight through as the dispatcher's extended flag.
        /// </summary>
        private readonly Boolean m_GetExtended;

        /// <summary>
        /// An empty list is returned if DoExecute does not run.
        /// </summary>
        private List<VDEConn.FamilyInfoCacheItem> m_Result = new List<VDEConn.FamilyInfoCacheItem>(0);

        public GetFamiliesForFastTrendsOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineID,
            Guid sliceID, Boolean getExtended) : 
            base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetFamiliesForFastTrendsOperation");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;

            m_MachineID = machineID;
            m_SliceID = sliceID;
            m_GetExtended = getExtended;
        }

        public override void DoExecute()
        {
            try
            {
                TrendsFileDispatcher trendsFileDispatcher =
                    TrendsFileDispatcher.GetInstance(m_ContextObject.DBCatalog,
                    m_CurrentHandler.CurrentClientHandler.DBName);
                trendsFileDispatcher.SqlConnection = m_SQLConnection;
                trendsFileDispatcher.RefTable = m_ContextObject.ReferenseTable;
                
                // The reference table is given both as a property and as an argument.
                m_Result = trendsFileDispatcher.GetRtTrendFilesFamilies(m_MachineID, m_ContextObject.ReferenseTable, m_SliceID, m_GetExtended);                 
            }
            catch (Exception exception)
            {
                VDFacade.VDSrvException vdsException = new VDFacade.VDSrvException(exception);
                VDFacade.VDException.Report(vdsException, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw vdsException;
            }
        }

        public override bool GetResult(out Object Result)
        {
            Result = m_Result;
            return true;
        }
    }

    #endregion

    #region GetMachineTrendsDatesOperation

    /// <summary>
    /// Reads every Resource-type event of one machine from TMACHINE_EVENTS in time order and maps
    /// each event id to its regime and event time. Dictionary.Add throws if the same event id
    /// appears twice; that error is reported and rethrown like any other.
    /// </summary>
    internal sealed class GetMachineTrendsDatesOperation : BaseOperation
    {
        private readonly Guid m_MachineID;
        /// <summary>
        /// Filled by DoExecute and returned by reference from GetResult.
        /// </summary>
        private readonly Dictionary<Guid, VDEConn.FastTrendInspectionInfoDO> m_Result
            = new Dictionary<Guid, VDEConn.FastTrendInspectionInfoDO>(0);

        public GetMachineTrendsDatesOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineID)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetMachineTrendsDatesOperation");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;

            m_MachineID = machineID;
        }

        public override void DoExecute()
        {
            SqlCommand command = null;
            SqlDataReader reader = null;
            try
            {
                command = new SqlCommand(@"
                    SELECT ME.REGIME, ME.EVENT_TIME, ME.MACHINE_EVENT_ID
                        FROM TMACHINE_EVENTS ME
                    WHERE
                        ME.MACHINE_ID = @MACHINE_ID AND
                        ME.TYPE_EVENT_ID = @TYPE_EVENT_ID
                    ORDER BY ME.EVENT_TIME", m_SQLConnection);
                // A timeout of 0 lets a large history load without a time limit.
                command.CommandTimeout = 0;
                command.Parameters.AddWithValue("@MACHINE_ID", m_MachineID);
                // Only events of the Resource type are selected.
                command.Parameters.AddWithValue("@TYPE_EVENT_ID", MachineEventTypes.Resource);
                reader = command.ExecuteReader();

                while (reader.Read())
                {
                    VDEConn.FastTrendInspectionInfoDO info = new VDEConn.FastTrendInspectionInfoDO();
                    info.MachineRegime = (MachineRegimeTypes)reader["REGIME"];
                    info.TrendDateTime = (DateTime)reader["EVENT_TIME"];
                    Guid eventID = (Guid)reader["MACHINE_EVENT_ID"];
                    m_Result.Add(eventID, info);
                }
            }
            catch (Exception exception)
            {
                VDFacade.VDSrvException vdsException = new VDFacade.VDSrvException(exception);
                VDFacade.VDException.Report(vdsException, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw vdsException;
            }
            finally
            {
                // The reader is closed before its command is disposed, on both success and
                // failure.
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }

        public override bool GetResult(out Object Result)
        {
            Result = m_Result;
            return true;
        }
    }
    #endregion

    #region GetPointStopWaysDatesOperation
    /// <summary>
    /// Maps each StopWay event of a machine that has a measurement for the given point to its event
    /// time. Because of the join to TMEASUREMENTS, an event with two measurements for the same
    /// point would return its id twice, and Add would then throw.
    /// </summary>
    internal sealed class GetPointStopWaysDatesOperation : BaseOperation
    {
        private readonly Guid m_MachineID;
        private readonly Guid m_PointID;
        /// <summary>
        /// Values hold only the event time; the selected REGIME column is not read.
        /// </summary>
        private readonly Dictionary<Guid, DateTime> m_Result
            = new Dictionary<Guid, DateTime>(0);

        public GetPointStopWaysDatesOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineID, Guid pointID)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetPointStopWaysDatesOperation");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;

            m_MachineID = machineID;
            m_PointID = pointID;
        }

        public override void DoExecute()
        {
            SqlCommand command = null;
            SqlDataReader reader = null;
            try
            {
                command = new SqlCommand(@"
                    SELECT ME.REGIME, ME.EVENT_TIME, ME.MACHINE_EVENT_ID
                        FROM TMACHINE_EVENTS ME
                        INNER JOIN TMEASUREMENTS M ON M.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID
                    WHERE
                        ME.MACHINE_ID = @MACHINE_ID AND
                        ME.TYPE_EVENT_ID = @TYPE_EVENT_ID AND
                        M.POINT_ID = @POINT_ID
                    ORDER BY ME.EVENT_TIME", m_SQLConnection);
                command.CommandTimeout = 0;
                command.Parameters.AddWithValue("@MACHINE_ID", m_MachineID);
                command.Parameters.AddWithValue("@POINT_ID", m_PointID);
                // StopWay events are selected here, in contrast to the Resource events read by the
                // trend-date operations.
                command.Parameters.AddWithValue("@TYPE_EVENT_ID", MachineEventTypes.StopWay);
                reader = command.ExecuteReader();

                while (reader.Read())
                {
                    DateTime time = (DateTime)reader["EVENT_TIME"];
                    Guid eventID = (Guid)reader["MACHINE_EVENT_ID"];
                    m_Result.Add(eventID, time);
                }
            }
            catch (Exception exception)
            {
                VDFacade.VDSrvException vdsException = new VDFacade.VDSrvException(exception);
                VDFacade.VDException.Report(vdsException, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw vdsException;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }

        public override bool GetResult(out Object Result)
        {
            Result = m_Result;
            return true;
        }
    }
    #endregion
    
    #region GetPointTrendsDatesOperation

    /// <summary>
    /// Same query shape as GetPointStopWaysDatesOperation, but it selects Resource events and keeps
    /// both regime and time, matching GetMachineTrendsDatesOperation narrowed to one point through
    /// TMEASUREMENTS.
    /// </summary>
    internal sealed class GetPointTrendsDatesOperation : BaseOperation
    {
        private readonly Guid m_MachineID;
        private readonly Guid m_PointID;
        private readonly Dictionary<Guid, VDEConn.FastTrendInspectionInfoDO> m_Result
            = new Dictionary<Guid, VDEConn.FastTrendInspectionInfoDO>(0);

        public GetPointTrendsDatesOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineID, Guid pointID)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetPointTrendsDatesOperation");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;

            m_MachineID = machineID;
            m_PointID = pointID;
        }

        public override void DoExecute()
        {
            SqlCommand command = null;
            SqlDataReader reader = null;
            try
            {
                command = new SqlCommand(@"
                    SELECT ME.REGIME, ME.EVENT_TIME, ME.MACHINE_EVENT_ID
                        FROM TMACHINE_EVENTS ME
                        INNER JOIN TMEASUREMENTS M ON M.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID
                    WHERE
                        ME.MACHINE_ID = @MACHINE_ID AND
                        ME.TYPE_EVENT_ID = @TYPE_EVENT_ID AND
                        M.POINT_ID = @POINT_ID
                    ORDER BY ME.EVENT_TIME", m_SQLConnection);
                command.CommandTimeout = 0;
                command.Parameters.AddWithValue("@MACHINE_ID", m_MachineID);
                command.Parameters.AddWithValue("@POINT_ID", m_PointID);
                command.Parameters.AddWithValue("@TYPE_EVENT_ID", MachineEventTypes.Resource);
                reader = command.ExecuteReader();

                while (reader.Read())
                {
                    VDEConn.FastTrendInspectionInfoDO info = new VDEConn.FastTrendInspectionInfoDO();
                    info.MachineRegime = (MachineRegimeTypes)reader["REGIME"];
                    info.TrendDateTime = (DateTime)reader["EVENT_TIME"];
                    Guid eventID = (Guid)reader["MACHINE_EVENT_ID"];
                    // A repeated event id from the measurements join makes Add throw, and the
                    // error is reported through the catch block.
                    m_Result.Add(eventID, info);
                }
            }
            catch (Exception exception)
            {
                VDFacade.VDSrvException vdsException = new VDFacade.VDSrvException(exception);
                VDFacade.VDException.Report(vdsException, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw vdsException;
            }
            finally
            {
                // Reader first, then command, on every exit path.
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
                if (command != null)
                {
                    command.Dispose();
                }
            }
        }

        public override bool GetResult(out Object Result)
        {
            Result = m_Result;
            return true;
        }
    }
    #endregion
}
