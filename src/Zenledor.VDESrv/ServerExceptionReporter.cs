using System;
using Zenledor.VDEFacade;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using unitTypes = Zenledor.DomainObjects.UnitTypes;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Represents the report handler for Server side.
    /// </summary>
    internal sealed class ServerExceptionReporter : IExceptionReporter
    {
        private readonly IVDEventLogs m_eventLogs;

        /// <summary>
        /// Initializes a new instance of the <see cref="ServerExceptionReporter"/> class.
        /// </summary>
        /// <param name="eventLogs">The event logs proxy.</param>
        public ServerExceptionReporter(IVDEventLogs eventLogs)
        {
            m_eventLogs = eventLogs;
        }

        /// <summary>
        /// Handles an exception events.
        /// </summary>
        /// <param name="ex">Экземпляр класса.</param>
        public void Report(Exception ex)
        {
            // Exceptions that are not VDException go to the event log by default; a VDException
            // uses its own report type.
            ReportType type = ReportType.EventLog;

            if (ex is VDException)
            {
                VDException vdex = (VDException)ex;
                type = vdex.ReportType;
            }

            Report(ex, type);
        }

        /// <summary>
        /// Handles an exception events.
        /// </summary>
        /// <param name="ex">Экземпляр класса.</param>
        /// <param name="enReportFlags">Флаги типа регистрации события.</param>
        public void Report(Exception ex, ReportType enReportFlags)
        {
            Report(ex, enReportFlags, "", "");
        }

        /// <summary>
        /// Handles an exception events.
        /// </summary>
        /// <param name="ex">Экземпляр класса.</param>
        /// <param name="strUserName">Имя пользователя ПАК Вектор-ПАУ236 игравший роль источника события.</param>
        /// <param name="strDBName">Имя БД ПАК Вектор-ПАУ236 являющейся приемником события.</param>
        public void Report(Exception ex, string strUserName, string strDBName)
        {
            Report(ex, ReportType.EventLog, strUserName, strDBName);
        }

        /// <summary>
        /// Handles an exception events.
        /// </summary>
        /// <param name="ex">Экземпляр класса.</param>
        /// <param name="enReportFlags">Флаги типа регистрации события.</param>
        /// <param name="strUserName">Имя пользователя ПАК Вектор-ПАУ236 игравший роль источника события.</param>
        /// <param name="strDBName">Имя БД ПАК Вектор-ПАУ236 являющейся приемником события.</param>
        public void Report(Exception ex, ReportType enReportFlags, string strUserName, string strDBName)
        {
            // Only reports with the EventLog flag set are written; all other report types are
            // dropped here.
            if ((enReportFlags & ReportType.EventLog) == 0)
            {
                return;
            }

            try
            {
                if (strUserName == null)
                {
                    strUserName = "";
                }
                if (strDBName == null)
                {
                    strDBName = "";
                }

                VDException vdEx;
                if (ex is VDException)
                {
                    vdEx = (VDException)ex;

                    // The database and user names stored in the exception override the arguments,
                    // but only when they are not empty.
                    if (!string.IsNullOrEmpty(vdEx.DBName))
                    {
                        strDBName = vdEx.DBName;
                    }

                    if (ex is VDSrvException)
                    {
                        VDSrvException vdSrvEx = (VDSrvException)ex;
                        if (!string.IsNullOrEmpty(vdSrvEx.UserName))
                        {
                            strUserName = vdSrvEx.UserName;
                        }
                    }
                }
                else
                {
                    vdEx = new VDException(ex);
                }

                IVDEventLog eventLog = m_eventLogs.OpenLog(strDBName);

                string stackTrace = vdEx.StackTrace;
                // Each deeper inner trace is placed before the text built so far, so the innermost
                // trace ends up first and the outer one last.
                for (Exception innerExc = vdEx.InnerException; innerExc != null; innerExc = innerExc.InnerException )                
                {
                    if (!String.IsNullOrEmpty(innerExc.StackTrace))
                        stackTrace = String.Format("Inner exception stack trace --->\n{0}\nEnd of inner exception stack trace.\n{1}",
                            innerExc.StackTrace, stackTrace);
                }


                VDEventLogRecord record = new VDEventLogRecord(vdEx.Date, strUserName,
                    vdEx.OperationName, vdEx.MessageType, vdEx.ErrorCode, vdEx.Source,
                    vdEx.Message, vdEx.Reason, vdEx.Recomendation, stackTrace);
                eventLog.Write(record);
            }
            catch
            {
                // Handles an exceptions...
            }
        }
    }
}
