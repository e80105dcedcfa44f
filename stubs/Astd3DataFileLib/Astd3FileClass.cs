// Stand-in for the maker's native ASTD-3 data file type library (Astd3DataFileLib), whose interop
// assembly is not here: only the members the callers use.
namespace Astd3DataFileLib
{
	using System;
	using System.IO;

	/// <summary>
	/// The data file component. The native component's own layout is not known here; this one keeps
	/// the parts the callers rely on: the generic signature "ASTD3DF" at offset 0 and the 8-byte
	/// data type tag at offset 16 (where CheckFileType looks for it), then the rest of its own:
	/// <code>
	///  0  signature (8)          8  format version (4)     12  code page (4)
	/// 16  data type tag (8)     24  language id (4)        28  system id: five codes with names
	///     metadata size (4) and bytes, data size (4) and bytes
	/// </code>
	/// The whole file is held in memory while open and written back on Close, unless it was opened
	/// for reading only.
	/// </summary>
	public class Astd3FileClass : IAstd3File, IAstd3FileInnerInfo
	{
		/// <summary>
		/// Open clears all state and then fills it through Load for the two read modes, or leaves
		/// it empty for the two create modes; it throws if the object is already open or the mode
		/// is any other value. The data block is a memory stream that ReadData, WriteData and
		/// ReplaceData work on at its current position. Close writes everything back through Save,
		/// in the same field order Load reads, unless the mode was read only, and marks the object
		/// closed even when Save throws. Names are stored as a length and bytes, with -1 for null.
		/// </summary>
		private static readonly byte[] s_Signature = { 0x41, 0x53, 0x54, 0x44, 0x33, 0x44, 0x46, 0x00 };
		private const int DataTypeSize = 8;

		private string m_FileName;
		private E_ASTD3_FILE_OPEN_MODE m_OpenMode = E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_NOUSE;
		private E_SCAN_MODE m_ScanMode;
		private uint m_Version;
		private ASTD3_FILE_HEADER m_Header;
		private ASTD3_SYSTEM_ID m_SystemID;
		private uint m_LangID;
		private byte[] m_MetaData = new byte[0];
		private MemoryStream m_Data = new MemoryStream();

		public uint LangID
		{
			get { return m_LangID; }
			set { m_LangID = value; }
		}

		public ASTD3_FILE_HEADER Header
		{
			get { return m_Header; }
			set { m_Header = value; }
		}

		public ASTD3_SYSTEM_ID SystemID
		{
			get { return m_SystemID; }
			set { m_SystemID = value; }
		}

		public byte[] MetaData
		{
			get { return m_MetaData; }
			set { m_MetaData = value ?? new byte[0]; }
		}

		public uint MetaDataSize
		{
			get { return (uint)m_MetaData.Length; }
		}

		public uint DataSize
		{
			get { return (uint)m_Data.Length; }
		}

		public uint CurrentDataPosition
		{
			get { return (uint)m_Data.Position; }
			set { m_Data.Position = value; }
		}

		/// <summary>
		/// The scan mode the file was opened with.
		/// </summary>
		public E_SCAN_MODE ScanMode
		{
			get { return m_ScanMode; }
		}

		public void SetCurrentVersion(uint version)
		{
			m_Version = version;
		}

		public void GetCurrentVersion(ref uint version)
		{
			version = m_Version;
		}

		public void Open(string fileName, E_ASTD3_FILE_OPEN_MODE openMode, E_SCAN_MODE scanMode)
		{
			if (m_OpenMode != E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_NOUSE)
				throw new InvalidOperationException("The file is already open.");

			m_Header = new ASTD3_FILE_HEADER();
			m_SystemID = new ASTD3_SYSTEM_ID();
			m_MetaData = new byte[0];
			m_Data = new MemoryStream();

			switch (openMode)
			{
				case E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ:
				case E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ_WRITE:
					Load(fileName);
					break;
				case E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE:
				case E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE_ALWAYS:
					break;
				default:
					throw new ArgumentOutOfRangeException("openMode");
			}

			m_FileName = fileName;
			m_OpenMode = openMode;
			m_ScanMode = scanMode;
			m_Data.Position = 0;
		}

		public void Close()
		{
			if (m_OpenMode == E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_NOUSE)
				return;
			try
			{
				if (m_OpenMode != E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ)
					Save(m_FileName);
			}
			finally
			{
				m_OpenMode = E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_NOUSE;
				m_FileName = null;
			}
		}

		public void ReadData(uint count, ref byte[] data)
		{
			long available = m_Data.Length - m_Data.Position;
			int length = (int)Math.Max(0, Math.Min(count, available));
			data = new byte[length];
			m_Data.Read(data, 0, length);
		}

		public void WriteData(byte[] data)
		{
			m_Data.Write(data, 0, data.Length);
		}

		public void ReplaceData(uint count, byte[] data)
		{
			long position = m_Data.Position;
			byte[] all = m_Data.ToArray();
			long removed = Math.Min(count, all.Length - position);
			MemoryStream result = new MemoryStream();
			result.Write(all, 0, (int)position);
			result.Write(data, 0, data.Length);
			result.Write(all, (int)(position + removed), (int)(all.Length - position - removed));
			result.Position = position + data.Length;
			m_Data = result;
		}

		private void Load(string fileName)
		{
			using (BinaryReader reader = new BinaryReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read)))
			{
				byte[] signature = reader.ReadBytes(s_Signature.Length);
				for (int i = 0; i < s_Signature.Length; i++)
				{
					if (signature.Length != s_Signature.Length || signature[i] != s_Signature[i])
						throw new InvalidDataException("'" + fileName + "' is not an ASTD-3 data file.");
				}
				m_Version = reader.ReadUInt32();
				m_Header.CodePage = reader.ReadUInt32();
				m_Header.DataType = reader.ReadBytes(DataTypeSize);
				m_LangID = reader.ReadUInt32();
				m_SystemID.SystemCode = reader.ReadUInt32();
				m_SystemID.SystemName = ReadName(reader);
				m_SystemID.OrganizationCode = reader.ReadUInt32();
				m_SystemID.OrganizationName = ReadName(reader);
				m_SystemID.PlantCode = reader.ReadUInt32();
				m_SystemID.PlantName = ReadName(reader);
				m_SystemID.DivisionCode = reader.ReadUInt32();
				m_SystemID.DivisionName = ReadName(reader);
				m_SystemID.WorkShopCode = reader.ReadUInt32();
				m_SystemID.WorkShopName = ReadName(reader);
				m_MetaData = reader.ReadBytes(reader.ReadInt32());
				byte[] data = reader.ReadBytes(reader.ReadInt32());
				m_Data.Write(data, 0, data.Length);
			}
		}

		private void Save(string fileName)
		{
			using (BinaryWriter writer = new BinaryWriter(new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None)))
			{
				writer.Write(s_Signature);
				writer.Write(m_Version);
				writer.Write(m_Header.CodePage);
				byte[] dataType = new byte[DataTypeSize];
				if (m_Header.DataType != null)
					Buffer.BlockCopy(m_Header.DataType, 0, dataType, 0, Math.Min(DataTypeSize, m_Header.DataType.Length));
				writer.Write(dataType);
				writer.Write(m_LangID);
				writer.Write(m_SystemID.SystemCode);
				WriteName(writer, m_SystemID.SystemName);
				writer.Write(m_SystemID.OrganizationCode);
				WriteName(writer, m_SystemID.OrganizationName);
				writer.Write(m_SystemID.PlantCode);
				WriteName(writer, m_SystemID.PlantName);
				writer.Write(m_SystemID.DivisionCode);
				WriteName(writer, m_SystemID.DivisionName);
				writer.Write(m_SystemID.WorkShopCode);
				WriteName(writer, m_SystemID.WorkShopName);
				writer.Write(m_MetaData.Length);
				writer.Write(m_MetaData);
				byte[] data = m_Data.ToArray();
				writer.Write(data.Length);
				writer.Write(data);
			}
		}

		private static sbyte[] ReadName(BinaryReader reader)
		{
			int length = reader.ReadInt32();
			if (length < 0)
				return null;
			byte[] bytes = reader.ReadBytes(length);
			sbyte[] name = new sbyte[bytes.Length];
			Buffer.BlockCopy(bytes, 0, name, 0, bytes.Length);
			return name;
		}

		private static void WriteName(BinaryWriter writer, sbyte[] name)
		{
			if (name == null)
			{
				writer.Write(-1);
				return;
			}
			byte[] bytes = new byte[name.Length];
			Buffer.BlockCopy(name, 0, bytes, 0, name.Length);
			writer.Write(bytes.Length);
			writer.Write(bytes);
		}
	}
}
