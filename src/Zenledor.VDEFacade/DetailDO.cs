using System;
namespace Zenledor.VDEFacade
{

	/// <summary>
	/// Pairs an operation name with its action type.
	/// </summary>
	[Serializable]
	public sealed class ExceptionOperationDescription
	{
		private string m_OperationName;

		public string OperationName
		{
			get { return m_OperationName; }
			set { m_OperationName = value; }
		}


		private ExceptionOperationActionType m_OperationType;

		public ExceptionOperationActionType ActionType
		{
			get { return m_OperationType; }
			set { m_OperationType = value; }
		}
	}

	/// <summary>
	/// Используемый в фабрика вывода экспешероделов exception тип.
	/// </summary>
	[Serializable]
	public class VDException : ApplicationException
	{
		/// <summary>
		/// Set only by the constructors, including the one restoring serialized data.
		/// </summary>
		private readonly DateTime m_dtDate;
		private string m_strDBName;
		/// <summary>
		/// Детальность сообщения об ошибке.
		/// </summary>
		private DetailType m_enDetailType;

		private string m_strOperationName = "";
		private MessageType m_enMessageType = MessageType.ERROR;
		/// <summary>
		/// Defaults: ERROR, code -1, empty reason and recommendation, report to ALL. Constructors
		/// without a DetailType argument pass DETAILED.
		/// </summary>
		private int m_iErrorCode = -1;
		private string m_strReason = "";
		private string m_strRecomendation = "";
		private ReportType m_enReportType = ReportType.ALL;

		public string DBName
		{
			get { return m_strDBName; }
			set { m_strDBName = value; }
		}

		/// <summary>
		/// Дата, время события.
		/// </summary>
		public DateTime Date
		{
			get { return m_dtDate; }
		}

		/// <summary>
		/// Имя операции, выполнявшейся в момент возникновения события.
		/// </summary>
		public string OperationName
		{
			get { return m_strOperationName; }
			set { m_strOperationName = value; }
		}

		/// <summary>
		/// Тип сообщения для вывода: ERROR, WARNING, INFORMATION.
		/// </summary>
		public MessageType MessageType
		{
			get { return m_enMessageType; }
			set { m_enMessageType = value; }
		}

		/// <summary>
		/// Код ошибки-исключения.
		/// </summary>
		public int ErrorCode
		{
			get { return m_iErrorCode; }
			set { m_iErrorCode = value; }
		}

		/// <summary>
		/// Причина возникновения ошибки.
		/// </summary>
		public string Reason
		{
			get { return m_strReason; }
			set { m_strReason = value; }
		}

		/// <summary>
		/// Что рекоммендуется делать в случае возникновения исключения.
		/// </summary>
		public string Recomendation
		{
			get { return m_strRecomendation; }
			set { m_strRecomendation = value; }
		}

		/// <summary>
		/// Куда (Тип сообщения) вывести об ошибке.
		/// </summary>
		public ReportType ReportType
		{
			get { return m_enReportType; }
			set { m_enReportType = value; }
		}

		/// <summary>
		/// Детальность сообщения об ошибке.
		/// </summary>
		public DetailType DetailType
		{
			get { return m_enDetailType; }
			set { m_enDetailType = value; }
		}

		/// <summary>
		/// Every value added here must be read back in the serialization constructor under the same
		/// key. Enums are read back as Int32.
		/// </summary>
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
											System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("dtDate", m_dtDate);
			info.AddValue("strDBName", m_strDBName);
			info.AddValue("strOperationName", m_strOperationName);
			info.AddValue("enMessageType", m_enMessageType);
			info.AddValue("iErrorCode", m_iErrorCode);
			info.AddValue("strReason", m_strReason);
			info.AddValue("strRecomendation", m_strRecomendation);
			info.AddValue("enReportType", m_enReportType);
			info.AddValue("enDetailType", m_enDetailType);
		}

		/// <summary>
		/// Restores exactly the keys written by GetObjectData.
		/// </summary>
		protected VDException(System.Runtime.Serialization.SerializationInfo info,
					System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
			m_dtDate = info.GetDateTime("dtDate");
			m_strDBName = info.GetString("strDBName");
			m_strOperationName = info.GetString("strOperationName");
			m_enMessageType = (MessageType)info.GetInt32("enMessageType");
			m_iErrorCode = info.GetInt32("iErrorCode");
			m_strReason = info.GetString("strReason");
			m_strRecomendation = info.GetString("strRecomendation");
			m_enReportType = (ReportType)info.GetInt32("enReportType");
			m_enDetailType = (DetailType)info.GetInt32("enDetailType");
		}

		/// <summary>
		/// ex must not be null, since its Message is read in the base call. Only message, inner
		/// exception and Source are taken. OperationName stays empty and DBName null.
		/// </summary>
		public VDException(Exception ex) :
			base(ex.Message, ex)
		{
			m_dtDate = DateTime.Now;
			m_enMessageType = MessageType.ERROR;
			m_iErrorCode = -1;

			Source = ex.Source;
		}


		/// <summary>
		/// Инициализация новой ошибки исключения со всеми параметрами.
		/// </summary>
		/// <param name="strOperationName">Имя операции, которая выполнялась на момент исключительной ситуации.</param>
		/// <param name="enMessageType">Тип сообщения для вывода: ERROR, WARNING, INFORMATION.</param>
		/// <param name="iErrorCode">Код-ошибки стандартного исключения.</param>
		/// <param name="strSource">Источник - функция.</param>
		/// <param name="strMessage">Внутреннее сообщение обьекта Exceptoin.</param>
		/// <param name="strReason">Причина появления ошибки.</param>
		/// <param name="strRecomendation">Рекоммендации к действиям по нейтарилизации ошибки.</param>
		/// <param name="enReportType">Куда сообщить об ошибке.</param>
		/// <param name="enDetailType">Детальность сообщения об ошибке.</param>
		public VDException(Exception inner, string strOperationName, MessageType enMessageType, int iErrorCode, string strSource, string strMessage, string strReason, string strRecomendation, ReportType enReportType, DetailType enDetailType)
			: base(strMessage, inner)
		{
			m_dtDate = DateTime.Now;
			m_strOperationName = strOperationName;
			m_enMessageType = enMessageType;
			m_iErrorCode = iErrorCode;
			m_strReason = strReason;
			m_strRecomendation = strRecomendation;
			// Source comes from the caller's argument.
			Source = strSource;
			m_enReportType = enReportType;
			m_enDetailType = enDetailType;
		}

		public VDException(string strOperationName, MessageType enMessageType, int iErrorCode,
				string strSource, string strMessage, string strReason, string strRecomendation,
				ReportType enReportType, DetailType enDetailType)
			: base(strMessage)
		{
			m_dtDate = DateTime.Now;
			m_strOperationName = strOperationName;
			m_enMessageType = enMessageType;
			m_iErrorCode = iErrorCode;
			m_strReason = strReason;
			m_strRecomendation = strRecomendation;
			Source = strSource;
			m_enReportType = enReportType;
			m_enDetailType = enDetailType;
		}

		/// <summary>
		/// Detail level defaults to DETAILED.
		/// </summary>
		public VDException(string strOperationName, MessageType enMessageType, int iErrorCode,
				string strSource, string strMessage, string strReason, string strRecomendation,
				ReportType enReportType)
			: this(strOperationName, enMessageType, iErrorCode, strSource, strMessage, strReason, strRecomendation, enReportType, DetailType.DETAILED)
		{}

		/// <summary>
		/// Reason and recommendation are empty; detail level is DETAILED.
		/// </summary>
		public VDException(string strOperationName, MessageType enMessageType, int iErrorCode,
				string strSource, string strMessage,
				ReportType enReportType)
			: this(strOperationName, enMessageType, iErrorCode, strSource, strMessage, "", "", enReportType, DetailType.DETAILED)
		{}

		/// <summary>
		/// метка ссылки на объект для
		/// вызова репортер в случае возникновения исключения
		/// с известными параметрами репортного агенства.
		/// </summary>
		[NonSerialized]
		public static IExceptionReporter ms_reporter;

		/// <summary>
		/// Сообщает об ошибке используя конструируемый репортер класса.
		/// </summary>
		/// <param name="enReportFlags">Куда сообщить об ошибке. Тип сообщения для вывода.</param>
		/// <param name="strUserName">Логин пользователя.</param>
		/// <param name="strDBName">Имя активной базы данных.</param>
		public static void Report(Exception ex, ReportType enReportFlags, string strUserName, string strDBName)
		{
			// All Report overloads forward to ms_reporter. It must be assigned first, or the call
			// throws NullReferenceException.
			ms_reporter.Report(ex, enReportFlags, strUserName, strDBName);
		}

		public static void Report(Exception ex, ReportType enReportFlags)
		{
			ms_reporter.Report(ex, enReportFlags);
		}

		public static void Report(Exception ex, string strUserName, string strDBName)
		{
			ms_reporter.Report(ex, strUserName, strDBName);
		}

		public static void Report(Exception ex)
		{
			ms_reporter.Report(ex);
		}
	};
}
