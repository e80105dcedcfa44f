/*
 * Defines two enums and a hierarchy of serializable exceptions that pass an operation name,
 * message type, error code, source, message, reason, recommendation, report type and detail level
 * to the VDException base. VDSrvException adds a user name, and both VDSrvException and
 * VDClientException set the base DBName. Most concrete subclasses fix the message type and the -1
 * error code, and many of them fetch their message, reason and recommendation through
 * ResourceLoaderStr by key when they are constructed. Every exception class has the protected
 * SerializationInfo constructor so it can be rebuilt after serialization. VDSrvException and
 * VDESDBLocked, the two classes with state of their own, also override GetObjectData under keys
 * that match what their constructors read back.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;


namespace Zenledor.VDEFacade
{
	/// <summary>
	/// Detail level of an exception. Only two distinct values exist, DETAILED (0) and SIMPLE (1);
	/// every other member is an alias of one of them.
	/// </summary>
	public enum DetailType
	{
		/// <summary>
		/// Because aliases share a value, None == SIMPLE is true, and a switch cannot list two
		/// aliases of the same value as separate case labels.
		/// </summary>
		DETAILED,
		SIMPLE,
		/// <summary>
		/// Enum.Parse accepts any alias, so "Debug" parses to DETAILED. ToString on that value is
		/// not guaranteed to return the name that was parsed.
		/// </summary>
		Miscellaneous = DETAILED,
		NoDetail = SIMPLE,
		UserAccess = DETAILED,
		PathTooLongDS = DETAILED,
		Message = SIMPLE,
		PlainText = SIMPLE,
		CurrentInfo = DETAILED,
		DT_NONE = SIMPLE,
		SimpleDetails = SIMPLE,
		Standard = DETAILED,
		All = DETAILED,
		Brief = SIMPLE,
		Corrupted = DETAILED,
		Debug = DETAILED,
		DescriptionReason = DETAILED,
		Detailed = DETAILED,
		DetailsAvailable = DETAILED,
		Full = DETAILED,
		General = SIMPLE,
		Hide = SIMPLE,
		Info = SIMPLE,
		Informational = SIMPLE,
		Line = SIMPLE,
		LogAndPrint = DETAILED,
		Medium = DETAILED,
		MessageAndReason = DETAILED,
		Minimum = SIMPLE,
		Minor = SIMPLE,
		NONE = SIMPLE,
		NO_DETAIL = SIMPLE,
		NO_STACK_CALL = SIMPLE,
		NoInfo = SIMPLE,
		None = SIMPLE,
		Normal = DETAILED,
		Null = SIMPLE,
		OperationDetails = DETAILED,
		OperationOnly = SIMPLE,
		Simple = SIMPLE,
		Small = SIMPLE,
		SystemException = DETAILED,
		Technical = DETAILED,
		Unknown = SIMPLE,
		WITH_EXCEPTION_INFO = DETAILED,
		dtNone = SIMPLE,
		normal = DETAILED,
		dtLastInStack = SIMPLE,
		minimal = SIMPLE,
	}

	/// <summary>
	/// Kind of operation involved in an exception; it has six distinct values and four aliases.
	/// </summary>
	[Serializable]
	public enum ExceptionOperationActionType
	{
		/// <summary>
		/// Values follow declaration order, from Administration = 0 to DataWrite = 5. Reordering
		/// these members changes the number behind each name.
		/// </summary>
		Administration,
		BaseManagement,
		StructRead,
		StructWrite,
		DataRead,
		DataWrite,
		/// <summary>
		/// Aliases: DataReadLock equals DataRead (4), P2LockRead equals StructRead (2),
		/// PLockStructRW equals StructWrite (3) and ReadWriteData equals DataWrite (5).
		/// </summary>
		DataReadLock = DataRead,
		P2LockRead = StructRead,
		PLockStructRW = StructWrite,
		ReadWriteData = DataWrite,
	}

	#region New Exceptions
	#region Common Expceptions
	/// <summary>
	/// Base for server-side exceptions. It adds a user name to the VDException state and is the
	/// only one of the three common classes that serializes a field of its own.
	/// </summary>
	[Serializable]
	public class VDSrvException : VDException
	{
		#region Properties
		/// <summary>
		/// Protected, so subclasses can read it directly. It must stay in step with the serialized
		/// "strUserName" entry.
		/// </summary>
		protected string m_strUserName;
		public string UserName
		{
		  get { return m_strUserName; }
		  set { m_strUserName = value; }
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Deserialization constructor. The base restores the VDException state first, and then the
		/// user name is read back under the key that GetObjectData writes.
		/// </summary>
		protected VDSrvException(SerializationInfo info, StreamingContext context) : base (info, context) 
		{
			// SerializationInfo.GetString throws if the "strUserName" entry is missing. Renaming
			// the key in only one place breaks deserialization for this class and every subclass.
			m_strUserName = info.GetString("strUserName");
		}
		/// <summary>
		/// Wraps an existing exception. Nothing assigns the user name here, so it stays null.
		/// </summary>
		public VDSrvException(Exception ex) : base(ex)
		{
		}
		/// <summary>
		/// Full constructor. The user and DB names are handled in this class, and every other
		/// argument goes straight to the base.
		/// </summary>
		public VDSrvException(Exception inner, string strUserName, string strDBName,  string strOperationName, MessageType enMessageType, int iErrorCode, string strSource, string strMessage, string strReason, string strRecomendation, ReportType enReportType, DetailType enDetailType) : base(inner, strOperationName, enMessageType , iErrorCode, strSource, strMessage, strReason, strRecomendation, enReportType, enDetailType)
		{
			m_strUserName = strUserName;
			// DBName is a base-class member and is assigned only after the base constructor has
			// run.
			DBName =  strDBName;
		}
		/// <summary>
		/// Same as the full constructor, with the detail level fixed to DETAILED.
		/// </summary>
		public VDSrvException(Exception inner, string strUserName, string strDBName, string strOperationName, MessageType enMessageType, int iErrorCode, string strSource, string strMessage, string strReason, string strRecomendation, ReportType enReportType) : this(inner, strUserName, strDBName, strOperationName, enMessageType, iErrorCode, strSource, strMessage, strReason, strRecomendation, enReportType, DetailType.DETAILED)
		{
		}
		/// <summary>
		/// Variant with no inner exception; the two shorter overloads below funnel into it.
		/// </summary>
		public VDSrvException(string strUserName, string strDBName, string strOperationName, MessageType enMessageType, int iErrorCode, string strSource, string strMessage, string strReason, string strRecomendation, ReportType enReportType, DetailType enDetailType) : base(strOperationName, enMessageType , iErrorCode, strSource, strMessage, strReason, strRecomendation, enReportType, enDetailType)
		{
			m_strUserName = strUserName;
			DBName =  strDBName;
		}
		/// <summary>
		/// Supplies DETAILED as the detail level.
		/// </summary>
		public VDSrvException(string strUserName, string strDBName, string strOperationName, MessageType enMessageType, int iErrorCode, string strSource, string strMessage, string strReason, string strRecomendation, ReportType enReportType):this (strUserName, strDBName, strOperationName,  enMessageType,  iErrorCode,  strSource,  strMessage,  strReason,  strRecomendation,  enReportType,DetailType.DETAILED)
		{
		}
		/// <summary>
		/// Shortest form. Reason and recommendation become empty strings rather than null, and the
		/// detail level is DETAILED. For example, a message "Load failed" is kept with reason ""
		/// and recommendation "".
		/// </summary>
		public VDSrvException(string strUserName, string strDBName, string strOperationName, MessageType enMessageType, int iErrorCode, string strSource, string strMessage, ReportType enReportType) : this (strUserName, strDBName, strOperationName,  enMessageType,  iErrorCode,  strSource,  strMessage, "", "",  enReportType, DetailType.DETAILED)
		{
		}
		#endregion

		#region Serialization
		/// <summary>
		/// Writes the base state first and then the user name. The key must match the one read in
		/// the deserialization constructor.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData (info, context);
			info.AddValue("strUserName",m_strUserName); 
		}
		#endregion
	}

	/// <summary>
	/// Base for client-side exceptions. It has no fields of its own, so the base serialization is
	/// enough and there is no GetObjectData override.
	/// </summary>
	[Serializable]
	public class VDClientException : VDException
	{
		/// <summary>
		/// Wraps an existing exception without setting DBName.
		/// </summary>
		public VDClientException(Exception ex) : base(ex)
		{
		}

		/// <summary>
		/// Deserialization constructor; all state is restored by VDException.
		/// </summary>
		protected VDClientException(SerializationInfo info, StreamingContext context) : base (info, context) 
		{
		}

		/// <summary>
		/// Full form without an inner exception; DBName is assigned after the base constructor.
		/// </summary>
		public VDClientException( string strDBName, string strOperationName, MessageType enMessageType, int iErrorCode, string strSource, string strMessage, string strReason, string strRecomendation, ReportType enReportType, DetailType enDetailType) : base(strOperationName, enMessageType , iErrorCode, strSource, strMessage, strReason, strRecomendation, enReportType, enDetailType)
		{
			DBName =  strDBName;
		}

		/// <summary>
		/// Full form with an inner exception; the connection exceptions below call this overload.
		/// </summary>
		public VDClientException(Exception inner, string strDBName, string strOperationName, MessageType enMessageType, int iErrorCode, string strSource, string strMessage, string strReason, string strRecomendation, ReportType enReportType, DetailType enDetailType) : base (inner,strOperationName, enMessageType , iErrorCode, strSource, strMessage, strReason, strRecomendation, enReportType, enDetailType)
		{
			DBName =  strDBName;
		}
		/// <summary>
		/// Supplies DETAILED as the detail level.
		/// </summary>
		public VDClientException( string strDBName, string strOperationName, MessageType enMessageType, int iErrorCode, string strSource, string strMessage, string strReason, string strRecomendation,  ReportType enReportType): this (strDBName, strOperationName,  enMessageType,  iErrorCode,  strSource,  strMessage, strReason,  strRecomendation, enReportType,DetailType.DETAILED)
		{ 
		}
		/// <summary>
		/// Reason and recommendation become empty strings, and the detail level is DETAILED.
		/// </summary>
		public VDClientException( string strDBName, string strOperationName, MessageType enMessageType, int iErrorCode, string strSource, string strMessage, ReportType enReportType) :this (strDBName, strOperationName,  enMessageType,  iErrorCode,  strSource,  strMessage, "", "",  enReportType, DetailType.DETAILED)
		{ 
		}
	}
	/// <summary>
	/// Wraps errors raised in the facade layer itself. It adds no fields, so the serialized form is
	/// the same as VDException's.
	/// </summary>
	[Serializable]
	public class VDEFacadeException : VDException
	{
		#region Constructors
		/// <summary>
		/// Lets the serialization infrastructure rebuild instances by deferring entirely to the
		/// base.
		/// </summary>
		protected VDEFacadeException(SerializationInfo info, StreamingContext context) : base (info, context) 
		{
		}
		/// <summary>
		/// No constructor of this class sets DBName, unlike the server and client base classes.
		/// </summary>
		public VDEFacadeException(Exception ex) : base(ex)
		{
		}
		/// <summary>
		/// The only full constructor requires an inner exception; there is no overload without one.
		/// </summary>
		public VDEFacadeException(Exception inner, string strOperationName, MessageType enMessageType, int iErrorCode, string strSource, string strMessage, string strReason, string strRecomendation,  ReportType enReportType, DetailType enDetailType) : base (inner,strOperationName, enMessageType , iErrorCode, strSource, strMessage, strReason, strRecomendation, enReportType, enDetailType)
		{
		}
		#endregion
	}
	#endregion

	#region Client Exceptions
	/// <summary>
	/// Client exception whose texts come entirely from resources; callers pass only the inner
	/// exception, DB name, operation and source.
	/// </summary>
	[Serializable]
	public class VDELostConnectionException : VDClientException
	{
		#region Constructors
		public VDELostConnectionException(Exception ex) : base(ex)
		{
		}
		protected VDELostConnectionException(SerializationInfo info, StreamingContext context) : base (info, context) 
		{
		}
		/// <summary>
		/// Fixes message type WARNING, error code -1, ReportType.MSG_BOX and DETAILED. Message,
		/// reason and recommendation are looked up by resource key at construction time.
		/// </summary>
		public VDELostConnectionException(Exception inner, string strDBName, string strOperationName, string strSource) : base(inner, strDBName, strOperationName, MessageType.WARNING, -1, strSource, ResourceLoaderStr.GetString("ExLostConnectionMsg"), ResourceLoaderStr.GetString("ExLostConnectionReason"), ResourceLoaderStr.GetString("ExLostConnectionRecom"), ReportType.MSG_BOX, DetailType.DETAILED)
		{
		}
		#endregion
	}

	/// <summary>
	/// Client exception built the same way as VDELostConnectionException, but it has no wrapping or
	/// short constructor.
	/// </summary>
	[Serializable]
	public class VDENoConnectionException : VDClientException
	{
		#region Constructors
		/// <summary>
		/// Only the message key is its own. Reason and recommendation reuse the lost-connection
		/// resource keys, so editing those texts changes both exceptions.
		/// </summary>
		public VDENoConnectionException(Exception inner, string strDBName, string strOperationName, string strSource) : base(inner, strDBName, strOperationName, MessageType.WARNING, -1, strSource, ResourceLoaderStr.GetString("ExNoConnectionMsg"), ResourceLoaderStr.GetString("ExLostConnectionReason"), ResourceLoaderStr.GetString("ExLostConnectionRecom"), ReportType.MSG_BOX, DetailType.DETAILED)
		{
		}
		protected VDENoConnectionException(SerializationInfo info, StreamingContext context) : base (info, context) 
		{
		}
		#endregion
	}
	#endregion

	#region Server Exceptions
	/// <summary>
	/// Server exception whose three texts come from resources and which is reported with
	/// ReportType.ALL.
	/// </summary>
	[Serializable]
	public class VDESInvalidDBName : VDSrvException
	{
		#region Constructors
		protected VDESInvalidDBName(SerializationInfo info, StreamingContext context) : base (info, context) 
		{}
		/// <summary>
		/// Takes only its own type and hands it to the VDSrvException(Exception) constructor, which
		/// leaves UserName unset.
		/// </summary>
		public VDESInvalidDBName(VDESInvalidDBName ex) : base(ex) { }
		/// <summary>
		/// Fixes WARNING, error code -1, ReportType.ALL and DETAILED; only the context and the
		/// inner exception vary.
		/// </summary>
		public VDESInvalidDBName(Exception inner, string strUserName, string strDBName,  string strOperationName, string strSource) : base (inner,  strUserName, strDBName,  strOperationName, MessageType.WARNING, -1, strSource, ResourceLoaderStr.GetString("ExInvalidDBNameMsg"), ResourceLoaderStr.GetString("ExInvalidDBNameReason"), ResourceLoaderStr.GetString("ExInvalidDBNameRecom"), ReportType.ALL, DetailType.DETAILED)
		{
		}
		#endregion 
	}

	/// <summary>
	/// Unlike most server exceptions here, this one fixes nothing: the caller supplies the message
	/// type, error code and all texts.
	/// </summary>
	[Serializable]
	public class VDESRTSessionFailedException : VDSrvException
	{
		#region Constructors
		protected VDESRTSessionFailedException(SerializationInfo info, StreamingContext context) : base (info, context) 
		{}
		/// <summary>
		/// Forwards to the VDSrvException(Exception) constructor, so UserName stays unset.
		/// </summary>
		public VDESRTSessionFailedException(VDESRTSessionFailedException ex) : base(ex) { }
		public VDESRTSessionFailedException(string strUserName, string strDBName, string strOperationName, MessageType enMessageType, int iErrorCode, string strSource, string strMessage, string strReason, string strRecomendation, ReportType enReportType, DetailType enDetailType) : base (strUserName,  strDBName,  strOperationName,  enMessageType,  iErrorCode,  strSource,  strMessage,  strReason,  strRecomendation,  enReportType,  enDetailType)
		{
		}
		public VDESRTSessionFailedException(Exception inner, string strUserName, string strDBName, string strOperationName, MessageType enMessageType, int iErrorCode, string strSource, string strMessage, string strReason, string strRecomendation, ReportType enReportType, DetailType enDetailType) : base (inner, strUserName,  strDBName,  strOperationName,  enMessageType,  iErrorCode,  strSource,  strMessage,  strReason,  strRecomendation,  enReportType,  enDetailType)
		{
		}
		#endregion 
	}

	/// <summary>
	/// Uses message type ERROR instead of WARNING; the caller supplies the texts.
	/// </summary>
	[Serializable]
	public class VDESDBNotOpened : VDSrvException
	{
		#region Constructors
		protected VDESDBNotOpened(SerializationInfo info, StreamingContext context) : base (info, context) 
		{}
		/// <summary>
		/// Accepts a VDESRTSessionFailedException rather than its own type and passes it to the
		/// VDSrvException(Exception) constructor.
		/// </summary>
		public VDESDBNotOpened(VDESRTSessionFailedException ex) : base(ex) { }
		/// <summary>
		/// Error code is fixed to -1 and message type to ERROR; report type and detail level come
		/// from the caller.
		/// </summary>
		public VDESDBNotOpened(string strUserName, string strDBName, string strOperationName, string strSource, string strMessage, string strReason, string strRecomendation, ReportType enReportType, DetailType enDetailType) : base (strUserName,  strDBName,  strOperationName,  MessageType.ERROR, -1,  strSource,  strMessage,  strReason,  strRecomendation,  enReportType,  enDetailType)
		{
		}
		public VDESDBNotOpened(Exception inner, string strUserName, string strDBName, string strOperationName, string strSource, string strMessage, string strReason, string strRecomendation, ReportType enReportType, DetailType enDetailType) : base (inner, strUserName,  strDBName,  strOperationName, MessageType.ERROR, -1,  strSource,  strMessage,  strReason,  strRecomendation,  enReportType,  enDetailType)
		{
		}
		#endregion 
	}

	/// <summary>
	/// Built like VDESDBNotOpened: ERROR type, -1 code and texts supplied by the caller.
	/// </summary>
	[Serializable]
	public class VDESDBOpened : VDSrvException
	{
		#region Constructors
		protected VDESDBOpened(SerializationInfo info, StreamingContext context) : base (info, context) 
		{}
		/// <summary>
		/// Also takes a VDESRTSessionFailedException and passes it to the VDSrvException(Exception)
		/// constructor.
		/// </summary>
		public VDESDBOpened(VDESRTSessionFailedException ex) : base(ex) { }
		public VDESDBOpened(string strUserName, string strDBName, string strOperationName, string strSource, string strMessage, string strReason, string strRecomendation, ReportType enReportType, DetailType enDetailType) : base (strUserName,  strDBName,  strOperationName,  MessageType.ERROR, -1,  strSource,  strMessage,  strReason,  strRecomendation,  enReportType,  enDetailType)
		{
		}
		/// <summary>
		/// Same as the constructor above, with an inner exception added.
		/// </summary>
		public VDESDBOpened(Exception inner, string strUserName, string strDBName, string strOperationName, string strSource, string strMessage, string strReason, string strRecomendation, ReportType enReportType, DetailType enDetailType) : base (inner,  strUserName,  strDBName,  strOperationName, MessageType.ERROR, -1,  strSource,  strMessage,  strReason,  strRecomendation,  enReportType,  enDetailType)
		{
		}
		#endregion 
	}

	/// <summary>
	/// Warning-level server exception. The short constructor builds its texts from resources, and
	/// the long one takes them from the caller.
	/// </summary>
	[Serializable]
	public class VDESDBOutOfDate :VDSrvException
	{
		#region Constructors
		protected VDESDBOutOfDate(SerializationInfo info, StreamingContext context) : base (info, context) 
		{
		}
		/// <summary>
		/// The message template is formatted with the DB name as argument {0}. A template using an
		/// index above {0} makes string.Format throw FormatException. For example, a template "X
		/// {0}" with DB name "Main" gives "X Main".
		/// </summary>
		public VDESDBOutOfDate(string strUserName, string strDBName, string strOperationName, string strSource, ReportType enReportType, DetailType enDetailType):base (strUserName,  strDBName,  strOperationName, MessageType.WARNING, -1,  strSource,  string.Format(ResourceLoaderStr.GetString("ExDBOutOfDateMessage"), strDBName),  ResourceLoaderStr.GetString("ExDBOutOfDateReason"),  ResourceLoaderStr.GetString("ExDBOutOfDateRecomendation"),  enReportType,  enDetailType)
		{}
		/// <summary>
		/// Caller-supplied texts are used as given, without formatting.
		/// </summary>
		public VDESDBOutOfDate(Exception inner, string strUserName, string strDBName, string strOperationName, string strSource, string strMessage, string strReason, string strRecomendation, ReportType enReportType, DetailType enDetailType):base (inner, strUserName,  strDBName,  strOperationName, MessageType.WARNING, -1,  strSource,  strMessage,  strReason,  strRecomendation,  enReportType,  enDetailType)
		{}
		#endregion
	}

	/// <summary>
	/// Counterpart of VDESDBOutOfDate, with its own resource keys and the same WARNING and -1
	/// settings.
	/// </summary>
	[Serializable]
	public class VDESDBNewest :VDSrvException
	{
		#region Constructors
		protected VDESDBNewest(SerializationInfo info, StreamingContext context) : base (info, context) 
		{
		}
		/// <summary>
		/// Also formats the message with the DB name as {0}; reason and recommendation are plain
		/// resource texts.
		/// </summary>
		public VDESDBNewest(string strUserName, string strDBName, string strOperationName, string strSource, ReportType enReportType, DetailType enDetailType):base (strUserName,  strDBName,  strOperationName, MessageType.WARNING, -1,  strSource, string.Format(ResourceLoaderStr.GetString("ExDBNewestMessage"), strDBName),  ResourceLoaderStr.GetString("ExDBNewestReason"),  ResourceLoaderStr.GetString("ExDBNewestRecomendation"),  enReportType,  enDetailType)
		{}
		public VDESDBNewest(Exception inner, string strUserName, string strDBName, string strOperationName, string strSource, string strMessage, string strReason, string strRecomendation, ReportType enReportType, DetailType enDetailType):base (inner, strUserName,  strDBName,  strOperationName, MessageType.WARNING, -1,  strSource,  strMessage,  strReason,  strRecomendation,  enReportType,  enDetailType)
		{}
		#endregion
	}

	/// <summary>
	/// Has only a resource-based constructor, and it fixes the report type to ALL and the detail
	/// level to SIMPLE.
	/// </summary>
	[Serializable]
	public class VDESUnsupportedDBVersion :VDSrvException
	{
		#region Constructors
		protected VDESUnsupportedDBVersion(SerializationInfo info, StreamingContext context) : base (info, context) 
		{
		}
		/// <summary>
		/// Here the reason, not the message, is formatted: {0} receives the DB name and {1} the
		/// integer version. For example, DB "Main" with version 12 fills them with "Main" and "12".
		/// </summary>
		public VDESUnsupportedDBVersion(string strUserName, string strDBName, int dbVersion, string strOperationName, string strSource ):base (strUserName, strDBName,  strOperationName, MessageType.WARNING, -1, strSource, ResourceLoaderStr.GetString("EXUnsupportedDBVersionMessage"),  string.Format(ResourceLoaderStr.GetString("EXUnsupportedDBVersionReason"),strDBName, dbVersion),  ResourceLoaderStr.GetString("EXUnsupportedDBVersionRecomendation"),  ReportType.ALL,  DetailType.SIMPLE)
		{}
		#endregion
	}

	/// <summary>
	/// Warning-level server exception, with resource texts in the short constructor and caller
	/// texts in the long one.
	/// </summary>
	[Serializable]
	public class VDESDBDifferentLanguage : VDSrvException
	{
		#region Constructors
		protected VDESDBDifferentLanguage(SerializationInfo info, StreamingContext context) : base (info, context) 
		{}
		public VDESDBDifferentLanguage(string strUserName, string strDBName, string strOperationName, string strSource, ReportType enReportType, DetailType enDetailType) : base (strUserName,  strDBName,  strOperationName, MessageType.WARNING, -1,  strSource,  ResourceLoaderStr.GetString("ExDBDiffLanguageMessage"),  ResourceLoaderStr.GetString("ExDBDiffLanguageReason"),  ResourceLoaderStr.GetString("ExDBDiffLanguageRecomendation"),  enReportType,  enDetailType)
		{
		}
		/// <summary>
		/// Texts are passed through unchanged; only WARNING and -1 are fixed.
		/// </summary>
		public VDESDBDifferentLanguage(Exception inner, string strUserName, string strDBName, string strOperationName, string strSource, string strMessage, string strReason, string strRecomendation, ReportType enReportType, DetailType enDetailType) : base (inner, strUserName,  strDBName,  strOperationName, MessageType.WARNING, -1,  strSource,  strMessage,  strReason,  strRecomendation,  enReportType,  enDetailType)
		{
		}
		#endregion 
	}
	/// <summary>
	/// The only concrete subclass with serialized state of its own: a list of operation
	/// descriptions on top of the usual server fields.
	/// </summary>
	[Serializable]
	public class VDESDBLocked : VDSrvException
	{
		#region Properties
		/// <summary>
		/// Starts as an empty list, but every constructor replaces it. If a null list is passed in,
		/// OperationsList returns null.
		/// </summary>
		private readonly List<ExceptionOperationDescription> m_OperationsList = new List<ExceptionOperationDescription>();
		#endregion

		#region Constructors
		/// <summary>
		/// Restores the base state, then the list stored under "op_list".
		/// </summary>
		protected VDESDBLocked(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // GetValue throws if "op_list" is missing. The 'as' cast yields null instead of
            // throwing if the stored value is not a List<ExceptionOperationDescription>.
            m_OperationsList = info.GetValue("op_list", typeof(List<ExceptionOperationDescription>)) as List<ExceptionOperationDescription>;
        }

        /// <summary>
        /// Adds the list under the same "op_list" key that the deserialization constructor reads.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("op_list", m_OperationsList);
        }

		/// <summary>
		/// Fixes WARNING and -1 and loads the three texts from resources. The list is kept as the
		/// same reference, not copied, so later changes by the caller show through OperationsList.
		/// </summary>
		public VDESDBLocked(string strUserName, string strDBName, string strOperationName, string strSource, ReportType enReportType, DetailType enDetailType, List<ExceptionOperationDescription> operationsList)
			: base (strUserName,  strDBName,  strOperationName, MessageType.WARNING, -1,  strSource, ResourceLoaderStr.GetString("ExDBLockedMessage"),  ResourceLoaderStr.GetString("ExDBLockedReason"),  ResourceLoaderStr.GetString("ExDBLockedRecomendation"),  enReportType,  enDetailType)
		{
			m_OperationsList = operationsList;
		}
		/// <summary>
		/// Caller-supplied texts plus the operations list, which is again kept by reference.
		/// </summary>
		public VDESDBLocked(Exception inner, string strUserName, string strDBName, string strOperationName, string strSource, string strMessage, string strReason, string strRecomendation, ReportType enReportType, DetailType enDetailType, List<ExceptionOperationDescription> operationsList)
			: base (inner, strUserName,  strDBName,  strOperationName, MessageType.WARNING, -1,  strSource,  strMessage,  strReason,  strRecomendation,  enReportType,  enDetailType)
		{
			m_OperationsList = operationsList;
		}
		/// <summary>
		/// Returns the stored list itself, so callers can change its contents in place.
		/// </summary>
		public List<ExceptionOperationDescription> OperationsList
		{
			get
			{
				return m_OperationsList;
			}
		}
		#endregion 
	}
	/// <summary>
	/// Server exception with no user or DB name: both go to the base as empty strings.
	/// </summary>
	[Serializable]
	public class VDESRemoteConnectionsProhibited : VDSrvException
	{
		#region Constructors
		protected VDESRemoteConnectionsProhibited(SerializationInfo info, StreamingContext context) : base (info, context) 
		{
		}
		/// <summary>
		/// Even the operation name comes from resources; the caller supplies only the source,
		/// report type and detail level.
		/// </summary>
		public VDESRemoteConnectionsProhibited(string strSource, ReportType enReportType, DetailType enDetailType) :
			base("", "", ResourceLoaderStr.GetString("ExRemoteConnectionsProhibitedOperationName"), MessageType.WARNING, -1,  strSource, ResourceLoaderStr.GetString("ExRemoteConnectionsProhibitedMessage"),  ResourceLoaderStr.GetString("ExRemoteConnectionsProhibitedReason"),  ResourceLoaderStr.GetString("ExRemoteConnectionsProhibitedRecomendation"),  enReportType,  enDetailType)
		{
		}		
		#endregion
	}
	#endregion

	#region from Runtime (server utilised)
	/// <summary>
	/// Warning-level server exception whose short constructor loads its three texts from resources.
	/// </summary>
	[Serializable]
	public class VDESDBDataChanged :VDSrvException
	{
		#region Constructors
		protected VDESDBDataChanged(SerializationInfo info, StreamingContext context) : base (info, context) 
		{
		}
		/// <summary>
		/// WARNING and -1 are fixed, and report type and detail level are passed through.
		/// </summary>
		public VDESDBDataChanged(string strUserName, string strDBName, string strOperationName, string strSource, ReportType enReportType, DetailType enDetailType):base (strUserName,  strDBName,  strOperationName, MessageType.WARNING, -1,  strSource, ResourceLoaderStr.GetString("ExDBDataChangedMessage"),  ResourceLoaderStr.GetString("ExDBDataChangedReason"),  ResourceLoaderStr.GetString("ExDBDataChangedRecomendation"),  enReportType,  enDetailType)
		{}
		/// <summary>
		/// Long form; the caller's texts replace the resource ones.
		/// </summary>
		public VDESDBDataChanged(Exception inner, string strUserName, string strDBName, string strOperationName, string strSource, string strMessage, string strReason, string strRecomendation, ReportType enReportType, DetailType enDetailType):base (inner, strUserName,  strDBName,  strOperationName, MessageType.WARNING, -1,  strSource,  strMessage,  strReason,  strRecomendation,  enReportType,  enDetailType)
		{}
		#endregion
	}

	/// <summary>
	/// Built the same way as VDESDBDataChanged, with its own resource keys.
	/// </summary>
	[Serializable]
	public class VDESDBStructChanged :VDSrvException
	{
		#region Constructors
		protected VDESDBStructChanged(SerializationInfo info, StreamingContext context) : base (info, context) 
		{
		}
        /// <summary>
        /// Loads message, reason and recommendation from resources; WARNING and -1 are fixed.
        /// </summary>
        public VDESDBStructChanged(string strUserName, string strDBName, string strOperationName, string strSource, ReportType enReportType, DetailType enDetailType)
            : base(strUserName, strDBName, strOperationName, MessageType.WARNING, -1, strSource, ResourceLoaderStr.GetString("ExDBStructChangedMessage"), ResourceLoaderStr.GetString("ExDBStructChangedReason"), ResourceLoaderStr.GetString("ExDBStructChangedRecomendation"), enReportType, enDetailType)
		{}
        /// <summary>
        /// Caller texts variant, with an inner exception.
        /// </summary>
        public VDESDBStructChanged(Exception inner, string strUserName, string strDBName, string strOperationName, string strSource, string strMessage, string strReason, string strRecomendation, ReportType enReportType, DetailType enDetailType)
            : base(inner, strUserName, strDBName, strOperationName, MessageType.WARNING, -1, strSource, strMessage, strReason, strRecomendation, enReportType, enDetailType)
		{}
		#endregion
	}
	
    /// <summary>
    /// Warning-level server exception, with resource texts in the short form and caller texts in
    /// the long form.
    /// </summary>
    [Serializable]
    public class VDESIncompatibleVersion : VDSrvException
    {
        #region Constructors
        protected VDESIncompatibleVersion(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        /// <summary>
        /// Resource-based texts; the caller supplies only the context, report type and detail
        /// level.
        /// </summary>
        public VDESIncompatibleVersion(string strUserName, string strDBName, string strOperationName, string strSource, ReportType enReportType, DetailType enDetailType)
            : base(strUserName, strDBName, strOperationName, MessageType.WARNING, -1, strSource, ResourceLoaderStr.GetString("ExIncompatibleVersionMessage"), ResourceLoaderStr.GetString("ExIncompatibleVersionReason"), ResourceLoaderStr.GetString("ExIncompatibleVersionRecomendation"), enReportType, enDetailType)
        { }
        /// <summary>
        /// Passes the caller's texts through with WARNING and -1.
        /// </summary>
        public VDESIncompatibleVersion(Exception inner, string strUserName, string strDBName, string strOperationName, string strSource, string strMessage, string strReason, string strRecomendation, ReportType enReportType, DetailType enDetailType)
            : base(inner, strUserName, strDBName, strOperationName, MessageType.WARNING, -1, strSource, strMessage, strReason, strRecomendation, enReportType, enDetailType)
        { }
        #endregion
    }

	/// <summary>
	/// Same shape as VDESIncompatibleVersion, with its own resource keys.
	/// </summary>
	[Serializable]
    public class VDESIncompatibleCulture : VDSrvException
    {
        #region Constructors
        protected VDESIncompatibleCulture(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        /// <summary>
        /// Resource-based texts with WARNING and -1 fixed.
        /// </summary>
        public VDESIncompatibleCulture(string strUserName, string strDBName, string strOperationName, string strSource, ReportType enReportType, DetailType enDetailType)
            : base(strUserName, strDBName, strOperationName, MessageType.WARNING, -1, strSource, ResourceLoaderStr.GetString("ExIncompatibleCultureMessage"), ResourceLoaderStr.GetString("ExIncompatibleCultureReason"), ResourceLoaderStr.GetString("ExIncompatibleCultureRecomendation"), enReportType, enDetailType)
        { }
        /// <summary>
        /// Caller texts variant, with an inner exception.
        /// </summary>
        public VDESIncompatibleCulture(Exception inner, string strUserName, string strDBName, string strOperationName, string strSource, string strMessage, string strReason, string strRecomendation, ReportType enReportType, DetailType enDetailType)
            : base(inner, strUserName, strDBName, strOperationName, MessageType.WARNING, -1, strSource, strMessage, strReason, strRecomendation, enReportType, enDetailType)
        { }
        #endregion
    }

	/// <summary>
	/// Warning-level server exception; its short constructor loads its texts from resources.
	/// </summary>
	[Serializable]
	public class VDESLoginIsInUse : VDSrvException
	{
		#region Constructors
		protected VDESLoginIsInUse(SerializationInfo info, StreamingContext context) : base (info, context) 
		{
		}
		/// <summary>
		/// WARNING and -1 are fixed; the three texts come from resources.
		/// </summary>
		public VDESLoginIsInUse(string strUserName, string strDBName, string strOperationName, string strSource, ReportType enReportType, DetailType enDetailType):base (strUserName,  strDBName,  strOperationName, MessageType.WARNING, -1,  strSource, ResourceLoaderStr.GetString("ExLoginIsInUseMessage"),  ResourceLoaderStr.GetString("ExLoginIsInUseReason"),  ResourceLoaderStr.GetString("ExLoginIsInUseRecomendation"),  enReportType,  enDetailType)
		{}
		/// <summary>
		/// Long form with caller-supplied texts and an inner exception.
		/// </summary>
		public VDESLoginIsInUse(Exception inner, string strUserName, string strDBName, string strOperationName, string strSource, string strMessage, string strReason, string strRecomendation, ReportType enReportType, DetailType enDetailType):base (inner, strUserName,  strDBName,  strOperationName, MessageType.WARNING, -1,  strSource,  strMessage,  strReason,  strRecomendation,  enReportType,  enDetailType)
		{}
		#endregion
	}
	/// <summary>
	/// Warning-level server exception following the same two-constructor pattern as the others.
	/// </summary>
	[Serializable]
	public class VDESInsufficientRightsOperExecute : VDSrvException
	{
		#region Constructors
		protected VDESInsufficientRightsOperExecute(SerializationInfo info, StreamingContext context) : base (info, context) 
		{
		}
		/// <summary>
		/// Resource-based texts, WARNING and -1; the report type and detail level come from the
		/// caller.
		/// </summary>
		public VDESInsufficientRightsOperExecute(string strUserName, string strDBName, string strOperationName, string strSource, ReportType enReportType, DetailType enDetailType):base (strUserName,  strDBName,  strOperationName, MessageType.WARNING, -1,  strSource,  ResourceLoaderStr.GetString("ExInsufficientRightsMessage"),  ResourceLoaderStr.GetString("ExInsufficientRightsReason"),  ResourceLoaderStr.GetString("ExInsufficientRightsRecomendation"),  enReportType,  enDetailType)
		{}
		/// <summary>
		/// Caller texts variant; its message type and code are the same as in the short form.
		/// </summary>
		public VDESInsufficientRightsOperExecute(Exception inner, string strUserName, string strDBName, string strOperationName, string strSource, string strMessage, string strReason, string strRecomendation, ReportType enReportType, DetailType enDetailType):base (inner, strUserName,  strDBName,  strOperationName, MessageType.WARNING, -1,  strSource,  strMessage,  strReason,  strRecomendation,  enReportType,  enDetailType)
		{}
		#endregion
	}
	#endregion
	#endregion
}
