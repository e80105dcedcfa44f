/*
 * Reads and writes the metadata block of a slice file and holds its identifier, time range, ID tag
 * links, parameters, bands and families in memory. Opening in read mode parses the metadata
 * through ReadMetaData, which calls the per-item readers. Closing after create writes everything
 * back through WriteMetaData and a fresh header. A shared modify flag is pushed down to every
 * child object and stays on only while a file is being loaded or created. Plain parameters and
 * bands live together in m_ParamData and are split by type when saved.
 */
namespace Zenledor.Astd3DataFiles
{
	using System;
	using System.Collections.Generic;
	using Zenledor.DomainObjects;
    using Zenledor.AstdFilesCommon;
	using Astd3DataFileLib;
	
	public class Astd3TndBBFilesBase : Astd3DataFilesBase
	{
        /// <summary>
        /// Passed to the base class as the file version, and also the highest data section format
        /// version CheckFileFormat accepts.
        /// </summary>
        private const int CURRENT_VERSION = 2;
        /// <summary>
        /// An all-ones 32-bit word marks an optional float as absent in the metadata. Readers
        /// compare the raw word before turning it into a float, so a stored float with this exact
        /// bit pattern reads back as absent.
        /// </summary>
        internal const uint UNDEFINED_FLOAT_VALUE = UInt32.MaxValue;
        protected  const uint META_DATA_FORMAT_VERSION = 1; 

        private TndID m_Identifier;
        private TimeData m_TmData;
        private IASTD3IDTagLink[] m_IDLinks;
        private IFamily[] m_Families;

        /// <summary>
        /// Becomes the DataType of the header built in OnBeforeCloseOnWrite.
        /// </summary>
        protected byte[] m_DataType;

        /// <summary>
        /// Filled from the first word of the data section by CheckFileFormat. On create,
        /// WriteEmptyDataSection writes its current value, which is 0 for a uint field until
        /// something assigns it.
        /// </summary>
        protected uint DATA_FORMAT_VERSION;

        /// <summary>
        /// Holds plain parameters and bands together. WriteMetaData and _CreateParameter tell them
        /// apart by whether an entry implements IBandASTD3Data.
        /// </summary>
        protected IParamASTD3Data[] m_ParamData;

        protected bool m_fCanModify;

        #region Constructor
        /// <summary>
        /// Starts with empty collections and modification switched off, so CheckModify throws until
        /// a file is opened.
        /// </summary>
        internal Astd3TndBBFilesBase(Astd3DataFileTypes fileType) : base(CURRENT_VERSION, fileType) 
        {
            CleanVariables();
            SetModifyFags(false);
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Gives fresh identifier and time objects bound to this file and zero-length arrays, so
        /// the collections are never null after a reset.
        /// </summary>
        protected virtual void CleanVariables()
        {
            m_Identifier = new TndID(this);
            m_TmData = new TimeData(this);
            
            m_ParamData = new IParamASTD3Data[0];
            m_IDLinks = new IASTD3IDTagLink[0];
            m_Families = new IFamily[0];
        }

        /// <summary>
        /// Pushes the flag down to every child object. Each foreach casts to the concrete type, so
        /// every element must be a ParamData, IDTagLink or Family, or an InvalidCastException is
        /// thrown.
        /// </summary>
        protected virtual void SetModifyFags(bool fCanModify)
        {
            m_fCanModify = fCanModify;

            m_Identifier.SetModifyFags(fCanModify);
            m_TmData.SetModifyFags(fCanModify);
            
            foreach (ParamData paramData in m_ParamData)
                paramData.SetModifyFags(fCanModify);

            foreach (IDTagLink idTagLink in m_IDLinks)
                idTagLink.SetModifyFags(fCanModify);

            foreach (Family family in m_Families)
                family.SetModifyFags(fCanModify);
        }

        /// <summary>
        /// Guard for mutating members. It throws NotSupportedException whenever the file is locked,
        /// which is the case outside of loading and creating.
        /// </summary>
        protected void CheckModify()
        {
            if (!m_fCanModify)
                throw new NotSupportedException();
        }

        /// <summary>
        /// On create, the data section starts with just the 4-byte format version, the same word
        /// CheckFileFormat reads back on open.
        /// </summary>
        protected virtual void WriteEmptyDataSection()
        {
            this.m_File.WriteData(BitConverter.GetBytes(this.DATA_FORMAT_VERSION));
        }
        #endregion
        
        #region Private Methods
        /// <summary>
        /// Accepts the file only if all three checks pass. The header's data type must map to this
        /// file type, the metadata version must be exactly 1, and the data section version must be
        /// no higher than CURRENT_VERSION. For example, a data version of 3 is rejected while 1 or
        /// 2 pass. The data version is read from a separate stream over the file's data, not from
        /// the metadata stream.
        /// </summary>
        private bool CheckFileFormat(TndBBStream stream)
        {
            if (CheckFileTypeBase.GetFileType(this.m_File.Header.DataType) != m_FileType)
                return false;

            if (stream.ReadUInt32() != META_DATA_FORMAT_VERSION)
                return false;

            TndBBFileStream dataStream = new TndBBFileStream(this.m_File, this.CodePage);

            this.DATA_FORMAT_VERSION = dataStream.ReadUInt32();
            if (this.DATA_FORMAT_VERSION > CURRENT_VERSION)
                return false;

            return true;
        }

        /// <summary>
        /// Clears whatever an earlier file left behind before the base opens the new one.
        /// Read-write mode is refused here.
        /// </summary>
        protected override void OnBeforeOpen(E_ASTD3_FILE_OPEN_MODE openMode)
        {
            CleanVariables();

            if (openMode == E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ_WRITE)
                throw new NotSupportedException();
        }

        /// <summary>
        /// Modification is enabled first so the metadata readers can fill the child objects. After
        /// create it is left on so the caller can populate the file; after read it is switched off
        /// again.
        /// </summary>
        protected override void OnAfterOpen(E_ASTD3_FILE_OPEN_MODE openMode)
        {
            try
            {
                SetModifyFags(true);

                if (openMode == E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_CREATE)
                {
                    WriteEmptyDataSection();
                    return;
                }

                if (openMode == E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ)
                    OnAfterOpenOnRead();

                SetModifyFags(false);
            }
            catch(Exception)
            {
                // On any failure, the object is reset to its empty, locked state and the file is
                // closed before the exception is passed on, so no half-loaded data remains.
                CleanVariables();
                SetModifyFags(false);
                this.m_File.Close();

                throw;
            }
        }

        protected virtual void OnAfterOpenOnRead()
        {
            // The metadata bytes come from the file as one block and are parsed from memory.
            TndBBMemoryStream memoryStream = new TndBBMemoryStream(this.m_File.MetaData, this.CodePage);

            ReadMetaData(memoryStream);
        }

        protected override void OnBeforeClose()
        {
            // Files opened for reading are never written back.
            if (this.m_OpenMode == E_ASTD3_FILE_OPEN_MODE.E_ASTD3_FILE_OPEN_READ)
                return;

            try
            {
                OnBeforeCloseOnWrite();
            }
            catch (Exception)
            {
                // If writing fails, the in-memory state is reset and the file is closed before the
                // exception is rethrown.
                this.OnAfterClose();
                this.m_File.Close();

                throw;
            }
        }

        protected virtual void OnBeforeCloseOnWrite()
        {
            // The metadata is built in memory first and then stored as a single block.
            TndBBMemoryStream memoryStream = new TndBBMemoryStream(this.CodePage);
            WriteMetaData(memoryStream);

            this.m_File.MetaData = memoryStream.ToArray();

            // A new header is built rather than the existing one being changed. Only the code page
            // and data type are set on it.
            ASTD3_FILE_HEADER header = new ASTD3_FILE_HEADER();
            header.CodePage = this.CodePage;
            header.DataType = this.m_DataType;

            this.m_File.Header = header;
        }

        /// <summary>
        /// Resets and locks this object before the base class runs its own close handling.
        /// </summary>
        protected override void OnAfterClose()
        {
            CleanVariables();
            SetModifyFags(false);

            base.OnAfterClose();
        }

        /// <summary>
        /// Grows m_ParamData by one and puts the new object in the last slot. The three band kinds
        /// are created with no signal type and float values. Any other band type gives a plain
        /// parameter, and bandType is switched to BT_PARAM. The band type is stored on the object
        /// only when it turns out to be a BandData.
        /// </summary>
        protected void _CreateParameter(BandTypes bandType, out IParamASTD3Data paramData)
        {
            int paramCount = m_ParamData.Length;
            Array.Resize(ref m_ParamData, paramCount + 1);

            switch(bandType)
            {
            case BandTypes.BT_BAND :
                BandData band = new BandDataTndBB(this);
                band.SignalType = SignalTypes.ST_NONE;
                band.BProperties.ParameterValueType = ValueTypes.VT_FLOAT;

                paramData = band;
                break;
            case BandTypes.BT_AB_RELCALC:
            case BandTypes.BT_REL_RELCALC:
                RelBandData relBand = new RelBandDataTndBB(this);
                relBand.SignalType = SignalTypes.ST_NONE;
                relBand.BProperties.ParameterValueType = ValueTypes.VT_FLOAT;

                paramData = relBand;
                break;
            case BandTypes.BT_RELATIVE:
                RemainBandData remainBand = new RemainBandDataTndBB(this);
                remainBand.SignalType = SignalTypes.ST_NONE;
                remainBand.BProperties.ParameterValueType = ValueTypes.VT_FLOAT;
                paramData = remainBand;
                break;
            default: 
                paramData = new ParamDataTndBB(this);
                bandType = BandTypes.BT_PARAM;
                break;
            }

            BandData bandData = paramData as BandData;
            if (bandData != null)
                bandData.BProperties.BandType = bandType;

            m_ParamData[paramCount] = paramData;
        }

        /// <summary>
        /// Widens the stored time range to include time. Utils.EmptyDateTime means unset. For
        /// example, if FirstTime is 10:00 and LastTime is 10:05, a time of 09:58 moves FirstTime to
        /// 09:58 and leaves LastTime as it is.
        /// </summary>
        protected void UpdateTimeData(DateTime time)
        {
            if (m_TmData.FirstTime == Utils.EmptyDateTime ||
                m_TmData.FirstTime > time)
                m_TmData.FirstTime = time;

            if (m_TmData.LastTime == Utils.EmptyDateTime ||
                m_TmData.LastTime < time)
                m_TmData.LastTime = time;
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Layout: the format version, the slice fields, a table of four uint offsets, then the ID
        /// links, parameters, bands and families, each section starting with its count. The offsets
        /// and the parameter and band counts are written as zeros first and filled in once the
        /// positions are known. ReadMetaData requires every section to begin exactly at its
        /// recorded offset.
        /// </summary>
        internal void WriteMetaData(TndBBStream stream)
        {
            stream.Write(META_DATA_FORMAT_VERSION);

            //slice
            stream.Write(this.m_Identifier.SliceID);
            // Times are stored as Windows file times, 64-bit values, and turned back with
            // DateTime.FromFileTime.
            stream.Write(this.m_TmData.FirstTime.ToFileTime());
            stream.Write(this.m_TmData.LastTime.ToFileTime());
            stream.Write((uint)this.m_Identifier.MachineID);
            stream.Write(this.m_Identifier.MachineUniqID);
            stream.WriteStr(this.m_Identifier.MachineName);
            stream.Write((uint)this.m_Identifier.DeviceID);

            //offsets table position
            uint offsetTableOffsetPosition = (uint)stream.Position;
            //offsets table
            stream.Write((uint)0); //ID links offset
            stream.Write((uint)0); //Parameters offset
            stream.Write((uint)0); //Bands Offsets
            stream.Write((uint)0); //Families Offset

            //id links
            uint idLinksOffset = (uint)stream.Position;
            stream.Write((uint)m_IDLinks.Length);
            for (int j = 0; j < m_IDLinks.Length; ++j)
                this.WriteIDTagLinkMetaData((IDTagLink)m_IDLinks[j], stream);

            //parameters
            uint paramCountSaveOffset = (uint)stream.Position;
            stream.Write((uint)0); //params count;
            uint paramCount = 0;
            // Only non-band entries are written in this pass. Bands follow in their own section,
            // so the saved order can differ from the order in m_ParamData.
            for (int i = 0; i < m_ParamData.Length; ++i)
                if (!(m_ParamData[i] is IBandASTD3Data))
                {
                    WriteParamMetaData((ParamData)m_ParamData[i], stream);
                    ++paramCount;
                }

            //bands
            uint bandCountSaveOffset = (uint)stream.Position;
            stream.Write((uint)0); //bands count
            uint bandCount = 0;
            for (int i = 0; i < m_ParamData.Length; ++i)
                if (m_ParamData[i] is IBandASTD3Data)
                {
                    WriteBandMetaData((BandData)(m_ParamData[i]), stream);
                    ++bandCount;
                }

            // Goes back to fill in the two counts, then returns to the end of the stream so the
            // families are appended after the bands.
            long endOffset = stream.Position;
            stream.Position = paramCountSaveOffset;
            stream.Write(paramCount);

            stream.Position = bandCountSaveOffset;
            stream.Write(bandCount);

            stream.Position = endOffset;

            //families
            uint familiesOffset = (uint)stream.Position;
            stream.Write((uint)this.m_Families.Length);
            for (int i = 0; i < m_Families.Length; ++i)
                WriteFamilyMetaData((Family)m_Families[i], stream);

            //offsets
            endOffset = stream.Position;
            // Fills in the offset table, then returns the position to the end of the stream.
            stream.Position = offsetTableOffsetPosition;

            //offsets table
            stream.Write(idLinksOffset);
            // The recorded parameter and band offsets point at their count words, which is where
            // ReadMetaData checks its position before reading each count.
            stream.Write(paramCountSaveOffset);
            stream.Write(bandCountSaveOffset);
            stream.Write(familiesOffset);

            stream.Position = endOffset;
        }

        /// <summary>
        /// Mirrors WriteMetaData field for field. Any mismatch between a recorded section offset
        /// and the actual stream position aborts the read with an IncorrectData error.
        /// </summary>
        internal void ReadMetaData(TndBBStream stream)
        {
            if (!this.CheckFileFormat(stream))
                throw new Astd3DataFileException(ResourceLoaderStr.GetString("InvalidFormat"));

            //slice           
            this.m_Identifier.SliceID = stream.ReadGuid();
            this.m_TmData.FirstTime = DateTime.FromFileTime(stream.ReadInt64());
            this.m_TmData.LastTime = DateTime.FromFileTime(stream.ReadInt64());
            this.m_Identifier.MachineID = (int)stream.ReadUInt32();
            this.m_Identifier.MachineUniqID = stream.ReadGuid();
            this.m_Identifier.MachineName = stream.ReadStr();
            this.m_Identifier.DeviceID = (int)stream.ReadUInt32();

            //offsets
            uint idLinksOffset = stream.ReadUInt32();
            uint paramOffset = stream.ReadUInt32();
            uint bandsOffset = stream.ReadUInt32();
            uint familiesOffset = stream.ReadUInt32();

            //id links
            if (idLinksOffset != stream.Position)
                throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));

            uint idLinksCount = stream.ReadUInt32();
            List<IASTD3IDTagLink> idLinks = new List<IASTD3IDTagLink>();
            for (uint i = 0; i < idLinksCount; ++i)
            {
                IDTagLink idLink = null;
                ReadIDTagLinkMetaData(ref idLink, stream);
                idLinks.Add(idLink);
            }
            m_IDLinks = idLinks.ToArray();

            //parameters
            if (paramOffset != stream.Position)
                throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));

            //parameters
            uint paramCount = stream.ReadUInt32();
            List<IParamASTD3Data> paramList = new List<IParamASTD3Data>();
            for (uint i = 0; i < paramCount; ++i)
            {
                ParamData paramData = null;
                ReadParamMetaData(ref paramData, stream);
                paramList.Add(paramData);
            }

            //bands
            if (bandsOffset != stream.Position)
                throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));

            //bands
            uint bandCount = stream.ReadUInt32();
            for(uint i = 0; i < bandCount; ++i)
            {
                BandData bandData = null;
                ReadBandMetaData(ref bandData, stream);
                paramList.Add(bandData);
            }
            // Bands are appended after the plain parameters and the combined array is then sorted
            // with ParamDataComparer, so the in-memory order does not depend on the section order
            // in the file.
            m_ParamData = paramList.ToArray();

            Array.Sort(m_ParamData, new ParamDataComparer());

            //families
            if (familiesOffset != stream.Position)
                throw new Astd3DataFileException(ResourceLoaderStr.GetString("IncorrectData"));

            //families
            uint familiesCount = stream.ReadUInt32();
            List<IFamily> families = new List<IFamily>();
            for (uint i = 0; i < familiesCount; ++i)
            {
                Family familiy = null;
                ReadFamilyMetaData(ref familiy, stream);
                families.Add(familiy);
            }
            m_Families = families.ToArray();

            return;
        }

        
        /// <summary>
        /// Per-parameter layout: tag, unit type, value type and signal type as ushorts, then the
        /// integer range, the float range and four alarm or warning levels, then name and data
        /// section offset. A missing float range or an unset level is written as
        /// UNDEFINED_FLOAT_VALUE.
        /// </summary>
        internal void WriteParamMetaData(ParamData param, TndBBStream stream)
        {
            stream.WriteTag(param.ParamTag);
            stream.Write((ushort)param.PProperties.UnitType);
            stream.Write((ushort)param.PProperties.ParameterValueType);
            stream.Write((ushort)param.SignalType);
            stream.Write(param.IAges.MinInt);
            stream.Write(param.IAges.MaxInt);
            if (param.FAges != null)
            {
                stream.Write(param.FAges.MinFloat);
                stream.Write(param.FAges.MaxFloat);
            }
            else
            {
                stream.Write(UNDEFINED_FLOAT_VALUE);
                stream.Write(UNDEFINED_FLOAT_VALUE);
            }

            if(param.PRegion.HaveHighWarningLevel)
                stream.Write(param.PRegion.HighWarningLevel);
            else
                stream.Write(UNDEFINED_FLOAT_VALUE);

            if (param.PRegion.HaveHighAlarmLevel)
                stream.Write(param.PRegion.HighAlarmLevel);
            else
                stream.Write(UNDEFINED_FLOAT_VALUE);

            if (param.PRegion.HaveLowWarningLevel)
                stream.Write(param.PRegion.LowWarningLevel);
            else
                stream.Write(UNDEFINED_FLOAT_VALUE);

            if (param.PRegion.HaveLowAlarmLevel)
                stream.Write(param.PRegion.LowAlarmLevel);
            else
                stream.Write(UNDEFINED_FLOAT_VALUE);

            stream.WriteStr(param.PProperties.Name);
            stream.Write(param.DataSectionOffset);
        }
        
        /// <summary>
        /// A float range object is created only when both the stored minimum and maximum are
        /// defined. If only one of them is defined, the parameter gets no float range at all.
        /// </summary>
        internal void ReadParamMetaData(ref ParamData param, TndBBStream stream)
        {
            param = new ParamDataTndBB(this);

            stream.ReadTag(param.ParamTag);
            param.PProperties.UnitType = (UnitTypes)stream.ReadUInt16();
            param.PProperties.ParameterValueType = (ValueTypes)stream.ReadUInt16();
            param.SignalType = (SignalTypes)stream.ReadUInt16();
            param.IAges.MinInt = stream.ReadUInt16();
            param.IAges.MaxInt = stream.ReadUInt16();

            uint minFloatInt = stream.ReadUInt32();
            uint maxFloatInt = stream.ReadUInt32();
            if (minFloatInt != UNDEFINED_FLOAT_VALUE && 
                maxFloatInt != UNDEFINED_FLOAT_VALUE)
            {
                param.CreateFAges();
                // Turns the raw 32-bit word back into a float by copying its bytes, keeping the
                // exact bit pattern.
                param.FAges.MinFloat = BitConverter.ToSingle(BitConverter.GetBytes(minFloatInt), 0);
                param.FAges.MaxFloat = BitConverter.ToSingle(BitConverter.GetBytes(maxFloatInt), 0);
            }

            minFloatInt = stream.ReadUInt32();
            // Each level's Have flag is rebuilt from whether its word is the undefined marker.
            param.PRegion.HaveHighWarningLevel = (minFloatInt != UNDEFINED_FLOAT_VALUE); 
            if (param.PRegion.HaveHighWarningLevel)
                param.PRegion.HighWarningLevel = BitConverter.ToSingle(BitConverter.GetBytes(minFloatInt), 0); 

            minFloatInt = stream.ReadUInt32();
            param.PRegion.HaveHighAlarmLevel = (minFloatInt != UNDEFINED_FLOAT_VALUE); 
            if (param.PRegion.HaveHighAlarmLevel)
                param.PRegion.HighAlarmLevel = BitConverter.ToSingle(BitConverter.GetBytes(minFloatInt), 0);

            minFloatInt = stream.ReadUInt32();
            param.PRegion.HaveLowWarningLevel = (minFloatInt != UNDEFINED_FLOAT_VALUE); 
            if (param.PRegion.HaveLowWarningLevel)
                param.PRegion.LowWarningLevel = BitConverter.ToSingle(BitConverter.GetBytes(minFloatInt), 0);

            minFloatInt = stream.ReadUInt32();
            param.PRegion.HaveLowAlarmLevel = (minFloatInt != UNDEFINED_FLOAT_VALUE); 
            if (param.PRegion.HaveLowAlarmLevel)
                param.PRegion.LowAlarmLevel = BitConverter.ToSingle(BitConverter.GetBytes(minFloatInt), 0);
            
            param.PProperties.Name = stream.ReadStr();
            param.DataSectionOffset = stream.ReadUInt32();
        }

        /// <summary>
        /// After the shared parameter fields, writes the tacho channel and tacho tag, which are 0
        /// and a null tag for non-relative bands. Then come the band type, the multiplier (0 if not
        /// relative), and the band range. A trailer kind ushort ends the record: 2 means a phase
        /// tag follows, 1 means a list of relative band records follows, and 0 means nothing
        /// follows.
        /// </summary>
        internal void WriteBandMetaData(BandData band, TndBBStream stream)
        {
            this.WriteParamMetaData(band, stream);
            RelBandData relBand = band as RelBandData;
            RemainBandData remainBand = band as RemainBandData;

            if (relBand != null)
            {
                stream.Write((byte)relBand.TachoChannelNumber);
                stream.WriteTag(relBand.TahcoParameterTag);
            }
            else
            {
                stream.Write((byte)0);
                stream.WriteTag(null);
            }

            
            stream.Write((ushort)band.BProperties.BandType);
            if (relBand != null)
                stream.Write(relBand.RBProperties.Multiplier);
            else
                stream.Write((float)0);


            stream.Write(band.BProperties.LowBandRange);
            stream.Write(band.BProperties.HighBandRange);

            // A relative band without a phase tag falls through to the later branches.
            if (relBand != null && relBand.PhaseTag != null)
            {
                stream.Write((ushort)2);
                stream.WriteTag(relBand.PhaseTag);
            }
            else if (remainBand != null)
            {
                stream.Write((ushort)1);
                this.WriteRemRelBandsMetaData(remainBand.Bands, stream);
            }
            else
                stream.Write((ushort)0);
        }

        /// <summary>
        /// Reads every field before picking the concrete class, so the stream ends up past the
        /// whole record whatever the band type is.
        /// </summary>
        internal void ReadBandMetaData(ref BandData band, TndBBStream stream)
        {
            ParamData param = null;
            ReadParamMetaData(ref param, stream);
            
            byte tachoChannelNumber = stream.ReadByte();
            Tag tahcoParameterTag = new Tag();
            stream.ReadTag(tahcoParameterTag);

            BandTypes bandType = (BandTypes)stream.ReadUInt16();
            float multiplier = stream.ReadFloat();
            float lowBandRange = stream.ReadFloat();
            float highBandRange = stream.ReadFloat();
            ushort tagsCount = stream.ReadUInt16();
            Tag phaseParameterTag = null;
            if(tagsCount == 2)
            {
                phaseParameterTag = new Tag();
                stream.ReadTag(phaseParameterTag);
            }

            List<RelBandRawData> remainBands = new List<RelBandRawData>();
            Tag[] tags;
            // When m_CurrentVersion is 1, a trailer of kind 1 is read as a tag list and then not
            // used. Any other version reads relative band records instead.
            switch(this.m_CurrentVersion)
            {
                case 1:
                    tags = null;
                    if (tagsCount == 1)
                    {
                        this.ReadTagsMetaData(ref tags, stream);
                    }
                    break;

                default:
                    if (tagsCount == 1)
                    {
                        remainBands = this.ReadRemRelBandsMetaData(stream);
                    }
                    else
                    {
                        remainBands = new List<RelBandRawData>();
                    }
                    break;
            }

                
            RelBandData relBand;
            RemainBandData remainBand;
            // The tacho, multiplier and phase fields are applied only to the two relative
            // calculation types. The collected records are applied only to BT_RELATIVE. For any
            // other band type value, band keeps the value passed in.
            switch(bandType)
            {
		        case BandTypes.BT_BAND: 
                    band = new BandDataTndBB(this);
                    break;

                case BandTypes.BT_REL_RELCALC:
                case BandTypes.BT_AB_RELCALC:
                    relBand = new RelBandDataTndBB(this);
                    relBand.TachoChannelNumber = tachoChannelNumber;
                    relBand.TahcoParameterTag = tahcoParameterTag;
                    relBand.RBProperties.Multiplier = multiplier;

                    if (tagsCount == 2)
                        relBand.PhaseTag = phaseParameterTag;

                    band = relBand;
                    break;
                case BandTypes.BT_RELATIVE:
                    remainBand = new RemainBandDataTndBB(this);
                    if (tagsCount == 1)
                    {
                        foreach(RelBandRawData rawData in remainBands)
                        {
                            IRelativeBandProperties relBndProps = remainBand.AddNewRelBandProperties();
                            relBndProps.RelProperties = rawData.RelBandProperties;
                            relBndProps.TachoChannelNumber = rawData.TachoChannelNumber;
                        }
                    }

                    band = remainBand;
                    break;
            }

			// The fields read into the temporary param are handed to the band through GetDataFrom.
			// Band type and range are set afterwards.
			if (band != null)
			{
				band.GetDataFrom(param);
				band.BProperties.BandType = bandType;
				band.BProperties.LowBandRange = lowBandRange;
				band.BProperties.HighBandRange = highBandRange;
			}
        }

        /// <summary>
        /// Layout: begin tag, end tag, then the link's GUID.
        /// </summary>
        internal void WriteIDTagLinkMetaData(IDTagLink tagLink, TndBBStream stream)
        {
            stream.WriteTag(tagLink.BeginTag);
            stream.WriteTag(tagLink.EndTag);
            stream.Write(tagLink.ID);
        }

        internal void ReadIDTagLinkMetaData(ref IDTagLink tagLink, TndBBStream stream)
        {
            tagLink = new IDTagLink(this);

            stream.ReadTag(tagLink.BeginTag);
            stream.ReadTag(tagLink.EndTag);
            tagLink.ID = stream.ReadGuid();
        }

        /// <summary>
        /// Layout: name, order number as uint, GUID identifier, then the member tags as a
        /// ushort-counted list.
        /// </summary>
        internal void WriteFamilyMetaData(Family family, TndBBStream stream)
        {
            stream.WriteStr(family.FamilyProperties.Name);
            stream.Write((uint)family.FamilyProperties.OrderNumer);
            stream.Write(family.FamilyProperties.Identifier);
            WriteTagsMetaData(family.FamilyMembers, stream);
        }
        
        internal void ReadFamilyMetaData(ref Family family, TndBBStream stream)
        {
            family = new Family(this);

            family.FamilyProperties.Name = stream.ReadStr();
            family.FamilyProperties.OrderNumer = (int)stream.ReadUInt32();
            family.FamilyProperties.Identifier = stream.ReadGuid();

            Tag[] tags = null;
            this.ReadTagsMetaData(ref tags, stream);

            family.FamilyMembers = tags;
        }

        /// <summary>
        /// The count is written as a ushort, matching the ReadUInt16 in ReadTagsMetaData.
        /// </summary>
        internal void WriteTagsMetaData(Tag[] tags, TndBBStream stream)
        {
            stream.Write((ushort)tags.Length);
            for(int i = 0; i < tags.Length; ++i)
                stream.WriteTag(tags[i]);
        }

        internal void ReadTagsMetaData(ref Tag[] tags, TndBBStream stream)
        {
            tags = new Tag[stream.ReadUInt16()];
            for(int i = 0; i <  tags.Length; ++i)
            {
                tags[i] = new Tag();
                stream.ReadTag(tags[i]);
            }
        }

        /// <summary>
        /// Layout: a ushort count, then for each record the tacho channel, band type as ushort,
        /// multiplier, low range and high range.
        /// </summary>
        internal void WriteRemRelBandsMetaData(IRelativeBandProperties[] bands, TndBBStream stream)
        {
            stream.Write((ushort)bands.Length);
            foreach (IRelativeBandProperties subRelBand in bands)
            {
                stream.Write(subRelBand.TachoChannelNumber);

                //RelBandProperties
                stream.Write((ushort)subRelBand.RelProperties.BandType);
                stream.Write(subRelBand.RelProperties.Multiplier);

                stream.Write(subRelBand.RelProperties.LowBandRange);
                stream.Write(subRelBand.RelProperties.HighBandRange);
            }
        }

        internal List<RelBandRawData> ReadRemRelBandsMetaData(TndBBStream stream)
        {
            List<RelBandRawData> remBands = new List<RelBandRawData>();
            ushort bndCount = stream.ReadUInt16();

            for (int i = 0; i < bndCount; ++i)
            {
                RelBandProperties relBndProps = new RelBandProperties();
                // The tacho channel is read as a ushort.
                ushort tachoChannelNum = stream.ReadUInt16();
                ushort relBndType = stream.ReadUInt16();
                relBndProps.BandType = (BandTypes)relBndType;

                relBndProps.Multiplier = stream.ReadFloat();

                relBndProps.LowBandRange = stream.ReadFloat();
                relBndProps.HighBandRange = stream.ReadFloat();

                RelBandRawData rawData = new RelBandRawData();
                rawData.TachoChannelNumber = tachoChannelNum;
                rawData.RelBandProperties = relBndProps;

                remBands.Add(rawData);
            }

            return remBands;
        }
        #endregion

		#region Public Properties
		public ITndID Identifier
		{
			get {return m_Identifier;}
		}

		public ITimeData TmData
		{
			get {return m_TmData;}
		}

		/// <summary>
		/// Returns the stored array itself, so changes made through it affect what WriteMetaData
		/// saves.
		/// </summary>
		public IASTD3IDTagLink[] IDLinks
		{
			get {return m_IDLinks;}
		}

		public IFamily[] Families
		{
			get {return m_Families;}
		}
		
		#endregion

		#region Public Methods
		/// <summary>
		/// Replaces all existing links with size new, empty links bound to this file. It returns
		/// the same array it stores, so the caller fills in the entries.
		/// </summary>
		public IASTD3IDTagLink[] CreateIDTagLinks(uint size)
		{
			m_IDLinks = new IASTD3IDTagLink[size];
			for(int i = 0; i < m_IDLinks.Length; ++i)
				m_IDLinks[i] = new IDTagLink(this);
			
			return m_IDLinks;
		}
            
		/// <summary>
		/// Replaces all existing families with size new Family objects and returns the array it
		/// stores.
		/// </summary>
		public IFamily[] CreateFamilies(uint size)
		{
			m_Families = new IFamily[size];
			for (int i = 0; i < m_Families.Length; ++i)
				m_Families[i] = new Family(this);

			return m_Families;
		}
		#endregion
	}
}
