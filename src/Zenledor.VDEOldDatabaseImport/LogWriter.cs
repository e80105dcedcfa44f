/*
 * Writes records for the old-database import to an event log, tagging each with the current time,
 * the user name given at construction, and a localized operation and source name. The localized
 * strings live in static fields that LoadLocalizationData fills; the first constructor call
 * triggers it and later instances reuse the strings. Callers pass a LogMessage value, GetMessage
 * maps it to its loaded text, and the overloads taking args run that text through string.Format
 * before writing. Exceptions are written with their own source, message and stack trace instead of
 * localized text.
 */
using System;
using System.Text;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.VDECommon;

namespace Zenledor.VDEOldDatabaseImport
{
	internal class LogWriter
	{
		private readonly Zenledor.VDECommonSrv.IVDEventLogWriter m_eventLog;
		/// <summary>
		/// Set once the static strings are loaded, so later constructors skip reloading; shared by
		/// all instances.
		/// </summary>
		private static bool m_LocalizationLoaded;
		string m_UserName;

		#region Localization staff

		private static string m_txtSourceName;
		private static string m_txtOperationImportOldDatabase;

		private static string m_warnDataErrorWrongCentralFrequency;

		private static string m_infoImportOldDatabaseStart;
		private static string m_infoImportOldDatabaseFinish;
		private static string m_infoImportOldDatabaseAbort;

		#endregion Localization staff

		public LogWriter(Zenledor.VDECommonSrv.IVDEventLogWriter eventLog, string userName)
		{
			m_eventLog = eventLog;
			m_UserName = userName;

			if (!m_LocalizationLoaded)
			{
				LoadLocalizationData();
			}
		}

		#region Report to log

		public void WriteError(LogMessage logmsg)
		{
			// Every Write method here passes -1 and empty strings for the unused fields, varying
			// only the message type and text.
			m_eventLog.Write(new VDEventLogRecord(DateTime.Now, m_UserName, m_txtOperationImportOldDatabase,
				MessageType.Error, -1, m_txtSourceName, GetMessage(logmsg), "", "", ""));
		}

		public void WriteError(LogMessage logmsg, params Object[] args)
		{
			// The loaded text acts as a composite format string, so its placeholders must match
			// args; text containing {1} with a single arg makes string.Format throw
			// FormatException.
			m_eventLog.Write(new VDEventLogRecord(DateTime.Now, m_UserName, m_txtOperationImportOldDatabase,
				MessageType.Error, -1, m_txtSourceName, string.Format(GetMessage(logmsg), args), "", "", ""));
		}

        public void WriteWarning(LogMessage logmsg)
		{
			m_eventLog.Write(new VDEventLogRecord(DateTime.Now, m_UserName, m_txtOperationImportOldDatabase,
				MessageType.Warning, -1, m_txtSourceName, GetMessage(logmsg), "", "", ""));
		}

		public void WriteWarning(LogMessage logmsg, params Object[] args)
		{
			m_eventLog.Write(new VDEventLogRecord(DateTime.Now, m_UserName, m_txtOperationImportOldDatabase,
				MessageType.Warning, -1, m_txtSourceName, string.Format(GetMessage(logmsg), args), "", "", ""));
		}

        public void WriteInfo(LogMessage logmsg)
		{
			m_eventLog.Write(new VDEventLogRecord(DateTime.Now, m_UserName, m_txtOperationImportOldDatabase,
				MessageType.Info, -1, m_txtSourceName, GetMessage(logmsg), "", "", ""));
		}

		public void WriteInfo(LogMessage logmsg, params Object[] args)
		{
			m_eventLog.Write(new VDEventLogRecord(DateTime.Now, m_UserName, m_txtOperationImportOldDatabase,
				MessageType.Info, -1, m_txtSourceName, string.Format(GetMessage(logmsg), args), "", "", ""));
		}

		public void WriteException(Exception ex)
		{
			// Uses the exception's Source in place of the localized source name and puts the stack
			// trace in the last field.
			m_eventLog.Write(new VDEventLogRecord(DateTime.Now, m_UserName, m_txtOperationImportOldDatabase, MessageType.Error, -1,
				ex.Source, ex.Message, "", "", ex.StackTrace));
		}

		public void WriteException(Exception ex, LogMessageType logType)
		{
			// The cast works because each LogMessageType member is defined from the matching
			// MessageType integer, so Warning becomes MessageType.Warning.
			m_eventLog.Write(new VDEventLogRecord(DateTime.Now, m_UserName, m_txtOperationImportOldDatabase, (MessageType)logType, -1,
				ex.Source, ex.Message, "", "", ex.StackTrace));
		}

		#endregion Report to log

		#region Localization staff

		private string GetMessage(LogMessage logMessage)
		{
			switch (logMessage)
			{
				case LogMessage.ImportOldDatabase_Start:
					return m_infoImportOldDatabaseStart;
				case LogMessage.ImportOldDatabase_Finish:
					return m_infoImportOldDatabaseFinish;
				case LogMessage.ImportOldDatabase_Abort:
					return m_infoImportOldDatabaseAbort;
				case LogMessage.DataError_InvalidRelBandSettings_WrongCentralFrequency:
					return m_warnDataErrorWrongCentralFrequency;
			}
			// Any LogMessage value without a case yields an empty message;
			// WarningBandRotationPoint shares value 4, so it hits the central-frequency case and
			// gets that text.
			return "";
		}


		/// <summary>
		/// Reads each string by resource key through ResourceLoaderStr, then sets the flag so
		/// constructors stop calling it.
		/// </summary>
		public static void LoadLocalizationData()
		{
			m_txtSourceName = ResourceLoaderStr.GetString("txtSourceName");
			m_txtOperationImportOldDatabase = ResourceLoaderStr.GetString("txtOperationImportOldDatabase");

			m_warnDataErrorWrongCentralFrequency = ResourceLoaderStr.GetString("warnDataErrorWrongCentralFrequency");

			m_infoImportOldDatabaseStart = ResourceLoaderStr.GetString("infoImportOldDatabaseStart");
			m_infoImportOldDatabaseFinish = ResourceLoaderStr.GetString("infoImportOldDatabaseFinish");
			m_infoImportOldDatabaseAbort = ResourceLoaderStr.GetString("infoImportOldDatabaseAbort");
			
			m_LocalizationLoaded = true;
		}

		#endregion Localization staff
	}

	internal enum LogMessage : int
	{
		ImportOldDatabase_Start = 1,
		ImportOldDatabase_Finish = 2,
		ImportOldDatabase_Abort = 3,
		DataError_InvalidRelBandSettings_WrongCentralFrequency = 4,
		/// <summary>
		/// Alias with the same value 4, so logging it produces the wrong-central-frequency warning
		/// text.
		/// </summary>
		WarningBandRotationPoint = DataError_InvalidRelBandSettings_WrongCentralFrequency,
	}

	internal enum LogMessageType : int
	{
		/// <summary>
		/// Members take MessageType's integer values so WriteException can cast between the two
		/// enums directly.
		/// </summary>
		Error = (int)MessageType.Error,
		Warning = (int)MessageType.Warning,
		Information = (int)MessageType.Info,
	}
}
