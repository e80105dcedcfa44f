/*
 * Turns off the auto-close option of the current SQL Server database by running an SQL script file
 * that sits in the application's directory. DoExecute calls SetDbAutoCloseOff, which reads the
 * whole script from the SqlScripts folder under the application base directory and runs it as one
 * command on m_SQLConnection. SqlException is reported inside that method, and any other failure,
 * such as a missing script file, is reported by DoExecute. Neither is rethrown.
 */
namespace Zenledor.VDESrv
{
    using System;
    using System.Data.SqlClient;
    using System.IO;
    using System.Text;
    using Zenledor.DomainObjects;
    using Zenledor.VDEFacade;

    /// <summary>
    /// Класс операции исправления свойств БД SQL.
    /// </summary>
    internal class RepairDbSqlPropertiesOperation : BaseOperation
    {
        /// <summary>
        /// Конструктор класса RepairDbSqlPropertiesOperation.
        /// </summary>
        /// <param name="parentOperation">Parent operation.</param>
        /// <param name="contextObject">Основные свойства объекта в текущем контексте.</param>
        public RepairDbSqlPropertiesOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject)
            : base(parentOperation, contextObject)
        {
            m_ActivityName = m_OperationName = ResourceLoaderStr.GetString("OpRepairDbProperties");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockNone; 
            m_CurrentHandler.Rights = ReqRights.R;

            m_UseSQL = true;
        }

        /// <summary>
        /// Полный алгоритм выполнения операции.
        /// </summary>
        public override void DoExecute()
        {
            try
            {
                SetDbAutoCloseOff();
            }
            catch (Exception ex)
            {
                // The failure stops here: it is reported, but the caller gets no exception.
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
            }
        }

        /// <summary>
        /// Устанавливает в значение выключено свойство "Автозакрытие бд".
        /// </summary>
        private void SetDbAutoCloseOff()
        {
            try
            {
                // The path is built from the application base directory, not the working
                // directory, so the script must be deployed in a SqlScripts subfolder beside the
                // binaries.
                string scriptSqlFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                                                       "SqlScripts", "alter_database_auto_close_off.sql");
                string nonQuery;
                using (var snScriptSqlStream = new FileStream(
                    scriptSqlFileName,
                    FileMode.Open,
                    FileAccess.Read,
                    FileShare.Read))
                {
                    // UTF-8 is the default encoding, and the true argument lets a byte order mark
                    // in the file choose another one.
                    using (var snScriptSqlReader = new StreamReader(
                        snScriptSqlStream,
                        Encoding.GetEncoding("utf-8"),
                        true))
                    {
                        // The whole file becomes one command text, so it runs as a single batch
                        // and cannot use client-side batch separators such as GO.
                        nonQuery = snScriptSqlReader.ReadToEnd();
                    }
                }

                using (var snSQLCommand =
                       new SqlCommand(nonQuery, m_SQLConnection))
                {
                    snSQLCommand.CommandTimeout = 0;
                    // The row count from ExecuteNonQuery is ignored; success means only that no
                    // exception was thrown.
                    snSQLCommand.ExecuteNonQuery();
                }
            }
            catch (SqlException ex)
            {
                // Only SqlException is wrapped here with the repair-specific messages. File errors
                // skip this handler and reach DoExecute.
                VDSrvException vdEx = new VDSrvException(ex,
                                                         CurrentClientHandler.ClientName, CurrentClientHandler.DBName,
                                                         m_OperationName, 
                                                         MessageType.ERROR,
                                                         0,
                                                         "Ms Sql Server", 
                                                         ResourceLoaderStr.GetString("OpRepairDbPropertiesError"),
                                                         ResourceLoaderStr.GetString("OpRepairDbPropertiesErrorReason"),
                                                         ResourceLoaderStr.GetString("OpRepairDbPropertiesErrorRecomm"),
                                                         ReportType.ONLY_WND,
                                                         DetailType.NO_STACK_CALL);
                VDException.Report(vdEx);
            }
        }
    }
}
