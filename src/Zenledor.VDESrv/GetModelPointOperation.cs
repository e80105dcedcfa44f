/*
 * Loads, for a list of point setting ids, the stored model of each measurement point from SQL
 * Server and builds one ExtendedModelPointDO per point: its properties and optional slide bearing,
 * its rolling bearings, gearings and channels, and the wave and envelope parameters bound to those
 * channels. DoExecute runs six readers per point in a fixed order on m_SQLConnection. The first
 * reader creates the point's entry in m_Result, and the later ones look that entry up by the same
 * id and fill it in. Channels, waves and envelopes are cached in dictionaries for the whole run,
 * so a channel or parameter reached from several points is a single shared object. A failure is
 * reported, clears the result and is rethrown; GetResult hands back the dictionary keyed by point
 * setting id.
 */
using System;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;
using System.Collections.Generic;
using System.Data;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// m_Result and the three caches are created with the instance and are only ever added to,
    /// never cleared, so everything loaded by one DoExecute call stays in them.
    /// </summary>
    internal class GetModelPointOperation : BaseOperation
    {
        #region Constructors
        /// <summary>
        /// The id list is kept by reference and iterated later in DoExecute. A null list makes that
        /// foreach throw, which the catch there reports and rethrows. The constructor also marks
        /// the operation as a structural read, requesting BlockForStructRead and S rights on the
        /// current handler, and flags SQL use because every reader below runs on m_SQLConnection.
        /// </summary>
        public GetModelPointOperation(BaseOperation parentOperation,
            IDCObject_MainProperties contextObject, List<Guid> pointSettingID)
            : base(parentOperation, contextObject)
        {
            m_PointSettingsID = pointSettingID;

            //Set operation name
            m_OperationName = ResourceLoaderStr.GetString("GetModelPointOperation");

            //Определяем тип операции и требования к клиентам
            m_OperationAction = OperationActionType.StructRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            m_CurrentHandler.Rights = ReqRights.S;

            m_UseSQL = true;
        }
        #endregion

        #region Overriders
        /// <summary>
        /// Hands back the m_Result dictionary itself, not a copy, and returns true in every case.
        /// Before DoExecute runs the dictionary is empty, and after DoExecute fails Result is null.
        /// </summary>
        public override bool GetResult(out Object Result)
        {
            Result = m_Result;
            return true;
        }

        public override void DoExecute()
        {
            try
            {              
                // Order matters inside each point. ReadPointModels must come first because the
                // next three readers index m_Result[pointID] and throw KeyNotFoundException when
                // no entry exists. ReadChannels must precede ReadWaves and ReadEnvelopes because
                // those look up m_Channels[chanID]. A repeated id in the list makes
                // ReadPointModels add an existing key, which throws ArgumentException.
                foreach (Guid pointID in m_PointSettingsID)
                {
                    ReadPointModels(pointID);
                    ReadRollingBearings(pointID);
                    ReadGearings(pointID);
                    ReadChannels(pointID);
                    ReadWaves(pointID);
                    ReadEnvelopes(pointID);
                }
            }
            catch (Exception e)
            {
                // The error is reported with the client and database names, and the partial result
                // is dropped so GetResult returns null. It is then rethrown as a plain Exception
                // with the same message, so callers find the original exception type only through
                // InnerException.
                VDException.Report(e, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                m_Result = null;
                throw new Exception(e.Message, e);
            }
        }
        #endregion

        #region Methods

        #region Private
        /// <summary>
        /// Ordinals of the columns in ReadPointModels' SELECT list, which must keep the same order
        /// as the query. The tenth column, INVERSE_TRNS_VALUES, has no entry and is read by name.
        /// </summary>
        private enum PointModelIndexes : int
        {
            OrderID             = 0,
            PointSettingID      = 1,
            Name                = 2,
            Suffix              = 3,
            Comment             = 4,
            Clearance           = 5,
            Transducer_Value1   = 6,
            Transducer_Value2   = 7,
            Rotation_Number     = 8,
        }

        /// <summary>
        /// Adds one entry to m_Result keyed by POINT_SETTING_ID. The WHERE clause pins that value
        /// to pointID, so the key matches what the later readers look up. The inner join with
        /// TPOINT_EM_SETTINGS_LINKS means a point without such a link returns no row, and then the
        /// next reader fails on the missing key. Each row is added with Dictionary.Add, so the
        /// query must yield at most one row per point; a second row, for example from several links
        /// through the left joins, repeats the key and throws.
        /// </summary>
        protected void ReadPointModels(Guid pointID)
        {
            SqlCommand cmd = null;
            SqlDataReader rdr = null;

            try
            {
                cmd = new SqlCommand(
                @"
                SELECT 
                    PNTS.ORDER_ID, PNTS.POINT_SETTING_ID, PNTS.NAME, PNTS.SUFFIX, PNTS.COMMENT,
	                BS.GAP, BS.TRANSDUCER_VALUE1, BS.TRANSDUCER_VALUE2, 
	                RS.ROTATION_NUMBER, BS.INVERSE_TRNS_VALUES 
                FROM
	                TPOINT_SETTINGS(NOLOCK) PNTS
	                JOIN TPOINT_EM_SETTINGS_LINKS(NOLOCK) PESL ON PNTS.POINT_SETTING_ID = PESL.POINT_SETTING_ID
	                LEFT JOIN TEM_POINT_BEARING_SETTINGS_LINKS EM_BS ON EM_BS.POINT_SETTING_ID = PNTS.POINT_SETTING_ID
	                LEFT JOIN TBEARING_SETTINGS BS ON BS.BEARING_SETTING_ID = EM_BS.BEARING_SETTING_ID
	                LEFT JOIN TROTATION_SETTINGS RS ON RS.ROTATION_SETTING_ID = EM_BS.ROTATION_SETTING_ID
                WHERE
                    PNTS.POINT_SETTING_ID = @POINT_SETTING_ID",
                m_SQLConnection);

                cmd.Parameters.Add(new SqlParameter("@POINT_SETTING_ID", pointID));

                rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    ModelPointProperties modelPointProperty = new ModelPointProperties();
                    ModelPointDO modelPoint = new ModelPointDO();
                    ExtendedModelPointDO result = new ExtendedModelPointDO();

                    modelPointProperty.Identifier = rdr.GetGuid((int)PointModelIndexes.PointSettingID);
                    modelPointProperty.Name = rdr.GetString((int)PointModelIndexes.Name);
                    modelPointProperty.Suffix = rdr.GetString((int)PointModelIndexes.Suffix);
                    // A null comment becomes an empty string. Name and suffix are read with
                    // GetString, which throws SqlNullValueException on a database null, so those
                    // two columns must be filled.
                    modelPointProperty.Comments = rdr.IsDBNull((int)PointModelIndexes.Comment) ? "" : rdr.GetString((int)PointModelIndexes.Comment);

                    modelPointProperty.PointOrderNumber = rdr.GetInt32((int)PointModelIndexes.OrderID);

                    // A non-null GAP is taken as the sign that a bearing settings row was joined.
                    // With no link, the left joins return nulls and result.SlideBearing is simply
                    // not set. Once GAP is present, both transducer values are read without a null
                    // check, so they must be non-null too.
                    if (!rdr.IsDBNull((int)PointModelIndexes.Clearance))
                    {
                        SlideBearingDO slideBearing = new SlideBearingDO();

                        slideBearing.Properties.Clearance = rdr.GetFloat((int)PointModelIndexes.Clearance);
                        slideBearing.Properties.TrnsRefValue1 = rdr.GetFloat((int)PointModelIndexes.Transducer_Value1);
                        slideBearing.Properties.TrnsRefValue2 = rdr.GetFloat((int)PointModelIndexes.Transducer_Value2);
                        // Read by name through Convert.ToBoolean, which turns a bit or any nonzero
                        // number into true. A database null here throws InvalidCastException.
                        slideBearing.Properties.TheNearerShaftTheGreaterTrnsValue = Convert.ToBoolean(rdr["INVERSE_TRNS_VALUES"]);

                        if (!rdr.IsDBNull((int)PointModelIndexes.Rotation_Number))
                            slideBearing.RotationNumber = rdr.GetInt32((int)PointModelIndexes.Rotation_Number);

                        // Change flags are reset only after every value, including the optional
                        // rotation number, has been assigned, so no assignment on this bearing
                        // follows the reset.
                        slideBearing.Properties.ResetChangeFlag();
                        slideBearing.ResetChanges();

                        result.SlideBearing = slideBearing;
                    }

                    // Reset before the properties are attached and the entry is stored, with every
                    // field of the point already assigned.
                    modelPointProperty.ResetChangeFlag();
                    modelPoint.Properties = modelPointProperty;

                    result.PointDO = modelPoint;

                    m_Result.Add(modelPointProperty.Identifier, result);
                }
            }
            finally
            {
                if (rdr != null)
                {
                    rdr.Close();
                    rdr.Dispose();
                }

                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Reaches the point setting through element model links and TPOINT, then follows the
        /// bearing settings to the catalogue record, its manufacturer and its type; the type must
        /// match on both type id and manufacturer id. A bearing lacking a manufacturer or a
        /// matching type drops out of the inner joins. Each row appends a new RollingBearingDO with
        /// no de-duplication, so if several TPOINT rows share this setting, the bearing appears
        /// once per such row, in POINT_NUMBER order.
        /// </summary>
        protected void ReadRollingBearings(Guid pointID)
        {
            SqlCommand cmd = null;
            SqlDataReader rdr = null;

            try
            {
                cmd = new SqlCommand(
                @"
                SELECT
	                PS.POINT_SETTING_ID,
                    RB.ROLLING_BEARING_ID, RB.NAME, RB.ADDITIONAL_NAME, RB.SOURCE, RB.COMMENT, RB.BPFI, RB.BPFO, 
                    RB.BSF, RB.FTF, RB.INNER_RING_DIAMETER, RB.OUTER_RING_DIAMETER, 
                    RB.CONTACT_ANGLE, RB.ROLLING_ELEMENTS_DIAMETER, RB.ROLLING_ELEMENTS_NUMBER, 
                    MF.MANUFACTURER_NAME, TP.ROLLING_BEARING_TYPE_NAME, 
	                RS.ROTATION_NUMBER
                FROM 
                -- ТОЧКИ ЭЛЕМЕНТА АГРЕГАТА
                TELEMENT_MODEL_IN_MM_SETTINGS EM_M 
                INNER JOIN TPOINT_ELEMENT_MM_LINKS PEL ON PEL.ELEMENT_MODEL_IN_MM_SETTING_ID = EM_M.ELEMENT_MODEL_IN_MM_SETTING_ID
                INNER JOIN TPOINT P ON P.POINT_ID = PEL.POINT_ID
                INNER JOIN TPOINT_SETTINGS PS ON PS.POINT_SETTING_ID = P.POINT_SETTING_ID
                --НАСТРОЙКИ ПОДШИПНИКА НА ЭЛЕМЕНТЕ
                JOIN TEM_POINT_ROLLING_BEARING_SETTINGS_LINKS EMP_BS ON EMP_BS.POINT_SETTING_ID = PS.POINT_SETTING_ID 
                JOIN TROLLING_BEARINGS_SETTINGS BS ON BS.ROLLING_BEARING_SETTING_ID = EMP_BS.ROLLING_BEARING_SETTING_ID 
                JOIN TROLLING_BEARINGS RB ON RB.ROLLING_BEARING_ID = BS.ROLLING_BEARING_ID 
                JOIN TROLLING_BEARING_MANUFACTURERS MF ON MF.MANUFACTURER_ID = RB.MANUFACTURER_ID 
                JOIN TROLLING_BEARING_TYPES TP ON TP.ROLLING_BEARING_TYPE_ID = RB.ROLLING_BEARING_TYPE_ID 
                AND TP.MANUFACTURER_ID = RB.MANUFACTURER_ID 
                LEFT JOIN TROTATION_SETTINGS RS ON RS.ROTATION_SETTING_ID = EMP_BS.ROTATION_SETTING_ID
                WHERE
	                PS.POINT_SETTING_ID = @POINT_SETTING_ID
                ORDER BY P.POINT_NUMBER",
                m_SQLConnection);
                // A timeout of 0 makes ADO.NET wait for the command without limit.
                cmd.CommandTimeout = 0;

                cmd.Parameters.AddWithValue("@POINT_SETTING_ID", pointID);

                rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    RollingBearingDO rollingBearing = new RollingBearingDO();

                    // Columns are read by name and unboxed with direct casts, which need exact CLR
                    // types: a SQL real for the float fields, an int for SOURCE and the element
                    // count, and non-null strings. A SQL float (double) column would fail the
                    // (float) cast with InvalidCastException. Name, source, manufacturer, type and
                    // the four frequencies are not null-checked.
                    rollingBearing.Properties.Name = (string)rdr["NAME"];
                    if (!(rdr["ADDITIONAL_NAME"] is System.DBNull))
                    {
                        rollingBearing.Properties.AdditionalName = (string)rdr["ADDITIONAL_NAME"];
                    }
                    rollingBearing.Source = (int)rdr["SOURCE"];
                    rollingBearing.Properties.BearingManufacturer = (string)rdr["MANUFACTURER_NAME"];
                    rollingBearing.Properties.BearingType = (string)rdr["ROLLING_BEARING_TYPE_NAME"];
                    rollingBearing.Properties.BPFI = (float)rdr["BPFI"];
                    rollingBearing.Properties.BPFO = (float)rdr["BPFO"];
                    rollingBearing.Properties.BSF = (float)rdr["BSF"];
                    rollingBearing.Properties.FTF = (float)rdr["FTF"];
                    // Each optional geometry value falls back to a -1 marker when null. A missing
                    // contact angle therefore reads as -1f rather than 0, and a missing element
                    // count reads as -1.
                    if (!(rdr["CONTACT_ANGLE"] is System.DBNull))
                    {
                        rollingBearing.Properties.ContactAngle = (float)rdr["CONTACT_ANGLE"];
                    }
                    else
                    {
                        rollingBearing.Properties.ContactAngle = -1f;
                    }
                    if (!(rdr["INNER_RING_DIAMETER"] is System.DBNull))
                    {
                        rollingBearing.Properties.InnerRingDiameter = (float)rdr["INNER_RING_DIAMETER"];
                    }
                    else
                    {
                        rollingBearing.Properties.InnerRingDiameter = -1f;
                    }
                    if (!(rdr["OUTER_RING_DIAMETER"] is System.DBNull))
                    {
                        rollingBearing.Properties.OuterRingDiameter = (float)rdr["OUTER_RING_DIAMETER"];
                    }
                    else
                    {
                        rollingBearing.Properties.OuterRingDiameter = -1f;
                    }
                    if (!(rdr["ROLLING_ELEMENTS_DIAMETER"] is System.DBNull))
                    {
                        rollingBearing.Properties.RollingElementsDiameter = (float)rdr["ROLLING_ELEMENTS_DIAMETER"];
                    }
                    else
                    {
                        rollingBearing.Properties.RollingElementsDiameter = -1f;
                    }
                    if (!(rdr["ROLLING_ELEMENTS_NUMBER"] is System.DBNull))
                    {
                        rollingBearing.Properties.RollingElementsNumber = (int)rdr["ROLLING_ELEMENTS_NUMBER"];
                    }
                    else
                    {
                        rollingBearing.Properties.RollingElementsNumber = -1;
                    }
                    // RS is left-joined, so a null ROTATION_NUMBER leaves the default.
                    if (!(rdr["ROTATION_NUMBER"] is DBNull))
                        rollingBearing.RotationNumber = (int)rdr["ROTATION_NUMBER"];

                    // The list is created on the first row, so a point with no bearings keeps
                    // RollingBearings null rather than empty.
                    if (m_Result[pointID].RollingBearings == null)
                    {
                        m_Result[pointID].RollingBearings = new List<RollingBearingDO>();
                    }
                    m_Result[pointID].RollingBearings.Add(rollingBearing);
                }
            }
            finally
            {
                if (rdr != null)
                {
                    rdr.Close();
                    rdr.Dispose();
                }

                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Uses the same join path as ReadRollingBearings, but ends at the gearing settings. Each
        /// row appends a new GearingDO with its name and tooth count in POINT_NUMBER order, and
        /// Gearings stays null when no row comes back.
        /// </summary>
        protected void ReadGearings(Guid pointID)
        {
            SqlCommand cmd = null;
            SqlDataReader rdr = null;

            try
            {
                cmd = new SqlCommand(
                @"
                SELECT 
                    PS.POINT_SETTING_ID, 
                    GS.GEARING_NAME, GS.TEETH_NUMBER, 
                    RS.ROTATION_NUMBER 
                FROM 
                    -- ТОЧКИ ЭЛЕМЕНТА АГРЕГАТА
                    TELEMENT_MODEL_IN_MM_SETTINGS EM_M 
                    INNER JOIN TPOINT_ELEMENT_MM_LINKS PEL ON PEL.ELEMENT_MODEL_IN_MM_SETTING_ID = EM_M.ELEMENT_MODEL_IN_MM_SETTING_ID
                    INNER JOIN TPOINT P ON P.POINT_ID = PEL.POINT_ID
                    INNER JOIN TPOINT_SETTINGS PS ON PS.POINT_SETTING_ID = P.POINT_SETTING_ID
                    --НАСТРОЙКИ ЗУБЧАТОГО ЗАЦЕПЛЕНИЯ НА ЭЛЕМЕНТЕ
                    JOIN TEM_POINT_GEARING_SETTINGS_LINKS EM_GS ON EM_GS.POINT_SETTING_ID = PS.POINT_SETTING_ID 
                    JOIN TGEARINGS_SETTINGS GS ON GS.GEARING_SETTING_ID = EM_GS.GEARING_SETTING_ID 
                    LEFT JOIN TROTATION_SETTINGS RS ON RS.ROTATION_SETTING_ID = EM_GS.ROTATION_SETTING_ID
                WHERE
	                PS.POINT_SETTING_ID = @POINT_SETTING_ID
                ORDER BY P.POINT_NUMBER",
                m_SQLConnection);
                cmd.CommandTimeout = 0;

                cmd.Parameters.AddWithValue("@POINT_SETTING_ID", pointID);

                rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    GearingDO gearing = new GearingDO();

                    gearing.Properties.Name = (string)rdr["GEARING_NAME"];
                    // Neither column is null-checked, and TEETH_NUMBER must come back as an int
                    // for the unboxing cast to succeed.
                    gearing.Properties.TeethNumber = (int)rdr["TEETH_NUMBER"];
                    // RS is left-joined, so a null ROTATION_NUMBER leaves the default.
                    if (!(rdr["ROTATION_NUMBER"] is DBNull))
                        gearing.RotationNumber = (int)rdr["ROTATION_NUMBER"];

                    if (m_Result[pointID].Gearings == null)
                    {
                        m_Result[pointID].Gearings = new List<GearingDO>();
                    }
                    m_Result[pointID].Gearings.Add(gearing);
                }
            }
            finally
            {
                if (rdr != null)
                {
                    rdr.Close();
                    rdr.Dispose();
                }

                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Ordinals of ReadChannels' SELECT list, in query order.
        /// </summary>
        private enum ChannelIndexes : int
        {
            ChannelNumber   = 0,
            ChannelSettingID= 1,
            ChannelName     = 2,
            DirectionTypeID = 3,
            SynchroGroupID  = 4,
            Angle           = 5,
        }

        /// <summary>
        /// Ordinals of ReadWaves' thirty-column SELECT list, 0 to 29. The parameter columns come
        /// first, then the wave settings and then the spectrum settings.
        /// </summary>
        private enum WaveIndexes : int
        {
            ParameterSettingID          = 0,
            ChannelSettingID            = 1,
            OrderID						= 2,
            ParameterName               = 3,
            Comment                     = 4,
            IsCalculated				= 5,
            DataTypeID                  = 6,
            DataSizeID                  = 7,
            ValueTypeID					= 8,
            SignalTypeID				= 9,
            UnitTypeID					= 10,
            WaveSettingID				= 11,
            WaveAverageNumber			= 12,
            WaveAverageAttenuation		= 13,
            WaveAverageTypeID			= 14,
            WaveAverageSyncTypeID		= 15,
            WaveHighFrequency			= 16,
            WaveLowFrequency 			= 17,
            Samples						= 18,
            SpectrumSettingID			= 19,
            SpectrumTypeID				= 20,
            SpectrumAverageNumber		= 21,
            SpectrumAverageAttenuation	= 22,
            SpectrumAverageTypeID		= 23,
            SpectrumAverageSyncTypeID	= 24,
            SpectrumHighFrequency		= 25,
            SpectrumLowFrequency		= 26,
            Lines						= 27,
            OverlapValue				= 28,
            WindowTypeID				= 29,
        }

        /// <summary>
        /// Loads the point's channel settings in channel-number order and appends them to the
        /// point's Channels list. Channel objects are cached in m_Channels by CHANNEL_SETTING_ID
        /// for the whole run. The first row for an id builds and caches the channel, and later rows
        /// with that id reuse the cached instance without reading its columns. Extra
        /// TPOINT_EM_SETTINGS_LINKS rows multiply the result, and each row appends again, so the
        /// same instance can be listed more than once.
        /// </summary>
        protected void ReadChannels(Guid pointID)
        {
            SqlCommand cmd = null;
            SqlDataReader rdr = null;

            try
            {
                cmd = new SqlCommand(
                @"
                SELECT
                    CS.CHANNEL_NUMBER, CS.CHANNEL_SETTING_ID,
                    CS.NAME AS CHNAME, CS.DIRECTION_TYPE_ID, CS.SYNCRO_GROUP_ID,CS.ANGLE
                FROM
	                TCHANNEL_SETTINGS(NOLOCK) CS
                        JOIN TPOINT_EM_SETTINGS_LINKS(NOLOCK) PESL ON CS.POINT_SETTING_ID=PESL.POINT_SETTING_ID
                WHERE
                    CS.POINT_SETTING_ID = @POINT_SETTING_ID
                ORDER BY
	                CS.POINT_SETTING_ID, CS.CHANNEL_NUMBER",
                m_SQLConnection);

                cmd.Parameters.AddWithValue("@POINT_SETTING_ID", pointID);

                rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    VibroChannelDO vibroChannelDO = new VibroChannelDO();
                    ChannelProperties vibroChannelProperty = new ChannelProperties();

                    // The identifier is read first because it is the cache key. On a cache hit the
                    // new properties object is discarded.
                    vibroChannelProperty.Identifier = rdr.GetGuid((int)ChannelIndexes.ChannelSettingID);

                    if (m_Channels.ContainsKey(vibroChannelProperty.Identifier))
                    {
                        vibroChannelDO = m_Channels[vibroChannelProperty.Identifier];
                    }
                    else
                    {

                        vibroChannelProperty.OrderNumer = rdr.GetInt32((int)ChannelIndexes.ChannelNumber);
                        vibroChannelProperty.Name = rdr.GetString((int)ChannelIndexes.ChannelName);
                        // Casting the id to DirectionTypes does no range check. An id with no
                        // matching enum member still becomes that numeric enum value.
                        vibroChannelProperty.Direction = (DirectionTypes)rdr.GetInt32((int)ChannelIndexes.DirectionTypeID);
                        vibroChannelProperty.SyncroId = rdr.GetInt32((int)ChannelIndexes.SynchroGroupID);
                        // SYNCRO_GROUP_ID and ANGLE are read with GetInt32, so they must be SQL
                        // int columns. A null in any of these columns throws
                        // SqlNullValueException.
                        vibroChannelProperty.Angle = rdr.GetInt32((int)ChannelIndexes.Angle);

                        vibroChannelProperty.ResetChangeFlag();
                        vibroChannelDO.Properties = vibroChannelProperty;

                        m_Channels.Add(vibroChannelProperty.Identifier, vibroChannelDO);
                    }

                    // The channel is appended whether it was newly built or taken from the cache.
                    // This needs the entry created by ReadPointModels.
                    m_Result[pointID].PointDO.Channels.Add(vibroChannelDO);
                }
            }
            finally
            {
                if (rdr != null)
                {
                    rdr.Close();
                    rdr.Dispose();
                }

                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Loads the wave parameters, each with its spectrum settings, that are linked to the
        /// point's channels, and sets each channel's SignalDO. Only rows surviving every inner join
        /// are returned, so a wave without a spectrum row is skipped. Rows are sorted by parameter
        /// and then channel, which keeps all rows of one parameter consecutive.
        /// </summary>
        protected void ReadWaves(Guid pointID)
        {
            SqlCommand cmd = null;
            SqlDataReader rdr = null;

            try
            {
                cmd = new SqlCommand(
                @"
                SELECT
                    PS.PARAMETER_SETTING_ID, CPL.CHANNEL_SETTING_ID,
                    PS.ORDER_ID, PS.NAME AS PNAME, PS.COMMENT,
                    PS.IS_CALCULATED, PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, 
                    PS.VALUE_TYPE_ID,PS.SIGNAL_TYPE_ID, PS.UNIT_TYPE_ID, 
                    WS.WAVE_SETTING_ID, WS.WAVE_AVERAGE_NUMBER, WS.WAVE_AVERAGE_ATTENUATION, 
                    WS.WAVE_AVERAGE_TYPE_ID, WS.WAVE_AVERAGE_SYNC_TYPE_ID, 
                    WS.WAVE_HIGH_FREQUENCY, WS.WAVE_LOW_FREQUENCY, WS.SAMPLES,
                    SS.SPECTRUM_SETTING_ID, SS.SPECTRUM_TYPE_ID, 
                    SS.SPECTRUM_AVERAGE_NUMBER, SS.SPECTRUM_AVERAGE_ATTENUATION, 
                    SS.SPECTRUM_AVERAGE_TYPE_ID, SS.SPECTRUM_AVERAGE_SYNC_TYPE_ID,
                    SS.SPECTRUM_HIGH_FREQUENCY, SS.SPECTRUM_LOW_FREQUENCY,
                    SS.LINES, SS.OVERLAP_VALUE, SS.WINDOW_TYPE_ID
                FROM
		            TWAVE_SETTINGS(NOLOCK) WS
	                JOIN TPARAMETER_SETTINGS(NOLOCK) PS ON WS.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
	                JOIN TSPECTRUM_SETTINGS(NOLOCK) SS ON WS.WAVE_SETTING_ID=SS.WAVE_SETTING_ID
	                JOIN TCHANNEL_PARAMETER_LINKS(NOLOCK) CPL ON WS.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
                    JOIN TCHANNEL_SETTINGS(NOLOCK) CS ON CPL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID
                    JOIN TPOINT_EM_SETTINGS_LINKS(NOLOCK) PESL ON CS.POINT_SETTING_ID=PESL.POINT_SETTING_ID
                WHERE
                    CS.POINT_SETTING_ID = @POINT_SETTING_ID
                ORDER BY
	                PS.PARAMETER_SETTING_ID, CPL.CHANNEL_SETTING_ID",
                m_SQLConnection);

                cmd.Parameters.AddWithValue("@POINT_SETTING_ID", pointID);

                rdr = cmd.ExecuteReader();

                // These hold the previous row's parameter id and its object. Consecutive rows for
                // one parameter then skip both building the object and looking it up in the
                // dictionary.
                Guid tmpParamID = Guid.Empty;
                WaveDO waveDO = null;

                while (rdr.Read())
                {
                    Guid paramID = rdr.GetGuid((int)WaveIndexes.ParameterSettingID);
                    Guid chanID = rdr.GetGuid((int)WaveIndexes.ChannelSettingID);

                    // For example, take rows (P1,C1), (P1,C2), (P2,C1). Row one builds and caches
                    // P1 and sets C1's signal to it. Row two has the same parameter, so it goes
                    // straight to assigning P1 to C2. Row three builds P2 and sets C1's signal to
                    // P2, replacing P1. A channel linked to several wave parameters ends with the
                    // one that comes last in the query's order.
                    if (paramID != tmpParamID)
                    {
                        // A parameter already built for an earlier point is taken from m_Waves
                        // instead of being read again, so points share one WaveDO.
                        if (!m_Waves.ContainsKey(paramID))
                        {
                            waveDO = new WaveDO();
                            m_Waves.Add(paramID, waveDO);

                            waveDO.Properties.Identifier = paramID;
                            waveDO.Properties.Name = rdr.GetString((int)WaveIndexes.ParameterName);
                            waveDO.Properties.Comments = rdr.IsDBNull((int)WaveIndexes.Comment) ? "" : rdr.GetString((int)WaveIndexes.Comment);
                            waveDO.Properties.DataSize = (DataSizes)rdr.GetInt32((int)WaveIndexes.DataSizeID);
                            waveDO.Properties.DataType = (DataTypes)rdr.GetInt32((int)WaveIndexes.DataTypeID);
                            waveDO.Properties.ParameterValueType = (ValueTypes)rdr.GetInt32((int)WaveIndexes.ValueTypeID);
                            waveDO.Properties.UnitType = (UnitTypes)rdr.GetInt32((int)WaveIndexes.UnitTypeID);
                            waveDO.Properties.OrderNumer = rdr.GetInt32((int)WaveIndexes.OrderID);
                            waveDO.Properties.SignalType = (SignalTypes)rdr.GetInt32((int)WaveIndexes.SignalTypeID);
                            // IS_CALCULATED is read as Int16, so it must be a smallint column, and
                            // any nonzero value means true.
                            waveDO.Properties.IsCalculated = rdr.GetInt16((int)WaveIndexes.IsCalculated) != 0 ? true : false;
                           
                            waveDO.Properties.AverageNumber = rdr.GetInt32((int)WaveIndexes.WaveAverageNumber);
                            waveDO.Properties.AverageAttenuation = rdr.GetFloat((int)WaveIndexes.WaveAverageAttenuation);
                            waveDO.Properties.AverageType = (AverageTypes)rdr.GetInt32((int)WaveIndexes.WaveAverageTypeID);
                            waveDO.Properties.AverageSyncType = (SyncTypes)rdr.GetInt32((int)WaveIndexes.WaveAverageSyncTypeID);
                            waveDO.Properties.HighFrequency = rdr.GetFloat((int)WaveIndexes.WaveHighFrequency);
                            waveDO.Properties.LowFrequency = rdr.GetFloat((int)WaveIndexes.WaveLowFrequency);
                            waveDO.Properties.Samples = rdr.GetInt32((int)WaveIndexes.Samples);


                            // The nested spectrum takes its identifier from SPECTRUM_SETTING_ID
                            // and its data type from SPECTRUM_TYPE_ID, both from the same joined
                            // row.
                            waveDO.Properties.Spectrum.Identifier = rdr.GetGuid((int)WaveIndexes.SpectrumSettingID);
                            waveDO.Properties.Spectrum.DataType = (DataTypes)rdr.GetInt32((int)WaveIndexes.SpectrumTypeID);
            
                            waveDO.Properties.Spectrum.AverageNumber = rdr.GetInt32((int)WaveIndexes.SpectrumAverageNumber);
                            
                            waveDO.Properties.Spectrum.AverageType = (AverageTypes)rdr.GetInt32((int)WaveIndexes.SpectrumAverageTypeID);
                            waveDO.Properties.Spectrum.AverageSyncType = (SyncTypes)rdr.GetInt32((int)WaveIndexes.SpectrumAverageSyncTypeID);

                            waveDO.Properties.Spectrum.HighFrequency = rdr.GetFloat((int)WaveIndexes.SpectrumHighFrequency);
                            waveDO.Properties.Spectrum.LowFrequency = rdr.GetFloat((int)WaveIndexes.SpectrumLowFrequency);
                            waveDO.Properties.Spectrum.Lines = rdr.GetInt32((int)WaveIndexes.Lines);
                            waveDO.Properties.Spectrum.OverlapValue = rdr.GetFloat((int)WaveIndexes.OverlapValue);
                            waveDO.Properties.Spectrum.WindowType = (WindowTypes)rdr.GetInt32((int)WaveIndexes.WindowTypeID);
                            
                            // The reset comes after every wave and spectrum field has been
                            // assigned.
                            waveDO.Properties.ResetChangeFlag();
                        }
                        else
                        {
                            waveDO = m_Waves[paramID];
                        }

                        tmpParamID = paramID;
                    }

                    // Both this query and ReadChannels filter on CS.POINT_SETTING_ID and join
                    // TPOINT_EM_SETTINGS_LINKS the same way. Every channel here was therefore
                    // cached by ReadChannels for this point, and the lookup finds it.
                    m_Channels[chanID].SignalDO = waveDO;
                }
            }
            finally
            {
                if (rdr != null)
                {
                    rdr.Close();
                    rdr.Dispose();
                }

                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Same layout as WaveIndexes, with the envelope settings at 11 to 18 and the envelope
        /// spectrum at 19 to 29. These ordinals index DataRow values instead of reader columns.
        /// </summary>
        private enum EnvelopeIndexes : int
        {
            ParameterSettingID          = 0,
            ChannelSettingID            = 1,
            OrderID						= 2,
            ParameterName               = 3,
            Comment                     = 4,
            IsCalculated				= 5,
            DataTypeID                  = 6,
            DataSizeID                  = 7,
            ValueTypeID					= 8,
            SignalTypeID				= 9,
            UnitTypeID					= 10,
            EnvelopeSettingID			= 11,
            EnvelopeAverageNumber		= 12,
            EnvelopeAverageAttenuation	= 13,
            EnvelopeAverageTypeID		= 14,
            EnvelopeAverageSyncTypeID	= 15,
            EnvelopeHighFrequency		= 16,
            EnvelopeLowFrequency		= 17,
            Samples						= 18,
            SpectrumSettingID			= 19,
            SpectrumTypeID				= 20,
            SpectrumAverageNumber		= 21,
            SpectrumAverageAttenuation	= 22,
            SpectrumAverageTypeID		= 23,
            SpectrumAverageSyncTypeID	= 24,
            SpectrumHighFrequency		= 25,
            SpectrumLowFrequency		= 26,
            Lines						= 27,
            OverlapValue				= 28,
            WindowTypeID				= 29,
        }
     
        /// <summary>
        /// Follows the ReadWaves pattern for envelope parameters and their envelope spectrum
        /// settings, and also loads the pass bands of each newly built envelope. Envelopes are
        /// cached in m_Envelopes by parameter setting id for the whole run.
        /// </summary>
        protected void ReadEnvelopes(Guid pointID)
        {
            SqlCommand cmd = null;
            SqlDataAdapter da = null;
            DataTable dt = new DataTable();

            try
            {
                cmd = new SqlCommand(
                @"

                SELECT
                    PS.PARAMETER_SETTING_ID, CPL.CHANNEL_SETTING_ID,
                    PS.ORDER_ID, PS.NAME AS PNAME, PS.COMMENT,
                    PS.IS_CALCULATED, PS.DATA_TYPE_ID, PS.DATA_SIZE_ID, 
                    PS.VALUE_TYPE_ID,PS.SIGNAL_TYPE_ID, PS.UNIT_TYPE_ID, 
                    ES.ENVELOPE_SETTING_ID, ES.ENVELOPE_AVERAGE_NUMBER, ES.ENVELOPE_AVERAGE_ATTENUATION, 
                    ES.ENVELOPE_AVERAGE_TYPE_ID, ES.ENVELOPE_AVERAGE_SYNC_TYPE_ID, 
                    ES.ENVELOPE_HIGH_FREQUENCY, ES.ENVELOPE_LOW_FREQUENCY, ES.SAMPLES,
                    SS.ENVELOPE_SPECTRUM_SETTING_ID, SS.SPECTRUM_TYPE_ID, 
                    SS.SPECTRUM_AVERAGE_NUMBER, SS.SPECTRUM_AVERAGE_ATTENUATION, 
                    SS.SPECTRUM_AVERAGE_TYPE_ID, SS.SPECTRUM_AVERAGE_SYNC_TYPE_ID,
                    SS.SPECTRUM_HIGH_FREQUENCY, SS.SPECTRUM_LOW_FREQUENCY,
                    SS.LINES, SS.OVERLAP_VALUE, SS.WINDOW_TYPE_ID
                FROM
		            TENVELOPE_SETTINGS(NOLOCK) ES
	                JOIN TPARAMETER_SETTINGS(NOLOCK) PS ON ES.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
	                JOIN TENVELOPE_SPECTRUM_SETTINGS(NOLOCK) SS ON ES.ENVELOPE_SETTING_ID=SS.ENVELOPE_SETTING_ID
	                JOIN TCHANNEL_PARAMETER_LINKS(NOLOCK) CPL ON ES.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
                    JOIN TCHANNEL_SETTINGS(NOLOCK) CS ON CPL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID
                    JOIN TPOINT_EM_SETTINGS_LINKS(NOLOCK) PESL ON CS.POINT_SETTING_ID=PESL.POINT_SETTING_ID
                WHERE
                    CS.POINT_SETTING_ID = @POINT_SETTING_ID
                ORDER BY
	                PS.PARAMETER_SETTING_ID, CPL.CHANNEL_SETTING_ID",
                m_SQLConnection);

                cmd.Parameters.AddWithValue("@POINT_SETTING_ID", pointID);

                // Fill reads every row into dt before the loop begins. ReadPassBands runs its own
                // command on the same connection inside the loop, and a SqlDataReader still open
                // on that connection would make that command fail unless multiple active result
                // sets are enabled.
                da = new SqlDataAdapter(cmd);
                da.Fill(dt);

                Guid tmpParamID = Guid.Empty;
                EnvelopeDO envelopeDO = null;

                foreach (DataRow dr in dt.Rows)
                {
                    // DataRow values are boxed objects, so the direct casts need exact types: Guid
                    // for the ids, int for the counts, short for IS_CALCULATED and float for SQL
                    // real columns. A DBNull in any column other than COMMENT throws
                    // InvalidCastException.
                    Guid paramID = (Guid)dr[(int)EnvelopeIndexes.ParameterSettingID];
                    Guid chanID = (Guid)dr[(int)EnvelopeIndexes.ChannelSettingID];

                    if (paramID != tmpParamID)
                    {
                        if (!m_Envelopes.ContainsKey(paramID))
                        {
                            envelopeDO = new EnvelopeDO();
                            m_Envelopes.Add(paramID, envelopeDO);

                            // TPASS_BANDS is keyed by the envelope setting id, not the parameter
                            // id, so that id is kept for ReadPassBands.
                            Guid tmpEnvelopeID = (Guid)dr[(int)EnvelopeIndexes.EnvelopeSettingID];

                            envelopeDO.Properties.Identifier = paramID;
                            envelopeDO.Properties.Name = dr[(int)EnvelopeIndexes.ParameterName].ToString();
                            envelopeDO.Properties.Comments = dr[(int)EnvelopeIndexes.Comment] == DBNull.Value ? "" : dr[(int)EnvelopeIndexes.Comment].ToString();
                            envelopeDO.Properties.DataSize = (DataSizes)dr[(int)EnvelopeIndexes.DataSizeID];
                            envelopeDO.Properties.DataType = (DataTypes)dr[(int)EnvelopeIndexes.DataTypeID];
                            envelopeDO.Properties.ParameterValueType = (ValueTypes)dr[(int)EnvelopeIndexes.ValueTypeID];
                            envelopeDO.Properties.UnitType = (UnitTypes)dr[(int)EnvelopeIndexes.UnitTypeID];
                            envelopeDO.Properties.OrderNumer = (int)dr[(int)EnvelopeIndexes.OrderID];
                            envelopeDO.Properties.SignalType = (SignalTypes)dr[(int)EnvelopeIndexes.SignalTypeID];
                            envelopeDO.Properties.IsCalculated = (short)dr[(int)EnvelopeIndexes.IsCalculated] == 0 ? false : true;

                            envelopeDO.Properties.AverageNumber = (int)dr[(int)EnvelopeIndexes.EnvelopeAverageNumber];
                            envelopeDO.Properties.AverageAttenuation = (float)dr[(int)EnvelopeIndexes.EnvelopeAverageAttenuation];
                            envelopeDO.Properties.AverageType = (AverageTypes)dr[(int)EnvelopeIndexes.EnvelopeAverageTypeID];
                            envelopeDO.Properties.AverageSyncType = (SyncTypes)dr[(int)EnvelopeIndexes.EnvelopeAverageSyncTypeID];
                            envelopeDO.Properties.HighFrequency = (float)dr[(int)EnvelopeIndexes.EnvelopeHighFrequency];
                            envelopeDO.Properties.LowFrequency = (float)dr[(int)EnvelopeIndexes.EnvelopeLowFrequency];
                            envelopeDO.Properties.Samples = (int)dr[(int)EnvelopeIndexes.Samples];

                            envelopeDO.Properties.EnvelopeSpectrum.Identifier = (Guid)dr[(int)EnvelopeIndexes.SpectrumSettingID];
                            envelopeDO.Properties.EnvelopeSpectrum.DataType = (DataTypes)dr[(int)EnvelopeIndexes.SpectrumTypeID];

                            envelopeDO.Properties.EnvelopeSpectrum.AverageNumber = (int)dr[(int)EnvelopeIndexes.SpectrumAverageNumber];

                            envelopeDO.Properties.EnvelopeSpectrum.AverageType = (AverageTypes)dr[(int)EnvelopeIndexes.SpectrumAverageTypeID];
                            envelopeDO.Properties.EnvelopeSpectrum.AverageSyncType = (SyncTypes)dr[(int)EnvelopeIndexes.SpectrumAverageSyncTypeID];

                            envelopeDO.Properties.EnvelopeSpectrum.HighFrequency = (float)dr[(int)EnvelopeIndexes.SpectrumHighFrequency];
                            envelopeDO.Properties.EnvelopeSpectrum.LowFrequency = (float)dr[(int)EnvelopeIndexes.SpectrumLowFrequency];
                            envelopeDO.Properties.EnvelopeSpectrum.Lines = (int)dr[(int)EnvelopeIndexes.Lines];
                            envelopeDO.Properties.EnvelopeSpectrum.OverlapValue = (float)dr[(int)EnvelopeIndexes.OverlapValue];
                            envelopeDO.Properties.EnvelopeSpectrum.WindowType = (WindowTypes)dr[(int)EnvelopeIndexes.WindowTypeID];

                            envelopeDO.Properties.ResetChangeFlag();


                            // tmpParamID is updated only when a new envelope is built. When an
                            // envelope comes from the cache, each of its consecutive rows takes
                            // the else branch and gets the same object from m_Envelopes, so every
                            // channel still receives the right envelope.
                            tmpParamID = paramID;
                            // Pass bands are read only for a newly built envelope. An envelope
                            // reused from m_Envelopes, for this point or an earlier one, therefore
                            // never gets its filters added twice.
                            ReadPassBands(tmpEnvelopeID, envelopeDO);
                        }
                        else
                        {
                            envelopeDO = m_Envelopes[paramID];
                        }
                    }
                    // This runs after ReadWaves, so for a channel linked to both a wave and an
                    // envelope parameter, the envelope replaces the wave as its SignalDO.
                    m_Channels[chanID].SignalDO = envelopeDO;
                }
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// The high frequency is column 0 and the low frequency column 1, matching the SELECT
        /// order. ReadPassBands assigns them in the opposite order.
        /// </summary>
        private enum PassBandIndexes : int
        {
            HighFrequency   = 0,
            LowFrequency    = 1,
        }

        /// <summary>
        /// Reads every pass band of one envelope setting and adds each one to the envelope through
        /// AddFilter. The order is whatever the server returns, since the query has no ORDER BY,
        /// and zero rows leave the envelope without filters. It is called from inside
        /// ReadEnvelopes' loop, after that method's rows are fully buffered, so the connection is
        /// free for this reader.
        /// </summary>
        protected void ReadPassBands(Guid envelopeSettingsID, EnvelopeDO envelopeDO)
        {
            SqlCommand cmd = null;
            SqlDataReader rdr = null;

            try
            {
                cmd = new SqlCommand(
                @"
                SELECT
                    PB.PASS_HIGH_FREQUENCY, PB.PASS_LOW_FREQUENCY
                FROM
		            TPASS_BANDS PB
                WHERE
                    PB.ENVELOPE_SETTING_ID = @EnvelopeSettingsID",
                m_SQLConnection);

                cmd.Parameters.AddWithValue("@EnvelopeSettingsID", envelopeSettingsID);

                rdr = cmd.ExecuteReader();

                while(rdr.Read())
                {
                    PassBand filter = new PassBand();

                    // GetFloat needs SQL real columns, and a null band edge throws
                    // SqlNullValueException.
                    filter.LowFrequency = rdr.GetFloat((int)PassBandIndexes.LowFrequency);
                    filter.HighFrequency = rdr.GetFloat((int)PassBandIndexes.HighFrequency);

                    envelopeDO.Properties.AddFilter(filter);
                }
            }
            finally
            {
                if (rdr != null)
                {
                    rdr.Close();
                    rdr.Dispose();
                }

                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }
        #endregion

        #endregion

        #region Fields

        /// <summary>
        /// Keyed by point setting id. It is not readonly because the catch in DoExecute sets it to
        /// null.
        /// </summary>
        private Dictionary<Guid, ExtendedModelPointDO> m_Result = new Dictionary<Guid, ExtendedModelPointDO>();

        /// <summary>
        /// The same list passed to the constructor, iterated once by DoExecute.
        /// </summary>
        private readonly List<Guid> m_PointSettingsID;
        /// <summary>
        /// Filled by ReadChannels and read by ReadWaves and ReadEnvelopes to attach signals. It
        /// lives for the whole operation, so a channel found under several points is one object.
        /// </summary>
        private readonly Dictionary<Guid, VibroChannelDO> m_Channels = new Dictionary<Guid, VibroChannelDO>();
        /// <summary>
        /// Keyed by parameter setting id. It lets every channel and point linked to a wave
        /// parameter share one WaveDO.
        /// </summary>
        private readonly Dictionary<Guid, WaveDO> m_Waves = new Dictionary<Guid, WaveDO>();
        /// <summary>
        /// Keyed by parameter setting id. It lets shared envelopes be built once, and their pass
        /// bands read once.
        /// </summary>
        private readonly Dictionary<Guid, EnvelopeDO> m_Envelopes = new Dictionary<Guid, EnvelopeDO>();

        #endregion
    }
}
