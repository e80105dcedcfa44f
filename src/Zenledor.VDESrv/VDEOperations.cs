/*
 * Server-side operations on one database context: creating and deleting portable devices with
 * their regular transducers, deleting an element model, dropping a whole database with its files
 * and scheduled tasks, logging an editing session, and listing element models. Each class derives
 * from BaseOperation and sets, in its constructor, the operation name, action type, requested
 * block state, rights level and whether it uses SQL. The work runs in DoExecute, or in DoOperation
 * for the database drop, and the outcome is read back through GetResult. The DoExecute methods
 * report failures with VDException.Report and rethrow them, while DeleteDBOperation wraps the
 * error and passes it to Complete.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Data;
using System.IO;  // to delete files
using System.Xml.Serialization;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Collections.Generic;
using Zenledor.VDFObjects;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// операция создания переносного прибора 
    /// </summary>
    internal class CreatePortableDeviceOperation : BaseOperation
    {
        /// <summary>
        /// Device description to insert. DoExecute fills in an empty Identifier, and AddTransducer
        /// overwrites the transducer and model identifiers, so this same object carries the
        /// generated ids afterwards.
        /// </summary>
        readonly PortableDevice m_devInfo;
        /// <summary> Initialize constructor object
        /// </summary>
        public CreatePortableDeviceOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, PortableDevice devInfo)
            : base(parentOperation, contextObject)
        {
            m_devInfo = devInfo;
            m_OperationName = ResourceLoaderStr.GetString("CreatePortableDeviceOperation");
            // Structural write: the handler requests the structure-write block and rights E, and
            // m_UseSQL is set because DoExecute works on the inherited m_SQLConnection.
            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            m_UseSQL = true;
        }
        /// <summary>
        /// GetResult - return operation result
        /// </summary>
        /// <param name="Result"></param>
        /// <returns></returns>
        public override bool GetResult(out Object Result)
        {
            // Hands back the instance DoExecute mutated, so the caller sees the Guids generated
            // for the device, its transducers and their models.
            Result = m_devInfo;
            return true;
        }

        /// <summary>
        /// Выполняется когда объект блокировать не обязат. Запрос на запись
        /// Dispatcher может удалять без перебора массива. Очередью RequestQuery владеет Task, 
        /// в котором выполняется операция. Объект блокирует Dispatcher. К Dispatcher доступ имеют
        /// операции (подтвержд, уничтож,запись и обновл),
        /// </summary>
        public override void DoExecute()
        {
            // Stays null until BeginTransaction succeeds, so the catch block rolls back only a
            // transaction that was actually started.
            SqlTransaction transaction = null;
            try
            {
                // The device row and every model, transducer and link row are written in this one
                // transaction, so either all of them become visible or none do.
                transaction = m_SQLConnection.BeginTransaction();
                SqlCommand sqlCommand = new SqlCommand(@"INSERT INTO TPORTABLEDEVICES (PORTABLEDEVICE_ID, PORTABLEDEVNAME,PORTABLEDEVICE_TYPE_ID, VERSION, 
                    SOFTVERSION_MAJOR,SOFTVERSION_MINOR,SOFTVERSION_RELEASE,SOFTVERSION_REVISION, SERIAL_NUMBER, COMMENT)
                    VALUES(@PortDevID,@PortDevName ,@PortDevTypeID, @Version, @SoftVersion1,@SoftVersion2, 
                    @SoftVersion3,@SoftVersion4, @SerialNumber, @Comment)", m_SQLConnection);
                // A command on a connection with a pending local transaction must be enlisted
                // explicitly, otherwise ADO.NET refuses to execute it.
                sqlCommand.Transaction = transaction;

                // A non-empty identifier supplied by the caller is kept as is; only an empty one
                // is replaced. This must happen before AddTransducer, which links every transducer
                // to this id.
                if (m_devInfo.Identifier == Guid.Empty)
                {
                    m_devInfo.Identifier = Guid.NewGuid();
                }
                sqlCommand.Parameters.AddWithValue("@PortDevID", m_devInfo.Identifier);   // set parameter 1st                             
                sqlCommand.Parameters.AddWithValue("@PortDevName", m_devInfo.Name);
                sqlCommand.Parameters.AddWithValue("@PortDevTypeID", m_devInfo.DeviceType);
                sqlCommand.Parameters.AddWithValue("@Version", m_devInfo.Version);
                sqlCommand.Parameters.AddWithValue("@SoftVersion1", m_devInfo.SoftVersionMajor);
                sqlCommand.Parameters.AddWithValue("@SoftVersion2", m_devInfo.SoftVersionMinor);
                sqlCommand.Parameters.AddWithValue("@SoftVersion3", m_devInfo.SoftVersionRelease);
                sqlCommand.Parameters.AddWithValue("@SoftVersion4", m_devInfo.SoftVersionRevision);
                sqlCommand.Parameters.AddWithValue("@SerialNumber", m_devInfo.SerialNumber);
                sqlCommand.Parameters.AddWithValue("@Comment", m_devInfo.Comments);
                sqlCommand.ExecuteNonQuery();
                // A null array skips transducer creation entirely, and an empty array makes the
                // loop run zero times, so a device can be created without transducers.
                if (m_devInfo.RegularTransducers != null)
                {
                    AddTransducer(m_SQLConnection, m_devInfo.RegularTransducers, transaction);
                }                
                // Commit happens only after the device insert and all transducer inserts have
                // succeeded.
                transaction.Commit();
            }
            catch (Exception e)
            {
                // Any failure in the inserts undoes everything written so far. The error is then
                // reported with client and database names and rethrown unchanged, so the caller
                // still sees it.
                if (transaction != null) transaction.Rollback();
                VDException.Report(e, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
        }

        /// <summary>
        /// For each transducer, inserts a new model row, then the transducer row, then a link row
        /// to the current device, all on the caller's connection and transaction. Every transducer
        /// gets its own freshly created model row, so existing model rows are never reused.
        /// </summary>
        private void AddTransducer(SqlConnection connection, Transducer[] transdusers, SqlTransaction transaction)
        {
            SqlCommand commandCreateModel = null;
            SqlCommand commandCreateTransducer = null;
            SqlCommand commandCreateLink = null;
            try
            {
                // ORDER_ID is always written as 0 for models created here.
                commandCreateModel = new SqlCommand(@"INSERT INTO TTRANSDUCER_MODELS 
                                            (TRANSDUCER_MODEL_ID, TRANSDUCERMODEL_NAME, UNIT_TYPE_ID,
                                            SENSITIVITYDEF,   OFFSETDEF  , 
                                             SENSITIVITY_UNIT_TYPE_ID,TRANSDUCER_TYPE_ID,IS_PLUGANDPLAY,ORDER_ID)
                                             VALUES(@TransducerModelID, @ModelName, @UnitTypeId,@SensDef,@OffsetDef, 
                                                    @SensUnitTypeId,@TransducerTypeId,@IsPlugAndPlay,0)", connection, transaction);


                commandCreateTransducer = new SqlCommand(@"INSERT INTO TTRANSDUCERS 
                                                     (TRANSDUCER_ID, TRANSDUCER_MODEL_ID, SENSITIVITY, 
                                                      OFFSET,SERIAL_NUMBER)
                                                      VALUES(@TransducerID, @TransducerModelID, @Sensitivity, 
                                                             @Offset,@SerialNumber)", connection, transaction);
                // The link row uses m_devInfo.Identifier, so DoExecute must have assigned the
                // device id before calling this method.
                commandCreateLink = new SqlCommand(
                    @"INSERT INTO TREGULAR_TRS_LINKS(TRANSDUCER_ID,PORTABLEDEVICE_ID)
                                                     VALUES(@TransducerID,@PortDevID)", connection, transaction);
                // The three commands are prepared once and re-executed per transducer with fresh
                // parameters.
                for (
                    int i = 0;
                    i < transdusers.Length;
                    i++)
                {
                    // Both ids are replaced unconditionally, whatever the caller passed. The new
                    // values stay on the caller's objects and come back through GetResult.
                    transdusers[i].Model.Identifier = Guid.NewGuid();
                    transdusers[i].Identifier = Guid.NewGuid();

                    // Parameters are cleared on every pass; without this, AddWithValue would add a
                    // second @TransducerModelID and the like, and the reused command would fail on
                    // the duplicate names.
                    commandCreateModel.Parameters.Clear();
                    commandCreateModel.Parameters.AddWithValue("@TransducerModelID", transdusers[i].Model.Identifier);
                    commandCreateModel.Parameters.AddWithValue("@ModelName", transdusers[i].Model.Name);
                    commandCreateModel.Parameters.AddWithValue("@TransducerTypeId", transdusers[i].Model.TransducerType);
                    commandCreateModel.Parameters.AddWithValue("@UnitTypeId", transdusers[i].Model.SensorUnitType);
                    commandCreateModel.Parameters.AddWithValue("@SensDef", transdusers[i].Model.SensitivityDef);
                    commandCreateModel.Parameters.AddWithValue("@OffsetDef", transdusers[i].Model.OffsetDef);
                    commandCreateModel.Parameters.AddWithValue("@SensUnitTypeId", transdusers[i].Model.SensitivityUnitType);
                    // The plug-and-play flag is converted to a 16-bit integer before binding.
                    commandCreateModel.Parameters.AddWithValue("@IsPlugAndPlay", Convert.ToInt16( transdusers[i].Model.IsPlugAndPlay));
                    commandCreateModel.ExecuteNonQuery();                    
                    
                    commandCreateTransducer.Parameters.Clear();
                    commandCreateTransducer.Parameters.AddWithValue("@TransducerID", transdusers[i].Identifier);
                    // The transducer row references the model id inserted just above in the same
                    // transaction, so the model insert has to come first.
                    commandCreateTransducer.Parameters.AddWithValue("@TransducerModelID", transdusers[i].Model.Identifier);
                    commandCreateTransducer.Parameters.AddWithValue("@Sensitivity", transdusers[i].Sensitivity);
                    commandCreateTransducer.Parameters.AddWithValue("@Offset", transdusers[i].Offset);
                    commandCreateTransducer.Parameters.AddWithValue("@SerialNumber", transdusers[i].SerialNumber);
                    commandCreateTransducer.ExecuteNonQuery();

                    commandCreateLink.Parameters.Clear();
                    commandCreateLink.Parameters.AddWithValue("@TransducerID", transdusers[i].Identifier);
                    // Every link row of this call points at the same device id.
                    commandCreateLink.Parameters.AddWithValue("@PortDevID", m_devInfo.Identifier);
                    commandCreateLink.ExecuteNonQuery();
                }
            }
            finally
            {
                // The commands are disposed whether the loop finishes or throws. An exception
                // still propagates to DoExecute, which rolls back the transaction.
                if (commandCreateModel != null)
                {
                    commandCreateModel.Dispose();
                }
                if (commandCreateTransducer != null)
                {
                    commandCreateTransducer.Dispose();
                }
                if (commandCreateLink != null)
                {
                    commandCreateLink.Dispose();
                }
            }
        }
    } // class                               




    /// <summary>
    /// Операция, удаления БД
    /// </summary>
    internal sealed class DeleteDBOperation : BaseOperation
    {
        /// <summary>
        /// Name of the database to drop. It is empty unless set through DBName before the operation
        /// runs, and it is also used for the file path, the event log and the scheduler tasks.
        /// </summary>
        string m_DBName = string.Empty;


        /// <summary>
        /// Создается экземпляр пусковой операции удаления БД
        /// </summary>
        /// <param name="parentOperation">родительская операция</param>
        /// <param name="contextObject">контекстный объект</param>
        public DeleteDBOperation( BaseOperation parentOperation, IDCObject_MainProperties contextObject)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("OpDeleteDBName");
            // Base-management operation requiring rights M. m_UseSQL is false because DoOperation
            // opens its own connection to master instead of using one for the target database.
            m_OperationAction = OperationActionType.BaseManagement;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.M;
            m_UseSQL = false;
        }

        /// <summary>
        /// Устанавливает имя БД для удаления
        /// </summary>
        public string DBName { set { m_DBName = value; } }

        /// <summary>
        /// Выполняется когда объект блокировать обязательно. Запрос на запись
        /// Dispatcher может удалять без перебора массива. Очередью RequestQuery владеет Task, 
        /// в котором выполняется операция. Объект блокирует Dispatcher. К Dispatcher доступ имеют
        /// операции (подтвержд, уничтож,запись и обновл),
        /// </summary>
        protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp)
        {
            // Stays null on success. The finally block uses it both to decide whether to call
            // DBDeleted and as the error passed to Complete.
            VDException operationError = null;
            SqlConnection sqlconnect = null;
            SqlCommand command = null;


            try
            {
                WriteLogMessage(String.Format(ResourceLoaderStr.GetString("DeleteDBOperationStarted"), m_DBName)
                                                                                        , "", "", m_OperationName, MessageType.Debug);
                // Connecting to master lets SQL Server drop the target database, which cannot be
                // dropped by a connection that is using it.
                sqlconnect = m_ContextSQL.SQLConnect("master");
                command = sqlconnect.CreateCommand();

                // Progress is reported at 0 before the drop, at 50 before the file deletion and at
                // 100 at the end.
                SendProgress(0, asyncOp, ResourceLoaderStr.GetString("DeleteDBOperationDeleteDB"));             
                // A null name is treated as empty for building the SQL text.
                string dbName = m_DBName ?? string.Empty;
                // The name is embedded in the SQL text with two escapings: quotes are doubled for
                // the N'...' literal and closing brackets are doubled for the [...] identifier.
                // For example, a'b]c becomes N'a''b]c' and [a'b]]c]. IF EXISTS turns a missing
                // database into a no-op instead of an error.
                command.CommandText = String.Format(
                    @"
                IF EXISTS ( SELECT * FROM   master..sysdatabases 
                                    WHERE  name = N'{0}') 
                                            DROP DATABASE [{1}]", dbName.Replace("'", "''"), dbName.Replace("]", "]]"));

                command.ExecuteNonQuery();

                // The database's event log is removed after the DROP has run.
                VDEventLogsProvider.EventLogs.DeleteEventLog(m_DBName);

                SendProgress(50, asyncOp, ResourceLoaderStr.GetString("DeleteDBOperationDeleteFiles"));

                // retry deleting the files
                int retry = 5;
                do
                {
                    try
                    {
                        // Recursively deletes the folder DBCatalog\name. There are at most five
                        // attempts with no pause between them: the count goes 5 to 4, 3, 2, 1 on
                        // failures, and the fifth failure reaches 0 and rethrows into the outer
                        // catch. A success sets retry to 0 and ends the loop.
                        string fileName = m_ContextObject.DBCatalog + "\\" + m_DBName;
                        Directory.Delete(fileName, true);

                        // no exception - we delete OK
                        retry = 0;
                    }
                    catch (Exception)
                    {
                        retry--;
                        if (retry == 0)
                        {
                            // bomb out nothing we can do
                            throw;
                        }
                    }

                } while (retry > 0);

                // Runs only after the database and its folder are gone.
                m_Dispatcher.ResetTimerOperation(m_CurrentHandler);

                // Scheduls Task Deleting
                var scheduler = VDEScheduler.GetInstance();
                // Scheduled tasks registered for this database name are removed, and the
                // scheduler's XML file is saved right after.
                scheduler.DeleteDatabaseTasks(m_DBName);
                scheduler.SaveXMLFile();

                SendProgress(100, asyncOp, String.Format(ResourceLoaderStr.GetString("DeleteDBOperationFinished"), m_DBName));
                WriteLogMessage(String.Format(ResourceLoaderStr.GetString("DeleteDBOperationFinished"), m_DBName), "", "", m_OperationName, MessageType.Debug);
            }
            catch (Exception e)
            {
                WriteLogMessage(String.Format(ResourceLoaderStr.GetString("DeleteDBOperationFinishedWithErrors"), m_DBName), "", "", m_OperationName, MessageType.Failure);
                // Unlike the DoExecute operations, this catch does not rethrow. The failure is
                // wrapped with its message, reason and recommendation texts and delivered through
                // Complete. A failure after the DROP, for example in file deletion, is reported
                // even though the database itself is already gone.
                operationError = new VDException(e, m_OperationName, MessageType.Failure, -1, "DoOperation", ResourceLoaderStr.GetString("OpDeleteDBErrorMessage"), ResourceLoaderStr.GetString("OpDeleteDBErrorReason"),
                    ResourceLoaderStr.GetString("OpDeleteDBErrorRecomendation"), ReportType.Message, DetailType.Medium);
                VDException.Report(e, m_CurrentHandler.CurrentClientHandler.ClientName, m_DBName);
            }
            finally
            {
                // Cleanup runs on both paths. The command is disposed, then the master connection
                // is closed and disposed.
                if (command != null)
                    command.Dispose();
             
                if (sqlconnect != null)
                {
                    sqlconnect.Close();
                    sqlconnect.Dispose();
                }
                // The context object is told the database is deleted only if no step failed.
                if (operationError == null)
                    m_ContextObject.DBDeleted();

                // Complete is the last call on every path and receives either null or the wrapped
                // error.
                Complete(operationError, asyncOp);
            }
        } // DoOperation

    } // class DeleteDBOperation


    /// <summary>
    /// операция удаения модели элемента мониторинга
    /// </summary>
    internal sealed class DeleteElementModelOperation : BaseOperation
    {
        /// <summary>
        /// Id of the element model settings row to delete. The empty Guid is rejected in DoExecute.
        /// </summary>
        readonly Guid m_ElementModelId = Guid.Empty;
        /// <summary> Initialize constructor object
        /// </summary>
        public DeleteElementModelOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid elementModelId)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("DeleteElementModelsOperation");
            m_ElementModelId = elementModelId;
            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            m_UseSQL = true;
        }

        /// <summary>
        /// Выполняется когда объект блокировать не обязат. Запрос на запись
        /// Dispatcher может удалять без перебора массива. Очередью RequestQuery владеет Task, 
        /// в котором выполняется операция. Объект блокирует Dispatcher. К Dispatcher доступ имеют
        /// операции (подтвержд, уничтож,запись и обновл),
        /// </summary>
        public override void DoExecute()
        {
            SqlCommand sqlCommand = null;
            SqlCommand sqlCommand1 = null;
            try
            {
                // Counts the settings rows that still reference this model. Any nonzero count
                // aborts the deletion with a failure message, so a model in use is never removed.
                // CommandTimeout 0 means the query may run without a time limit.
                sqlCommand1 = new SqlCommand(@"SELECT COUNT(*)
                        FROM TELEMENT_MODEL_IN_MM_SETTINGS WHERE ELEMENT_MODEL_SETTING_ID = @ElementId"
                    , m_SQLConnection);
                sqlCommand1.CommandTimeout = 0;
                sqlCommand1.Parameters.AddWithValue("@ElementId", m_ElementModelId);
                // COUNT(*) comes back from SQL Server as an int, so the direct cast matches.
                int cnt = (int)sqlCommand1.ExecuteScalar();
                if (cnt != 0)
                {
                    throw new VDSrvException( m_CurrentHandler.CurrentClientHandler.ClientName,
                        m_ContextObject.DBName, m_OperationName, MessageType.Failure, -1, "DoExecute",
                        ResourceLoaderStr.GetString("CanNotDeleteElementModel"),
                        ResourceLoaderStr.GetString("CanNotDeleteElementModelReason"),
                        ResourceLoaderStr.GetString("CanNotDeleteElementModelRecomendation"),
                        ReportType.Report, DetailType.Medium);
                }
                // This check runs after the usage query, so an empty id is counted first and only
                // then rejected as an incorrect parameter.
                if (m_ElementModelId == Guid.Empty)
                {
                    throw new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName,
                        "DoExecute", MessageType.IncorrectParameter, -1, "DeleteElementModelsOperation",
                        ResourceLoaderStr.GetString("ModelElementIdIsEmpty"), ReportType.Message);
                }
                // The delete runs without a transaction. An id with no matching row deletes
                // nothing and raises no error.
                sqlCommand = new SqlCommand(
                    @"DELETE FROM TELEMENT_MODEL_SETTINGS WHERE ELEMENT_MODEL_SETTING_ID = @ModelSettingID", m_SQLConnection);
                sqlCommand.CommandTimeout = 0;
                sqlCommand.Parameters.AddWithValue("@ModelSettingID", m_ElementModelId);
                sqlCommand.ExecuteNonQuery();


            }
            catch (Exception e)
            {
                // Both the in-use and empty-id exceptions pass through here, so they are reported
                // and rethrown like SQL errors.
                VDException.Report(e, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
            finally
            {
                if (sqlCommand1 != null)
                {
                    sqlCommand1.Dispose();
                }
                if (sqlCommand != null)
                {
                    sqlCommand.Dispose();
                }
            }
        }
        /// <summary>
        /// GetResult - return operation result
        /// </summary>
        /// <param name="Result"></param>
        /// <returns></returns>
        public override bool GetResult(out Object Result)
        {
            // Deletion yields no data, so the result is null while success is still signalled as
            // true.
            Result = null;
            return true;
        }
    }

    /// <summary>
    /// операция удаления переносного прибора 
    /// </summary>
    internal class DeletePortableDeviceOperation : BaseOperation
    {
        /// <summary>
        /// Id of the device row to delete, checked for emptiness already in the constructor.
        /// </summary>
        readonly Guid m_DeletedPortableDevice;
        /// <summary> Initialize constructor object
        /// </summary>
        public DeletePortableDeviceOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid guidPortDev)
            : base(parentOperation, contextObject)
        {
            m_DeletedPortableDevice = guidPortDev;
            m_OperationName = ResourceLoaderStr.GetString("DeletePortableDeviceOperation");
            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            m_UseSQL = true;
            // The empty-id check happens at construction, so an invalid request fails before
            // DoExecute is ever reached. It relies on the base constructor having set
            // m_CurrentHandler and m_ContextObject.
            if (m_DeletedPortableDevice == Guid.Empty)
            {
                throw new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName,
                        "DoExecute", MessageType.IncorrectParameter, -1, "DeletePortableDeviceOperation",
                        ResourceLoaderStr.GetString("PorDevIdIsEmpty"), ReportType.Message);
            }
        }
       /// <summary>
        /// Выполняется когда объект блокировать не обязат. Запрос на запись
        /// Dispatcher может удалять без перебора массива. Очередью RequestQuery владеет Task, 
        /// в котором выполняется операция. Объект блокирует Dispatcher. К Dispatcher доступ имеют
        /// операции (подтвержд, уничтож,запись и обновл),
        /// </summary>
        public override void DoExecute()
        {
            SqlCommand sqlCommand = null;
            try
            {
                // Only the TPORTABLEDEVICES row is deleted by this command; no link, transducer or
                // model row is touched here. An unknown id affects zero rows without error.
                sqlCommand = new SqlCommand(
                    @"DELETE FROM TPORTABLEDEVICES WHERE PORTABLEDEVICE_ID = @PortDevID", m_SQLConnection);
                sqlCommand.Parameters.AddWithValue("@PortDevID", m_DeletedPortableDevice);
                sqlCommand.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                // Errors are reported with the client and database names and rethrown.
                VDException.Report(e, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
            finally
            {
                if (sqlCommand != null)
                    sqlCommand.Dispose();
            }
        }

    } // class                               


    /// <summary>
    /// Операция редактирования однонитевого контекста
    /// </summary>
    internal sealed class EditionContextOperation : BaseOperation
    {
        /// <summary>
        /// Создается экземпляр однокомандной пусковой операции EditionContext
        /// </summary>
        /// <param name="contextObject">контекстный объект</param>
        public EditionContextOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, ClientHandler clientHandler)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("EditionContextOperation");
            // m_UseSQL is false because this operation only writes log entries.
            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            m_UseSQL = false;
            // The begin message is written twice, once to the VDEServer log and once to the log
            // named after the database. Both use the clientHandler argument for the client name.
            WriteLogMessage(String.Format(ResourceLoaderStr.GetString("EditionContextOperationBegin"), clientHandler.ClientName, m_ContextObject.DBName),
                "", "", m_OperationName, MessageType.Debug, "VDEServer",clientHandler.ClientName);
            WriteLogMessage(String.Format(ResourceLoaderStr.GetString("EditionContextOperationBegin"), clientHandler.ClientName, m_ContextObject.DBName),
                "", "", m_OperationName, MessageType.Debug, m_ContextObject.DBName, clientHandler.ClientName);

        }
        /// <summary>
        /// DoExecute - logs the end of the edition
        /// </summary>
        public override void DoExecute()
        {
            // The end message goes to the same two logs as the begin message, but here the client
            // name comes from m_CurrentHandler instead of the constructor argument.
            WriteLogMessage(String.Format(ResourceLoaderStr.GetString("EditionContextOperationEnd"), m_CurrentHandler.CurrentClientHandler.ClientName,
                                          m_ContextObject.DBName), "", "", m_OperationName, MessageType.Debug, "VDEServer");
            WriteLogMessage(String.Format(ResourceLoaderStr.GetString("EditionContextOperationEnd"), m_CurrentHandler.CurrentClientHandler.ClientName,
                                          m_ContextObject.DBName), "", "", m_OperationName, MessageType.Debug, m_ContextObject.DBName);
        }
        /// <summary>
        /// GetResult - return operation result
        /// </summary>
        /// <param name="Result"></param>
        /// <returns></returns>
        public override bool GetResult(out Object Result)
        {
            // No result is produced, and false is returned.
            Result = null;
            return false;
        }
    }

    /// <summary>
    /// операция получения списка моделей элементов мониторинга
    /// </summary>
    internal class GetElementModelsListOperation : BaseOperation
    {
        /// <summary>
        /// Result array. It is null before DoExecute and after a failure, and GetResult keys its
        /// return value off that.
        /// </summary>
        ElementModelDO[] m_ElementModels;
        /// <summary>
        /// Transaction wrapper around m_SQLConnection, created in DoExecute and kept in this field;
        /// only sqlModelProp is disposed in the finally block.
        /// </summary>
        SQLTransactConnection m_TrsConnection;
        readonly Guid m_ElementModelID;
        /// <summary> Initialize constructor object
        /// </summary>
        public GetElementModelsListOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid elementModelID)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetElementModelsListOperation");
            // Structural read: the handler requests the structure-read block and rights S.
            m_OperationAction = OperationActionType.StructRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            m_CurrentHandler.Rights = ReqRights.S;
            m_UseSQL = true;
            // Passed unchanged to LoadElementModelProperties together with the flag true.
            m_ElementModelID = elementModelID;
        }

        /// <summary>
        /// Выполняется когда объект блокировать не обязат. Запрос на чтение
        /// Dispatcher может удалять без перебора массива. Очередью RequestQuery владеет Task, 
        /// в котором выполняется операция. Объект блокирует Dispatcher. К Dispatcher доступ имеют
        /// операции (подтвержд, уничтож,запись и обновл),
        /// </summary>
        public override void DoExecute()
        {
            SQLElementModelProperties sqlModelProp = null;
            try
            {
                m_TrsConnection = new SQLTransactConnection(m_SQLConnection);
                sqlModelProp = new SQLElementModelProperties(m_TrsConnection);
              
                // Each loaded model is wrapped in an ElementModelDO in the same order as it was
                // loaded.
                List<ElementModel> models = sqlModelProp.LoadElementModelProperties(m_ElementModelID,true);
                m_ElementModels = new ElementModelDO[models.Count];
                for (int i=0;i<models.Count ;i++)
                {
                    m_ElementModels[i]=new ElementModelDO();
                    m_ElementModels[i].Properties = models[i];
                    // Every entry is marked deletable without any usage check. The in-use check
                    // exists only in DeleteElementModelOperation, which refuses models still
                    // referenced by settings.
                    m_ElementModels[i].IsCanDelete = true;
                }
            }
            catch (Exception e)
            {
                VDException.Report(e, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                // Clearing the array on failure makes GetResult return false rather than hand back
                // a partly filled array.
                m_ElementModels = null;
                throw;
            }
            finally
            {
                // The properties loader is disposed on both success and failure.
                if (sqlModelProp != null) sqlModelProp.Dispose();
            }
        }
        
        /// <summary>
        /// GetResult - return operation result
        /// </summary>
        /// <param name="Result"></param>
        /// <returns></returns>
        public override bool GetResult(out Object Result)
        {
            // Returns the array itself, and true only when DoExecute completed; an empty array
            // still counts as success.
            Result = m_ElementModels;
            return m_ElementModels != null;
        }

    } // class

}
