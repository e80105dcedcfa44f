/*
 * Exception type for the trend viewer that tags each error with a localized operation name and
 * source name. The localized strings live in static fields that LoadLocalizationData fills; until
 * it runs they are null, and constructors pass that null on. Each OperationType constructor maps
 * the operation to its name through getOperationName and forwards the name to VDClientException as
 * an error with report mode.
 */
using System;

using Zenledor.VDEFacade;
using Zenledor.VDECommon;

namespace Zenledor.VDEaxTndVO
{
	/// <summary>
	/// Numbering starts at 1, so the default value 0 is not a named member.
	/// </summary>
	public enum OperationType
	{
		Initialization = 1,
		LoadConfiguration,
		SaveConfiguration,
		Configuration,
		FamilyDataForm,	
		FamilyDataLoad,
		/// <summary>
		/// Has no localized name, so getOperationName returns an empty string for it.
		/// </summary>
		FatalError
	}

	[ Serializable ]
    public class VDETndVOException : VDClientException
    {
		#region Data
		/// <summary>
		/// Shared by all instances; this is the text used when the caller gives no message.
		/// </summary>
		[NonSerialized]
		private static string m_errDefaultErrorText = null;

		[ NonSerialized ]
		private static string m_txtSourceName = null;
	
		[ NonSerialized ]
		private static string m_txtOperationInitializationName = null;

		[ NonSerialized ]
		private static string m_txtOperationConfigurationName = null;
	
		[ NonSerialized ]
		private static string m_txtOperationLoadConfigurationName = null;

		[ NonSerialized ]
		private static string m_txtOperationSaveConfigurationName = null;

		[ NonSerialized ]
		private static string m_txtOperationFamilyDataFormName = null;

		[ NonSerialized ]
		private static string m_txtOperationFamilyDataLoadName = null;

		#endregion
	
		#region Constructors
		/// <summary>
		/// Uses the default error text and error code -1.
		/// </summary>
		public VDETndVOException(OperationType enOperationType) : 
			base("", 
				 getOperationName(enOperationType), 
				 MessageType.Error, -1, 
				 m_txtSourceName, 
				 m_errDefaultErrorText,
				 "",
				 "",
				 ReportType.Report
				)
		{
		}
		
		/// <summary>
		/// The caller's message replaces the default text, and the code stays -1.
		/// </summary>
		public VDETndVOException(OperationType enOperationType, string strMessage) : 
			base("", 
				getOperationName(enOperationType), 
				MessageType.Error, -1, 
				m_txtSourceName, 
				strMessage,
				"",
				"",
				ReportType.Report
			)
		{
		}
	
		/// <summary>
		/// Wraps the inner exception with the default text and the standard detail level.
		/// </summary>
		public VDETndVOException(System.Exception inner, OperationType enOperationType) : 
			base(inner, 
				"", 
				getOperationName(enOperationType), 
				MessageType.Error, -1, 
				m_txtSourceName, 
				m_errDefaultErrorText,
				"",
				"",
				ReportType.Report,
				DetailType.Standard
			)
		{
		}
		/// <summary>
		/// Wraps the inner exception with the caller's own message instead of the default text.
		/// </summary>
		public VDETndVOException(System.Exception inner, OperationType enOperationType, string strMessage) : 
			base(inner, 
				"", 
				getOperationName(enOperationType), 
				MessageType.Error, -1, 
				m_txtSourceName, 
				strMessage,
				"",
				"",
				ReportType.Report,
				DetailType.Standard
			)
		{
		}        
		
		/// <summary>
		/// The only constructor that takes a raw operation name and an explicit error code instead
		/// of an OperationType.
		/// </summary>
		public VDETndVOException(string strOperationName, int erCode, string strMessage) : 
			base("", 
				strOperationName, 
				MessageType.Error, 
				erCode,
				m_txtSourceName, 
				strMessage,
				"",
				"",
				ReportType.Report
			)
		{
		}

		#endregion

		#region Utils
		/// <summary>
		/// Returns the cached localized name, which is null before LoadLocalizationData runs. It
		/// returns an empty string for FatalError and for values outside the enum.
		/// </summary>
		private static string getOperationName(OperationType enOperationType)
		{
			switch( enOperationType )
			{
				case OperationType.Initialization : 
					return m_txtOperationInitializationName;
				case OperationType.Configuration : 
					return m_txtOperationConfigurationName;
				case OperationType.LoadConfiguration : 
					return m_txtOperationLoadConfigurationName;
				case OperationType.SaveConfiguration : 
					return m_txtOperationSaveConfigurationName;
				case OperationType.FamilyDataForm : 
					return m_txtOperationFamilyDataFormName;
				case OperationType.FamilyDataLoad : 
					return m_txtOperationFamilyDataLoadName;
			}
			return "";
		}
		
		#endregion // Utils

		#region Static

		/// <summary>
		/// Must run before exceptions are created if they are to carry text, since constructors
		/// read the fields at that moment. Exceptions built earlier keep null values. Calling it
		/// again reloads all the strings.
		/// </summary>
		public static void LoadLocalizationData()
		{
			m_errDefaultErrorText = ResourceLoaderStr.GetString("errDefaultErrorText");

			m_txtSourceName = ResourceLoaderStr.GetString("errSourceName");
	
			m_txtOperationInitializationName = ResourceLoaderStr.GetString("errOperationInitializationName");

			m_txtOperationConfigurationName = ResourceLoaderStr.GetString("errOperationConfigurationName");

			m_txtOperationLoadConfigurationName = ResourceLoaderStr.GetString("errOperationLoadConfigurationName");

			m_txtOperationSaveConfigurationName = ResourceLoaderStr.GetString("errOperationSaveConfigurationName");

			m_txtOperationFamilyDataFormName = ResourceLoaderStr.GetString("errOperationFamilyDataFormName");

			m_txtOperationFamilyDataLoadName = ResourceLoaderStr.GetString("errOperationFamilyDataLoadName");
		}
		#endregion Static

	}
}
