/*
 * Keeps a trend or black-box data file's tables in memory and moves them to and from the file
 * object m_File. Trends are added one at a time: CreateTrend returns a new param tag, descriptor
 * and data object, and WriteLastTrendData writes that pending trend when the next one is created,
 * another is fetched, or the file closes, storing its descriptor and data offsets in its param
 * tag. Closing serializes tagged metadata records, including the param tag and family tables, into
 * m_File.MetaData. Opening parses them back, and single trends are then loaded on demand from
 * those offsets. A shared modify flag locks the objects after a read-only open.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Reflection;
using Zenledor.AstdFilesCommon;
using Zenledor.DomainObjects;
using Astd3DataFileLib;

namespace Zenledor.Astd3DataFiles
{
    /// <summary>
    /// Holds the param tag and family tables for the whole file, but at most one trend descriptor
    /// and one trend data object at a time, in the m_Current fields.
    /// </summary>
    public class Astd3TndFile3 : Astd3DataFilesBase, ITndFile3
    {
        /// <summary>
        /// Format version handed to the base constructor.
        /// </summary>
        private const int CURRENT_VERSION = 1;

        /// <summary>
        /// Returned by GetIndexByTag when no param tag carries the requested tag ID.
        /// </summary>
        public const sbyte NO_TREND_IN_FILE = -1;
        
        /// <summary>
        /// Type byte written before each metadata record. The values run 0 to 8 without gaps, which
        /// ReadMetaData relies on to size its seen-record bit array and index it directly by the
        /// byte read. EndOfMetaData, value 0, ends the record list.
        /// </summary>
        private enum MetaDataType : byte
        {
            EndOfMetaData = 0,
            SliceID,
            MachineDescriptor,
            TimeLimits,
            TrendDescriptors,
            FamilyDescriptors,
            HasRunningState,
            MachineState,
            TimeStep
        };

        /// <summary>
        /// Header data-type bytes chosen in the constructor from the file type; written into the
        /// header on close and returned by Astd3DataFileType.
        /// </summary>
        private readonly Byte[] m_DataType;

        /// <summary>
        /// MaxValue and MinValue mean no trend has been seen yet: WriteLastTrendData only ever
        /// moves BeginTime earlier and EndTime later, and OnBeforeClose replaces a value still at
        /// its sentinel with DateTime.Now.
        /// </summary>
        private DateTime m_BeginTime = DateTime.MaxValue;
        private DateTime m_EndTime = DateTime.MinValue;
        /// <summary>
        /// Zero means unset; OnBeforeClose turns zero or a negative value into one second expressed
        /// in ticks.
        /// </summary>
        private Int64 m_TimeStep;

        /// <summary>
        /// Cached trend objects and the trend indexes they belong to, -1 meaning none;
        /// GetTrendDescriptor and GetTrendData return the cached object when asked for the same
        /// index again.
        /// </summary>
        private TrendDescriptor3 m_CurrentTrendDescriptor;
        private TrendData3 m_CurrentTrendData;
        private int m_CurrentTrendDescriptorIndex = -1;
        private int m_CurrentTrendDataIndex = -1;
        
        /// <summary>
        /// True from CreateTrend until WriteLastTrendData has written the trend, which is always
        /// the last entry in m_ParamTags.
        /// </summary>
        private bool m_TrendCreated;
        /// <summary>
        /// Cleared after a read-only open; CheckModify throws while it is false.
        /// </summary>
        private bool m_CanModify = true;

        private List<IParamTag3> m_ParamTags;
        private List<IFamily3> m_Families;

        private Guid m_SliceID = Guid.Empty;
        private UInt32 m_MachineID;
        private Guid m_MachineUniqueID = Guid.Empty;
        private string m_MachineName = String.Empty;
        private Boolean m_HasRunningState = false;
        private MachineStateTypes m_MachineState;

        /// <summary>
        /// Only T3DataFile and BlackBox3 are accepted; any other type throws ArgumentException.
        /// CleanVariables runs first so the tag and family lists exist before any open.
        /// </summary>
        public Astd3TndFile3(Astd3DataFileTypes type)
            : base(CURRENT_VERSION, type)
        {
            CleanVariables();

            switch (type)
            {
                case Astd3DataFileTypes.T3DataFile: m_DataType = CheckFileTypeBase.Trend3;
                    break;
                case Astd3DataFileTypes.BlackBox3: m_DataType = CheckFileTypeBase.BlackBox3;
                    break;
                default: throw new ArgumentException(String.Format("Class 'Astd3TndFile3' does not support the file type {0}", type.ToString()));
            }
        }

        public Guid SliceID
        {
            get
            {
                return m_SliceID;
            }
            set
            {
                // Throws NotSupportedException when the file was opened read-only. The SliceID,
                // MachineID, MachineUniqueID and MachineName setters make this check; the
                // HasRunningState and MachineState setters do not.
                CheckModify();
                m_SliceID = value;
            }
        }

        public UInt32 MachineID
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

        public Guid MachineUniqueID
        {
            get
            {
                return m_MachineUniqueID;
            }
            set
            {
                CheckModify();
                m_MachineUniqueID = value;
            }
        }

        public String MachineName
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

        public bool HasRunningState
        {
            get
            { 
                return m_HasRunningState;
            }
            set
            { 
                m_HasRunningState = value;
            }
        }
        
        public MachineStateTypes MachineState
        {
            get 
            { 
                return m_MachineState;  
            }
            set
            {   
                m_MachineState = value;
            }
        }
     
        /// <summary>
        /// Stays DateTime.MaxValue until a trend is written or metadata is read; after a read the
        /// value comes back labelled as local time.
        /// </summary>
        public DateTime BeginTime
        {
            get 
            { 
                return m_BeginTime; 
            }
        }

        public DateTime EndTime
        {
            get 
            { 
                return m_EndTime; 
            }
        }

        public Int64 TimeStep
        { 
            get 
            { 
                return m_TimeStep;
            }
        }

        /// <summary>
        /// Counts param tags, so a trend created but not yet written is already included.
        /// </summary>
        public Int32 TrendCount
        { 
            get 
            { 
                return m_ParamTags.Count; 
            }
        }

        public IList<IParamTag3> ParamTags
        { 
            get 
            { 
                return m_ParamTags; 
            }
        }

        public IList<IFamily3> Families
        { 
            get 
            { 
                return m_Families;
            }
        }

        /// <summary>
        /// An index outside the list makes the List indexer throw ArgumentOutOfRangeException.
        /// </summary>
        public void GetParamTag(int index, out IParamTag3 paramTag)
        {
            paramTag = m_ParamTags[index];
        }

        public void GetFamily(int index, out IFamily3 family)
        {
            family = m_Families[index];
        }

		[SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public void CreateTrend(Int32 valuesCount, BandTypes bandType, TrendTypes trendType, 
                                DataTypes TrendDataType, out IParamTag3 paramTag, out ITrendDescriptor3 trendDescriptor, 
                                out ITrendData3 trendData)
        {
            CheckModify();

            // The previous trend must be written while it is still the last param tag, because
            // WriteLastTrendData always takes the last list entry.
            WriteLastTrendData();

              paramTag = new ParamTag3();

            // RelUpperBandType and RelLowerBandType share RelBandDescriptor3, which keeps the band
            // type to tell them apart. An unsupported band type throws before the tag is added, so
            // the list is left unchanged.
            switch (bandType)
            {
                case BandTypes.TrendType: 
                    m_CurrentTrendDescriptor = new TrendDescriptor3(valuesCount, trendType, TrendDataType);
                    break;

                case BandTypes.UpperBandType: 
                    m_CurrentTrendDescriptor = new BandDescriptor3(valuesCount, trendType, TrendDataType);
                    break;

                case BandTypes.RelUpperBandType:
                case BandTypes.RelLowerBandType:
                    m_CurrentTrendDescriptor = new RelBandDescriptor3(valuesCount, trendType, TrendDataType, bandType);
                    break;

                case BandTypes.RemainderBandType:
                    m_CurrentTrendDescriptor = new RemaiderBandDescriptor3(valuesCount, trendType, TrendDataType);
                    break;
            
                default: throw new ArgumentException("Unsupported band type");
            }
            m_ParamTags.Add(paramTag);

            trendDescriptor = m_CurrentTrendDescriptor;
            // OrderNumber is one-based: the first trend created gets 1, the third gets 3.
            trendDescriptor.OrderNumber = m_ParamTags.Count;

            m_CurrentTrendData = new TrendData3((ParamTag3)paramTag, trendDescriptor);
            trendData = m_CurrentTrendData;

            // Marks the trend as pending; its bytes reach the file only on the next
            // WriteLastTrendData.
            m_TrendCreated = true;
        }

        /// <summary>
        /// Loads a descriptor from the bytes between ParamDescriptorOffset and DataOffset.
        /// WriteLastTrendData writes the descriptor directly before the data, so the gap is its
        /// length: offsets 100 and 160 mean 60 bytes read from position 100. A data offset below
        /// the descriptor offset throws InvalidFormat.
        /// </summary>
        public ITrendDescriptor3 GetTrendDescriptor(int trendIndex)
        {
            if ((trendIndex == m_CurrentTrendDescriptorIndex) && (m_CurrentTrendDescriptor != null))
            {
                return m_CurrentTrendDescriptor;
            }

            // Writing a pending trend first fills in its offsets, so the trend just created can be
            // read back too.
            WriteLastTrendData();

            ParamTag3 paramTag = (ParamTag3)m_ParamTags[trendIndex];
            if (paramTag.DataOffset < paramTag.ParamDescriptorOffset)
            {
                throw new Astd3DataFileException(ResourceLoaderStr.GetString("InvalidFormat"));
            }
            m_File.CurrentDataPosition = (uint)paramTag.ParamDescriptorOffset;

            Byte[] buffer = null;
            m_File.ReadData((uint)(paramTag.DataOffset - paramTag.ParamDescriptorOffset), ref buffer);

            Astd3MemoryStream stream = new Astd3MemoryStream(buffer, CodePage);
            m_CurrentTrendDescriptor = TrendDescriptor3.ReadFromStream(stream, paramTag);
            m_CurrentTrendDescriptor.SetModifyFags(m_CanModify);
            m_CurrentTrendDescriptorIndex = trendIndex;
            return m_CurrentTrendDescriptor;
        }

        /// <summary>
        /// In read mode the data is stored as a 4-byte length followed by that many payload bytes,
        /// parsed into a fresh TrendData3. In create and read-write modes the object is instead
        /// constructed over m_File. The descriptor comes from GetTrendDescriptor, which reuses its
        /// own cache.
        /// </summary>
        public ITrendData3 GetTrendData(int trendIndex)
        {
            if ((trendIndex == m_CurrentTrendDataIndex) && (m_CurrentTrendData != null))
            {
                return m_CurrentTrendData;
            }

            WriteLastTrendData();
            
            ITrendDescriptor3 trendDescriptor = GetTrendDescriptor(trendIndex);
            ParamTag3 paramTag = (ParamTag3)m_ParamTags[trendIndex];

            switch (m_OpenMode)
            {
                case E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ:
                    {
                        m_File.CurrentDataPosition = (uint)paramTag.DataOffset;
                        Byte[] buffer = null;

                        m_File.ReadData(sizeof(UInt32), ref buffer);
                        // BitConverter reads the length in the platform's byte order.
                        UInt32 dataLength = BitConverter.ToUInt32(buffer, 0);

                        byte[] itemDataBuffer = null;
                        m_File.ReadData(dataLength, ref itemDataBuffer);

                        Astd3MemoryStream stream = new Astd3MemoryStream(itemDataBuffer, CodePage);

                        m_CurrentTrendData = new TrendData3(paramTag, trendDescriptor);
                        m_CurrentTrendData.ReadFromStream(stream);

                        m_CurrentTrendData.SetModifyFags(m_CanModify);
                        m_CurrentTrendDataIndex = trendIndex;
                        break;
                    }

                case E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE:
                    {
                        m_CurrentTrendData = new TrendData3(trendDescriptor, paramTag, m_File);
                        m_CurrentTrendData.SetModifyFags(m_CanModify);
                        m_CurrentTrendDataIndex = trendIndex;
                        break;
                    }

                case E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ_WRITE:
                    {
                        m_CurrentTrendData = new TrendData3(trendDescriptor, paramTag, m_File);
                        break;
                    }
            }
            return m_CurrentTrendData;
        }

        /// <summary>
        /// Linear scan returning the first match, so with duplicate tag IDs the lowest index wins;
        /// -1 when nothing matches.
        /// </summary>
        public Int32 GetIndexByTag(Int64 tagID)
        {
            Int32 index = NO_TREND_IN_FILE;
            for (int i = 0; i < m_ParamTags.Count; ++i)
            {
                if (m_ParamTags[i].Tag64.TagID == tagID)
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// The family is appended and written on close together with the others, in list order.
        /// </summary>
        public IFamily3 CreateFamily()
        {
            IFamily3 family = new Family3();
            m_Families.Add(family);
            return family;
        }

        /// <summary>
        /// Resets all file state so a reused instance starts each open empty.
        /// </summary>
        protected override void OnBeforeOpen(E_ASTD3_FILE_OPEN_MODE mode)
        {
            CleanVariables();
        }

        /// <summary>
        /// Create mode leaves the empty tables modifiable. Read and read-write accept only
        /// T3DataFile and BlackBox3 headers, parse the metadata, and then lock or unlock the
        /// objects. On any exception the state is reset, the objects are locked, the file is closed
        /// and the exception is rethrown with its stack intact. base.OnAfterOpen runs only when
        /// nothing threw.
        /// </summary>
        protected override void OnAfterOpen(E_ASTD3_FILE_OPEN_MODE mode)
        {
            try
            {
                switch (mode)
                {
                    case E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE:
                        SetModifyFags(true);
                        break;

                    case E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ:
                        {
                            Astd3DataFileTypes fileType = CheckFileTypeBase.GetFileType(m_File.Header.DataType);

                            switch (fileType)
                            {
                                case Astd3DataFileTypes.T3DataFile:
                                case Astd3DataFileTypes.BlackBox3:
                                    {
                                        Astd3MemoryStream stream = new Astd3MemoryStream(m_File.MetaData, CodePage);
                                        ReadMetaData(stream);
                                        SetModifyFags(false);
                                        break;
                                    }
                                default:
                                    throw new Astd3DataFileException(ResourceLoaderStr.GetString("InvalidFormat"));
                            }
                            break;
                        }

                    case E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ_WRITE:
                        {
                            Astd3DataFileTypes fileType = CheckFileTypeBase.GetFileType(m_File.Header.DataType);

                            switch (fileType)
                            {
                                case Astd3DataFileTypes.T3DataFile:
                                case Astd3DataFileTypes.BlackBox3:
                                    break;

                                default:
                                    throw new Astd3DataFileException(ResourceLoaderStr.GetString("InvalidFormat"));
                            }

                            Astd3MemoryStream stream = new Astd3MemoryStream(m_File.MetaData, CodePage);
                            ReadMetaData(stream);
                            SetModifyFags(true);
                            break;
                        }
                }
            }
            catch (Exception)
            {
                CleanVariables();
                SetModifyFags(false);

                m_File.Close();
                throw;
            }

            base.OnAfterOpen(mode);
        }

        /// <summary>
        /// In read mode nothing is written back. Otherwise the pending trend is written, unset time
        /// limits and time step get defaults, and the metadata and a new header carrying the code
        /// page and data type are stored on m_File.
        /// </summary>
        protected override void OnBeforeClose()
        {
            if (m_OpenMode == E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ)
            {
                return;
            }

            WriteLastTrendData();

            Astd3MemoryStream metaStream = new Astd3MemoryStream(CodePage);

            if (m_BeginTime == DateTime.MaxValue)
            {
                m_BeginTime = DateTime.Now;
            }

            if (m_EndTime == DateTime.MinValue)
            {
                m_EndTime = DateTime.Now;
            }

            if (m_TimeStep <= 0)
            {
                m_TimeStep = TimeSpan.FromSeconds(1.0f).Ticks;
            }

            WriteMetaData(metaStream);
            m_File.MetaData = metaStream.ToArray();
            m_File.Header = new ASTD3_FILE_HEADER
            {
                CodePage = CodePage,
                DataType = m_DataType
            };
        }

        protected override void OnAfterClose()
        {
            CleanVariables();
        }

        /// <summary>
        /// Returns every field to its empty state. The lists are new instances, so a list obtained
        /// earlier through ParamTags or Families is no longer the one the file uses.
        /// </summary>
        protected void CleanVariables()
        {
            m_BeginTime = DateTime.MaxValue;
            m_EndTime = DateTime.MinValue;
            m_TimeStep = 0;

            m_ParamTags = new List<IParamTag3>();
            m_Families = new List<IFamily3>();

            m_CurrentTrendDescriptor = null;
            m_CurrentTrendData = null;
            m_CurrentTrendDescriptorIndex = -1;
            m_CurrentTrendDataIndex = -1;

            m_SliceID = Guid.Empty;
            m_MachineID = 0;
            m_MachineUniqueID = Guid.Empty;
            m_MachineState = MachineStateTypes.Undefined;
            m_MachineName = String.Empty;
            m_HasRunningState = false;
        }

        /// <summary>
        /// Pushes the flag to every param tag, every family and the cached descriptor and data. The
        /// foreach loops cast each element to ParamTag3 or Family3.
        /// </summary>
        protected void SetModifyFags(bool canModify)
        {
            m_CanModify = canModify;
            foreach (ParamTag3 paramTag in m_ParamTags)
            {
                paramTag.SetModifyFags(m_CanModify);
            }

            foreach (Family3 family in m_Families)
            {
                family.SetModifyFags(m_CanModify);
            }

            if (m_CurrentTrendDescriptor != null)
            {
                m_CurrentTrendDescriptor.SetModifyFags(m_CanModify);
            }

            if (m_CurrentTrendData != null)
            {
                m_CurrentTrendData.SetModifyFags(canModify);
            }
        }

        /// <summary>
        /// Compares the header's file type with the type this instance was constructed for, so a
        /// trend-file instance rejects a black-box file and the reverse.
        /// </summary>
        private bool CheckFileFormat()
        {
            return CheckFileTypeBase.GetFileType(m_File.Header.DataType) == m_FileType;
        }

        private void CheckModify()
        {
            if (!m_CanModify)
            {
                throw new NotSupportedException("File description not allowed for modification");
            }
        }

        /// <summary>
        /// Writes the pending trend at m_File.CurrentDataPosition, descriptor first, then data, and
        /// records both offsets in its param tag. The CRC and end time are computed before the
        /// tag's times are merged into the file's limits.
        /// </summary>
        private void WriteLastTrendData()
        {
            if (!m_TrendCreated)
            {
                return;
            }

            ParamTag3 paramDescriptor = (ParamTag3)m_ParamTags[m_ParamTags.Count - 1];

            paramDescriptor.CalcCRC32(m_CurrentTrendDescriptor);
            paramDescriptor.CalcEndTime(m_CurrentTrendDescriptor.MaxValuesCount, m_CurrentTrendDescriptor.TimeStep); 

            Astd3FileStream stream = new Astd3FileStream(m_File, CodePage);
            
            if (m_BeginTime > paramDescriptor.BeginTime)
            {
                m_BeginTime = paramDescriptor.BeginTime;
            }

            if (m_EndTime < paramDescriptor.EndTime)
            {
                m_EndTime = paramDescriptor.EndTime;
            }

            // The time step is touched only when this trend spans the whole file range after
            // merging, and then the smaller positive step wins. The first trend always sets it,
            // since the sentinels make the range equal to its own. With a range 10:00–11:00 at
            // step 5, a trend 09:00–12:00 at step 10 widens the range but keeps step 5, while a
            // trend 10:30–10:45 leaves the step untouched.
            if ((m_BeginTime == paramDescriptor.BeginTime) && (m_EndTime == paramDescriptor.EndTime))
            {
                if ((m_TimeStep <= 0) || (m_TimeStep > m_CurrentTrendDescriptor.TimeStep))
                {
                    m_TimeStep = m_CurrentTrendDescriptor.TimeStep;
                }
            }

            // DataOffset is taken after the descriptor is written, so the difference between the
            // two offsets is the descriptor's length, which GetTrendDescriptor uses to read it.
            paramDescriptor.ParamDescriptorOffset = m_File.CurrentDataPosition;
            m_CurrentTrendDescriptor.WriteToStream(stream);

            paramDescriptor.DataOffset = m_File.CurrentDataPosition;
            m_CurrentTrendData.WriteToStream(stream);

            // Clearing the cache makes later GetTrendDescriptor and GetTrendData calls read the
            // trend back from the file.
            m_CurrentTrendDescriptor = null;
            m_CurrentTrendData = null;
            m_TrendCreated = false;
        }

        /// <summary>
        /// Each record is a type byte followed by its payload, in this fixed order, ending with
        /// EndOfMetaData. ReadMetaData accepts the records in any order.
        /// </summary>
        internal void WriteMetaData(Astd3Stream stream)
        {
            // Идентификатор конфигурации с которой
            // снимались данные.
            stream.Write((Byte)MetaDataType.SliceID);
            stream.Write(m_SliceID);

            // Дескриптор машины техпроцесса снимавшей данные.
            stream.Write((Byte)MetaDataType.MachineDescriptor);
            stream.Write(m_MachineID);
            stream.Write(m_MachineUniqueID);
            stream.WriteStr(m_MachineName);

            // Время начала и конца снимка данных.
            stream.Write((Byte)MetaDataType.TimeLimits);
            // Relabelling the time as UTC before ToFileTimeUtc stores its clock reading
            // unconverted, and ReadMetaData relabels it as local, so 10:00 local is read back as
            // 10:00. The field itself keeps the UTC kind afterwards.
            m_BeginTime = DateTime.SpecifyKind(m_BeginTime, DateTimeKind.Utc);
            stream.Write(m_BeginTime.ToFileTimeUtc());
            m_EndTime = DateTime.SpecifyKind(m_EndTime, DateTimeKind.Utc);
            stream.Write(m_EndTime.ToFileTimeUtc());

            // Дескрипторы трендов.
            stream.Write((Byte)MetaDataType.TrendDescriptors);
            // Counts are written as UInt32, matching the ReadUInt32 in ReadMetaData.
            stream.Write((UInt32)m_ParamTags.Count);
            foreach (ParamTag3 paramDescriptor in m_ParamTags)
            {
                WriteParamDescriptor(stream, paramDescriptor);
            }

            // Дескрипторы семейств.
            stream.Write((Byte)MetaDataType.FamilyDescriptors);
            stream.Write((UInt32)m_Families.Count);
            foreach (IFamily3 familyDescriptor in m_Families)
            {
                WriteFamilyDescriptor(stream, familyDescriptor);
            }

            // Наличик состояния Запущен
            stream.Write((Byte)MetaDataType.HasRunningState);
            // Written as 1 for true and 0 for false.
            stream.Write(Convert.ToByte(m_HasRunningState));

            // Состояние машины
            stream.Write((Byte)MetaDataType.MachineState);
            stream.Write((Int32)m_MachineState);

            // Шаг записи данных
            stream.Write((Byte)MetaDataType.TimeStep);
            stream.Write(m_TimeStep);

            // Окончание списка метаданных.
            stream.Write((Byte)MetaDataType.EndOfMetaData);
        }

        /// <summary>
        /// The field order here must match ReadParamDescriptor exactly. Times get the same UTC
        /// relabelling as the file's time limits, and the tag's own fields are changed by it.
        /// </summary>
        internal void WriteParamDescriptor(Astd3Stream stream, ParamTag3 paramDescriptor)
        {
            paramDescriptor.BeginTime = DateTime.SpecifyKind(paramDescriptor.BeginTime, DateTimeKind.Utc);
            paramDescriptor.EndTime = DateTime.SpecifyKind(paramDescriptor.EndTime, DateTimeKind.Utc);
            
            stream.Write(paramDescriptor.Tag64.TagID);
            stream.Write(paramDescriptor.CRC32);
            stream.Write(paramDescriptor.BeginTime.ToFileTimeUtc());
            stream.Write(paramDescriptor.EndTime.ToFileTimeUtc());
            stream.Write(paramDescriptor.ParamDescriptorOffset);
            stream.Write(paramDescriptor.DataOffset);
            stream.Write(paramDescriptor.MinValue);
            stream.Write(paramDescriptor.MaxValue);
            stream.Write(paramDescriptor.TimeTag.TagID);
        }

        /// <summary>
        /// Name, order number, identifier, then a UInt16 member count and each member's tag ID, the
        /// order ReadFamilyDescriptor expects.
        /// </summary>
        internal void WriteFamilyDescriptor(Astd3Stream stream, IFamily3 familyDescriptor)
        {
            stream.WriteStr(familyDescriptor.FamilyProperties.Name);
            stream.Write(familyDescriptor.FamilyProperties.OrderNumer);
            stream.Write(familyDescriptor.FamilyProperties.Identifier);
            
            stream.Write((UInt16)familyDescriptor.FamilyMembers.Length);
            foreach (Tag1 familyMember in familyDescriptor.FamilyMembers)
            {
                stream.Write(familyMember.TagID);
            }
        }

        /// <summary>
        /// Fills the fields from tagged records until EndOfMetaData. An unknown type byte throws
        /// InvalidMetaDataItem, and a repeated one throws MetaDataItemRepeated. A record that is
        /// absent leaves its fields as they were, which after OnBeforeOpen are the reset values.
        /// </summary>
        internal void ReadMetaData(Astd3Stream stream)
        {
            // The open hooks accept both file types; this check also requires the header type to
            // match the constructed one.
            if (!CheckFileFormat())
            {
                throw new Astd3DataFileException(ResourceLoaderStr.GetString("InvalidFormat"));
            }

            Byte[] metaDataTypes = (Byte[])Enum.GetValues(typeof(MetaDataType));
            // With values 0 to 8 this gives 9 bits; since the first value is 0, the type byte
            // itself serves as the bit index.
            BitArray isReadBefore = new BitArray((metaDataTypes[metaDataTypes.Length - 1] - metaDataTypes[0]) + 1, false);

            while (true)
            {
                Byte type = stream.ReadByte();

                if (!Enum.IsDefined(typeof(MetaDataType), type))
                {
                    throw new Astd3DataFileException(ResourceLoaderStr.GetString("InvalidMetaDataItem"));
                }

                if (isReadBefore[type])
                {
                    throw new Astd3DataFileException(ResourceLoaderStr.GetString("MetaDataItemRepeated"));
                }

                isReadBefore[type] = true;

                switch ((MetaDataType)type)
                {
                    case MetaDataType.SliceID:
                        {
                            m_SliceID = stream.ReadGuid();
                            break;
                        }

                    case MetaDataType.MachineDescriptor:
                        {
                            m_MachineID = stream.ReadUInt32();
                            m_MachineUniqueID = stream.ReadGuid();
                            m_MachineName = stream.ReadStr();
                            break;
                        }

                    case MetaDataType.TimeLimits:
                        {
                            m_BeginTime = DateTime.FromFileTimeUtc(stream.ReadInt64());
                            m_BeginTime = DateTime.SpecifyKind(m_BeginTime, DateTimeKind.Local);

                            m_EndTime = DateTime.FromFileTimeUtc(stream.ReadInt64());
                            m_EndTime = DateTime.SpecifyKind(m_EndTime, DateTimeKind.Local);
                            break;
                        }

                    case MetaDataType.TrendDescriptors:
                        {
                            UInt32 trendCount = stream.ReadUInt32();
                            // The list is replaced, not appended to, so only the trends in this
                            // record remain.
                            m_ParamTags = new List<IParamTag3>();

                            for (Int32 i = 0; i < trendCount; ++i)
                            {
                                ParamTag3 paramDescriptor;
                                ReadParamDescriptor(stream, out paramDescriptor);
                                m_ParamTags.Add(paramDescriptor);
                            }
                            break;
                        }

                    case MetaDataType.FamilyDescriptors:
                        {
                            UInt32 familyCount = stream.ReadUInt32();
                            m_Families = new List<IFamily3>();

                            for (Int32 i = 0; i < familyCount; ++i)
                            {
                                IFamily3 familyDescriptor;
                                ReadFamilyDescriptor(stream, out familyDescriptor);
                                m_Families.Add(familyDescriptor);
                            }
                            break;
                        }

                    case MetaDataType.HasRunningState:
                        {
                            // Any nonzero byte reads as true.
                            m_HasRunningState = Convert.ToBoolean(stream.ReadByte());
                            break;
                        }
                    
                    case MetaDataType.MachineState:
                        {
                            Int32 state = stream.ReadInt32();
                            // A value outside the defined MachineStateTypes members throws
                            // InvalidMachineState.
                            if (!Enum.IsDefined(typeof(MachineStateTypes), state))
                            {
                                throw new Astd3DataFileException(ResourceLoaderStr.GetString("InvalidMachineState"));
                            }

                            m_MachineState = (MachineStateTypes)state;

                            break;
                        }

                    case MetaDataType.TimeStep:
                        {
                            m_TimeStep = stream.ReadInt64();
                            break;
                        }

                    case MetaDataType.EndOfMetaData:
                        return;
                }
            }
        }

        /// <summary>
        /// Mirrors WriteParamDescriptor: times are read as UTC file times and relabelled as local,
        /// and the offsets are read as UInt64.
        /// </summary>
        internal void ReadParamDescriptor(Astd3Stream stream, out ParamTag3 paramDescriptor)
        {
            paramDescriptor = new ParamTag3();
            paramDescriptor.Tag64.TagID = stream.ReadInt64();
            paramDescriptor.CRC32 = stream.ReadUInt32();

            paramDescriptor.BeginTime = DateTime.FromFileTimeUtc(stream.ReadInt64());
            paramDescriptor.BeginTime = DateTime.SpecifyKind(paramDescriptor.BeginTime, DateTimeKind.Local);

            paramDescriptor.EndTime = DateTime.FromFileTimeUtc(stream.ReadInt64());
            paramDescriptor.EndTime = DateTime.SpecifyKind(paramDescriptor.EndTime, DateTimeKind.Local);

            paramDescriptor.ParamDescriptorOffset = stream.ReadUInt64();
            paramDescriptor.DataOffset = stream.ReadUInt64();

            paramDescriptor.MinValue = stream.ReadDouble();
            paramDescriptor.MaxValue = stream.ReadDouble();

            paramDescriptor.TimeTag.TagID = stream.ReadInt64();
        }

        internal void ReadFamilyDescriptor(Astd3Stream stream, out IFamily3 familyDescriptor)
        {
            familyDescriptor = new Family3();

            familyDescriptor.FamilyProperties.Name = stream.ReadStr();
            familyDescriptor.FamilyProperties.OrderNumer = stream.ReadInt32();
            familyDescriptor.FamilyProperties.Identifier = stream.ReadGuid();

            UInt16 familyMemberCount = stream.ReadUInt16();
            // The members are allocated before the loop fills in their tag IDs.
            familyDescriptor.CreateFamilyMembers(familyMemberCount);

            for (int i = 0; i < familyMemberCount; ++i)
            {
                familyDescriptor.FamilyMembers[i].TagID = stream.ReadInt64();
            }
        }

        #region ITndFile3 Members

        /// <summary>
        /// The explicit ITndFile3 members forward to the class's own SystemID, Open and Close.
        /// </summary>
        Astd3DataFileLib.ASTD3_SYSTEM_ID ITndFile3.SystemID
        {
            get
            {
                return this.SystemID;
            }
            set
            {
                this.SystemID = value;
            }
        }

        void ITndFile3.Open(String path, Astd3DataFileLib.E_ASTD3_FILE_OPEN_MODE mode)
        {
            this.Open(path, mode);
        }

        void ITndFile3.Close()
        {
            this.Close();
        }

        #endregion // ITndFile3 Members


        #region Base class overload stuff

        /// <summary>
        /// Reports the header data-type bytes chosen in the constructor.
        /// </summary>
        protected override Byte[] Astd3DataFileType
        {
            get
            {
                return m_DataType;
            }
        }

        #endregion // Base class overload stuff
  
    }
}
