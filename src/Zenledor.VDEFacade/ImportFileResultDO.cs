using System;

namespace Zenledor.VDEFacade
{
	/// <summary>
	/// Represents a diagnostic report domain object.
	/// </summary>
	[Serializable]
	public class ImportFileResultDO : BaseDO
	{
		#region Private:

		/// <summary>
		/// Diagnostic report file name.
		/// </summary>
		String m_FileName;

		/// <summary>
		/// Indicates whether diagnostic report contains error messages.
		/// </summary>
		bool m_HasErrors;

		/// <summary>
		/// Indicates whether diagnostic report contains warning messages.
		/// </summary>
		bool m_HasWarnings;
		#endregion

		#region Interface

		/// <summary>
		/// Gets or sets the diagnostic report file name.
		/// </summary>
		public String FileName
		{
			get { return m_FileName; }
			set
			{
				// Unlike IsToDelete, setting the file name or the error or warning flags below
				// never marks the object changed.
				m_FileName = value;
			}
		}

		/// <summary>
		/// Gets or sets the flag indicating whether diagnostic report contains error messages.
		/// </summary>
		public bool HasErrors
		{
			get { return m_HasErrors; }
			set
			{
				m_HasErrors = value;
			}
		}

		/// <summary>
		/// Gets or sets the flag indicating whether diagnostic report contains warning messages.
		/// </summary>
		public bool HasWarnings
		{
			get { return m_HasWarnings; }
			set
			{
				m_HasWarnings = value;
			}
		}
		#endregion
	}
}
