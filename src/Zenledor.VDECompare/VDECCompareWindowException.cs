/*
 * Builds compare-window errors on the client exception base, each reported as an error to the
 * trace file. Most constructors take an operation kind, which getOperationName turns into a
 * localized operation name held in static fields. Those fields are filled only by
 * LoadLocalizationData, so it must run before any exception is constructed, or the names, source
 * and default text are null. One constructor takes a free operation name and error code instead.
 */
using System;

using Zenledor.VDECommon;
using Zenledor.VDEFacade;

namespace Zenledor.VDECompare
{
	/// <summary>
	/// Every member has a case in getOperationName and a text loaded in LoadLocalizationData; a new
	/// member needs a field, a case and a load line, or its operation name is empty.
	/// </summary>
	public enum OperationType
	{
		Initialization				            = 1,
		Configuration				            = 2,
		AddDataToCompare			            = 3,
		RemoveDataFromCompare		            = 4,
		CheckDataComparing    		            = 5,
		Closing						            = 6,
		DragAndDrop					            = 7,
		CopyDataToClipboard			            = 8,
		PasteDataFromClipboard	                = 9,
		RemoveFromComparing			            = 10,
		MenuOpening					            = 11,
		OpeningSet                              = 12,
		SavingSet                               = 13,
        RemovingSets                            = 14
	}

	[Serializable() ]
	public class VDECCompareWindowException : VDClientException
	{	
		/// <summary>
		/// Process-wide texts shared by all instances; they stay null until LoadLocalizationData
		/// runs.
		/// </summary>
		[NonSerialized] static private string m_errDefaultErrorText;
		[NonSerialized] static private string m_txtSourceName;
		[NonSerialized] static private string m_txtOperationInitializationName;
		[NonSerialized] static private string m_txtOperationAddDataToCompareName;
		[NonSerialized] static private string m_txtOperationRemoveDataFromCompareName;
		[NonSerialized] static private string m_txtOperationConfigurationName;
		[NonSerialized] static private string m_txtOperationCheckDataComparingName;
		[NonSerialized] static private string m_txtOperationClosingName;
		[NonSerialized] static private string m_txtOperationDragAndDropName;
		[NonSerialized] static private string m_txtOperationCopyDataToClipboardName;
		[NonSerialized] static private string m_txtOperationPasteDataFromClipboardName;
		[NonSerialized] static private string m_txtOperationRemoveFromComparingName;
		[NonSerialized] static private string m_txtOperationMenuOpeningName;
		[NonSerialized] static private string m_txtOperationOpeningSetName;
		[NonSerialized] static private string m_txtOperationSavingSetName;
		[NonSerialized] static private string m_txtOperationRemovingSetsName;

		/// <summary>
		/// Uses the default error text and error code -1, marking an internal error.
		/// </summary>
		public VDECCompareWindowException(OperationType enOperationType)
			:base("",
			getOperationName(enOperationType),
			MessageType.Error,
			-1,  //Vde internal
			m_txtSourceName,
			m_errDefaultErrorText,
			"",
			"",
			ReportType.SevereToTraceFile) {
		}

		/// <summary>
		/// Same as above, but the caller's message replaces the default error text.
		/// </summary>
		public VDECCompareWindowException(OperationType enOperationType, string strMessage)
			:base("",
			getOperationName(enOperationType),
			MessageType.Error,
			-1,  //Vde internal
			m_txtSourceName,
			strMessage,
			"",
			"",
			ReportType.SevereToTraceFile) {
		}

		/// <summary>
		/// Wraps an inner exception and marks its details as plain text; the message is the default
		/// error text.
		/// </summary>
		public VDECCompareWindowException(System.Exception inner, OperationType enOperationType)
			:base(inner,"",
			getOperationName(enOperationType),
			MessageType.Error,
			-1,  //Vde internal
			m_txtSourceName,
			m_errDefaultErrorText,
			"",
			"",
			ReportType.SevereToTraceFile,
			DetailType.PlainText) {
		}

		public VDECCompareWindowException(System.Exception inner, OperationType enOperationType, string strMessage)
			:base(inner,"",
			getOperationName(enOperationType),
			MessageType.Error,
			-1,  //Vde internal
			m_txtSourceName,
			strMessage,
			"",
			"",
			ReportType.SevereToTraceFile,
			DetailType.PlainText) {
		}
        /// <summary>
        /// Takes the operation name and error code directly, so no operation kind or lookup is
        /// involved; the source name still comes from the loaded texts.
        /// </summary>
        public VDECCompareWindowException(string strOperationName, int erCode, string strMessage)
            : base("",
            strOperationName,
            MessageType.Error,
            erCode,
            m_txtSourceName,
            strMessage,
            "",
            "",
            ReportType.SevereToTraceFile)
        {	   
		}

		#region GetOperationName
		/// <summary>
		/// Returns the static text for the kind as it stands at the time of the call, which is null
		/// before loading; a value outside the enum, such as 0, falls to the default and gives an
		/// empty string.
		/// </summary>
		static private string getOperationName(OperationType enOperationType)
		{
			switch(enOperationType)
			{
				case OperationType.AddDataToCompare:
					return m_txtOperationAddDataToCompareName;
				case OperationType.CheckDataComparing:
					return m_txtOperationCheckDataComparingName;
				case OperationType.Closing:
					return m_txtOperationClosingName;
				case OperationType.Configuration:
					return m_txtOperationConfigurationName;
				case OperationType.CopyDataToClipboard:
					return m_txtOperationCopyDataToClipboardName;
				case OperationType.DragAndDrop:
					return m_txtOperationDragAndDropName;
				case OperationType.Initialization:
					return m_txtOperationInitializationName;
				case OperationType.MenuOpening:
					return m_txtOperationMenuOpeningName;
				case OperationType.OpeningSet:
					return m_txtOperationOpeningSetName;
				case OperationType.PasteDataFromClipboard:
					return m_txtOperationPasteDataFromClipboardName;
				case OperationType.RemoveDataFromCompare:
					return m_txtOperationRemoveDataFromCompareName;
				case OperationType.RemoveFromComparing:
					return m_txtOperationRemoveFromComparingName;
				case OperationType.RemovingSets:
					return m_txtOperationRemovingSetsName;
				case OperationType.SavingSet:
					return m_txtOperationSavingSetName;
				default:
					return "";
			}
		}
		#endregion

		#region LoadLocalizationData
		/// <summary>
		/// Fills every static text from string resources by key; constructors read the fields when
		/// they run, so exceptions built before this call keep null texts, and calling it again
		/// replaces the texts for later exceptions.
		/// </summary>
		static public void LoadLocalizationData()
		{
			m_errDefaultErrorText		= ResourceLoaderStr.GetString("errDefaultErrorText");
			m_txtSourceName				= ResourceLoaderStr.GetString("errSourceName");
			m_txtOperationInitializationName			= ResourceLoaderStr.GetString("errOperationInitializationName");
			m_txtOperationConfigurationName				= ResourceLoaderStr.GetString("errOperationConfigurationName");
			m_txtOperationAddDataToCompareName			= ResourceLoaderStr.GetString("errOperationAddDataToCompareName");
			m_txtOperationRemoveDataFromCompareName		= ResourceLoaderStr.GetString("errOperationRemoveDataFromCompareName");
			m_txtOperationCheckDataComparingName		= ResourceLoaderStr.GetString("errOperationCheckDataComparingName");
			m_txtOperationClosingName					= ResourceLoaderStr.GetString("errOperationClosingName");
			m_txtOperationDragAndDropName				= ResourceLoaderStr.GetString("errOperationDragAndDropName");
			m_txtOperationCopyDataToClipboardName		= ResourceLoaderStr.GetString("errOperationCopyDataToClipboardName");
			m_txtOperationPasteDataFromClipboardName	= ResourceLoaderStr.GetString("errOperationPasteDataFromClipboardName");
			m_txtOperationRemoveFromComparingName		= ResourceLoaderStr.GetString("errOperationRemoveFromComparingName");
			m_txtOperationMenuOpeningName				= ResourceLoaderStr.GetString("errOperationMenuOpeningName");
			m_txtOperationOpeningSetName				= ResourceLoaderStr.GetString("errOperationOpeningSetName");
			m_txtOperationSavingSetName					= ResourceLoaderStr.GetString("errOperationSavingSetName");
			m_txtOperationRemovingSetsName				= ResourceLoaderStr.GetString("errOperationRemovingSetsName");
		}
		#endregion
	}	
}
