/*
 * Describes a portable route device: its device type, serial number, version number, a four-part
 * software version and the array of its regular transducers. Every value is set through
 * Description's SetValue.
 */
using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// A portable (route) device and its regular transducers.
	/// </summary>
	[Serializable]
	public class PortableDevice : Description
	{
		private DataSourceTypes m_DeviceType;
		private string m_SerialNumber = string.Empty;
		private int m_Version;
		/// <summary>
		/// Major, minor, release and revision are held as four separate integers, with no combined
		/// version value.
		/// </summary>
		private int m_SoftVersionMajor;
		private int m_SoftVersionMinor;
		private int m_SoftVersionRelease;
		private int m_SoftVersionRevision;
		/// <summary>
		/// Null until assigned, since the field has no default array, so readers must handle null.
		/// </summary>
		private Transducer[] m_RegularTransducers;

		public DataSourceTypes DeviceType
		{
			get { return m_DeviceType; }
			set { SetValue(ref m_DeviceType, value); }
		}

		public string SerialNumber
		{
			get { return m_SerialNumber; }
			set { SetValue(ref m_SerialNumber, value); }
		}

		public int Version
		{
			get { return m_Version; }
			set { SetValue(ref m_Version, value); }
		}

		public int SoftVersionMajor
		{
			get { return m_SoftVersionMajor; }
			set { SetValue(ref m_SoftVersionMajor, value); }
		}

		public int SoftVersionMinor
		{
			get { return m_SoftVersionMinor; }
			set { SetValue(ref m_SoftVersionMinor, value); }
		}

		public int SoftVersionRelease
		{
			get { return m_SoftVersionRelease; }
			set { SetValue(ref m_SoftVersionRelease, value); }
		}

		public int SoftVersionRevision
		{
			get { return m_SoftVersionRevision; }
			set { SetValue(ref m_SoftVersionRevision, value); }
		}

		/// <summary>
		/// Assigning a new array goes through SetValue. Changing an element of the returned array
		/// calls no setter.
		/// </summary>
		public Transducer[] RegularTransducers
		{
			get { return m_RegularTransducers; }
			set { SetValue(ref m_RegularTransducers, value); }
		}
	}
}
