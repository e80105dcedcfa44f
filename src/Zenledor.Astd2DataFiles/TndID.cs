/*
 * Holds the machine and model identity of an opened file. The reader writes the internal fields
 * directly, and every public setter throws NotSupportedException. The slice ID and unique machine
 * ID start as Guid.Empty and the device ID as 0. The BB reader assigns only the model and machine
 * IDs and names.
 */
using System;
using Zenledor.AstdFilesCommon;

namespace Zenledor.Astd2DataFiles
{
	/// <summary>
	/// Summary description for ID.
	/// </summary>
	internal class TndID : TndBBObjectBase, ITndID
	{
		internal Guid m_SliceID;
		/// <summary>
		/// This value is read from the file as a UInt32 and cast to int, so values above
		/// Int32.MaxValue come out negative.
		/// </summary>
		internal int m_MachineID;
		internal Guid m_MachineUniqID;
		internal string m_MachineName;
		internal int m_DeviceID;
		internal uint m_MachineModelID;
		internal string m_MachineModelName;
		internal TndID(Astd2TndBBFilesBase file)
			:base(file)
		{
			m_SliceID = Guid.Empty;
			m_MachineUniqID = Guid.Empty;
			m_DeviceID = 0;
		}
		public Guid SliceID
		{
			get { return m_SliceID; }
			set { throw new NotSupportedException(); }
		}
		public int MachineID
		{
			get { return m_MachineID; }
			set { throw new NotSupportedException(); }
		}
		public Guid MachineUniqID
		{
			get { return m_MachineUniqID; }
			set { throw new NotSupportedException(); }
		}
		public string MachineName
		{
			get { return m_MachineName; }
			set { throw new NotSupportedException(); }
		}
		public uint MachineModelID
		{
			get { return m_MachineModelID; }
			set { throw new NotSupportedException(); }
		}
		public string MachineModelName
		{
			get { return m_MachineModelName; }
			set { throw new NotSupportedException(); }
		}
		public int DeviceID
		{
			get { return m_DeviceID; }
			set { throw new NotSupportedException(); }
		}
	}
}
