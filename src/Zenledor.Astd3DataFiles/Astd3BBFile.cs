/*
 * Reads and writes a black-box data file whose data section holds a fixed list of parameters
 * followed by fixed-size, time-stamped records. In write mode, parameters are added with
 * CreateParameter and then records with CreateRecord. Each record stays in memory until the next
 * CreateRecord or the close. The first such write also lays down the data section header, and
 * after that no parameter can be added. On close the pending record is written and the operating
 * times and record count are patched into the header; in read mode the header is parsed on open
 * and GetRecord loads one record by seeking to its computed offset.
 */
#region Using directives
using System;
using System.Text;
using Zenledor.AstdFilesCommon;
using Astd3DataFileLib;
using Zenledor.DomainObjects;
using System.Runtime.InteropServices;

#endregion

namespace Zenledor.Astd3DataFiles
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [Guid("181078C5-5E39-4f76-913F-9603AF6752F7")]
    public class Astd3BBFile : Astd3TndBBFilesBase, IASTD3BBFile
    {
        #region Variables
        // Variables related to Data section of the file
        private uint m_DataHeaderPosition;
        /// <summary>
        /// Offset of the 32-bit record count. It is written as zero with the header and rewritten
        /// with the final count on close.
        /// </summary>
        private uint m_DataCountPosition;
        /// <summary>
        /// Offset of the first record. Record n starts at this offset plus n times the record size.
        /// </summary>
        private uint m_DataPosition = 0;
        private BBTimeData m_BBTmData;
        /// <summary>
        /// Counts the records created so far, including the pending one that has not been written
        /// yet.
        /// </summary>
        private uint m_RecordsCount;

        /// <summary>
        /// Record returned by the latest CreateRecord. It stays editable and is written only when
        /// the next record is created or the file closes.
        /// </summary>
        private DataRecord m_LastCreatedRecord;

        /// <summary>
        /// Cleared by the first CreateRecord, because the header then fixes the record layout.
        /// After that, CreateParameter throws.
        /// </summary>
        protected bool m_fCanModifyParameters;
        #endregion

        #region Construction/Destruction
        public Astd3BBFile()
            : base(Astd3DataFileTypes.BlackBox)
        {
            m_DataType = CheckFileTypeBase.BlackBox;
            DATA_FORMAT_VERSION = 2;
        }

        protected override void CleanVariables()
        {
            base.CleanVariables();
            // SetModifyFags forwards the flag to this object, so it must exist before that call.
            m_BBTmData = new BBTimeData(this);
            m_RecordsCount = 0;
            m_LastCreatedRecord = null;
        }

        protected override void SetModifyFags(bool fCanModify)
        {
            base.SetModifyFags(fCanModify);
            // Parameters are modifiable exactly when the file is; CreateRecord clears this flag on
            // its own later.
            m_fCanModifyParameters = fCanModify;
            m_BBTmData.SetModifyFags(fCanModify);
        }
        #endregion

        #region Private Methods
        protected override void WriteEmptyDataSection()
        {
            base.WriteEmptyDataSection();
            // Remembers where the data section header begins, so it can be written at the first
            // record or at close.
            m_DataHeaderPosition = m_File.CurrentDataPosition;
        }

        protected override void OnAfterOpenOnRead()
        {
            base.OnAfterOpenOnRead();
            ReadDataSectionHeader();
        }

        protected override void OnBeforeCloseOnWrite()
        {
            // Flushes the pending record. With no records at all this still writes the header,
            // because WriteRecordData writes it whenever the count is zero.
            WriteRecordData(m_LastCreatedRecord);

            TndBBStream stream = new TndBBFileStream(m_File, CodePage);
            // The header was first written with the time values current then and a zero count, so
            // both are rewritten here with their final values.
            WriteDataSectionHeaderOperatingTime(stream);
            WriteDataSectionHeaderRecordsData(stream);
            base.OnBeforeCloseOnWrite();
        }

        private void WriteDataSectionHeader()
        {
            // Header layout is machine time, module time, record count, parameter-block offset and
            // first-record offset, each 32 bits, followed by the parameter block; the stream is
            // left at the first record.
            TndBBStream stream = new TndBBFileStream(m_File, CodePage);
            WriteDataSectionHeaderOperatingTime(stream);
            m_DataCountPosition = (uint)stream.Position;
            WriteDataSectionHeaderRecordsData(stream);
            uint posDataPosition = (uint)stream.Position;
            // Placeholders for the parameter-block offset and the first-record offset. They are
            // patched below once both positions are known.
            stream.Write((uint)0);
            stream.Write((uint)0);
            uint posParamData = (uint)stream.Position;

            // Parameter block: a 32-bit count, then each parameter's tag in parameter order.
            TndBBMemoryStream ms = new TndBBMemoryStream(CodePage);
            ms.Write((uint)m_ParamData.Length);
            for (int i = 0; i < m_ParamData.Length; ++i)
            {
                ms.WriteTag(m_ParamData[i].ParamTag);
            }
            stream.Write(ms.ToArray());

            m_DataPosition = (uint)stream.Position;

            // Goes back to fill in the two placeholders, then returns to the record area so the
            // records follow the header.
            stream.Position = posDataPosition;
            stream.Write(posParamData);
            stream.Write(m_DataPosition);
            stream.Position = m_DataPosition;
        }

        private void WriteDataSectionHeaderOperatingTime(TndBBStream stream)
        {
            stream.Position = m_DataHeaderPosition;
            stream.Write(m_BBTmData.MachineTime);
            stream.Write(m_BBTmData.ModuleTime);
        }

        private void WriteDataSectionHeaderRecordsData(TndBBStream stream)
        {
            stream.Position = m_DataCountPosition;
            stream.Write(m_RecordsCount);
        }

        private void ReadDataSectionHeader()
        {
            // Parses the layout that WriteDataSectionHeader produces, starting at the current file
            // position after the base open.
            TndBBStream stream = new TndBBFileStream(m_File, CodePage);
            m_BBTmData.MachineTime = stream.ReadUInt32();
            m_BBTmData.ModuleTime = stream.ReadUInt32();
            m_DataCountPosition = (uint)stream.Position;
            m_RecordsCount = stream.ReadUInt32();
            uint posParamData = stream.ReadUInt32();
            m_DataPosition = stream.ReadUInt32();
            byte[] ss = null;
            // The parameter block is taken as everything between its offset and the first record.
            // The check below fails unless the reading then ends exactly at the first record.
            stream.Read(m_DataPosition - posParamData, out ss);
            TndBBMemoryStream ms = new TndBBMemoryStream(ss, CodePage);

            if (m_DataPosition != stream.Position)
                throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));

            uint paramNumber = ms.ReadUInt32();
            // The stored parameter count must equal the number of parameters read by the base,
            // since the record size depends on it.
            if (paramNumber != m_ParamData.Length)
                throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));

            Tag tag = new Tag();
            for (int i = 0; i < m_ParamData.Length; ++i)
            {
                ms.ReadTag(tag);
            }
        }

        private void WriteRecordData(DataRecord dataRecord)
        {
            // The header is written on the first call made while the count is zero: either the
            // first CreateRecord or a close with no records.
            if (RecordsCount == 0)
                WriteDataSectionHeader();

            if (dataRecord == null)
                return;

            // Locks the record before its values are written.
            dataRecord.SetModifyFags(false);
            UpdateTimeData(dataRecord.RecordTime);
            TndBBMemoryStream ms = new TndBBMemoryStream(CodePage);
            // Record layout: an 8-byte file time, then for each parameter in order a value, a
            // validity byte and a region byte.
            ms.Write(dataRecord.RecordTime.ToFileTime());
            for (uint i = 0; i < m_ParamData.Length; ++i)
            {
                ms.Write(dataRecord.GetValue(i));
                ms.Write((byte)dataRecord.GetValueValidity(i));
                ms.Write(dataRecord.GetValueRegion(i));
            }
            m_File.WriteData(ms.ToArray());

            ms = null;
        }

        internal void ReadRecordData(DataRecord dataRecord)
        {
            // Size of each data record
            uint dataRecordSize = (uint)(8 + (BBValue.Size * m_ParamData.Length));
            // Example: with 3 parameters a record is 8 + 3*4 = 20 bytes, so record 2 starts 40
            // bytes after m_DataPosition. The caller's file position is restored at the end.
            uint posCurrent = m_File.CurrentDataPosition;
            m_File.CurrentDataPosition = m_DataPosition + (dataRecord.Index * dataRecordSize);
            byte[] ss = null;
            m_File.ReadData(dataRecordSize, ref ss);
            TndBBMemoryStream ms = new TndBBMemoryStream(ss, CodePage);

            dataRecord.RecordTime = DateTime.FromFileTime(ms.ReadInt64());
            for (uint i = 0; i < m_ParamData.Length; ++i)
            {
                dataRecord.SetValue(i, ms.ReadUInt16());
                ValidityDataTypes validity;
                switch (DATA_FORMAT_VERSION)
                {
                    case 1:

                        // Files in format version 1 have MAYBE mapped to INVALID; later versions
                        // keep the stored validity unchanged.
                        validity = (ValidityDataTypes)ms.ReadByte();
                        if (validity == ValidityDataTypes.MAYBE)
                            validity = ValidityDataTypes.INVALID;
                        break;
                    default:

                        validity = (ValidityDataTypes)ms.ReadByte();
                        break;
                }
                dataRecord.SetValueValidity(i, validity);
                dataRecord.SetValueRegion(i, ms.ReadByte());
            }
            m_File.CurrentDataPosition = posCurrent;
            ms = null;
        }
        #endregion

        #region IASTD3BBFile methods

        public IBBTimeData BBTmData
        {
            get
            {
                return m_BBTmData;
            }
        }

        public IParamASTD3Data[] BBMetaData
        {
            get
            {
                return m_ParamData;
            }
        }

        public void CreateParameter(BandTypes bandType, out IParamASTD3Data paramData)
        {
            CheckModify();
            // Do not allow to add more parameters if some records were already saved in file
            if (!m_fCanModifyParameters)
                throw new NotSupportedException();

            // For black-box parameters, DataSectionOffset holds the parameter's index in
            // m_ParamData, not a file offset.
            _CreateParameter(bandType, out paramData);
            ((ParamData)paramData).DataSectionOffset = (uint)(m_ParamData.Length - 1);
        }

        public void CreateRecord(out IDataRecord dataRecord)
        {
            CheckModify();

            // The first record freezes the parameter list. The previous pending record, or the
            // header on the first call, is written before the new record is created.
            m_fCanModifyParameters = false;
            WriteRecordData(m_LastCreatedRecord);
            // The index is taken before the increment, so indices run 0, 1, 2 and RecordsCount
            // includes the pending record.
            m_LastCreatedRecord = new DataRecord(this, m_RecordsCount++);
            dataRecord = m_LastCreatedRecord;
        }

        public void GetRecord(uint index, out IDataRecord dataRecord)
        {
            if (index >= m_RecordsCount)
                throw new IndexOutOfRangeException();

            // In write mode, the newest index returns the pending in-memory record. Any other
            // index gets a new record object that is not loaded from the file.
            if (m_fCanModify == true && index == (m_RecordsCount - 1) && m_LastCreatedRecord != null)
            {
                dataRecord = m_LastCreatedRecord;
            }
            else
            {
                DataRecord record = new DataRecord(this, index);
                // In read mode, the record's values are loaded from the file and the record is
                // then locked.
                if (m_fCanModify == false)
                {
                    ReadRecordData(record);
                    record.SetModifyFags(m_fCanModify);
                }
                dataRecord = record;
            }
        }

        public uint RecordsCount
        {
            get
            {
                return m_RecordsCount;
            }
        }
        #endregion

        #region IASTD3BBFile inherited methods

        /// <summary>
        /// These explicit interface members forward to the base class members of the same name.
        /// </summary>
        ASTD3_SYSTEM_ID IASTD3BBFile.SystemID
        {
            get
            {
                return SystemID;
            }
            set
            {
                SystemID = value;
            }
        }
        void IASTD3BBFile.Open(string filePath, E_ASTD3_FILE_OPEN_MODE openMode)
        {
            Open(filePath, openMode);
        }

        void IASTD3BBFile.Close()
        {
            Close();
        }
        #endregion
    }
}
