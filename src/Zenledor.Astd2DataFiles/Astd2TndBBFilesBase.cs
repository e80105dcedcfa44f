/*
 * Holds the state of one opened trend file and the parsing helpers its readers share. Open clears
 * state, opens the file read-only, lets a derived class parse it in OnAfterOpen, then marks every
 * parameter read-only; if anything fails it clears state again and rethrows. Parameter, band and
 * family objects built by the readers keep a reference back to this object. CleanVariables resets
 * all fields to empty defaults and runs on construction, Open and Close.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using Astd3DataFileLib;
using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon;

namespace Zenledor.Astd2DataFiles
{
    public class Astd2TndBBFilesBase
    {
        internal Astd2TndBBFilesBase()
        {
            // Starts from the empty defaults, so the properties return empty arrays and fresh
            // objects rather than null before Open.
            CleanVariables();
        }

        /// <summary>
        /// Virtual so derived readers can reset their own fields as well; the override shown calls
        /// this base first.
        /// </summary>
        protected virtual void CleanVariables()
        {
            // Releases the handle left open by a previous Open before the state is dropped.
            if (m_File != null)
            {
                m_File.Dispose();
            }
            m_File = null;
            // Default used until the file's meta section supplies its own code page.
            m_CodePage = 1251;    // Cyrillic code page
            m_Identifier = new TndID(this);
            m_TmData = new TimeData(this);
            m_ParamData = new IParamASTD2Data[0];
            m_Families = new IFamily[0];
        }

        /// <summary>
        /// Hook that parses the freshly opened m_File; it does nothing here, and Astd2TndFile reads
        /// the headers and metadata in its override.
        /// </summary>
        protected virtual void OnAfterOpen()
        {
        }

        /// <summary>
        /// Maps a raw word linearly from the integer range IAges onto the float range FAges, and
        /// throws UndefinedFloatAges when FAges is null. Example: IAges 0..1000 and FAges 0..10
        /// give a factor of 0.01, so 250 becomes 2.5. When the integer range is a single value the
        /// factor stays 0 and every input maps to MinFloat.
        /// </summary>
        internal float ConvertWordToFloat(ParamData param, ushort value)
        {
            if (param.FAges == null)
            {
                throw new Astd2DataFileException(ResourceLoaderStr.GetString("UndefinedFloatAges"));
            }

            float factor = 0;
            if (param.IAges.MaxInt != param.IAges.MinInt)
            {
                factor = (float)(param.FAges.MaxFloat - param.FAges.MinFloat) / (param.IAges.MaxInt - param.IAges.MinInt);
            }
            return param.FAges.MinFloat + (value - param.IAges.MinInt) * factor;
        }

        /// <summary>
        /// Reads a band record's fixed fields in file order, checks them, then builds the band
        /// object that matches the declared type and copies the base parameter's names, value type
        /// and data into it. Band types 2 and 3 are accepted only when the internal type field is
        /// 3.
        /// </summary>
        internal BandData ReadBandTag(ParamData param, TndBBStream stream)
        {
            uint fileInternalType = stream.ReadUInt32();

            float tachoLowBandRatio = stream.ReadFloat();
            byte tachoChannelNumber = stream.ReadByte();
            ushort tachoParameterTagID = stream.ReadUInt16();
            string phaseTagPrefix = stream.ReadStr();

            // The band type is stored as an unsigned 32-bit field and reinterpreted as signed, so
            // 0xFFFFFFFF arrives as -1.
            BandTypes declaredBandType = (BandTypes)(int)(stream.ReadUInt32());
            float lowBandRange = stream.ReadFloat();
            float highBandRange = stream.ReadFloat();

            // Validating
            if (fileInternalType == 2)
            {
                throw new Astd2DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
            }
            if (phaseTagPrefix == null)
            {
                throw new Astd2DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
            }

            BandTypes bandType = BandTypes.Undefined;

            // Values outside -1 to 4 leave bandType as Undefined, and the next switch then takes
            // its default branch.
            switch((int)declaredBandType)
            {
                case -1:    // Undefined
                    throw new Astd2DataFileException(ResourceLoaderStr.GetString("IncorrectData"));

                case 0:    // General
                    bandType = declaredBandType;
                    break;

                case 1:    // NoCompare vs Direct
                    // An empty phase tag prefix marks a band with nothing to compare against.
                    if (String.IsNullOrEmpty(phaseTagPrefix))
                    {
                        bandType = BandTypes.NoCompare;
                    }
                    else
                    {
                        bandType = BandTypes.Direct;
                    }
                    break;

                case 2:    // Relative
                    if (fileInternalType != 3)
                    {
                        throw new Astd2DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
                    }
                    bandType = declaredBandType;
                    break;

                case 3:    // Relative
                    if (fileInternalType != 3)
                    {
                        throw new Astd2DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
                    }
                    bandType = declaredBandType;
                    break;

                case 4:    // Band For Remain
                    bandType = declaredBandType;
                    break;
            }

            // Creating
            IParamASTD2Data bandDataInt;

            switch ((int)bandType)
            {
                case 0:    // General
                case 1:    // NoCompare
                    {
                        BandDataTndBB band = new BandDataTndBB(this);
                        band.PProperties.ParameterValueType = param.PProperties.ParameterValueType;

                        bandDataInt = band;

                        break;
                    }

                case 2:
                case 3:    // Relative
                    {
                        RelBandDataTndBB band = new RelBandDataTndBB(this);
                        band.m_TachoChannelNumber = tachoChannelNumber;
                        band.TahcoParameterTag.TagID = tachoParameterTagID;
                        band.RBProperties.Multiplier = tachoLowBandRatio;
                        band.RBProperties.ParameterValueType = param.PProperties.ParameterValueType;

                        // Strips every '@' and parses the rest as a decimal tag ID, so "@12" gives
                        // phase tag 12; an empty remainder leaves PhaseTag unset.
                        Regex regex = new Regex("@");
                        string substring = regex.Replace(phaseTagPrefix, "");

                        if (substring.Length > 0)
                        {
                            Tag phaseTag = new Tag();
                            phaseTag.TagID = Convert.ToUInt32(substring);
                            band.PhaseTag = phaseTag;
                        }
                        
                        bandDataInt = band;

                        break;
                    }

                case 4:    // Band For Remain
                    {
                        // The prefix holds a comma-separated list such as "@3,@5", which becomes
                        // tags 3 and 5; empty items, as in "3,,5", are skipped.
                        phaseTagPrefix = phaseTagPrefix.Replace("@", "");
                        string[] aTagString = phaseTagPrefix.Split(',');

                        List<Tag> bandTagsList = new List<Tag>(aTagString.Length);

                        foreach (string tagString in aTagString)
                        {
                            if (tagString.Length > 0)
                            {
                                Tag bandTag = new Tag();
                                bandTag.TagID = Convert.ToUInt32(tagString);
                                bandTagsList.Add(bandTag);
                            }
                        }

                        RemainBandDataTndBB band = new RemainBandDataTndBB(this);
                        band.PProperties.ParameterValueType = param.PProperties.ParameterValueType;
                        band.BandTags = bandTagsList.ToArray();

                        bandDataInt = band;

                        break;
                    }

                default:
                    bandDataInt = new ParamDataTndBB(this);
                    break;
            }

            // These names are copied for every band type, before the cast below.
            bandDataInt.ValueTypeName = param.ValueTypeName;
            bandDataInt.UnitTypeName = param.UnitTypeName;
            bandDataInt.DirectionName = param.DirectionName;

            BandData band1 = bandDataInt as BandData;
            if (band1 != null)
            {
                // The band fields are set after GetDataFrom, so they take precedence over anything
                // it copies from the base parameter.
                band1.GetDataFrom(param);
                band1.BProperties.ParameterValueType = param.PProperties.ParameterValueType;
                band1.BProperties.BandType = bandType;
                band1.BProperties.LowBandRange = lowBandRange;
                band1.BProperties.HighBandRange = highBandRange;
            }

            return band1;
        }

        /// <summary>
        /// Reads the family's order number, name and member count, then one 16-bit tag ID for each
        /// member.
        /// </summary>
        internal virtual void ReadFamilyInfo(ref Family family, TndBBStream stream)
        {
            family = new Family(this);
            family.FamilyProperties.OrderNumer = (int)stream.ReadUInt32();
            family.FamilyProperties.Name = stream.ReadStr();

            uint numberOfMembers = stream.ReadUInt32();
            // Each member takes two bytes, so a count that needs more bytes than remain is
            // rejected before allocating; the long cast keeps count * 2 from overflowing. Example:
            // 10 members need 20 bytes.
            if ((long)numberOfMembers * 2 > stream.Size - stream.Position)
            {
                throw new Astd2DataFileException(ResourceLoaderStr.GetString("IncorrectData"));
            }

            Tag[] families = new Tag[numberOfMembers];
            for (int i = 0; i < families.Length; i++)
            {
                families[i] = new Tag();
                families[i].TagID = stream.ReadUInt16();
            }
            family.FamilyMembers = families;
        }

        public ASTD3_SYSTEM_ID SystemID
        {
            get { return m_SystemID; }
        }
        public ITndID Identifier
        {
            get { return m_Identifier; }
        }
        public ITimeData TmData
        {
            get { return m_TmData; }
        }
        public IFamily[] Families
        {
            get { return m_Families; }
        }

        public void Open(string FileName)
        {
            CleanVariables();
            try
            {
                // Cuts the name at the first NUL character, so "a.tnd\0xyz" becomes "a.tnd".
                for ( int i=0; i<FileName.Length; i++ )
                    if ( FileName[i]==0 ) {
                        FileName=FileName.Substring( 0, i );
                        break;
            }

                // The stream stays open after parsing because the derived reader reads trend
                // sections from it on demand later.
                m_File = new FileStream(FileName, FileMode.Open, FileAccess.Read);
                OnAfterOpen();
                foreach (IParamASTD2Data param in m_ParamData)
                {
                    ParamData p = (ParamData)param;
                    p.EnableReadOnly();
                }
            }
            catch (Exception exc)
            {
                // Drops any partly parsed state and disposes the file, then rethrows as a plain
                // Exception that keeps the message and carries the original as its inner
                // exception.
                CleanVariables();
                throw new Exception(exc.Message, exc);
            }
        }

        public void Close()
        {
            // Disposes the file and resets every field to its empty default.
            CleanVariables();
        }

        /// <summary>
        /// Open file handle, disposed and nulled by CleanVariables.
        /// </summary>
        protected FileStream m_File;
        /// <summary>
        /// Code page used to decode strings; the value in the meta section replaces the 1251
        /// default.
        /// </summary>
        protected uint m_CodePage;
        protected ASTD3_SYSTEM_ID m_SystemID;
        internal TndID m_Identifier;
        internal TimeData m_TmData;
        protected IFamily[] m_Families;
        /// <summary>
        /// Parameter metadata followed by band metadata; the derived reader keeps its trend data
        /// array parallel to this one.
        /// </summary>
        protected IParamASTD2Data[] m_ParamData;
    }
}
