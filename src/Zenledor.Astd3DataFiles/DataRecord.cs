/*
 * One record of a BB file: a timestamp plus one value slot per parameter in the file's BBMetaData.
 * Each slot holds a value, a validity and a region byte, and is addressed by parameter index.
 * Every setter runs CheckModify before writing.
 */
namespace Zenledor.Astd3DataFiles
{
    using System;
    using Zenledor.AstdFilesCommon;
    using Zenledor.DomainObjects;

    internal class DataRecord : TndBBObjectBase, IDataRecord
    {
        private DateTime m_RecordTime;
        private readonly BBValue[] m_Values;
        private readonly uint m_Index;

        internal DataRecord(Astd3TndBBFilesBase file, uint index)
            : base(file)
        {
            m_Index     = index;
            // The file must be an Astd3BBFile or this cast throws; with four entries in
            // BBMetaData, the record gets slots 0 to 3.
            m_Values    = new BBValue[((Astd3BBFile)file).BBMetaData.Length];
            // Starts at the EmptyDateTime sentinel until a time is set.
            m_RecordTime = Utils.EmptyDateTime;
        }

        internal uint Index
        {
            get
            {
                return m_Index;
            }
        }

        public DateTime RecordTime
        {
            get
            {
                return m_RecordTime;
            }
            set
            {
                CheckModify();
                m_RecordTime = value;
            }
        }

        public ushort GetValue(uint index)
        {
            // An index at or past the slot count throws IndexOutOfRangeException, here and in
            // every accessor below.
            return m_Values[index].m_Value;
        }

        public void SetValue(uint index, ushort value)
        {
            CheckModify();
            m_Values[index].m_Value = value;
        }

        public ValidityDataTypes GetValueValidity(uint index)
        {
            return m_Values[index].m_Validity;
        }

        public void SetValueValidity(uint index, ValidityDataTypes validity)
        {
            CheckModify();
            m_Values[index].m_Validity = validity;
        }

        public byte GetValueRegion(uint index)
        {
            return m_Values[index].m_RegionValue;
        }

        public void SetValueRegion(uint index, byte region)
        {
            CheckModify();
            m_Values[index].m_RegionValue = region;
        }
    }
}
