/*
 * Reads and writes a trend data file in which each parameter owns one trend. A trend is a time
 * series stored either as discrete samples with per-sample time offsets, or as evenly spaced
 * samples with compressed values. In write mode, CreateTrend first writes the previously created
 * trend and frees its values, then adds a new parameter and its TndValues. Close writes the last
 * trend and patches the trend count reserved by WriteEmptyDataSection. Each trend section is its
 * tag, a 32-bit body size and the body, and the section's start offset is kept in the parameter's
 * DataSectionOffset. In read mode only trend types are read on open; values load on first access
 * through TndValues, and at most one trend read from the file keeps its values.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.Text;
using System.Resources;
using Zenledor.AstdFilesCommon;
using Zenledor.DomainObjects;

#endregion

namespace Zenledor.Astd3DataFiles
{
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.Guid("D60EE57E-2275-4bf6-B1B4-AD83E43EDD8A")]
    public class Astd3TndFile : Astd3TndBBFilesBase, IASTD3TndFile
    {
        #region Constants
        /// <summary>
        /// With a value of 1, loading one trend's values clears those of the trend loaded before
        /// it.
        /// </summary>
        private const uint m_MaxTrendsInMemory = 1; // Maximum number of trends stored in memory for reading only
        #endregion

        #region Variables
        // Variables related to Data section of the file
        private uint m_DataCountPosition;
        /// <summary>
        /// One entry per parameter, at the same index as in m_ParamData. GetTrendDataByTag relies
        /// on that pairing.
        /// </summary>
        private ITndValues[] m_TrendData;
        /// <summary>
        /// Trends read from the file, oldest first. ReadTrendData uses this list to evict values
        /// beyond m_MaxTrendsInMemory.
        /// </summary>
        private List<TndValues> m_LoadedTrendData;
        #endregion

        #region Construction/Destruction
        public Astd3TndFile()
            : base(Astd3DataFileTypes.Trend)
        {
            m_DataType = CheckFileTypeBase.Trend;
            DATA_FORMAT_VERSION = 2;
        }

        protected override void CleanVariables()
        {
            base.CleanVariables();
            m_TrendData = new ITndValues[0];
            m_LoadedTrendData = new List<TndValues>();
        }

        protected override void SetModifyFags(bool fCanModify)
        {
            base.SetModifyFags(fCanModify);
            // Passes the flag to each trend's values so they accept or reject edits together with
            // the file.
            foreach (ITndValues trend in m_TrendData)
            {
                TndValues trendItf = (TndValues)trend;
                trendItf.SetModifyFags(fCanModify);
            }
        }
        #endregion

        #region Private methods
        protected override void WriteEmptyDataSection()
        {
            base.WriteEmptyDataSection();
            // Reserves a 32-bit trend count as zero; OnBeforeCloseOnWrite overwrites it with the
            // final count.
            m_DataCountPosition = m_File.CurrentDataPosition;
            m_File.WriteData(BitConverter.GetBytes((uint)0));
        }

        protected override void OnAfterOpen(Astd3DataFileLib.E_ASTD3_FILE_OPEN_MODE openMode)
        {
            base.OnAfterOpen(openMode);
        }

        protected override void OnAfterOpenOnRead()
        {
            base.OnAfterOpenOnRead();
            TndBBStream streamData = new TndBBFileStream(m_File, CodePage);

            // The data section starts with the trend count, which must equal the parameter count
            // read by the base.
            uint trendsNumber = streamData.ReadUInt32();
            if (trendsNumber != m_ParamData.Length)
                throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));

            m_TrendData = new ITndValues[m_ParamData.Length];
            for (int i = 0; i < m_TrendData.Length; ++i)
            {
                TndValues trendData = new TndValues(this, (ParamData)m_ParamData[i]);
                m_TrendData[i] = trendData;
                // Only the trend type is read here. The values are read later, when a TndValues
                // getter finds its times missing.
                ReadTrendData(trendData, true);
                trendData.SetModifyFags(m_fCanModify);
            }
        }

        protected override void OnBeforeCloseOnWrite()
        {
            // Writes the last created trend, which no CreateTrend call has written, then patches
            // the reserved count.
            WriteLastTrendData(m_TrendData);

            m_File.CurrentDataPosition = m_DataCountPosition;
            m_File.WriteData(BitConverter.GetBytes((uint)m_TrendData.Length));
            base.OnBeforeCloseOnWrite();
        }

        private void WriteLastTrendData(ITndValues[] aTrendData)
        {
            // No trend has been created yet, so there is nothing to write.
            if (aTrendData.Length <= 0)
                return;
            
            // Get last stored trend section
            TndValues trendData = (TndValues)aTrendData[aTrendData.Length - 1];
            ParamData paramData = trendData.ParamData;
            // The trend and its parameter are locked before their data is written.
            trendData.SetModifyFags(false);
            paramData.SetModifyFags(false);

            // Update time data
            if(trendData.ValuesCount > 0)
            {
                // Only the first and last sample times are passed to UpdateTimeData.
                UpdateTimeData(trendData.GetValueTime(0));
                UpdateTimeData(trendData.GetValueTime(trendData.ValuesCount - 1));
            }

            // Set offset of data section after all modifications are completed
            paramData.DataSectionOffset = m_File.CurrentDataPosition;

            // The body starts with the trend type byte. It is built in memory first so its length
            // is known and can be written ahead of it.
            TndBBFileStream stream = new TndBBFileStream(m_File, CodePage);
            stream.WriteTag(paramData.ParamTag);

            TndBBMemoryStream ms = new TndBBMemoryStream(CodePage);
            ms.Write((byte)paramData.TrendType);
            switch (paramData.TrendType)
            {
                case AstdFilesCommon.TrendTypes.DISCRETE:
                    WriteDiscretteTrendValues(trendData, ms);
                    break;
                case AstdFilesCommon.TrendTypes.CONTINUOUS:
                    WriteContinuousTrendValues(trendData, ms);
                    break;
                default:
                    throw new Astd3DataFileException(string.Format(ResourceLoaderStr.GetString("InvalidFieldValue"), "IParamData::TrendType"));
            }

            byte[] ss = ms.ToArray();
            stream.Write((uint)ss.Length);
            stream.Write(ss);
            // Frees the in-memory values once they are in the file.
            trendData.ClearValues();
        }

        internal void ReadTrendData(TndValues trendData, bool onlyTrendType)
        {
            ParamData paramData = trendData.ParamData;
            // Saves the caller's file position, jumps to this trend's section, and restores the
            // position at the end.
            uint oldPos = m_File.CurrentDataPosition;
            m_File.CurrentDataPosition = paramData.DataSectionOffset;
            TndBBStream stream = new TndBBFileStream(m_File, CodePage);
            Tag tag = new Tag();
            stream.ReadTag(tag);
            uint sectionSize = stream.ReadUInt32();
            // With onlyTrendType, the type byte is read directly from the file and the rest of the
            // body is not read.
            if (onlyTrendType)
                paramData.SetTrendType(stream.ReadByte());

            if (!onlyTrendType)
            {
                byte[] ss = null;
                stream.Read(sectionSize, out ss);
                // The whole body is read into memory so the value readers can use its size to find
                // where the data ends.
                TndBBMemoryStream ms = new TndBBMemoryStream(ss, CodePage);
                paramData.SetTrendType(ms.ReadByte());
                switch (paramData.TrendType)
                {
                    case AstdFilesCommon.TrendTypes.DISCRETE:
                        ReadDiscretteTrendValues(trendData, ms);
                        break;
                    case AstdFilesCommon.TrendTypes.CONTINUOUS:
                        ReadContinuousTrendValues(trendData, ms);
                        break;
                    default:
                        throw new Astd3DataFileException(string.Format(ResourceLoaderStr.GetString("InvalidFieldValue"), "IParamData::TrendType"));
                }
            }
            m_File.CurrentDataPosition = oldPos;
            // Keeps at most m_MaxTrendsInMemory trends loaded. This trend moves to the end of the
            // list, and when the list is full the oldest entry's values are cleared. Example with
            // a limit of 1: after reading A and then B, A's values are cleared and are read again
            // from the file on next access.
            m_LoadedTrendData.Remove(trendData);
            if (m_LoadedTrendData.Count >= m_MaxTrendsInMemory)
            {
                m_LoadedTrendData[0].ClearValues();
                m_LoadedTrendData.RemoveAt(0);
            }
            m_LoadedTrendData.Add(trendData);
        }

        private void WriteDiscretteTrendValues(TndValues trendData, TndBBStream stream)
        {
            ushort[] dValues = trendData.WordValues;
            DateTime[] timeValues = trendData.TimeValues;
            ValidityDataTypes[] validityValues = trendData.ValidityValues;
            // An empty trend stores DateTime.MinValue as its base time.
            DateTime baseTime = DateTime.MinValue;
            if(timeValues.Length > 0)
                baseTime = timeValues[0];

            // Discrete body: the base time, the value count written twice, each sample's
            // millisecond offset from the base as 32 bits, then each value with its validity byte.
            stream.Write(Utils.DateTimeToSystemTyme(baseTime));
            stream.Write((uint)dValues.Length);
            stream.Write((uint)dValues.Length);

            TimeSpan ts = TimeSpan.Zero;
            // Example: times 10:00:00.000 and 10:00:02.500 are written as offsets 0 and 2500.
            for (int i = 0; i < timeValues.Length; ++i)
            {
                ts = timeValues[i] - baseTime;
                stream.Write((uint)ts.TotalMilliseconds);
            }
            for (int i = 0; i < dValues.Length; ++i)
            {
                stream.Write(dValues[i]);
                stream.Write((byte)(int)validityValues[i]);
            }
        }

        private void ReadDiscretteTrendValues(TndValues trendData, TndBBStream stream)
        {
            DateTime baseTime = Utils.SystemTymeToDateTime(stream.ReadSystemTime());
            // The first of the two counts is skipped; only the second is used.
            stream.ReadUInt32();
            uint valuesCount = stream.ReadUInt32();
            // Each value occupies 4 bytes of time offset, 2 bytes of value and 1 byte of validity
            if ((ulong)valuesCount * 7 > (ulong)(uint)(stream.Size - stream.Position))
                throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
            uint milliseconds;
            ushort uintValue;
            DateTime[] timeValues = new DateTime[valuesCount];
            ValidityDataTypes[] validityValues = new ValidityDataTypes[valuesCount];
            ushort[] dValues = new ushort[valuesCount];

            // All three arrays are sized from the same count, so the times, validities and values
            // stay parallel.
            for (int i = 0; i < valuesCount; ++i)
            {
                milliseconds = stream.ReadUInt32();
                TimeSpan ts = TimeSpan.FromMilliseconds(milliseconds);
                timeValues[i] = baseTime + ts;
            }

            for (int i = 0; i < valuesCount; ++i)
            {
                uintValue = stream.ReadUInt16();
                dValues[i] = (ushort)uintValue;
                validityValues[i] = (ValidityDataTypes)stream.ReadByte();
            }

            trendData._SetWordValues(timeValues, validityValues, dValues);
        }

        private void WriteContinuousTrendValues(TndValues trendData, TndBBStream stream)
        {
            byte[] cValues = trendData.CompressedWordValues;
            DateTime[] timeValues = trendData.TimeValues;
            ValidityDataTypes[] validityValues = trendData.ValidityValues;
            DateTime baseTime = DateTime.MinValue;
            if (timeValues.Length > 0)
                baseTime = timeValues[0];

            // Continuous body: the base time, one sampling interval in milliseconds, the value
            // count, one validity byte per value, then the compressed values up to the end of the
            // body.
            stream.Write(Utils.DateTimeToSystemTyme(baseTime));
            
            TimeSpan ts = TimeSpan.Zero;
            // Only the gap between the first two samples is stored, and the reader rebuilds each
            // time as the base plus a multiple of that gap. Example: a base of 10:00:00 and a
            // second sample at 10:00:05 give 5000 ms, read back as 10:00:00, 10:00:05, 10:00:10
            // and so on.
            if (timeValues.Length > 1)
                ts = timeValues[1] - baseTime;

            stream.Write((uint)ts.TotalMilliseconds);
            stream.Write(trendData.ValuesCount);
            for (int i = 0; i < validityValues.Length; ++i)
            {
                stream.Write((byte)(int)validityValues[i]);
            }
            stream.Write(cValues);
        }

        private void ReadContinuousTrendValues(TndValues trendData, TndBBStream stream)
        {
            DateTime baseTime = Utils.SystemTymeToDateTime(stream.ReadSystemTime());
            // The sampling interval. The times below are rebuilt by adding it repeatedly to the
            // base time.
            TimeSpan ts = TimeSpan.FromMilliseconds(stream.ReadUInt32());
            uint valuesCount = stream.ReadUInt32();
            // Each value has at least one validity byte stored in the section
            if ((ulong)valuesCount > (ulong)(uint)(stream.Size - stream.Position))
                throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
            DateTime[] timeValues = new DateTime[valuesCount];
            ValidityDataTypes[] validityValues = new ValidityDataTypes[valuesCount];
            if (timeValues.Length > 0)
                timeValues[0] = baseTime;
            for (int i = 1; i < timeValues.Length; ++i)
            {
                timeValues[i] = timeValues[i - 1] + ts;
            }

            for (int i = 0; i < validityValues.Length; ++i)
            {
                validityValues[i] = (ValidityDataTypes)stream.ReadByte();
            }

            byte[] compressedValues = null;
            // Everything after the validity bytes is compressed value data. It is decompressed
            // only when word or float values are requested.
            stream.Read((uint)(stream.Size - stream.Position), out compressedValues);

            trendData._SetCompressedWordValues(timeValues, validityValues, compressedValues);
        }
        #endregion

        #region IASTD3TndFile methods

        public IParamASTD3Data[] TrendMetaData
        {
            get
            {
                return m_ParamData;
            }
        }

        public ITndValues[] TrendData
        {
            get
            {
                return m_TrendData;
            }
        }

        public void CreateTrend(BandTypes bandType, out IParamASTD3Data paramData, out ITndValues trendData)
        {
            CheckModify();
            // Write last created trend
            WriteLastTrendData(m_TrendData);

            // Create new trend
            _CreateParameter(bandType, out paramData);
            // The array grows by one element for each new trend.
            int newSize = m_TrendData.Length + 1;
            Array.Resize(ref m_TrendData, newSize);
            
            trendData = new TndValues(this, (ParamData)paramData);
            m_TrendData[newSize - 1] = trendData;
        }

        public void GetTrendDataByTag(uint tagID, out ITndValues trendData)
        {
            // Returns null when no parameter has the tag; if tags repeat, the first match wins.
            trendData = null;
            for (int i = 0; i < m_ParamData.Length; ++i)
            {
                if(m_ParamData[i].ParamTag.TagID == tagID)
                {
                    trendData = m_TrendData[i];
                    break;
                }
            }
        }
        #endregion

        #region IASTD3TndFile inherited methods

        /// <summary>
        /// These explicit interface members forward to the base implementations.
        /// </summary>
        Astd3DataFileLib.ASTD3_SYSTEM_ID IASTD3TndFile.SystemID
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
        void IASTD3TndFile.Open(string filePath, Astd3DataFileLib.E_ASTD3_FILE_OPEN_MODE openMode)
        {
            Open(filePath, openMode);
        }

        void IASTD3TndFile.Close()
        {
            Close();
        }
        #endregion
    }
}
