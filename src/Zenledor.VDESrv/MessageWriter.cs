/*
 * Writes information, warning and error records to an event log opened for one database. Each
 * record is stamped with the current time and with the operation name, source and user name held
 * in this object's properties. Those properties are read when each record is written, so set them
 * before writing. Warnings and errors set flags that stay set until Reset; callers read them
 * through WasWarnings and WasErrors. ThrowException logs an error record and then throws, so it
 * never returns normally.
 */
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    internal class MessageWriter
    {
        /// <summary>
        /// These flags only ever change from false to true here; Reset is the only place they
        /// return to false.
        /// </summary>
        private bool m_WasErrors = false;
        private bool m_WasWarnings = false;
        IVDEventLog m_EventLog = null;
        readonly private string m_DBName = "";
        private string m_strOperationName = "";
        private string m_strSource = "";
        private string m_strUserName = "";

        public MessageWriter(string dbName)
        {
            m_DBName = dbName;
            // The log is opened once per writer and reused for every later record.
            m_EventLog = VDEventLogsProvider.EventLogs.OpenLog(dbName);
        }

        public void WriteMessage(string message)
        {
            // Information records carry empty reason and recommendation texts and leave both flags
            // unchanged.
            VDEventLogRecord VDEventLogRecord = new VDEventLogRecord();

            VDEventLogRecord.m_dtDate = System.DateTime.Now;
            VDEventLogRecord.m_strOperationName = this.m_strOperationName;
            VDEventLogRecord.m_strSource = this.m_strSource;
            VDEventLogRecord.m_strUserName = this.m_strUserName;
            VDEventLogRecord.m_strMessage = message;
            VDEventLogRecord.m_strReason = "";
            VDEventLogRecord.m_strRecomendation = "";
            VDEventLogRecord.m_enMessageType = MessageType.mtInformation;

            m_EventLog.Write(VDEventLogRecord);
        }

        public void WriteWarning(string message, string reason, string recommendation)
        {
            VDEventLogRecord VDEventLogRecord = new VDEventLogRecord();

            VDEventLogRecord.m_dtDate = System.DateTime.Now;
            VDEventLogRecord.m_strOperationName = this.m_strOperationName;
            VDEventLogRecord.m_strSource = this.m_strSource;
            VDEventLogRecord.m_strUserName = this.m_strUserName;
            VDEventLogRecord.m_strMessage = message;
            VDEventLogRecord.m_strReason = reason;
            VDEventLogRecord.m_strRecomendation = recommendation;
            VDEventLogRecord.m_enMessageType = MessageType.mtWarning;

            m_EventLog.Write(VDEventLogRecord);
            // The flag is set after Write returns, so if writing to the log throws, the flag stays
            // as it was.
            m_WasWarnings = true;
        }

        public void WriteError(string message, string reason, string recommendation)
        {
            VDEventLogRecord VDEventLogRecord = new VDEventLogRecord();

            VDEventLogRecord.m_dtDate = System.DateTime.Now;
            VDEventLogRecord.m_strOperationName = this.m_strOperationName;
            VDEventLogRecord.m_strSource = this.m_strSource;
            VDEventLogRecord.m_strUserName = this.m_strUserName;
            VDEventLogRecord.m_strMessage = message;
            VDEventLogRecord.m_strReason = reason;
            VDEventLogRecord.m_strRecomendation = recommendation;
            VDEventLogRecord.m_enMessageType = MessageType.mtError;

            m_EventLog.Write(VDEventLogRecord);
            m_WasErrors = true;
        }

        /// <summary>
        /// The exception is built before anything is logged, using the current user name, database
        /// name and operation name (the operation name fills two arguments). Its code is 0 and its
        /// report type is local. The error is then recorded and the exception thrown; WriteError
        /// sets the error flag again.
        /// </summary>
        public void ThrowException(string message, string reason, string recommendation)
        {
            VDSrvException exception = new VDSrvException(m_strUserName, m_DBName, m_strOperationName,
                MessageType.mtError, 0, m_strOperationName, message, reason, recommendation, ReportType.rtLocal);
            m_WasErrors = true;
            WriteError(message, reason, recommendation);
            throw exception;
        }

        public string OperationName
        {
            get
            {
                return m_strOperationName;
            }
            set
            {
                m_strOperationName = value;
            }
        }
        public string Source
        {
            get
            {
                return m_strSource;
            }
            set
            {
                m_strSource = value;
            }
        }
        public string UserName
        {
            get
            {
                return m_strUserName;
            }
            set
            {
                m_strUserName = value;
            }
        }

        public bool WasErrors
        {
            get
            {
                return m_WasErrors;
            }
        }

        public bool WasWarnings
        {
            get
            {
                return m_WasWarnings;
            }
        }

        /// <summary>
        /// Only the two flags are cleared; the operation name, source and user name keep their
        /// values for later records.
        /// </summary>
        public void Reset()
        {
            m_WasErrors = false;
            m_WasWarnings = false;
        }
    }// class message writer
}
