/*
 * Writes a DbSettingsDO back to the database with three upsert commands run in order: the mail
 * settings, one row per mail task, then the write-data flag. Each upsert first tries an UPDATE and
 * inserts only when @@ROWCOUNT shows no row was changed. Failures are reported and rethrown
 * wrapped in VDSrvException, and GetResult returns no data. The operation holds a write block and
 * needs W rights.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    internal sealed class SetDatabaseSettingsOperation : BaseOperation
    {
        #region ~
        public SetDatabaseSettingsOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, DbSettingsDO mDO)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("OpSetDatabaseSettingsOperation");

            m_OperationAction = OperationActionType.DataWrite;

            m_CurrentHandler.RequestedBlockState = BlockState.BlockForWrite;
            m_CurrentHandler.Rights = ReqRights.W;
            m_UseSQL = true;

            m_Settings = mDO;
        }
        #endregion ~

        #region Operation members
        /// <summary>
        /// The UPDATE has no WHERE clause, so it rewrites every row of TMAIL_SETTINGS. The INSERT
        /// runs only when the table is empty, which keeps the single row that
        /// GetDatabaseSettingsOperation reads.
        /// </summary>
        const string SqlTextSettings = @"
            UPDATE TMAIL_SETTINGS
            SET
                ENABLE = @ENABLE,
                HOST = @HOST, 
                PORT = @PORT,
                LOGIN = @LOGIN,
                PASSWORD = @PASSWORD,
                HOST_POP3 = @HOST_POP3, 
                PORT_POP3 = @PORT_POP3,
                SENDER = @SENDER;


            IF (@@ROWCOUNT = 0)
                INSERT INTO TMAIL_SETTINGS(HOST, PORT, LOGIN, PASSWORD, HOST_POP3, PORT_POP3, SENDER, ENABLE)
                VALUES(@HOST, @PORT, @LOGIN, @PASSWORD, @HOST_POP3, @PORT_POP3, @SENDER, @ENABLE);";

        /// <summary>
        /// Tasks are matched by TYPE_ID, so each task type keeps one row. A type that is in the
        /// table but absent from Tasks is left unchanged.
        /// </summary>
        const string SqlTextTask = @"
            UPDATE TMAIL_TASKS
                        SET 
                            RECIPIENT = @RECIPIENT,
                            SUBJECT = @SUBJECT,
                            FLAGS = @FLAGS
            WHERE TYPE_ID = @TYPE_ID;

            IF (@@ROWCOUNT = 0)
                INSERT INTO TMAIL_TASKS(TYPE_ID, RECIPIENT, SUBJECT, FLAGS) 
                VALUES(@TYPE_ID, @RECIPIENT, @SUBJECT, @FLAGS)";

        /// <summary>
        /// This follows the same pattern for TDB_WRITE_DATA_SETTINGS; the UPDATE again has no
        /// WHERE, and the INSERT runs only when the table is empty.
        /// </summary>
        const string SqlTextWrite = @"
            UPDATE TDB_WRITE_DATA_SETTINGS
            SET WRITE_STOP_MACHINE_INSP = @WRITE_STOP_MACHINE_INSP
                
            IF (@@ROWCOUNT = 0)
                INSERT INTO TDB_WRITE_DATA_SETTINGS(WRITE_STOP_MACHINE_INSP)
                VALUES(@WRITE_STOP_MACHINE_INSP)";

        readonly DbSettingsDO m_Settings;

        public override void DoExecute()
        {
            SqlCommand sqlCommand = null;
            SqlCommand sqlCommand1 = null;
            SqlCommand sqlCommand2 = null;

            try
            {
                sqlCommand = new SqlCommand(SqlTextSettings, m_SQLConnection);
                sqlCommand.CommandTimeout = 0;
                sqlCommand.Parameters.AddWithValue("@ENABLE", m_Settings.MailSettings.Enable);
                sqlCommand.Parameters.AddWithValue("@HOST", m_Settings.MailSettings.HostName);
                sqlCommand.Parameters.AddWithValue("@PORT", m_Settings.MailSettings.HostPort);
                sqlCommand.Parameters.AddWithValue("@LOGIN", m_Settings.MailSettings.UserName);
                sqlCommand.Parameters.AddWithValue("@PASSWORD", m_Settings.MailSettings.Password);
                sqlCommand.Parameters.AddWithValue("@HOST_POP3", m_Settings.MailSettings.HostNamePop3);
                // int.MinValue is the value GetDatabaseSettingsOperation produces for a NULL
                // PORT_POP3, so it is written back as NULL.
                sqlCommand.Parameters.AddWithValue("@PORT_POP3", m_Settings.MailSettings.HostPortPop3 != int.MinValue ? (object)m_Settings.MailSettings.HostPortPop3 : DBNull.Value);
                sqlCommand.Parameters.AddWithValue("@SENDER", m_Settings.MailSettings.Sender);
                sqlCommand.ExecuteNonQuery();

                sqlCommand1 = new SqlCommand(SqlTextTask, m_SQLConnection);
                sqlCommand1.CommandTimeout = 0;
                // One command serves every task, so its parameters are cleared before each key's
                // values are added. The enum key is written as TYPE_ID, which the read side
                // converts back with Convert.ToInt32.
                foreach (MailTaskType t in m_Settings.MailSettings.Tasks.Keys)
                {
                    MailTaskDO task = m_Settings.MailSettings.Tasks[t];
                    sqlCommand1.Parameters.Clear();
                    sqlCommand1.Parameters.AddWithValue("@TYPE_ID", t);
                    sqlCommand1.Parameters.AddWithValue("@RECIPIENT", task.Recipient);
                    sqlCommand1.Parameters.AddWithValue("@SUBJECT", task.Subject);
                    sqlCommand1.Parameters.AddWithValue("@FLAGS", task.Flags);
                    sqlCommand1.ExecuteNonQuery();
                }

                sqlCommand2 = new SqlCommand(SqlTextWrite, m_SQLConnection);
                sqlCommand2.Parameters.AddWithValue("@WRITE_STOP_MACHINE_INSP", m_Settings.DbWriteDataSettings.WriteStopMachineInsp);
                sqlCommand2.ExecuteNonQuery();
            }
            catch (Exception x)
            {
                VDException.Report(x, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                // The original exception is wrapped, so callers receive a VDSrvException that
                // carries it as the cause.
                throw new VDSrvException(x);
            }
            finally
            {
                if (sqlCommand != null) sqlCommand.Dispose();
                if (sqlCommand1 != null) sqlCommand1.Dispose();
                if (sqlCommand2 != null) sqlCommand2.Dispose();
            }
        }

        public override bool GetResult(out object Result)
        {
            Result = null;
            return true;
        }
        
        #endregion Operation members
    }
}
