/*
 * Holds, per channel number, the vibration, tachometer and SAU parameter settings of one device
 * and answers COM callers through ITrendConverterCfg. The Set methods fill three sorted maps; in
 * this document they are filled once by GetTrendConverterCfgOperation. The interface methods look
 * up a channel and return fallback values when it is missing: -1 for numeric IDs and tags, "" or a
 * localized default for names. Booleans go out as bytes 0x01 or 0x00.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

using Zenledor.DeviceDataConverters;
using Zenledor.DomainObjects;
using Zenledor.TagConversionUtilsLib;
using Zenledor.VDECommon;


namespace Zenledor.VDESrv.RT
{
    [ComVisible(true)]
    [Guid("F5606DBB-2C3B-4D51-8C5F-DB07B94095B6")]
    [ClassInterface(ClassInterfaceType.None)]
    [Serializable]
    internal class TrendConverterCfg : ITrendConverterCfg
    {
        /// <summary>
        /// Vibration settings keyed by channel number; read by the point code, tag, unit type and
        /// full-config methods.
        /// </summary>
        private SortedDictionary<uint, VibroCfg> m_VibroPointCfg = new SortedDictionary<uint, VibroCfg>();
        private SortedDictionary<uint, TachoCfg> m_TachoPointCfg = new SortedDictionary<uint, TachoCfg>();
        /// <summary>
        /// SAU settings keyed by parameter number, which is the channel number from the SAU query.
        /// </summary>
        private SortedDictionary<uint, SAUCfg> m_SAUCfg = new SortedDictionary<uint, SAUCfg>();


        public TrendConverterCfg() { }


        public void SetVibroPointCfg(uint channelNumber, uint pointNumber, 
            DirectionTypes directionType, string directionTypeSymbol, string suffix, UnitTypes unitType)
        {
            VibroCfg vCfg = new VibroCfg();
            vCfg.PointNumber = pointNumber;

            vCfg.DirectionType = directionType;
            vCfg.DirectionTypeSymbol = directionTypeSymbol;
            vCfg.Suffix = suffix;

            vCfg.UnitType = unitType;

            // Add throws ArgumentException if the channel already has a vibration entry, so each
            // channel can be set once only.
            m_VibroPointCfg.Add(channelNumber, vCfg);
        }

        public void SetTachoPointCfg(uint channelNumber, string tachoPointName, uint pointNumber)
        {
            TachoCfg tachoCfg = new TachoCfg();
            tachoCfg.PointName = tachoPointName;
            tachoCfg.PointNumber = pointNumber;

            // Add rejects a second entry for the same channel with ArgumentException.
            m_TachoPointCfg.Add(channelNumber, tachoCfg);
        }

        public void SetSAUParamCfg(uint parameterNumber, string name,
            float min, float max, UnitTypes unitType,
            float highAlarmLevel, Boolean haveHighAlarmLevel,
            float highWarningLevel, Boolean haveHighWarningLevel,
            float lowWarningLevel, Boolean haveLowWarningLevel,
            float lowAlarmLevel, Boolean haveLowAlarmLevel)
        {
            SAUCfg cfg = new SAUCfg();

            cfg.Name = name;

            cfg.UnitType = unitType;

            cfg.Min = min;
            cfg.Max = max;

            // Every SAU entry gets its own region object, even when all Have flags are false.
            cfg.Region = new ParamRegionProperties();
            cfg.Region.HighAlarmLevel = highAlarmLevel;
            cfg.Region.HaveHighAlarmLevel = haveHighAlarmLevel;

            cfg.Region.HighWarningLevel = highWarningLevel;
            cfg.Region.HaveHighWarningLevel = haveHighWarningLevel;

            cfg.Region.LowWarningLevel = lowWarningLevel;
            cfg.Region.HaveLowWarningLevel = haveLowWarningLevel;

            cfg.Region.LowAlarmLevel = lowAlarmLevel;
            cfg.Region.HaveLowAlarmLevel = haveLowAlarmLevel;

            // Add throws ArgumentException on a repeated parameter number.
            m_SAUCfg.Add(parameterNumber, cfg);
        }

        
        
        #region ITrendConverterCfg Members

        void ITrendConverterCfg.GetVibroPointCode(uint channelNumber, out string vibroPointCode)
        {
            if (m_VibroPointCfg.ContainsKey(channelNumber))
            {
                VibroCfg cfg = m_VibroPointCfg[channelNumber];
                // The code is built from the stored point number, direction symbol and suffix,
                // using the vibration value and signal types.
                vibroPointCode = CommonRoutines.MakeParamName(
                    "",
                    ValueTypes.Vibration,
                    SignalTypes.Vibration,
                    (int)cfg.PointNumber, 
                    cfg.DirectionTypeSymbol, 
                    cfg.Suffix);
            }
            else
                vibroPointCode = CommonRoutines.MakeParamName(
                   "",
                    ValueTypes.Vibration,
                    SignalTypes.Vibration,
                   0,
                   "",
                   "");
        }

        void ITrendConverterCfg.GetTachoPointName(uint channelNumber, out string tachoPointName)
        {
            if (m_TachoPointCfg.ContainsKey(channelNumber))
            {
                TachoCfg cfg = m_TachoPointCfg[channelNumber];
                tachoPointName = cfg.PointName;
            }
            else
                tachoPointName = String.Format(
                    ResourceLoaderStr.GetString("RTMsg_TrendTachoChannelDefaultName"),channelNumber);
        }

        void ITrendConverterCfg.GetSAUParamCfg(uint parameterNumber,
            out byte isFound, out string name,
            out float min, out float max, out int unitTypeID,
            out float highAlarmLevel, out byte haveHighAlarmLevel,
            out float highWarningLevel, out byte haveHighWarningLevel,
            out float lowWarningLevel, out byte haveLowWarningLevel,
            out float lowAlarmLevel, out byte haveLowAlarmLevel
            )
        {
            // isFound tells a real entry (0x01) apart from the all-zero fallback, since zero
            // thresholds are also valid values.
            if (m_SAUCfg.ContainsKey(parameterNumber))
            {
                SAUCfg cfg = m_SAUCfg[parameterNumber];
                isFound = 0x01;
                name = cfg.Name;
                unitTypeID = (int)cfg.UnitType;
                min = cfg.Min;
                max = cfg.Max;
                highAlarmLevel = cfg.Region.HighAlarmLevel;

                // Each Have flag is turned into a byte 0x01 or 0x00 for COM callers.
                if (cfg.Region.HaveHighAlarmLevel)
                    haveHighAlarmLevel = 0x01;
                else		
                    haveHighAlarmLevel = 0x00;

                highWarningLevel = cfg.Region.HighWarningLevel;

                if (cfg.Region.HaveHighWarningLevel)
                    haveHighWarningLevel = 0x01;
                else		
                    haveHighWarningLevel = 0x00;

                lowWarningLevel = cfg.Region.LowWarningLevel;
                if (cfg.Region.HaveLowWarningLevel)
                    haveLowWarningLevel = 0x01;
                else		
                    haveLowWarningLevel = 0x00;

                lowAlarmLevel = cfg.Region.LowAlarmLevel;

                if (cfg.Region.HaveLowAlarmLevel)
                    haveLowAlarmLevel = 0x01;
                else		
                    haveLowAlarmLevel = 0x00;
                    
            }
            else
            {
                isFound = 0x00;
                name = "";
                // The unit type -1 marks "no unit" for a missing parameter, matching the other
                // lookups' -1 fallback.
                unitTypeID = -1;

                min = 0;
                max = 0;

                highAlarmLevel = 0;
                haveHighAlarmLevel = 0x00;

                highWarningLevel = 0;
                haveHighWarningLevel = 0x00; 

                lowWarningLevel = 0;
                haveLowWarningLevel = 0x00;

                lowAlarmLevel = 0;
                haveLowAlarmLevel = 0x00;
            }
        }

        void ITrendConverterCfg.GetVibroParameterTag(
            uint channelNumber, byte parameterNumber, byte tagID, out long tag)
        {
            
            // The tag packs the point number, narrowed to ushort, the tag ID, the direction type
            // as a byte and the parameter number. A channel without vibration settings gives -1.
            if (m_VibroPointCfg.ContainsKey(channelNumber))
            {
                VibroCfg cfg = m_VibroPointCfg[channelNumber];
                tag = TagConverter.MakeVibroParameterIntTag((ushort)cfg.PointNumber,
                    (ParameterTagIDs)tagID, (byte)cfg.DirectionType, parameterNumber);
            }
            else
                tag = -1;
        }

        void ITrendConverterCfg.GetTachoParameterTag(uint channelNumber, byte tagID, out long tag)
        {
            if (m_TachoPointCfg.ContainsKey(channelNumber))
            {
                TachoCfg cfg = m_TachoPointCfg[channelNumber];
                // The tacho tag uses only the point number and tag ID; -1 means the channel has no
                // tacho settings.
                tag = TagConverter.MakeTachoParameterIntTag(
                          (ushort)cfg.PointNumber, (ParameterTagIDs)tagID);
            }
            else 
                tag = -1;
        }

        /// <summary>
        /// Returns the stored unit as an int, or -1 when the channel has no vibration entry.
        /// </summary>
        void ITrendConverterCfg.GetVibroPointUnitType(uint channelNumber, out int unitType)
        {
            if (m_VibroPointCfg.ContainsKey(channelNumber))
            {
                VibroCfg value = m_VibroPointCfg[channelNumber];
                unitType = (int)value.UnitType;
            }
            else
                unitType = -1;
        }

        void ITrendConverterCfg.GetVibroPointCfg(uint channelNumber, out uint pointNumber, out int directionType, out string directionTypeSymbol, out string suffix, out int unitType)
        {
            if (m_VibroPointCfg.ContainsKey(channelNumber))
            {
                VibroCfg value = m_VibroPointCfg[channelNumber];
                pointNumber = value.PointNumber;
                directionType = (int)value.DirectionType;
                directionTypeSymbol = value.DirectionTypeSymbol;
                suffix = value.Suffix;
                unitType = (int)value.UnitType;
            }
            else
            {
                // A missing channel returns point 0, -1 for both enum IDs and empty strings, so
                // the caller must check directionType or unitType for -1.
                pointNumber = 0;
                directionType = -1;
                directionTypeSymbol = "";
                suffix = "";
                unitType = -1;
            }
        }

        #endregion
    }
}
