/*
 * Parses trend files in which a fixed header gives absolute offsets to a metadata section and a
 * data section. OnAfterOpen walks the metadata in strict order (identity, organization, parameter
 * tags, band tags, families) and checks a marker before each part. It then scans the data section
 * to record where each parameter's samples lie, and creates one lazily loading TndValues per
 * parameter. Samples are read only when a TndValues asks, through ReadTrendData, which decodes
 * discrete or continuous blocks and keeps at most m_MaxTrendsInMemory of them loaded. The class is
 * exposed to COM with a dual interface.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using Astd3DataFileLib;
using Astd3DVLib;
using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon;

namespace Zenledor.Astd2DataFiles
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [GuidAttribute("EAC6EFD3-71EA-4532-8044-B5D206C6A3BE")]
    [ComVisible(true)]
    public class Astd2TndFile : Astd2TndBBFilesBase, ITndASTD2File, ITndASTD2FileVersion3
    {
        /// <summary>
        /// Eight bytes expected right after the meta section's marker and size; they are compared
        /// byte by byte with these characters.
        /// </summary>
        const string m_Signature_s = "ATMETA\0\0";

        /// <summary>
        /// Fixed header at the start of the file; MetaOffset and DataOffset are used directly as
        /// absolute stream positions.
        /// </summary>
        protected struct HeaderATMF
        {
            public UInt32 Sign;              // 3203338256  'ATMF'
            public UInt32 Version;
            public UInt32 SchemeOffset;
            public UInt32 MetaOffset;
            public UInt32 DataOffset;
        }

        /// <summary>
        /// Version is later overwritten by the meta section's own version, and that value decides
        /// whether the version-3 fields are read.
        /// </summary>
        protected HeaderATMF m_headerATMF;

        public Astd2TndFile()
        {
        }

        /// <summary>
        /// Also empties the trend arrays, so a reopened file starts with no sections loaded.
        /// </summary>
        protected override void CleanVariables()
        {
            base.CleanVariables();
            m_TrendData = new ITndValues[0];
            m_LoadedTrendData = new List<TndValues>();
        }

        protected override void OnAfterOpen()
        {
            // The stream wraps m_File directly, so every read here moves the file's own position.
            TndBBStream stream = new TndBBStream(m_File, m_CodePage);

            m_headerATMF.Sign = stream.ReadUInt32();
            if (m_headerATMF.Sign != 3203338256)
            {
                throw new Astd2DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
            }
            m_headerATMF.Version = stream.ReadUInt32();
            m_headerATMF.SchemeOffset = stream.ReadUInt32();
            m_headerATMF.MetaOffset = stream.ReadUInt32();
            m_headerATMF.DataOffset = stream.ReadUInt32();

            // Metadata starts at MetaOffset with its own marker, size and signature.
            stream.Position = m_headerATMF.MetaOffset;
            uint nextSect = stream.ReadUInt32();
            if (nextSect != 3203338257)   // 3203338257 'PMTA'
            {
                throw new Astd2DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
            }
            // The meta size is read only to move past it.
            UInt32 sizeOfMetaSect = stream.ReadUInt32();
            byte[] aSign;
            stream.Read((uint)m_Signature_s.Length, out aSign);
            for (int i=0; i<m_Signature_s.Length; i++)
            {
                if (aSign[i] != m_Signature_s[i])
                {
                    throw new Astd2DataFileException(ResourceLoaderStr.GetString("InvalidFormat"));
                }
            }
            // This version replaces the header's value and gates the running-state byte here and
            // the low alarm levels in ReadTagMInfo.
            m_headerATMF.Version = stream.ReadUInt32();
            // The code page is read here and applied to the stream at once, so every string after
            // this point is decoded with it.
            m_CodePage = stream.ReadUInt32();
            // Set CodePage
            stream.CodePage = m_CodePage;
            // Skipped header fields
            stream.ReadUInt32();
            stream.ReadUInt32();
            stream.ReadUInt32();
            stream.ReadUInt32();
            stream.ReadUInt32();
            // Together with the five 32-bit reads above, this passes 48 bytes: 20 read and
            // discarded, plus 28 jumped over.
            stream.Position += 28;
            if (m_headerATMF.Version >= 3)
            {
                // Only files of version 3 or later carry this byte; older files keep the field's
                // initial true.
                byte hasRunningState = stream.ReadByte();
                m_HasRunningState = Convert.ToBoolean(hasRunningState);
            }

            // Each following part opens with a 16-bit marker that must match, otherwise the file
            // is rejected.
            ushort nextSect2 = stream.ReadUInt16();
            if (nextSect2 != 62721)      // 62721  = OrgSect
            {
                throw new Astd2DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
            }
            // The organization, plant and workshop names are kept as zero-padded signed byte
            // buffers, not as strings.
            m_SystemID.OrganizationCode = stream.ReadUInt32();
            m_SystemID.OrganizationName = stream.ReadStrC();
            m_SystemID.PlantCode = stream.ReadUInt32();
            m_SystemID.PlantName = stream.ReadStrC();
            m_SystemID.WorkShopCode = stream.ReadUInt32();
            m_SystemID.WorkShopName = stream.ReadStrC();

            m_Identifier.m_MachineModelID = stream.ReadUInt32();
            m_Identifier.m_MachineModelName = stream.ReadStr();
            m_Identifier.m_MachineID = (int)stream.ReadUInt32();
            m_Identifier.m_MachineName = stream.ReadStr();

            // The count is read before the marker is checked; both come before the first tag
            // record.
            uint nextSect3 = stream.ReadUInt16();
            uint numberOfParams = stream.ReadUInt32();
            if (nextSect3 != 62722u)    // 62722 = TagMSect
            {
                throw new Astd2DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
            }
            // A count larger than the number of remaining bytes cannot fit, so it is rejected
            // before the array is allocated.
            if (numberOfParams > stream.Size - stream.Position)
            {
                throw new Astd2DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
            }
            m_ParamData = new IParamASTD2Data[numberOfParams];
            for (int i = 0; i < m_ParamData.Length; i++)
            {
                ParamData pd = null;
                ReadTagMInfo( ref pd, stream );
                m_ParamData[i] = pd;
            }
            uint nextSect4 = stream.ReadUInt16();
            if ( nextSect4 != 62724u ) // 62724 BandTagMSect
            {
                throw new Astd2DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
            }
            uint numberOfBands = stream.ReadUInt32();
            if (numberOfBands > stream.Size - stream.Position)
            {
                throw new Astd2DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
            }
            // Band records are appended after the plain parameters, so bands occupy indices
            // numberOfParams onward.
            Array.Resize(ref m_ParamData, m_ParamData.Length + (int)numberOfBands);
            for (uint i = numberOfParams; i < m_ParamData.Length; i++)
            {
                BandData bd = null;
                ReadBandTagMInfo( ref bd, stream);
                m_ParamData[i] = bd;
            }
            uint nextSect5 = stream.ReadUInt16();
            if ( nextSect5 != 62726u ) // 62726 = FamilySect
            {
                throw new Astd2DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
            }
            uint numberOfFamilies = stream.ReadUInt32();
            if (numberOfFamilies > stream.Size - stream.Position)
            {
                throw new Astd2DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
            }
            m_Families = new IFamily[numberOfFamilies];
            for (uint i = 0; i < m_Families.Length; i++)
            {
                Family family = null;
                // The override checks a marker for each family before the shared base reader runs.
                ReadFamilyInfo( ref family, stream );
                m_Families[i] = family;
            }

            // --- Data Sections
            ReadDataSectionsHeader();
            // Prepare trend data
            m_TrendData = new ITndValues[m_ParamData.Length];
            // The trend objects are created after ReadDataSectionsHeader has sorted m_ParamData,
            // so m_TrendData[i] belongs to m_ParamData[i] in the final order, which
            // GetTrendDataByTag relies on.
            for (int i = 0; i<m_TrendData.Length; i++ )
            {
                m_TrendData[i] = new TndValues(this, (ParamData)(m_ParamData[i]));
            }
        }

        /// <summary>
        /// Reads one parameter tag record, in fixed field order, into a new ParamDataTndBB. The
        /// float range is read before the region levels because ConvertWordToFloat needs FAges.
        /// Each Have flag is set only when its converted level lies above MinFloat, so a raw word
        /// that maps to MinFloat marks the level as absent. Low levels exist only in files of
        /// version 3 or later.
        /// </summary>
        internal void ReadTagMInfo( ref ParamData param, TndBBStream stream)
        {
            param = new ParamDataTndBB(this);
            ushort nextSect4 = stream.ReadUInt16();
            if (nextSect4 != 62723)               // 62723 = TagSect
            {
                throw new Astd2DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
            }
            
            //PTag
            param.ParamTag.TagID = (uint)stream.ReadUInt16();
            param.ParamTag.Name = stream.ReadStr();
            //MPProps
            param.MPProperties.Number = (int)stream.ReadByte();
            //ChProps
            param.ChProperties.Direction = (DirectionTypes)(int)stream.ReadUInt32();
            param.m_DirectionName = stream.ReadStr();
            //ModProps
            param.ModProperties.Suffix = stream.ReadStr();
            //Prop
            param.PProperties.UnitType = (UnitTypes)(int)stream.ReadUInt32();
            param.m_UnitTypeName = stream.ReadStr();
            //IAges
            param.m_IAges.m_MinInt = stream.ReadUInt16();
            param.m_IAges.m_MaxInt = stream.ReadUInt16();

            param.m_FAges.m_MinFloat = stream.ReadFloat();
            param.m_FAges.m_MaxFloat = stream.ReadFloat();
            //Reg 
            param.PRegion.HighWarningLevel = ConvertWordToFloat( param, stream.ReadUInt16() );
            param.PRegion.HaveHighWarningLevel = param.PRegion.HighWarningLevel > param.m_FAges.m_MinFloat;
            param.PRegion.HighAlarmLevel = ConvertWordToFloat(param, stream.ReadUInt16());
            param.PRegion.HaveHighAlarmLevel = param.PRegion.HighAlarmLevel > param.m_FAges.m_MinFloat;
            //Prop:2
            param.PProperties.ParameterValueType = (ValueTypes)(int)stream.ReadUInt32();
            param.m_ValueTypeName = stream.ReadStr();
            //Reg:2
            if (m_headerATMF.Version >= 3)
            {
                param.PRegion.LowWarningLevel = ConvertWordToFloat(param, stream.ReadUInt16());
                param.PRegion.HaveLowWarningLevel = param.PRegion.LowWarningLevel > param.m_FAges.m_MinFloat;
                param.PRegion.LowAlarmLevel = ConvertWordToFloat(param, stream.ReadUInt16());
                param.PRegion.HaveLowAlarmLevel = param.PRegion.LowAlarmLevel > param.m_FAges.m_MinFloat;
            }
        }

        /// <summary>
        /// A band record consists of a band marker, a complete tag record for the base parameter,
        /// then the band-specific fields that ReadBandTag reads.
        /// </summary>
        internal void ReadBandTagMInfo( ref BandData band, TndBBStream stream)
        {
            ushort nextSect4 = stream.ReadUInt16();
            if (nextSect4 != 62725)     // 62725 = BandTagSect
            {
                throw new Astd2DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
            }
            ParamData param = null;
            ReadTagMInfo(ref param, stream);
            band = ReadBandTag( param, stream );
        }

        /// <summary>
        /// Checks the marker for this family, then reads the family with the shared base reader.
        /// </summary>
        internal override void ReadFamilyInfo(ref Family family, TndBBStream stream)
        {
            ushort sect = stream.ReadUInt16();
            if (sect != 62727)     // 62727 = FamilySect
            {
                throw new Astd2DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
            }
            base.ReadFamilyInfo(ref family, stream);
        }

        /// <summary>
        /// Walks the data section once and reads only each partition header. For each one it finds
        /// the parameter by tag ID, records the trend type and the position and size of its sample
        /// block, then jumps past the block. No samples are read here, and the method ends by
        /// sorting m_ParamData by data position.
        /// </summary>
        private void ReadDataSectionsHeader()
        {
            TndBBStream stream = new TndBBStream( m_File, m_CodePage );
            stream.Position = m_headerATMF.DataOffset;
            uint nextSect = stream.ReadUInt32();
            if ( nextSect != 3203338258u )     // 3203338258 = 'ATAD'
            {
                throw new Astd2DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
            }
            // Read only to advance the stream.
            uint reserved1 = stream.ReadUInt32();
            uint numberOfParams = stream.ReadUInt32();
            // This count is read from the data section independently of the metadata count, and
            // each partition must name a known tag ID.
            for (uint i = 0; i < numberOfParams; i++)
            {
                ushort sect = stream.ReadUInt16();
                if (sect != 65281u)   // 65281 = PartionHeader
                {
                    throw new Astd2DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
                }
                ushort tagID = stream.ReadUInt16();
                // The general size counts from just after this field, so it includes the trend
                // type and the three reserved words read next.
                uint a_general_size = stream.ReadUInt32();
                long header_start = stream.Position;
                uint a_trend_type = stream.ReadUInt32();
                // reserved
                stream.ReadUInt16();
                stream.ReadUInt16();
                stream.ReadUInt16();

                ParamData param = null;
                foreach (ParamData p in m_ParamData)
                {
                    if (p.ParamTag.TagID == tagID)
                    {
                        param = p;
                        break;
                    }
                }
                if (param == null)
                {
                    throw new Astd2DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
                }
                switch (a_trend_type)
                {
                    case 3203338241:
                        param.m_TrendType = TrendTypes.CONTINUOUS;
                        break;

                    case 3203338242:
                        param.m_TrendType = TrendTypes.DISCRETE;
                        break;

                    default:
                        throw new Astd2DataFileException(String.Format(ResourceLoaderStr.GetString("InvalidFieldValue"), "IParamData::TrendType"));
                }
                param.DataSectionPosition = stream.Position;
                // Subtracts the 10 header bytes read since header_start; for example, a general
                // size of 1010 leaves a 1000-byte sample block.
                param.DataSectionSize = a_general_size - (param.DataSectionPosition - header_start);
                // Negative sizes, and blocks that would run past the end of the file, are
                // rejected.
                if (param.DataSectionSize < 0 || param.DataSectionSize > stream.Size - param.DataSectionPosition)
                {
                    throw new Astd2DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
                }
                // Skips the samples so the next partition header is read next.
                stream.Position = stream.Position + param.DataSectionSize;
            }
            // Sorting of m_ParamData according to the file position
            Array.Sort(m_ParamData, new ParamDataComparer());
        }

        /// <summary>
        /// Loads one parameter's block into a buffer at its recorded position and decodes it into
        /// trendData according to the trend type. Parsing then runs on a memory stream over that
        /// buffer, not on the file.
        /// </summary>
        internal void ReadTrendData(TndValues trendData)
        {
            ParamData param = trendData.ParamData;
            byte[] aSectionData = new byte[param.DataSectionSize];
            m_File.Position = param.DataSectionPosition;
            m_File.Read( aSectionData, 0, aSectionData.Length);
            TndBBStream stream = new TndBBStream( aSectionData, m_CodePage );

            switch (param.TrendType)
            {
                case TrendTypes.DISCRETE:
                    ReadDiscretteTrendValues( trendData, stream );
                    break;
                
                case TrendTypes.CONTINUOUS:
                    ReadContinuousTrendValues( trendData, stream );
                    break;

                default:
                    throw new Astd2DataFileException(String.Format(ResourceLoaderStr.GetString("InvalidFieldValue"), "IParamData::TrendType"));
            }
            // Optimization: keep only the last loaded file section
            m_LoadedTrendData.Remove(trendData);
            // The entry is removed first so a reloaded trend is not counted twice. With
            // m_MaxTrendsInMemory at 1, loading any other trend clears the values of the trend
            // loaded before it, and that trend reads its block again when next accessed.
            if (m_LoadedTrendData.Count >= m_MaxTrendsInMemory)
            {
                m_LoadedTrendData[0].ClearValues();
                m_LoadedTrendData.RemoveAt(0);
            }
            m_LoadedTrendData.Add(trendData);
        }

        /// <summary>
        /// Discrete blocks list per-sample time offsets and raw values separately. Both counts are
        /// byte sizes and each item takes 4 bytes, so 40 time bytes give 10 timestamps. Each time
        /// is the block's start time plus its offset in milliseconds, and every sample is marked
        /// valid. Word values are stored as 32-bit fields and truncated to 16 bits.
        /// </summary>
        private static void ReadDiscretteTrendValues( TndValues trendData, TndBBStream stream )
        {
            // reserved 1
            stream.ReadUInt32();
            // reserved 2
            stream.ReadUInt16();

            DateTime creatingData = Utils.SystemTimeToDateTime(stream.ReadSystemTime());
            uint numberOfTimeValues = stream.ReadUInt32();
            uint numberOfWordValues = stream.ReadUInt32();
            // The long sum keeps the two counts from overflowing uint before they are compared
            // with the remaining bytes.
            if ((long)numberOfTimeValues + numberOfWordValues > stream.Size - stream.Position)
            {
                throw new Astd2DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
            }

            uint numberOfTrendItemsWithTime = numberOfTimeValues / 4;
            uint numberOfTrendItemsWithoutTime = numberOfWordValues / 4;

            DateTime[] aTime = new DateTime[numberOfTrendItemsWithTime];
            ValidityDataTypes[] aValidity = new ValidityDataTypes[numberOfTrendItemsWithTime];
            ushort[] aWordValues = new ushort[numberOfTrendItemsWithoutTime];

            for (int i = 0; i < numberOfTrendItemsWithTime; i++)      
            {
                TimeSpan duration = TimeSpan.FromMilliseconds(stream.ReadUInt32());
                aTime[i] = creatingData + duration;
                aValidity[i] = ValidityDataTypes.Valid;
            }
            for (int i = 0; i < numberOfTrendItemsWithoutTime; i++)
            {
                aWordValues[i] = (ushort)stream.ReadUInt32();
            }
            // Prepare data
            trendData.SetWordValues( aTime, aValidity, aWordValues );
        }

        /// <summary>
        /// Continuous blocks store a start time, a fixed interval and an item count, and the
        /// timestamps are rebuilt as start plus i intervals. For example, 500 ms and 3 items give
        /// start, +0.5 s and +1 s. The rest of the block is kept compressed and decoded only when
        /// word or float values are requested.
        /// </summary>
        private void ReadContinuousTrendValues( TndValues trendData, TndBBStream stream )
        {
            // reserved 1
            stream.ReadUInt32();
            // reserved 2
            stream.ReadUInt16();

            DateTime creatingData = Utils.SystemTimeToDateTime(stream.ReadSystemTime());
            TimeSpan m_Duration = TimeSpan.FromMilliseconds(stream.ReadUInt32());
            uint numberOfTrendItems = stream.ReadUInt32();

            DateTime[] aTime = new DateTime[numberOfTrendItems];
            ValidityDataTypes[] aValidity = new ValidityDataTypes[numberOfTrendItems];
            if (aTime.Length > 0)
            {
                aTime[0] = creatingData;
                aValidity[0] = ValidityDataTypes.Valid;
            }
            for (int i = 1; i < aTime.Length; i++)
            {
                aTime[i] = aTime[i - 1] + m_Duration;
                aValidity[i] = ValidityDataTypes.Valid;
            }
            byte[] aData;
            // Takes every remaining byte of the block as compressed data.
            stream.Read( (uint)(stream.Size - stream.Position), out aData);
            
            // Prepare data
            trendData.SetCompressedWordValues( aTime, aValidity, aData );
        }

        #region ITndASTD2FileVersion3 Members

        /// <summary>
        /// The same array that TrendData runs parallel to, sorted by data section position once
        /// Open has finished.
        /// </summary>
        public IParamASTD2Data[] TrendMetaData
        {
            get { return m_ParamData; }
        }

        public ITndValues[] TrendData
        {
            get { return m_TrendData; }
        }

        public bool HasRunningState
        {
            get { return m_HasRunningState; }
        }

        /// <summary>
        /// Linear search by tag ID: trendData stays null when no parameter matches, and the first
        /// match wins if IDs repeat.
        /// </summary>
        public void GetTrendDataByTag(uint tagID, out ITndValues trendData)
        {
            trendData = null;
            for ( int i=0; i<m_ParamData.Length; i++ )
            {
                if (m_ParamData[i].ParamTag.TagID == tagID)
                {
                    trendData = m_TrendData[i];
                    break;
                }
            }
        }
        /// <summary>
        /// Largest number of TndValues that ReadTrendData keeps with decoded values at one time.
        /// </summary>
        const uint m_MaxTrendsInMemory = 1;

        ITndValues[] m_TrendData;
        /// <summary>
        /// Loaded trends in load order, oldest first; the oldest is cleared when the limit is
        /// reached.
        /// </summary>
        List<TndValues> m_LoadedTrendData;
        /// <summary>
        /// Starts as true; only files of version 3 or later overwrite it.
        /// </summary>
        private bool m_HasRunningState = true;

        #endregion
    }
}
