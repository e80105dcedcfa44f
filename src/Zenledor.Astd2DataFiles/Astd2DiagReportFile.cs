using System;
using System.IO;
using Zenledor.AstdFilesCommon;
using Zenledor.AstdFilesCommon.Raw;

namespace Zenledor.Astd2DataFiles
{
	/// <summary>
	/// Reads an ASTD-2 diagnostic report file: the workshop it comes from, the report period and
	/// for every machine its summary and the state and regime of each sample.
	/// The layout follows the other ASTD-2 files of this library (Astd2BBFile): the 8-byte
	/// signature (CheckFileTypeBase.DiagReportAstd2), the format and the code page as UInt32,
	/// then the system identification, the start time as ticks counted from year 1600, the
	/// sample period and the depth in seconds, the machine count and the machine records.
	/// Strings are a length byte followed by text in the file's code page.
	/// </summary>
	public class Astd2DiagReportFile
	{
		const string m_Signature_s = "DIAG-2\x1A\0";

		FileStream m_File;
		uint m_CodePage;
		SYSTEM_ID m_SysId;
		DateTime m_DateTimeFrom;
		UInt32 m_Period;
		UInt32 m_Depth;
		IDiagReportMachine[] m_ReportMachines;

		public Astd2DiagReportFile()
		{
			CleanVariables();
		}

		void CleanVariables()
		{
			if (m_File != null)
			{
				m_File.Dispose();
			}
			m_File = null;
			m_CodePage = 1251;    // Cyrillic code page
			m_SysId = new SYSTEM_ID();
			m_DateTimeFrom = DateTime.MinValue;
			m_Period = 0;
			m_Depth = 0;
			m_ReportMachines = new IDiagReportMachine[0];
		}

		public SYSTEM_ID SysId
		{
			get { return m_SysId; }
		}

		public DateTime DateTimeFrom
		{
			get { return m_DateTimeFrom; }
		}

		/// <summary>
		/// Seconds between two samples.
		/// </summary>
		public UInt32 Period
		{
			get { return m_Period; }
		}

		/// <summary>
		/// Seconds covered by the report.
		/// </summary>
		public UInt32 Depth
		{
			get { return m_Depth; }
		}

		public IDiagReportMachine[] ReportMachines
		{
			get { return m_ReportMachines; }
		}

		public void Open(string FileName)
		{
			CleanVariables();
			try
			{
				m_File = new FileStream(FileName, FileMode.Open, FileAccess.Read);
				ReadFile();
			}
			catch (Astd2DiagRepFileException)
			{
				CleanVariables();
				throw;
			}
			catch (Astd2DataFileException exc)
			{
				CleanVariables();
				throw new Astd2DiagRepFileException(exc.Message);
			}
			catch (Exception)
			{
				CleanVariables();
				throw;
			}
		}

		public void Close()
		{
			CleanVariables();
		}

		void ReadFile()
		{
			TndBBStream stream = new TndBBStream(m_File, m_CodePage);
			//Test signature
			if (m_File.Length < m_Signature_s.Length)
			{
				throw new Astd2DiagRepFileException(ResourceLoaderStr.GetString("InvalidFormat"));
			}
			byte[] tstArr;
			stream.Read((uint)m_Signature_s.Length, out tstArr);
			for (int i = 0; i < m_Signature_s.Length; i++)
			{
				if (tstArr[i] != m_Signature_s[i])
				{
					throw new Astd2DiagRepFileException(ResourceLoaderStr.GetString("InvalidFormat"));
				}
			}
			//get format
			uint format = ReadUInt32(stream);
			if (format != 1)
			{
				throw new Astd2DiagRepFileException(ResourceLoaderStr.GetString("InvalidFormat"));
			}
			m_CodePage = ReadUInt32(stream);
			stream.CodePage = m_CodePage;

			m_SysId.Version = ReadUInt32(stream);
			m_SysId.SystemCode = ReadUInt32(stream);
			m_SysId.CompanyCode = ReadUInt32(stream);
			m_SysId.PlantCode = ReadUInt32(stream);
			m_SysId.DivisionCode = ReadUInt32(stream);
			m_SysId.WorkShopCode = ReadUInt32(stream);
			m_SysId.SystemName = stream.ReadStr();
			m_SysId.CompanyName = stream.ReadStr();
			m_SysId.PlantName = stream.ReadStr();
			m_SysId.DivisionName = stream.ReadStr();
			m_SysId.WorkShopName = stream.ReadStr();

			// Stored ticks count from year 1600, as in the other ASTD-2 files.
			CheckRemain(stream, sizeof(Int64));
			m_DateTimeFrom = new DateTime(stream.ReadInt64(), DateTimeKind.Local).AddYears(1600);
			m_Period = ReadUInt32(stream);
			m_Depth = ReadUInt32(stream);
			uint recCount = (m_Period != 0) ? m_Depth / m_Period : 0;

			uint count = ReadUInt32(stream);
			// Each machine record takes at least 14 bytes, so a larger count marks a corrupt file
			// before the array is allocated.
			CheckRemain(stream, (long)count * 14);
			m_ReportMachines = new IDiagReportMachine[count];
			for (uint i = 0; i < count; i++)
			{
				DiagReportMachine machine = new DiagReportMachine();
				CheckRemain(stream, 14 + 2 * (long)recCount);
				machine.m_MachineId = stream.ReadInt32();
				machine.m_Alarm = stream.ReadByte() != 0;
				machine.m_Warning = stream.ReadByte() != 0;
				machine.m_RunHours = stream.ReadInt32();
				machine.m_RecomID = stream.ReadInt32();
				machine.m_States = ReadSBytes(stream, recCount);
				machine.m_Regimes = ReadSBytes(stream, recCount);
				m_ReportMachines[i] = machine;
			}
		}

		static uint ReadUInt32(TndBBStream stream)
		{
			CheckRemain(stream, sizeof(UInt32));
			return stream.ReadUInt32();
		}

		static sbyte[] ReadSBytes(TndBBStream stream, uint count)
		{
			byte[] buf;
			stream.Read(count, out buf);
			sbyte[] result = new sbyte[count];
			Buffer.BlockCopy(buf, 0, result, 0, buf.Length);
			return result;
		}

		static void CheckRemain(TndBBStream stream, long size)
		{
			if (stream.Size - stream.Position < size)
			{
				throw new Astd2DiagRepFileException(ResourceLoaderStr.GetString("InvalidFormat"));
			}
		}
	}
}
