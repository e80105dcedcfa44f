/*
 * Checks whether the current SQL Server database has its auto-close option switched off, and shows
 * an error window when it is on. The constructor sets the operation up as a read with no block and
 * read rights. DoExecute then calls CheckDbAutoCloseOff, which queries sys.databases over
 * m_SQLConnection and stores the outcome in m_Result, and GetResult hands that flag back boxed.
 * Query failures are reported inside the check itself; any other exception is reported by
 * DoExecute and not rethrown.
 */
namespace Zenledor.VDESrv
{
    using System;
    using System.Data.SqlClient;
    using Zenledor.DomainObjects;
    using Zenledor.VDEFacade;

    /// <summary>
    /// Класс операции проверки свойств БД SQL.
    /// </summary>
    internal class CheckDbSqlPropertiesOperation : BaseOperation
    {
        /// <summary>
        /// Поле результата операции.
        /// </summary>
        private Boolean m_Result;

        /// <summary>
        /// Конструктор класса CheckDbSqlPropertiesOperation.
        /// </summary>
        /// <param name="parentOperation">Parent operation.</param>
        /// <param name="contextObject">Основные свойства объекта в текущем контексте.</param>
        public CheckDbSqlPropertiesOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject)
            : base(parentOperation, contextObject)
        {
            m_ActivityName = m_OperationName = ResourceLoaderStr.GetString("OpCheckDbSqlProperties");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockNone; 
            m_CurrentHandler.Rights = ReqRights.R;

            m_UseSQL = true;
            // GetResult returns this value even if DoExecute never ran, so a caller that skips
            // execution reads false.
            m_Result = false;
        }

        /// <summary>
        /// Полный алгоритм выполнения операции.
        /// </summary>
        public override void DoExecute()
        {
            try
            {
                // CheckDbAutoCloseOff must run first because it is the only place m_Result gets
                // its value from the database, and the check below reads that flag.
                CheckDbAutoCloseOff();
                // m_Result is false only when the query returned a non-zero is_auto_close_on, so
                // this branch shows the auto-close-is-on message. A SqlException inside the check
                // leaves the flag at true, so that case does not reach this branch.
                if (!m_Result)
                {
                    var vdEx = new VDSrvException(
                        CurrentClientHandler.ClientName,
                        CurrentClientHandler.DBName,
                        m_OperationName,
                        MessageType.ERROR,
                        0,
                        "DoOperation",
                        ResourceLoaderStr.GetString("DbAutoCloseIsOnError"),
                        ResourceLoaderStr.GetString("DbAutoCloseIsOnErrorReason"),
                        ResourceLoaderStr.GetString("DbAutoCloseIsOnErrorRecom"),
                        ReportType.ONLY_WND,
                        DetailType.NO_DETAIL);
                    VDException.Report(vdEx);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are reported and swallowed here, so the caller sees a finished
                // operation and reads m_Result through GetResult.
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
            }
        }

        /// <summary>
        /// Получение результата выполненного действия.
        /// </summary>
        /// <param name="Result">Результат выполнения</param>
        /// <returns>Признак возможности получения результата.</returns>
        public override Boolean GetResult(out Object Result)
        {
            // The flag is boxed into Result, and the return value is always true whatever the
            // check found.
            Result = m_Result;
            return true;
        }

        /// <summary>
        /// Проверяет, является ли свойство "Автозакрытие бд" выключенным.
        /// </summary>
        private void CheckDbAutoCloseOff()
        {
            // The flag starts as true, so it turns false only when a row is read and its value is
            // non-zero.
            m_Result = true;

            try
            {
                // DB_NAME() with no argument names the database of the current connection, so the
                // row describes the database m_SQLConnection is attached to.
                using (var snSQLCommand = new SqlCommand(
                    "SELECT is_auto_close_on FROM sys.databases WHERE name = DB_NAME()", m_SQLConnection))
                {
                    // A timeout of 0 lets the command wait with no time limit.
                    snSQLCommand.CommandTimeout = 0;
                    using (var snSQLReader = snSQLCommand.ExecuteReader())
                    {
                        if (!snSQLReader.Read() || snSQLReader.FieldCount != 1)
                        {
                            var vdEx = new VDSrvException(CurrentClientHandler.ClientName, CurrentClientHandler.DBName,
                                                          m_OperationName,
                                                          MessageType.ERROR,
                                                          0,
                                                          "!reader.Read() || reader.FieldCount != 1",
                                                          ResourceLoaderStr.GetString("ReadDbAutoCloseError"),
                                                          ResourceLoaderStr.GetString("ReadDbAutoCloseErrorReason"),
                                                          ResourceLoaderStr.GetString("ReadDbAutoCloseErrorRecomm"),
                                                          ReportType.ONLY_WND,
                                                          DetailType.NO_STACK_CALL);
                            VDException.Report(vdEx);
                        }
                        // is_auto_close_on is a bit column, and Convert.ToInt32 maps true to 1 and
                        // false to 0. A value of 1 gives m_Result false; a value of 0 gives true.
                        m_Result = Convert.ToInt32(snSQLReader[0]) == 0;
                    }
                } // using snSQLCommand
            }
            catch (SqlException ex)
            {
                // Only SqlException is caught here. It is wrapped with the server-side source
                // label and shown in a window, and the method then returns normally.
                VDSrvException vdEx = new VDSrvException(ex,
                                                         CurrentClientHandler.ClientName, CurrentClientHandler.DBName,
                                                         m_OperationName,
                                                         MessageType.ERROR,
                                                         0,
                                                         "Ms Sql Server",
                                                         ResourceLoaderStr.GetString("OpCheckDbSqlPropertiesError"),
                                                         ResourceLoaderStr.GetString("OpCheckDbSqlPropertiesErrorReason"),
                                                         ResourceLoaderStr.GetString("OpCheckDbSqlPropertiesErrorRecomm"),
                                                         ReportType.ONLY_WND,
                                                         DetailType.NO_STACK_CALL);
                VDException.Report(vdEx);
            }
        }
    }
}
