/*
 * Holds the file's clock values and one decoded data record. BBValue mirrors the four bytes each
 * parameter occupies in a record. DataRecord keeps one BBValue per entry of the owning file's
 * BBMetaData, in that array's order, and Astd2BBFile.ReadRecordData fills them. Every public
 * setter throws NotSupportedException.
 */
using System;
using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon;

namespace Zenledor.Astd2DataFiles
{
	/// <summary>
	/// Summary description for BBTimeData.
	/// </summary>
	internal class BBTimeData : TndBBObjectBase, IBBTimeData
	{
		internal uint m_MachineTime;
		internal uint m_ModuleTime;

		internal BBTimeData(Astd2TndBBFilesBase file)
			:
			base(file)
		{
			m_MachineTime = 0;
			m_ModuleTime = 0;
		}

		public uint MachineTime
		{
			get { return m_MachineTime; }
			set { throw new NotSupportedException(); }
		}

		public uint ModuleTime
		{
			get { return m_ModuleTime; }
			set { throw new NotSupportedException(); }
		}
	}

	internal struct BBValue
	{
		internal UInt16 m_Value;
		internal ValidityDataTypes m_Validity;
		internal byte m_RegionValue;

		/// <summary>
		/// Two bytes hold the value, one the validity and one the region. ReadRecordData multiplies
		/// this size by the parameter count to size each record.
		/// </summary>
		internal static UInt32 Size = 4;
	}

	/// <summary>
	/// Summary description for DataRecord.
	/// </summary>
	internal class DataRecord : TndBBObjectBase, IDataRecord
	{
		internal DateTime m_RecordTime;
		internal BBValue[] m_Values;
		uint m_Index;

		internal DataRecord(Astd2TndBBFilesBase file, uint index)
			:
			base(file)
		{
			m_Index = index;
			// The file is cast to Astd2BBFile, and the array length fixes how many values
			// ReadRecordData reads.
			m_Values = new BBValue[((Astd2BBFile)file).BBMetaData.Length];
			// The placeholder date stays until ReadRecordData sets the real record time.
			m_RecordTime = Utils.EmptyDateTime;
		}
		internal uint Index { get { return m_Index; } }

		public DateTime RecordTime
		{
			get { return m_RecordTime; }
			set { throw new NotSupportedException(); }
		}

		/// <summary>
		/// The index is a position in BBMetaData, not a tag ID, and an index outside the array
		/// throws from the array access.
		/// </summary>
		public ushort GetValue(uint index)
		{
			return m_Values[index].m_Value;
		}

		public void SetValue(uint index, ushort value)
		{
			throw new NotSupportedException();
		}

		public ValidityDataTypes GetValueValidity(uint index)
		{
			return m_Values[index].m_Validity;
		}

		public void SetValueValidity(uint index, ValidityDataTypes validity)
		{
			throw new NotSupportedException();
		}

		public byte GetValueRegion(uint index)
		{
			return m_Values[index].m_RegionValue;
		}

		public void SetValueRegion(uint index, byte region)
		{
			throw new NotSupportedException();
		}
	}
}
