/*
 * Identifies the source of a trend or BB file: slice and machine Guids, numeric machine, model and
 * device IDs, and machine and model names. Every setter runs CheckModify before storing. Nothing
 * is set at construction, so Guids start as Guid.Empty, numbers at zero and names as null.
 */
namespace Zenledor.Astd3DataFiles
{
	using System;
    using Zenledor.AstdFilesCommon; 

	internal class TndID : TndBBObjectBase, ITndID
    {
		private Guid	m_SliceID;
		/// <summary>
		/// MachineID and DeviceID are signed, while MachineModelID is unsigned.
		/// </summary>
		private int		m_MachineID;
		private Guid	m_MachineUniqID;
		private string	m_MachineName;
		private uint	m_MachineModelID;
		private string	m_MachineModelName;
		private int		m_DeviceID;

		internal TndID(Astd3TndBBFilesBase file)
            : base(file)
		{
		}

		public Guid SliceID
		{
			get
			{
				return m_SliceID;
			}
			set
			{
				CheckModify();
				m_SliceID = value;
			}
		}

		public int MachineID
		{
			get
			{
				return m_MachineID;
			}
			set
			{
				CheckModify();
				m_MachineID = value;
			}
		}

		public Guid MachineUniqID
		{
			get
			{
				return m_MachineUniqID;
			}
			set
			{
				CheckModify();
				m_MachineUniqID = value;
			}
		}

		public string MachineName
		{
			get
			{
				return m_MachineName;
			}
			set
			{
				CheckModify();
				m_MachineName = value;
			}
		}

		public uint MachineModelID
		{
			get
			{
				return m_MachineModelID;
			}
			set
			{
				CheckModify();
				m_MachineModelID = value;
			}
		}

		public string MachineModelName
		{
			get
			{
				return m_MachineModelName;
			}
			set
			{
				CheckModify();
				m_MachineModelName = value;
			}
		}

		public int DeviceID
		{
			get
			{
				return m_DeviceID;
			}
			set
			{
				CheckModify();
				m_DeviceID = value;
			}
		}
	}
}
