/*
 * Loads the trend-conversion configuration of one online device from SQL and collects it into a
 * TrendConverterCfg. DoExecute runs three queries in sequence on the operation's SQL connection:
 * vibration channels, tachometer (RPM) channels and SAU regime-parameter channels. Each row is
 * added to the configuration, keyed by channel number. GetResult then hands out that single
 * object. Any exception is reported with the client and database names and rethrown. All three
 * commands are disposed in the finally block.
 */
using System;
using System.Text;
using System.Data.SqlClient;

using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDFObjects;
using Zenledor.VDEFacade;
using Zenledor.VDECommon;


namespace Zenledor.VDESrv.RT
{
    internal class GetTrendConverterCfgOperation : BaseOperation
    {
        protected Guid m_DeviceID;
        /// <summary>
        /// Created empty in the constructor and filled during DoExecute. If a query fails partway,
        /// it keeps only the rows added so far.
        /// </summary>
        protected TrendConverterCfg m_TrendConverterCfg;

        #region Data column indexes

        /// <summary>
        /// These ordinals must match the column order of the vibration SELECT. Reordering the
        /// SELECT list without updating them would read the wrong columns.
        /// </summary>
        private enum VibroCfgIndexes
        {
            ChannelNumber = 0,
            PointNumber,
            DirectionTypeSymbol,
            Suffix,
            DirectionTypeID,
            UnitTypeID
        }

        /// <summary>
        /// These ordinals follow the tachometer SELECT: channel number, point name, point number.
        /// </summary>
        private enum TachoCfgIndexes
        {
            ChannelNumber = 0,
            PointName,
            PointNumber
        }

        /// <summary>
        /// These ordinals follow the SAU SELECT; every threshold value is followed by its Have
        /// flag, as in the query.
        /// </summary>
        private enum SAUCfgIndexes
        {
            ChannelNumber = 0,
            PointName,
            UnitTypeID,
            MinValue,
            MaxValue,
            HighAlarmLevel,
            HaveHighAlarmLevel,
            HighWarningLevel,
            HaveHighWarningLevel,
            LowAlarmLevel,
            HaveLowAlarmLevel,
            LowWarningLevel,
            HaveLowWarningLevel
        }

        #endregion

        public GetTrendConverterCfgOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject,
            System.Guid deviceID)
            : base(parentOperation, contextObject)
        {
            // The localized operation name identifies this operation; the operation reads
            // structure under a read block and needs S rights.
            m_OperationName = ResourceLoaderStr.GetString("RTOpName_GetTrendConverterCfg");
            m_DeviceID = deviceID;
            m_TrendConverterCfg = new TrendConverterCfg();

            m_OperationAction = OperationActionType.StructRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.S;

            // DoExecute runs all its queries on m_SQLConnection, so SQL use is switched on here.
            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            SqlCommand cmdVibroCfg = null;
            SqlCommand cmdTachoPointCfg = null;
            SqlCommand cmdSAUCfg = null;

            try
            {
                // Set VibroPointCfg
                String vibroPointCfgSQL = @"
                    SELECT 
	                    ODVCL.CHANNEL_NUMBER, PNT.POINT_NUMBER, DT.DIRECTION_TYPE_SYMBOL, 
                        PNTS.SUFFIX, DT.DIRECTION_TYPE_ID, PS.UNIT_TYPE_ID
                    FROM
	                    TONLINE_DEVICES OD 
		                    JOIN TONL_DEV_VIBRO_CH_LINKS ODVCL ON OD.ONLINE_DEVICE_MODEL_ID=ODVCL.ONLINE_DEVICE_MODEL_ID
		                    JOIN TCHANNEL_PARAMETER_LINKS CPL ON ODVCL.CHANNEL_SETTING_ID=CPL.CHANNEL_SETTING_ID
		                    JOIN TPARAMETER_SETTINGS PS ON CPL.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
		                    JOIN TPOINT PNT ON ODVCL.POINT_ID=PNT.POINT_ID
		                    JOIN TPOINT_SETTINGS PNTS ON PNT.POINT_SETTING_ID=PNTS.POINT_SETTING_ID
		                    JOIN TCHANNEL_SETTINGS CHS ON ODVCL.CHANNEL_SETTING_ID=CHS.CHANNEL_SETTING_ID
		                    JOIN TDIRECTION_TYPES DT ON CHS.DIRECTION_TYPE_ID=DT.DIRECTION_TYPE_ID
                    WHERE
                        OD.ONLINE_DEVICE_ID=@DeviceID AND
                        PS.SIGNAL_TYPE_ID=@SignalTypeWave
                    ORDER BY 
	                    OD.LOGICAL_NUMBER, ODVCL.CHANNEL_NUMBER";


                cmdVibroCfg = new SqlCommand(vibroPointCfgSQL, m_SQLConnection);
                cmdVibroCfg.Parameters.Add(new SqlParameter("DeviceId", m_DeviceID));
                // The enum is passed as its integer value, to match the numeric SIGNAL_TYPE_ID
                // column.
                cmdVibroCfg.Parameters.Add(new SqlParameter("SignalTypeWave", (int)SignalTypes.Vibration));


                {
                    using (SqlDataReader reader = cmdVibroCfg.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The typed getters require the columns to be non-null and of the
                            // matching SQL type, otherwise SqlDataReader throws. The int channel
                            // and point numbers are cast to UInt32 for the configuration keys.
                            UInt32 channelNumber =(UInt32) reader.GetInt32(((int)VibroCfgIndexes.ChannelNumber));
                            UInt32 pointNumber = (UInt32)reader.GetInt32(((int)VibroCfgIndexes.PointNumber));
                            string directionTypeSymbol = reader.GetString((int)VibroCfgIndexes.DirectionTypeSymbol);
                            string suffix = reader.GetString(((int)VibroCfgIndexes.Suffix));
                            // The direction and unit IDs go through EnumerationConverter rather
                            // than a plain cast to become DirectionTypes and UnitTypes values.
                            DirectionTypes directionType =(DirectionTypes) 
                                EnumerationConverter.ConvertToEnumValue(typeof(DirectionTypes),reader.GetInt32((int)VibroCfgIndexes.DirectionTypeID));
                            UnitTypes unitType =(UnitTypes) 
                                EnumerationConverter.ConvertToEnumValue(typeof(UnitTypes),reader.GetInt32((int)VibroCfgIndexes.UnitTypeID));

                            // The configuration adds by channel number with SortedDictionary.Add,
                            // so two rows with the same channel number throw ArgumentException and
                            // abort the whole operation.
                            m_TrendConverterCfg.SetVibroPointCfg(
                                channelNumber, pointNumber, directionType, directionTypeSymbol, suffix, unitType);
                        }
                    }
                }

                // Set TachoPointCfg
                String tachoPointCfgSQL = @"
                    SELECT 
	                    ODTCL.CHANNEL_NUMBER, PNTS.NAME, PNT.POINT_NUMBER
                    FROM
	                    TONLINE_DEVICES OD 
		                    JOIN TONL_DEV_TACHO_CH_LINKS ODTCL ON OD.ONLINE_DEVICE_MODEL_ID=ODTCL.ONLINE_DEVICE_MODEL_ID
		                    JOIN TCHANNEL_PARAMETER_LINKS CPL ON ODTCL.CHANNEL_SETTING_ID=CPL.CHANNEL_SETTING_ID
		                    JOIN TPARAMETER_SETTINGS PS ON CPL.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
		                    JOIN TPOINT PNT ON ODTCL.POINT_ID=PNT.POINT_ID
		                    JOIN TPOINT_SETTINGS PNTS ON PNT.POINT_SETTING_ID=PNTS.POINT_SETTING_ID
                    WHERE
                        OD.ONLINE_DEVICE_ID=@DeviceID AND
                        PS.SIGNAL_TYPE_ID=@SignalTypeRPM
                    ORDER BY 
	                    OD.LOGICAL_NUMBER, ODTCL.CHANNEL_NUMBER";

                cmdTachoPointCfg = new SqlCommand(tachoPointCfgSQL, m_SQLConnection);
                cmdTachoPointCfg.Parameters.Add(new SqlParameter("DeviceId", m_DeviceID));
                cmdTachoPointCfg.Parameters.Add(new SqlParameter("SignalTypeRPM", (int)SignalTypes.RPM));

                {
                    using (SqlDataReader reader = cmdTachoPointCfg.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            UInt32 channelNumber =(UInt32) reader.GetInt32(((int)TachoCfgIndexes.ChannelNumber));
                            string pointName = reader.GetString(((int)TachoCfgIndexes.PointName));
                            UInt32 pointNumber =(UInt32) reader.GetInt32(((int)TachoCfgIndexes.PointNumber));

                            // The configuration uses the tacho name and point number later as the
                            // fallback-free answer for that channel.
                            m_TrendConverterCfg.SetTachoPointCfg(channelNumber, pointName, pointNumber);
                        }
                    }
                }

                // Set SAU Cfg
                
                String sauCfgSQL = @"

                    SELECT 
	                    ODSCL.CHANNEL_NUMBER, PNTS.NAME AS POINT_NAME, PS.UNIT_TYPE_ID, ODSCL.MIN_VALUE, ODSCL.MAX_VALUE,
	                    RS.HIGH_ALARM_LEVEL, RS.HAVE_HIGH_ALARM_LEVEL, RS.HIGH_WARNING_LEVEL, RS.HAVE_HIGH_WARNING_LEVEL, 
	                    RS.LOW_ALARM_LEVEL, RS.HAVE_LOW_ALARM_LEVEL, RS.LOW_WARNING_LEVEL, RS.HAVE_LOW_WARNING_LEVEL	
                    FROM
	                    TONLINE_DEVICES OD
		                    JOIN TONL_DEV_SAU_CH_LINKS ODSCL ON OD.ONLINE_DEVICE_MODEL_ID=ODSCL.ONLINE_DEVICE_MODEL_ID
		                    JOIN TCHANNEL_PARAMETER_LINKS CPL ON ODSCL.CHANNEL_SETTING_ID=CPL.CHANNEL_SETTING_ID
		                    JOIN TPARAMETER_SETTINGS PS ON CPL.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
		                    JOIN TPOINT PNT ON ODSCL.POINT_ID=PNT.POINT_ID
		                    JOIN TPOINT_SETTINGS PNTS ON PNT.POINT_SETTING_ID=PNTS.POINT_SETTING_ID
		                    LEFT OUTER JOIN TPARAMS_IN_MM_LINKS PIML ON PS.PARAMETER_SETTING_ID=PIML.SRC_PARAMETER_SETTING_ID
		                    LEFT OUTER JOIN TPARAMETER_SETTINGS PS1 ON PIML.DST_PARAMETER_SETTING_ID=PS1.PARAMETER_SETTING_ID
		                    LEFT OUTER JOIN TREGION_SETTINGS RS ON PS1.PARAMETER_SETTING_ID=RS.PARAMETER_SETTING_ID
                    WHERE
	                    OD.ONLINE_DEVICE_ID=@DeviceID AND
	                    PS.SIGNAL_TYPE_ID=@SignalTypeRegimeParameter
                    ORDER BY 
	                    ODSCL.CHANNEL_NUMBER";


                cmdSAUCfg = new SqlCommand(sauCfgSQL, m_SQLConnection);
                cmdSAUCfg.Parameters.Add(new SqlParameter("DeviceId", m_DeviceID));
                // The SAU rows are filtered to the regime-parameter signal type.
                cmdSAUCfg.Parameters.Add(new SqlParameter("SignalTypeRegimeParameter", (int)SignalTypes.RegimeParameter));
              
                {
                    using (SqlDataReader reader = cmdSAUCfg.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // These defaults, 0 and false, stand whenever the outer joins give
                            // NULL, so a missing region turns into disabled thresholds at zero.
                            Single highAlarmLevel=0, highWarningLevel=0, lowWarningLevel=0, lowAlarmLevel=0;
                            Boolean fHaveHighAlarmLevel=false, fHaveHighWarningLevel=false, fHaveLowWarningLevel=false, fHaveLowAlarmLevel=false;

                            UInt32 channelNumber =(UInt32) reader.GetInt32(((int)SAUCfgIndexes.ChannelNumber));
                            string pointName = reader.GetString(((int)SAUCfgIndexes.PointName));
                            // Here the unit ID is cast straight to UnitTypes, not passed through
                            // EnumerationConverter as in the vibration loop.
                            UnitTypes unitType = (UnitTypes) reader.GetInt32(((int)SAUCfgIndexes.UnitTypeID));

                            // Min and max come from the inner-joined channel link and are read
                            // without a null check.
                            Single min = reader.GetFloat(((int)SAUCfgIndexes.MinValue));
                            Single max = reader.GetFloat(((int)SAUCfgIndexes.MaxValue));

                            if (!reader.IsDBNull(((int)SAUCfgIndexes.HighAlarmLevel)))
                                highAlarmLevel = reader.GetFloat(((int)SAUCfgIndexes.HighAlarmLevel));

                            // The Have flags are read as smallint; any nonzero value counts as
                            // true, for example 1 or -1 gives true and 0 gives false.
                            if (!reader.IsDBNull(((int)SAUCfgIndexes.HaveHighAlarmLevel)))
                                fHaveHighAlarmLevel = (reader.GetInt16(((int)SAUCfgIndexes.HaveHighAlarmLevel)) == 0) ? false : true;

                            if (!reader.IsDBNull(((int)SAUCfgIndexes.HighWarningLevel)))
                                highWarningLevel = reader.GetFloat(((int)SAUCfgIndexes.HighWarningLevel));

                            if (!reader.IsDBNull(((int)SAUCfgIndexes.HaveHighWarningLevel)))
                                fHaveHighWarningLevel = (reader.GetInt16(((int)SAUCfgIndexes.HaveHighWarningLevel)) == 0) ? false : true;

                            if (!reader.IsDBNull(((int)SAUCfgIndexes.LowWarningLevel)))
                                lowWarningLevel = reader.GetFloat(((int)SAUCfgIndexes.LowWarningLevel));

                            if (!reader.IsDBNull(((int)SAUCfgIndexes.HaveLowWarningLevel)))
                                fHaveLowWarningLevel = (reader.GetInt16(((int)SAUCfgIndexes.HaveLowWarningLevel)) == 0) ? false : true;

                            if (!reader.IsDBNull(((int)SAUCfgIndexes.LowAlarmLevel)))
                                lowAlarmLevel = reader.GetFloat(((int)SAUCfgIndexes.LowAlarmLevel));

                            if (!reader.IsDBNull(((int)SAUCfgIndexes.HaveLowAlarmLevel)))
                                fHaveLowAlarmLevel = (reader.GetInt16(((int)SAUCfgIndexes.HaveLowAlarmLevel)) == 0) ? false : true;


                            // The configuration adds by channel number, so two SAU rows with one
                            // channel number throw ArgumentException. That happens when the outer
                            // joins find more than one region for a parameter.
                            m_TrendConverterCfg.SetSAUParamCfg(channelNumber, pointName, min,max, unitType,
                                highAlarmLevel, fHaveHighAlarmLevel,
                                highWarningLevel, fHaveHighWarningLevel,
                                lowWarningLevel, fHaveLowWarningLevel,
                                lowAlarmLevel, fHaveLowAlarmLevel);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The failure is reported with the client name and database name, and then
                // rethrown with throw; so the caller still sees the original exception and stack
                // trace.
                VDEFacade.VDException.Report(ex,
                    m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
            finally
            {
                // Each command is disposed only if it was created, since a failure can happen
                // before the later ones exist.
                if (cmdVibroCfg != null)
                    cmdVibroCfg.Dispose();

                if (cmdTachoPointCfg != null)
                    cmdTachoPointCfg.Dispose();

                if (cmdSAUCfg != null)
                    cmdSAUCfg.Dispose();
            }            
        }

        public override bool GetResult(out object Result)
        {
            // Result is always the same TrendConverterCfg instance, possibly partly filled, and
            // the return value is always false.
            Result = m_TrendConverterCfg;
            return false;
        }
    }
}
