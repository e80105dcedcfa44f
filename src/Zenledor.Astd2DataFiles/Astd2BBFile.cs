/*
 * Reads a binary trend file of format 1, 2 or 3 and exposes its header, its parameter, band and
 * family metadata, and its fixed-size data records. OnAfterOpen checks the signature, reads the
 * section offsets, decodes the header block and the metadata lists, then calls ReadRecordSchema to
 * map record columns to parameters and sort them. Records are not loaded up front. GetRecord
 * computes one record's file offset from its index and reads only that record through
 * ReadRecordData. The format number read at open also decides which optional fields ReadTagMInfo
 * reads.
 */
using System;
using System.Runtime.InteropServices;
using Astd3DataFileLib;
using Zenledor.AstdFilesCommon;
using Zenledor.DomainObjects;

namespace Zenledor.Astd2DataFiles
{
	/// <summary>
	/// Summary description for Astd2BBFile.
	/// </summary>
	[
	ComVisible(true),
	Guid("03FA371A-F8CB-4612-878F-2C4C2E3B2BF2"),
	// This attribute creates a COM class interface that contains all methods and properties
	// of a .NET class and its parent classes - it must be used carefully because
	// of security issues, but here it's OK
	ClassInterface(ClassInterfaceType.AutoDual)
	]
	public class Astd2BBFile : Astd2TndBBFilesBase, IBBASTD2File, IBBASTD2FileVersion3
	{
		/// <summary>
		/// The first bytes of the file are compared one by one with these characters, and any
		/// mismatch rejects the file as InvalidFormat.
		/// </summary>
		const string m_Signature_s = "FTREND\x1A\0";
		protected struct TndFileHeader
		{
			public UInt32 m_Format;
			public UInt32 m_TagsMInfoOff;
			public UInt32 m_BandsMInfoOff;
			public UInt32 m_FamilyPrmOff;
			public UInt32 m_DataSchemaOff;
			public UInt32 m_DataRecordsOff;
		}
		TndFileHeader m_TndFileHeader;
		BBTimeData m_BBTmData;
		uint m_RecordsCount;
		bool m_HasRunningState = true;

		public Astd2BBFile()
		{
		}

		protected override void CleanVariables()
		{
			base.CleanVariables();
			m_BBTmData = new BBTimeData(this);
			m_RecordsCount = 0;
		}
		protected override void OnAfterOpen()
		{
			TndBBStream stream = new TndBBStream(m_File, m_CodePage);
			//Test signature
			byte[] tstArr;
			stream.Read((uint)m_Signature_s.Length, out tstArr);
			for (int i = 0; i < m_Signature_s.Length; i++)
			{
				if (tstArr[i] != m_Signature_s[i])
				{
					throw new Astd2DataFileException(ResourceLoaderStr.GetString("InvalidFormat"));
				}
			}
			//get format
			m_TndFileHeader.m_Format=stream.ReadUInt32();
			// Only formats 1 to 3 are accepted. Format 2 and later add a value type to each tag,
			// and format 3 also adds a running-state byte and low warning and alarm levels.
			switch (m_TndFileHeader.m_Format)
			{
				case 1 : case 2 : case 3 :
					// The code page is set on the stream before any string is read, because every
					// later string is decoded with it.
					m_CodePage = stream.ReadUInt32();
					stream.CodePage = m_CodePage;
					m_TndFileHeader.m_TagsMInfoOff=stream.ReadUInt32();
					m_TndFileHeader.m_BandsMInfoOff=stream.ReadUInt32();
					m_TndFileHeader.m_FamilyPrmOff=stream.ReadUInt32();
					m_TndFileHeader.m_DataSchemaOff=stream.ReadUInt32();
					m_TndFileHeader.m_DataRecordsOff=stream.ReadUInt32();
					// Sections must follow one another in order, and the records must start inside
					// the file. Otherwise the unsigned subtractions below would wrap around.
					if (m_TndFileHeader.m_TagsMInfoOff < stream.Position
						|| m_TndFileHeader.m_DataSchemaOff < m_TndFileHeader.m_TagsMInfoOff
						|| m_TndFileHeader.m_DataRecordsOff < m_TndFileHeader.m_DataSchemaOff
						|| m_TndFileHeader.m_DataRecordsOff > m_File.Length)
					{
						throw new Astd2DataFileException(ResourceLoaderStr.GetString("InvalidFormat"));
					}
					//TndHdr
					byte[] buf;
					// The header block runs from byte 36 (after the 8-byte signature and seven
					// UInt32 values) up to TagsMInfoOff. With TagsMInfoOff at 200, it is 164 bytes
					// long.
					stream.Read((uint)(m_TndFileHeader.m_TagsMInfoOff - stream.Position), out buf);
					TndBBStream stream1 = new TndBBStream(buf, m_CodePage);
					// Tick counts are measured from year 1 and then shifted by 1600 years, so a
					// stored 0 becomes the start of 1601.
					m_TmData.FirstTime = new System.DateTime(stream1.ReadInt64(), System.DateTimeKind.Local).AddYears(1600);
					m_TmData.LastTime = new System.DateTime(stream1.ReadInt64(), System.DateTimeKind.Local).AddYears(1600);
					m_RecordsCount = stream1.ReadUInt32();
					m_BBTmData.m_MachineTime = stream1.ReadUInt32();
					m_BBTmData.m_ModuleTime = stream1.ReadUInt32();
					byte status;
					if(m_TndFileHeader.m_Format >= 3)
					{
						status = stream1.ReadByte();
						m_HasRunningState = Convert.ToBoolean(status);
					}
					m_SystemID.OrganizationCode = stream1.ReadUInt32();
					m_SystemID.OrganizationName = stream1.ReadStrC();
					m_SystemID.PlantCode = stream1.ReadUInt32();
					m_SystemID.PlantName = stream1.ReadStrC();
					m_SystemID.WorkShopCode = stream1.ReadUInt32();
					m_SystemID.WorkShopName = stream1.ReadStrC();
					m_Identifier.m_MachineModelID = stream1.ReadUInt32();
					m_Identifier.m_MachineModelName = stream1.ReadStr();
					m_Identifier.m_MachineID = (int)stream1.ReadUInt32();
					m_Identifier.m_MachineName = stream1.ReadStr();
					stream.Position=m_TndFileHeader.m_TagsMInfoOff;
					// One buffer holds three counted lists back to back: plain tags, then band
					// tags, then families. They must be read in that order.
					stream.Read (m_TndFileHeader.m_DataSchemaOff - m_TndFileHeader.m_TagsMInfoOff, out buf);
					stream1 = new TndBBStream(buf, m_CodePage);
					uint count = stream1.ReadUInt32();
					// Every entry takes at least one byte, so a count larger than the buffer
					// cannot be real and is rejected before the array is allocated.
					CheckCount(count, buf);
					m_ParamData = new IParamASTD2Data[count];
					ParamData pd;
					for (int i=0; i<m_ParamData.Length; i++)
					{
						pd = null;
						ReadTagMInfo (ref pd, stream1);
						m_ParamData[i] = pd;
					}
					count = stream1.ReadUInt32();
					CheckCount(count, buf);
					// Band entries are appended after the plain tags. With 5 tags and 3 bands, the
					// bands fill indices 5 to 7.
					Array.Resize (ref m_ParamData, m_ParamData.Length + (int)count);
					BandData bd;
					for (uint i=(uint)m_ParamData.Length - count; i<m_ParamData.Length; i++)
					{
						bd = null;
						ReadBandTagMInfo (ref bd, stream1);
						m_ParamData[i] = bd;
					}
					count = stream1.ReadUInt32();
					CheckCount(count, buf);
					m_Families = new IFamily[count];
					Family f;
					for (uint i=0; i<m_Families.Length; i++)
					{
						f = null;
						ReadFamilyInfo (ref f, stream1);
						m_Families[i] = f;
					}
					stream1 = null;
					// This must run after all tags and bands are loaded, because the schema refers
					// to them by tag ID.
					ReadRecordSchema();
					break;
				default :
					throw new Astd2DataFileException(ResourceLoaderStr.GetString("InvalidFormat"));
			}
		}
		/// <summary>
		/// Fields are read in the exact order they appear in a tag record, so changing any read
		/// shifts every field that follows. A warning or alarm level counts as present only when
		/// its converted value is above MinFloat.
		/// </summary>
		internal void ReadTagMInfo(ref ParamData param, TndBBStream stream)
		{
			param =new ParamDataTndBB(this);
			param.ParamTag.TagID = stream.ReadUInt16();
			param.ParamTag.Name = stream.ReadStr();
			param.MPProperties.Number = stream.ReadByte();
			param.ChProperties.Direction = (DirectionTypes)stream.ReadUInt32();
			param.m_DirectionName = stream.ReadStr();
			param.ModProperties.Suffix = stream.ReadStr();
			param.PProperties.UnitType = (UnitTypes)stream.ReadUInt32();
			param.m_UnitTypeName = stream.ReadStr();
			param.m_IAges.m_MinInt = stream.ReadUInt16();
			param.m_IAges.m_MaxInt = stream.ReadUInt16();
			param.m_FAges.m_MinFloat = stream.ReadFloat();
			param.m_FAges.m_MaxFloat = stream.ReadFloat();
			param.PRegion.HighWarningLevel = ConvertWordToFloat (param, stream.ReadUInt16());
			param.PRegion.HaveHighWarningLevel = param.PRegion.HighWarningLevel > param.m_FAges.m_MinFloat;
			param.PRegion.HighAlarmLevel = ConvertWordToFloat (param, stream.ReadUInt16());
			param.PRegion.HaveHighAlarmLevel = param.PRegion.HighAlarmLevel > param.m_FAges.m_MinFloat;
			if(m_TndFileHeader.m_Format == 1)
			{
				param.PProperties.ParameterValueType = ValueTypes.Undefined;
			}
			else
			{
				param.PProperties.ParameterValueType = (ValueTypes)stream.ReadUInt32();
				param.m_ValueTypeName = stream.ReadStr();
			}
			if(m_TndFileHeader.m_Format >= 3)
			{
				param.PRegion.LowWarningLevel = ConvertWordToFloat (param, stream.ReadUInt16());
				param.PRegion.HaveLowWarningLevel = param.PRegion.LowWarningLevel > param.m_FAges.m_MinFloat;
				param.PRegion.LowAlarmLevel = ConvertWordToFloat (param, stream.ReadUInt16());
				param.PRegion.HaveLowAlarmLevel = param.PRegion.LowAlarmLevel > param.m_FAges.m_MinFloat;
			}
		}
		private static void CheckCount(uint count, byte[] buf)
		{
			if (count > buf.Length)
				throw new Astd2DataFileException(ResourceLoaderStr.GetString("InvalidFormat"));
		}
		/// <summary>
		/// Reads the common tag fields first. ReadBandTag then continues with the same stream and
		/// returns the band object that is stored in the list.
		/// </summary>
		internal void ReadBandTagMInfo(ref BandData band, TndBBStream stream)
		{
			ParamData param = null;
			ReadTagMInfo (ref param, stream);
			band = ReadBandTag (param, stream);
		}
		/// <summary>
		/// The schema is a count followed by that many tag IDs, and the parameter with the i-th ID
		/// gets DataSectionPosition i. An ID that matches no parameter aborts with IncorrectData,
		/// and when tag IDs repeat, the first match wins.
		/// </summary>
		private void ReadRecordSchema()
		{
			m_File.Position = m_TndFileHeader.m_DataSchemaOff;
			byte[] buf = new byte[m_TndFileHeader.m_DataRecordsOff - m_TndFileHeader.m_DataSchemaOff];
			m_File.Read (buf, 0, buf.Length);
			TndBBStream bbStream = new TndBBStream (buf, m_CodePage);
			uint recordSchemaCount = bbStream.ReadUInt32();
			ushort tagId;
			ParamData param;
			for (long i=0; i<recordSchemaCount; i++)
			{
				tagId = bbStream.ReadUInt16();
				param = null;
				foreach (ParamData p in m_ParamData)
				{
					if (p.ParamTag.TagID == tagId)
					{
						param = p;
						break;
					}
				}
				if (param == null)
					throw new Astd2DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
				param.DataSectionPosition = i;
			}
			// ReadRecordData fills values by array index after this sort, so the comparer's order
			// is the order of values in every record returned.
			Array.Sort (m_ParamData, new ParamDataComparer());
		}
		internal void ReadRecordData (DataRecord dataRecord)
		{
			// A record is an 8-byte time followed by BBValue.Size bytes per parameter. With 10
			// parameters a record is 48 bytes, and record 3 starts at DataRecordsOff plus 144.
			uint dataRecordSize = 8 + BBValue.Size * (uint) m_ParamData.Length;
			m_File.Position =  m_TndFileHeader.m_DataRecordsOff + dataRecord.Index * dataRecordSize;
			byte[] buf = new byte[dataRecordSize];
			m_File.Read (buf, 0, buf.Length);
			TndBBStream bbStream = new TndBBStream (buf, m_CodePage);
			Int64 recordTime = bbStream.ReadInt64();
			dataRecord.m_RecordTime = new System.DateTime(recordTime, System.DateTimeKind.Local);
			dataRecord.m_RecordTime = dataRecord.m_RecordTime.AddYears(1600);
			for (int i=0; i<m_ParamData.Length; i++)
			{
				dataRecord.m_Values[i].m_Value = bbStream.ReadUInt16();
				dataRecord.m_Values[i].m_Validity = (ValidityDataTypes)bbStream.ReadByte();
				dataRecord.m_Values[i].m_RegionValue = bbStream.ReadByte();
			}
			buf = null;
			bbStream = null;
		}
		#region IBBASTD2File implementation

		public IBBTimeData BBTmData { get { return m_BBTmData; } }
		public IParamASTD2Data[] BBMetaData { get { return m_ParamData; } }
		/// <summary>
		/// The bound comes from the header's record count, not from the file size. Each call reads
		/// the record from disk into a new DataRecord.
		/// </summary>
		public void GetRecord(uint index, out IDataRecord dataRecord)
		{
			if (index >= m_RecordsCount)
				throw new IndexOutOfRangeException();
			DataRecord d = new DataRecord(this, index);
			ReadRecordData (d);
			dataRecord = d;
		}
		public uint RecordsCount { get { return m_RecordsCount; } }
		#endregion
		
		#region IBBASTD2FileVersion3
		/// <summary>
		/// This stays true for formats 1 and 2, which carry no running-state byte.
		/// </summary>
		public bool HasRunningState { get { return m_HasRunningState; } }
		#endregion
	}

}
