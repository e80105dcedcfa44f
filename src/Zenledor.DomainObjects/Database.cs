/*
 * Holds the properties of the open database (file, server, version, size limit and time span);
 * every setter goes through SetValue, so a set marks the object changed, raises PropertyChanged
 * and throws once the object is read-only.
 */
using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// The properties of the open database.
	/// </summary>
	[Serializable]
	public class Database : Description
	{
		private string m_File = string.Empty;
		private string m_DBServer = string.Empty;
		private int m_Version;
		private long m_MaxSizeKb;
		/// <summary>
		/// Both ends of the time span stay DateTime.MinValue until they are set.
		/// </summary>
		private DateTime m_DateTimeBegin;
		private DateTime m_DateTimeEnd;

		public string File
		{
			get { return m_File; }
			set { SetValue(ref m_File, value); }
		}

		public string DBServer
		{
			get { return m_DBServer; }
			set { SetValue(ref m_DBServer, value); }
		}

		public int Version
		{
			get { return m_Version; }
			set { SetValue(ref m_Version, value); }
		}

		public long MaxSizeKb
		{
			get { return m_MaxSizeKb; }
			set { SetValue(ref m_MaxSizeKb, value); }
		}

		public DateTime DateTimeBegin
		{
			get { return m_DateTimeBegin; }
			set { SetValue(ref m_DateTimeBegin, value); }
		}

		public DateTime DateTimeEnd
		{
			get { return m_DateTimeEnd; }
			set { SetValue(ref m_DateTimeEnd, value); }
		}
	}
}
