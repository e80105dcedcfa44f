/*
 * Builds import errors for a named database by passing a fixed sequence of positional arguments to
 * the VDSrvException base: three empty strings, the database name, an operation text, a message
 * type, an integer code, a source text, a message and ReportType.Diagnostic. The constructors
 * differ in whether they take an inner exception, a message type, a free text, or an ErrMessage
 * that getErrCode and getMessage turn into a code and a text. The texts come from static fields
 * that LoadLocalizationData fills from ResourceLoaderStr, so loading has to come before
 * construction. ErrMessage and ErrorCodes supply the lookup keys and the code.
 */
using System;
using System.Runtime.Serialization;
using Zenledor.VDEFacade;

namespace Zenledor.VDEConnectivity
{
	#region VDEOldDBImportException
	/// <summary>
	/// Import error whose localized texts live in static fields. Call LoadLocalizationData before
	/// constructing one, or the operation, source and message texts come through as null.
	/// </summary>
	[Serializable]
	public class VDEOldDBImportException: VDSrvException
	{
		#region Serialization
		/// <summary>
		/// Restores only what the base constructor reads from info. This class adds no instance
		/// fields of its own.
		/// </summary>
		protected VDEOldDBImportException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
		#endregion Serialization

		/// <summary>
		/// Static data, so NonSerialized has no effect here. The texts are shared by every instance
		/// and are not carried across serialization.
		/// </summary>
		[NonSerialized]
		private	static bool m_fLocalizationLoaded = false;
		
		/// <summary>
		/// Passed as the source argument by every constructor.
		/// </summary>
		[NonSerialized]
		private	static string	m_txtSourceName;
		/// <summary>
		/// Operation text for every constructor except the one that takes strOperationName.
		/// </summary>
		[NonSerialized]
		private	static string	m_txtOperationImportOldDatabase;

		/// <summary>
		/// Message text only for the two constructors that take neither a message string nor an
		/// ErrMessage.
		/// </summary>
		[NonSerialized]
		private static string	m_errDefaultErrorText;
		/// <summary>
		/// Each of these texts pairs with exactly one named ErrMessage case in getMessage.
		/// </summary>
		[NonSerialized]
		private	static string	m_errTempDirectoryCreationError;
		[NonSerialized]                                                 
		private static string	m_errUnzipError;
		[NonSerialized]                                                 
		private static string	m_errUnzipError_DbBackupFileNotFound;
		[NonSerialized]                                                 
		private	static string	m_errDbRestoreError;

		// Data errors
		[NonSerialized]                                                 
		private	static string	m_errDataError_InvalidSegmentTypeId;
		[NonSerialized]                                                 
		private	static string	m_errDataError_InvalidDirectionTypeId;
		[NonSerialized]
		private	static string	m_errDataError_VibroPointIsAbsentInElementModel;
		[NonSerialized]
		private	static string	m_errDataError_PointWithoutConnectedDataSetting;
		[NonSerialized]
		private	static string	m_errDataError_BandTypeIdNull;

		/// <summary>
		/// Uses the default error text and code -1.
		/// </summary>
		public VDEOldDBImportException(string dbName)
			: base(System.String.Empty, dbName, m_txtOperationImportOldDatabase, MessageType.Error, -1, m_txtSourceName, m_errDefaultErrorText, System.String.Empty, System.String.Empty, ReportType.Diagnostic)
		{}

		/// <summary>
		/// Gives the error code from getErrCode and the text from getMessage.
		/// </summary>
		public VDEOldDBImportException(string dbName, ErrMessage errMessage)
			: base(System.String.Empty, dbName, m_txtOperationImportOldDatabase, MessageType.Error, (int)getErrCode(errMessage), m_txtSourceName, getMessage(errMessage), System.String.Empty, System.String.Empty, ReportType.Diagnostic)
		{}

		/// <summary>
		/// A call with an ErrMessage and then a MessageType binds here rather than to the params
		/// overload below. The normal form wins overload resolution over the expanded form, so the
		/// type is not treated as a format argument.
		/// </summary>
		public VDEOldDBImportException(string dbName, ErrMessage errMessage, MessageType errType)
			: base(System.String.Empty, dbName, m_txtOperationImportOldDatabase, errType, (int)getErrCode(errMessage), m_txtSourceName, getMessage(errMessage), System.String.Empty, System.String.Empty, ReportType.Diagnostic)
		{}

		/// <summary>
		/// Message text is a format string filled with args; mismatched placeholders make
		/// string.Format throw while the exception is being built.
		/// </summary>
		public VDEOldDBImportException(string dbName, ErrMessage errMessage, params object[] args)
			: base(System.String.Empty, dbName, m_txtOperationImportOldDatabase, MessageType.Error,
			(int)getErrCode(errMessage), m_txtSourceName, string.Format(getMessage(errMessage), args),
			System.String.Empty, System.String.Empty, ReportType.Diagnostic)
		{}

		/// <summary>
		/// errType comes before errMessage because a params array has to be the last parameter.
		/// </summary>
		public VDEOldDBImportException(string dbName, MessageType errType, ErrMessage errMessage, params object[] args)
			: base(System.String.Empty, dbName, m_txtOperationImportOldDatabase, errType,
			(int)getErrCode(errMessage), m_txtSourceName, string.Format(getMessage(errMessage), args),
			System.String.Empty, System.String.Empty, ReportType.Diagnostic)
		{}

		/// <summary>
		/// Uses strMessage as given, with no formatting, and the literal code -1 rather than a
		/// value from getErrCode.
		/// </summary>
		public VDEOldDBImportException(string dbName, string strMessage)
			: base(System.String.Empty, dbName, m_txtOperationImportOldDatabase, MessageType.Error, -1, m_txtSourceName, strMessage, System.String.Empty, System.String.Empty, ReportType.Diagnostic)
		{}

		public VDEOldDBImportException(string dbName, string strMessage, MessageType errType)
			: base(System.String.Empty, dbName, m_txtOperationImportOldDatabase, errType, -1, m_txtSourceName, strMessage, System.String.Empty, System.String.Empty, ReportType.Diagnostic)
		{}

		/// <summary>
		/// The inner-exception variants mirror the ones above. They pass inner as an extra first
		/// base argument, ahead of the same values.
		/// </summary>
		public VDEOldDBImportException(System.Exception inner, string dbName)
			: base(inner, System.String.Empty, dbName, m_txtOperationImportOldDatabase, MessageType.Error, -1, m_txtSourceName, m_errDefaultErrorText, System.String.Empty, System.String.Empty, ReportType.Diagnostic)
		{}

		public VDEOldDBImportException(System.Exception inner, string dbName, ErrMessage errMessage)
			: base(inner, System.String.Empty, dbName, m_txtOperationImportOldDatabase, MessageType.Error,
			(int)getErrCode(errMessage), m_txtSourceName, getMessage(errMessage), System.String.Empty, System.String.Empty, ReportType.Diagnostic)
		{}

		public VDEOldDBImportException(System.Exception inner, string dbName, ErrMessage errMessage, MessageType errType)
			: base(inner, System.String.Empty, dbName, m_txtOperationImportOldDatabase, errType,
			(int)getErrCode(errMessage), m_txtSourceName, getMessage(errMessage), System.String.Empty, System.String.Empty, ReportType.Diagnostic)
		{}

		/// <summary>
		/// Example: a text containing {0} with args holding one path gives the text with that path
		/// inserted. If the texts are not loaded, getMessage gives null for a listed message, and
		/// string.Format then throws ArgumentNullException. These params overloads fail at that
		/// point instead of producing a null message.
		/// </summary>
		public VDEOldDBImportException(System.Exception inner, string dbName, ErrMessage errMessage, params object[] args)
			: base(inner, System.String.Empty, dbName, m_txtOperationImportOldDatabase, MessageType.Error,
			(int)getErrCode(errMessage), m_txtSourceName, string.Format(getMessage(errMessage), args),
			System.String.Empty, System.String.Empty, ReportType.Diagnostic)
		{}

		public VDEOldDBImportException(System.Exception inner, string dbName, MessageType errType, ErrMessage errMessage, params object[] args)
			: base(inner, System.String.Empty, dbName, m_txtOperationImportOldDatabase, errType,
			(int)getErrCode(errMessage), m_txtSourceName, string.Format(getMessage(errMessage), args),
			System.String.Empty, System.String.Empty, ReportType.Diagnostic)
		{}

		public VDEOldDBImportException(System.Exception inner, string dbName, string strMessage)
			: base(inner, System.String.Empty, dbName, m_txtOperationImportOldDatabase, MessageType.Error, -1, m_txtSourceName, strMessage, System.String.Empty, System.String.Empty, ReportType.Diagnostic)
		{}

		public VDEOldDBImportException(System.Exception inner, string dbName, string strMessage, MessageType errType)
			: base(inner, System.String.Empty, dbName, m_txtOperationImportOldDatabase, errType, -1, m_txtSourceName, strMessage, System.String.Empty, System.String.Empty, ReportType.Diagnostic)
		{}

		/// <summary>
		/// Lets the caller override the operation name and the error code.
		/// </summary>
		public VDEOldDBImportException(string dbName, string strOperationName, int erCode, string strMessage, MessageType errType)
			: base(System.String.Empty, dbName, strOperationName, errType, erCode, m_txtSourceName, strMessage, System.String.Empty, System.String.Empty, ReportType.Diagnostic)
		{}

		/// <summary>
		/// Every message maps to Default, which is -1.
		/// </summary>
		private static ErrorCodes getErrCode(ErrMessage errMessage)
		{
			switch (errMessage)
			{
				// A case added here changes the code for that message alone; every other message
				// keeps falling through to the default.
				case ErrMessage.TempDirectoryCreationError:
					return ErrorCodes.Default;
				default:
					return ErrorCodes.Default;
			}
		}

		/// <summary>
		/// Messages not listed give an empty string. A listed message gives null if the texts are
		/// not loaded yet.
		/// </summary>
		private static string getMessage(ErrMessage errMessage)
		{
			// Alias names such as CantExtractZipFile share numbers with these names, so they reach
			// the same cases.
			switch (errMessage)
			{
				case ErrMessage.TempDirectoryCreationError:
					return m_errTempDirectoryCreationError;
				case ErrMessage.UnzipError:
					return m_errUnzipError;
				case ErrMessage.UnzipError_DbBackupFileNotFound:
					return m_errUnzipError_DbBackupFileNotFound;
				case ErrMessage.DbRestoreError:
					return m_errDbRestoreError;

				case ErrMessage.DataError_InvalidSegmentTypeId:
					return m_errDataError_InvalidSegmentTypeId;
				case ErrMessage.DataError_InvalidDirectionTypeId:
					return m_errDataError_InvalidDirectionTypeId;
				case ErrMessage.DataError_VibroPointIsAbsentInElementModel:
					return m_errDataError_VibroPointIsAbsentInElementModel;
				case ErrMessage.DataError_PointWithoutConnectedDataSetting:
					return m_errDataError_PointWithoutConnectedDataSetting;
                case ErrMessage.DataError_BandTypeIdNull:
					return m_errDataError_BandTypeIdNull;

				// Reached only for numbers outside the declared values, such as (ErrMessage)0,
				// since each named value has a case above. With args, string.Format on this empty
				// text gives an empty message.
				default:
					return "";
			}
		}

		/// <summary>
		/// Loads the texts once per process. There is no lock, so concurrent first calls may each
		/// load them, with the same result.
		/// </summary>
		public static void LoadLocalizationData()
		{
			// Once the flag is true, later calls return at once, and the texts are never reloaded
			// during the process.
			if (!m_fLocalizationLoaded)
			{
				m_txtSourceName =						ResourceLoaderStr.GetString("txtSourceName");
				m_txtOperationImportOldDatabase =		ResourceLoaderStr.GetString("txtOperationImportOldDatabase");

				m_errDefaultErrorText =					ResourceLoaderStr.GetString("errDefaultErrorText");
				m_errTempDirectoryCreationError =		ResourceLoaderStr.GetString("errTempDirectoryCreationError");
				m_errUnzipError =						ResourceLoaderStr.GetString("errUnzipError");
				// Resource keys differ from field names in places, as here and with
				// errDataErrorWrongPoint. A new text needs its key checked on its own, not derived
				// from the field name.
				m_errUnzipError_DbBackupFileNotFound =  ResourceLoaderStr.GetString("errUnzipDbBackupFileNotFound");
				m_errDbRestoreError =					ResourceLoaderStr.GetString("errDbRestoreError");

				m_errDataError_InvalidSegmentTypeId =		ResourceLoaderStr.GetString("errDataErrorInvalidSegmentTypeId");
				m_errDataError_InvalidDirectionTypeId =		ResourceLoaderStr.GetString("errDataErrorInvalidDirectionTypeId");
				m_errDataError_VibroPointIsAbsentInElementModel =	ResourceLoaderStr.GetString("errDataErrorVibroPointIsAbsent");
				m_errDataError_PointWithoutConnectedDataSetting =	ResourceLoaderStr.GetString("errDataErrorWrongPoint");
				m_errDataError_BandTypeIdNull =		ResourceLoaderStr.GetString("errDataErrorBandTypeIdNull");
				// The flag is set last, so a resource failure partway leaves it false and the next
				// call retries.
				m_fLocalizationLoaded = true;
			}
		}
	}
	#endregion VDEOldDBImportException

	#region SpecMessage
	/// <summary>
	/// Explicit numbers; only the names reach the message lookup.
	/// </summary>
	public enum ErrMessage
	{
		/// <summary>
		/// Values start at 1, so no name maps to 0.
		/// </summary>
		TempDirectoryCreationError				= 1,
		UnzipError								= 2,
		UnzipError_DbBackupFileNotFound			= 3,
		DbRestoreError							= 4,

		// Data errors
		DataError_InvalidSegmentTypeId			= 5,
		DataError_InvalidDirectionTypeId		= 6,
		DataError_VibroPointIsAbsentInElementModel			= 7,
		DataError_PointWithoutConnectedDataSetting			= 8,
        DataError_BandTypeIdNull = 9,
		/// <summary>
		/// Each alias equals one of the nine base values, so an alias and its target give the same
		/// code and text. A new base value needs its own case in getMessage to get any text.
		/// </summary>
		CantCreateTempFiles						= TempDirectoryCreationError,
		CantExtractZipFile						= UnzipError,
		CantFindMDBFileInZipFile				= UnzipError_DbBackupFileNotFound,
		CantRestoreDB							= DbRestoreError,
		InvalidSegmentTypeError					= DataError_InvalidSegmentTypeId,
		GroupOfPointsDirectionTypeError			= DataError_InvalidDirectionTypeId,
		NoElementModelPointSettingForGroupOfPoints	= DataError_VibroPointIsAbsentInElementModel,
		MachineModelPointParametersAreMissingError	= DataError_PointWithoutConnectedDataSetting,
		InvalidMeasureError						= DataError_BandTypeIdNull,
	}
	#endregion

	#region ErrorCodes
	/// <summary>
	/// Internal code -1, cast to int for the base exception.
	/// </summary>
	internal enum ErrorCodes
	{
		/// <summary>
		/// Cast to int in the constructors, so the base exception receives only the integer.
		/// </summary>
		Default										= -1
	}
	#endregion ErrorCodes
}
