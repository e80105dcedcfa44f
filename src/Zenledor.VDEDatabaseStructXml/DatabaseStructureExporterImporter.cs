/*
 * Holds the SQL texts and state for writing a measurement structure into a SQL Server database and
 * for reading and writing that structure as XML files. The structure covers element models with
 * their points, bearings and gearings, and channels with parameters and their wave, spectrum,
 * envelope, band, region, formula and phase settings. It also covers machine models, device
 * models, families, and the organization, plant, division, shop, machine and route hierarchy. Each
 * insert text is paired by name with a SqlCommand field further down. Most rows refer to parent
 * rows by id, so parents must be written before the rows that point at them. The file name,
 * stream, progress value and progress delegate are state shared by a whole run.
 */
namespace Zenledor.VDEDatabaseStructXml
{
	using System;
	using System.Windows.Forms;
	using System.IO;
	using System.Xml.Serialization;
	using System.Data.SqlClient;

	public partial class DatabaseStructureExporterImporter
	{
		/// <summary>
		/// Signature text expected in the XML files. Changing it makes files written before the
		/// change unrecognisable, and files written after it unreadable by older builds.
		/// </summary>
		private const string m_fileSignature = "VD-Expert";

		#region Sql Command Strings
		/// <summary>
		/// The element model id is a parameter rather than NEWID(), so the id read from the file is
		/// the one stored. Rotations, point links and machine model elements inserted later can
		/// then refer to the model by that same value. IS_SAME_MEASURES and IS_SAME_BANDS are
		/// written as given, and this text checks nothing against them.
		/// </summary>
		private const string m_StrAddElementModelCommand =
			@"
            INSERT INTO TELEMENT_MODEL_SETTINGS
            (
                ELEMENT_MODEL_SETTING_ID, NAME,  COMMENT, ORDER_ID, 
                DEVICE_TYPE_ID, IS_SAME_MEASURES, IS_SAME_BANDS,MANUFACTURER
            )
            VALUES
            (@Id, @Name, @Comment, @OrderId, @DevTypeId, @IsSameMeasures, @IsSameBands, @Manufacturer)";

		/// <summary>
		/// Inserts only the point settings row. A point is tied to its element model solely through
		/// the link in m_StrAddModelPointLinkCommand. The slide bearing, rolling bearing and
		/// gearing batches read ELEMENT_MODEL_SETTING_ID through that link, so the link must be
		/// written before them. Otherwise their element model id stays NULL, and their rotation
		/// lookup matches nothing.
		/// </summary>
		private const string m_StrAddModelPointCommand =
			@"
            INSERT INTO TPOINT_SETTINGS(POINT_SETTING_ID, NAME, SUFFIX, COMMENT, ORDER_ID)
            VALUES(@PointSettingId, @Name, @Suffix, @Comment, @OrderId)";

		/// <summary>
		/// Has no existence check, so inserting the same model/point pair twice adds a second link
		/// row. Each bearing and gearing batch picks one element model per point from this table.
		/// </summary>
		private const string m_StrAddModelPointLinkCommand =
			@"
            INSERT INTO TPOINT_EM_SETTINGS_LINKS(ELEMENT_MODEL_SETTING_ID, POINT_SETTING_ID)
            VALUES(@ElementModelSettingId, @PointSettingId)";

		/// <summary>
		/// Runs as one batch per slide bearing. The rotation row is looked up by the element model
		/// linked to the point and by rotation number, and is created with an empty comment only
		/// when missing. The bearing settings row and its link, however, are created fresh on every
		/// run, so running it twice for the same point leaves two bearing rows.
		/// </summary>
		private const string m_StrAddElementSlideBearingCommand =
			@"
            DECLARE @ELEMENT_MODEL_SETTING_ID UNIQUEIDENTIFIER
            DECLARE @ROTATION_SETTING_ID UNIQUEIDENTIFIER
            DECLARE @BEARING_SETTING_ID UNIQUEIDENTIFIER

            -- ПРОВЕРКА СУЩЕСТВОВАНИЯ ОБОРОТНОЙ, И СОЗДАНИЕ В СЛУЧАЕ НЕОБХОДИМОСТИ
            SELECT @ELEMENT_MODEL_SETTING_ID = ELEMENT_MODEL_SETTING_ID FROM TPOINT_EM_SETTINGS_LINKS WHERE POINT_SETTING_ID = @POINT_SETTING_ID

            SELECT @ROTATION_SETTING_ID = ROTATION_SETTING_ID
            FROM TROTATION_SETTINGS
            WHERE
                ELEMENT_MODEL_SETTING_ID = @ELEMENT_MODEL_SETTING_ID 
                AND ROTATION_NUMBER = @ROTATION_NUMBER

            IF @ROTATION_SETTING_ID IS NULL
            BEGIN
                SET @ROTATION_SETTING_ID = NEWID()
                INSERT INTO TROTATION_SETTINGS (ROTATION_SETTING_ID, ELEMENT_MODEL_SETTING_ID, COMMENT, ROTATION_NUMBER)
                VALUES (@ROTATION_SETTING_ID, @ELEMENT_MODEL_SETTING_ID, '', @ROTATION_NUMBER)
            END

            -- СОЗДАНИЕ НОВЫХ СВОЙСТВ ПОДШИПНИКА
            SET @BEARING_SETTING_ID = NEWID()

            INSERT INTO TBEARING_SETTINGS (BEARING_SETTING_ID, GAP, TRANSDUCER_VALUE1, TRANSDUCER_VALUE2, INVERSE_TRNS_VALUES)
            VALUES (@BEARING_SETTING_ID, @CLEARANCE, @TRNS_REF_VALUE_1, @TRNS_REF_VALUE_2, @INVERSE_TRNS_VALUES)

            INSERT INTO TEM_POINT_BEARING_SETTINGS_LINKS (BEARING_SETTING_ID, POINT_SETTING_ID, ROTATION_SETTING_ID)
            VALUES (@BEARING_SETTING_ID, @POINT_SETTING_ID, @ROTATION_SETTING_ID)             	
            ";

		/// <summary>
		/// Get-or-create chain for one rolling bearing on a model point, in this order: rotation,
		/// manufacturer, bearing type, bearing, bearing setting, and then the point link. Each step
		/// needs the id found or made by the step before it, so the order cannot change.
		/// </summary>
		private const string m_StrAddElementRollingBearingCommand =
			@"
                    -- ПРОВЕРКА СУЩЕСТВОВАНИЯ ОБОРОТНОЙ, И СОЗДАНИЕ В СЛУЧАЕ НЕОБХОДИМОСТИ
                    DECLARE @ELEMENT_MODEL_SETTING_ID UNIQUEIDENTIFIER
                    SELECT @ELEMENT_MODEL_SETTING_ID = ELEMENT_MODEL_SETTING_ID FROM TPOINT_EM_SETTINGS_LINKS 
                        WHERE POINT_SETTING_ID = @POINT_SETTING_ID

                    DECLARE @ROTATION_SETTING_ID UNIQUEIDENTIFIER
                    SELECT @ROTATION_SETTING_ID = ROTATION_SETTING_ID
                    FROM TROTATION_SETTINGS
                    WHERE
	                    ELEMENT_MODEL_SETTING_ID = @ELEMENT_MODEL_SETTING_ID 
	                    AND ROTATION_NUMBER = @ROTATION_NUMBER

                    IF @ROTATION_SETTING_ID IS NULL
                    BEGIN
	                    SET @ROTATION_SETTING_ID = NEWID()
	                    INSERT INTO TROTATION_SETTINGS (ROTATION_SETTING_ID, ELEMENT_MODEL_SETTING_ID, COMMENT, ROTATION_NUMBER)
	                    VALUES (@ROTATION_SETTING_ID, @ELEMENT_MODEL_SETTING_ID, '', @ROTATION_NUMBER)
                    END

                    -- ПРОВЕРКА СУЩЕСТВОВАНИЯ ПРОИЗВОДИТЕЛЯ ПОДШИПНИКА, И СОЗДАНИЕ В СЛУЧАЕ НЕОБХОДИМОСТИ
                    DECLARE @MANUFACTURER_ID INTEGER_TYPE
                    SELECT @MANUFACTURER_ID = MANUFACTURER_ID FROM TROLLING_BEARING_MANUFACTURERS  
                        WHERE MANUFACTURER_NAME = @MANUFACTURER_NAME

                    IF @MANUFACTURER_ID IS NULL
                    BEGIN
                        DECLARE @MAX_MANUFACTURER_ID INTEGER_TYPE
                        SET @MAX_MANUFACTURER_ID = (SELECT MAX(MANUFACTURER_ID)
                            FROM TROLLING_BEARING_MANUFACTURERS)

                        IF @MAX_MANUFACTURER_ID IS NULL
                        BEGIN
                            SET @MAX_MANUFACTURER_ID = 0
                        END

	                    SET @MANUFACTURER_ID = @MAX_MANUFACTURER_ID + 1
	                    INSERT INTO TROLLING_BEARING_MANUFACTURERS (MANUFACTURER_ID, MANUFACTURER_NAME)
	                    VALUES (@MANUFACTURER_ID, @MANUFACTURER_NAME)
                    END

                    -- ПРОВЕРКА СУЩЕСТВОВАНИЯ ТИПА ПОДШИПНИКА, И СОЗДАНИЕ В СЛУЧАЕ НЕОБХОДИМОСТИ
                    DECLARE @ROLLING_BEARING_TYPE_ID INTEGER_TYPE
                    SELECT @ROLLING_BEARING_TYPE_ID = ROLLING_BEARING_TYPE_ID FROM TROLLING_BEARING_TYPES  
                        WHERE MANUFACTURER_ID = @MANUFACTURER_ID AND 
                        ROLLING_BEARING_TYPE_NAME = @ROLLING_BEARING_TYPE_NAME

                    IF @ROLLING_BEARING_TYPE_ID IS NULL
                    BEGIN
                        DECLARE @MAX_ROLLING_BEARING_TYPE_ID INTEGER_TYPE
                        SET @MAX_ROLLING_BEARING_TYPE_ID = (SELECT MAX(ROLLING_BEARING_TYPE_ID)
                            FROM TROLLING_BEARING_TYPES)

                        IF @MAX_ROLLING_BEARING_TYPE_ID IS NULL
                        BEGIN
                            SET @MAX_ROLLING_BEARING_TYPE_ID = 0
                        END

	                    SET @ROLLING_BEARING_TYPE_ID = @MAX_ROLLING_BEARING_TYPE_ID + 1
	                    INSERT INTO TROLLING_BEARING_TYPES (ROLLING_BEARING_TYPE_ID, MANUFACTURER_ID, ROLLING_BEARING_TYPE_NAME)
	                    VALUES (@ROLLING_BEARING_TYPE_ID, @MANUFACTURER_ID, @ROLLING_BEARING_TYPE_NAME)
                    END

                    -- ПРОВЕРКА СУЩЕСТВОВАНИЯ ПОДШИПНИКА, И СОЗДАНИЕ В СЛУЧАЕ НЕОБХОДИМОСТИ
                    DECLARE @ROLLING_BEARING_ID UNIQUEIDENTIFIER
                    SELECT @ROLLING_BEARING_ID = ROLLING_BEARING_ID FROM TROLLING_BEARINGS   
                        WHERE MANUFACTURER_ID = @MANUFACTURER_ID AND NAME = @NAME AND SOURCE = @SOURCE

                    IF @ROLLING_BEARING_ID IS NULL
                    BEGIN
	                    SET @ROLLING_BEARING_ID = NEWID()
	                    INSERT INTO TROLLING_BEARINGS (ROLLING_BEARING_ID, NAME, ADDITIONAL_NAME, MANUFACTURER_ID, 
                        ROLLING_BEARING_TYPE_ID, SOURCE, COMMENT, BPFI, BPFO, BSF, FTF, INNER_RING_DIAMETER, 
                        OUTER_RING_DIAMETER, CONTACT_ANGLE, ROLLING_ELEMENTS_DIAMETER, ROLLING_ELEMENTS_NUMBER)
	                    VALUES (@ROLLING_BEARING_ID, @NAME, @ADDITIONAL_NAME, @MANUFACTURER_ID, 
                        @ROLLING_BEARING_TYPE_ID, @SOURCE, @COMMENT, @BPFI, @BPFO, @BSF, @FTF, @INNER_RING_DIAMETER, 
                        @OUTER_RING_DIAMETER, @CONTACT_ANGLE, @ROLLING_ELEMENTS_DIAMETER, @ROLLING_ELEMENTS_NUMBER)
                    END

                    -- ПРОВЕРКА СУЩЕСТВОВАНИЯ СЕТТИНГА ПОДШИПНИКА, И СОЗДАНИЕ В СЛУЧАЕ НЕОБХОДИМОСТИ
                    DECLARE @ROLLING_BEARING_SETTING_ID UNIQUEIDENTIFIER
                    SELECT @ROLLING_BEARING_SETTING_ID = ROLLING_BEARING_SETTING_ID FROM TROLLING_BEARINGS_SETTINGS    
                        WHERE ROLLING_BEARING_ID = @ROLLING_BEARING_ID

                    IF @ROLLING_BEARING_SETTING_ID IS NULL
                    BEGIN
	                    SET @ROLLING_BEARING_SETTING_ID = NEWID()
	                    INSERT INTO TROLLING_BEARINGS_SETTINGS (ROLLING_BEARING_SETTING_ID, ROLLING_BEARING_ID)
	                    VALUES (@ROLLING_BEARING_SETTING_ID, @ROLLING_BEARING_ID)
                    END
                    
                    -- ПРОВЕРКА СУЩЕСТВОВАНИЯ ПАРАМЕТРОВ ЛИНКА НА ПОДШИПНИК
                    DECLARE @TEM_ROLLING_BEARING_SETTING_ID UNIQUEIDENTIFIER
                    SELECT @TEM_ROLLING_BEARING_SETTING_ID = ROLLING_BEARING_SETTING_ID
                    FROM TEM_POINT_ROLLING_BEARING_SETTINGS_LINKS
                        WHERE POINT_SETTING_ID = @POINT_SETTING_ID AND 
                        ROLLING_BEARING_SETTING_ID = @ROLLING_BEARING_SETTING_ID

                    IF @TEM_ROLLING_BEARING_SETTING_ID IS NOT NULL
                    BEGIN
                        UPDATE TEM_POINT_ROLLING_BEARING_SETTINGS_LINKS SET ROTATION_SETTING_ID = @ROTATION_SETTING_ID 
                        WHERE POINT_SETTING_ID = @POINT_SETTING_ID AND 
                        ROLLING_BEARING_SETTING_ID = @ROLLING_BEARING_SETTING_ID
                    END
                    ELSE BEGIN
	                    INSERT INTO TEM_POINT_ROLLING_BEARING_SETTINGS_LINKS 
                        (ROLLING_BEARING_SETTING_ID, POINT_SETTING_ID, ROTATION_SETTING_ID)
	                    VALUES (@ROLLING_BEARING_SETTING_ID, @POINT_SETTING_ID, @ROTATION_SETTING_ID)
                    END";

		/// <summary>
		/// Removes every rolling bearing link of a model point but leaves the bearings and their
		/// settings in place. Running it before the add commands makes the point's set equal to
		/// what is being imported instead of merging with it.
		/// </summary>
		private const string m_StrDeleteElementRollingBearingsCommand =
			@"
            DELETE FROM TEM_POINT_ROLLING_BEARING_SETTINGS_LINKS 
                WHERE POINT_SETTING_ID = @POINT_SETTING_ID";

		/// <summary>
		/// Get-or-create for a gearing on a model point. The rotation handling matches the bearing
		/// batches. The gearing itself is shared by every point using the same name and teeth
		/// number.
		/// </summary>
		private const string m_StrAddElementGearingCommand =
			@"
                    -- ПРОВЕРКА СУЩЕСТВОВАНИЯ ОБОРОТНОЙ, И СОЗДАНИЕ В СЛУЧАЕ НЕОБХОДИМОСТИ
                    DECLARE @ELEMENT_MODEL_SETTING_ID UNIQUEIDENTIFIER
                    SELECT @ELEMENT_MODEL_SETTING_ID = ELEMENT_MODEL_SETTING_ID FROM TPOINT_EM_SETTINGS_LINKS 
                        WHERE POINT_SETTING_ID = @POINT_SETTING_ID

                    DECLARE @ROTATION_SETTING_ID UNIQUEIDENTIFIER
                    SELECT @ROTATION_SETTING_ID = ROTATION_SETTING_ID
                    FROM TROTATION_SETTINGS
                    WHERE
	                    ELEMENT_MODEL_SETTING_ID = @ELEMENT_MODEL_SETTING_ID 
	                    AND ROTATION_NUMBER = @ROTATION_NUMBER

                    IF @ROTATION_SETTING_ID IS NULL
                    BEGIN
	                    SET @ROTATION_SETTING_ID = NEWID()
	                    INSERT INTO TROTATION_SETTINGS (ROTATION_SETTING_ID, ELEMENT_MODEL_SETTING_ID, COMMENT, ROTATION_NUMBER)
	                    VALUES (@ROTATION_SETTING_ID, @ELEMENT_MODEL_SETTING_ID, '', @ROTATION_NUMBER)
                    END

                    -- ПРОВЕРКА СУЩЕСТВОВАНИЯ ЗУБЧАТОГО ЗАЦЕПЛЕНИЯ, И СОЗДАНИЕ В СЛУЧАЕ НЕОБХОДИМОСТИ
                    DECLARE @GEARING_SETTING_ID UNIQUEIDENTIFIER
                    SELECT @GEARING_SETTING_ID = GEARING_SETTING_ID FROM TGEARINGS_SETTINGS 
                        WHERE GEARING_NAME = @GEARING_NAME AND TEETH_NUMBER = @TEETH_NUMBER 

                    IF @GEARING_SETTING_ID IS NULL
                    BEGIN
	                    SET @GEARING_SETTING_ID = NEWID()
	                    INSERT INTO TGEARINGS_SETTINGS (GEARING_SETTING_ID, GEARING_NAME, TEETH_NUMBER)
	                    VALUES (@GEARING_SETTING_ID, @GEARING_NAME, @TEETH_NUMBER)
                    END

                    -- ПРОВЕРКА СУЩЕСТВОВАНИЯ ПАРАМЕТРОВ ЛИНКА НА ЗУБЧАТОЕ ЗАЦЕПЛЕНИЕ
                    DECLARE @TEM_GEARING_SETTING_ID UNIQUEIDENTIFIER
                    SELECT @TEM_GEARING_SETTING_ID = GEARING_SETTING_ID 
                    FROM TEM_POINT_GEARING_SETTINGS_LINKS
                        WHERE POINT_SETTING_ID = @POINT_SETTING_ID AND 
                        GEARING_SETTING_ID = @GEARING_SETTING_ID 

                    IF @TEM_GEARING_SETTING_ID IS NOT NULL
                    BEGIN
                        UPDATE TEM_POINT_GEARING_SETTINGS_LINKS SET ROTATION_SETTING_ID = @ROTATION_SETTING_ID 
                        WHERE POINT_SETTING_ID = @POINT_SETTING_ID AND 
                        GEARING_SETTING_ID = @GEARING_SETTING_ID
                    END
                    ELSE BEGIN
	                    INSERT INTO TEM_POINT_GEARING_SETTINGS_LINKS  
                        (GEARING_SETTING_ID, POINT_SETTING_ID, ROTATION_SETTING_ID)
	                    VALUES (@GEARING_SETTING_ID, @POINT_SETTING_ID, @ROTATION_SETTING_ID)
                    END";

		/// <summary>
		/// Drops all gearing links of a model point, leaving the gearing rows for reuse, so a
		/// following import replaces the point's gearings rather than adding to them.
		/// </summary>
		private const string m_StrDeleteElementGearingsCommand =
			@"
            DELETE FROM TEM_POINT_GEARING_SETTINGS_LINKS 
                WHERE POINT_SETTING_ID = @POINT_SETTING_ID";

		/// <summary>
		/// Guarded by the channel id, so a channel already in the database is left as it is and its
		/// other columns are not updated. The batch ends with a one-row result: 1 when this run
		/// inserted the channel and 0 when it already existed. A scalar read of the command
		/// therefore tells whether the channel is new.
		/// </summary>
		private const string m_StrAddChannelCommand =
			@"
            IF NOT EXISTS (SELECT CHANNEL_SETTING_ID FROM TCHANNEL_SETTINGS WHERE CHANNEL_SETTING_ID = @CHANNELSETTINGID)
            begin                
                INSERT INTO TCHANNEL_SETTINGS
                    (CHANNEL_SETTING_ID, POINT_SETTING_ID, NAME, DIRECTION_TYPE_ID, SYNCRO_GROUP_ID,CHANNEL_NUMBER, ANGLE)
                VALUES
                    (@ChannelSettingId, @PointSettingId, @Name, @DirectionTypeId, @SyncGroupId, @ChannelNumber, @Angle)
            
                SELECT 1
            END
            ELSE
                SELECT 0";

		/// <summary>
		/// The parameter id comes from the caller. The wave, envelope, band, region, formula, phase
		/// and link texts below all carry PARAMETER_SETTING_ID, so this row must be inserted before
		/// any of them. IS_CALCULATED is stored as given.
		/// </summary>
		private const string m_StrAddParameterCommand =
			@"
            INSERT INTO TPARAMETER_SETTINGS
                (PARAMETER_SETTING_ID, NAME, COMMENT, VALUE_TYPE_ID, UNIT_TYPE_ID,ORDER_ID,
                DATA_TYPE_ID, DATA_SIZE_ID, SIGNAL_TYPE_ID,IS_CALCULATED)
            VALUES
                (@ParameterId, @Name, @Comment, @ValueTypeId, @UnitTypeId, 
                @OrderId, @DataTypeId, @DataSizeId, @SignalTypeId, @IsCalculated)";

		private const string m_StrAddWaveCommand =
			@"
            INSERT INTO TWAVE_SETTINGS
                (WAVE_SETTING_ID, PARAMETER_SETTING_ID, IS_SYNCRO, WAVE_HIGH_FREQUENCY,WAVE_LOW_FREQUENCY, SAMPLES,
                WAVE_AVERAGE_TYPE_ID, WAVE_AVERAGE_SYNC_TYPE_ID, WAVE_AVERAGE_NUMBER, WAVE_AVERAGE_ATTENUATION)
            VALUES
                (@WaveSettingId, @ParameterSettingId, @IsSyncro, @HighFrequency, @LowFrequency, @Samples,
                @AverageTypeId, @AverageSyncTypeId, @AverageNumber, @AverageAttenuation)";

		private const string m_StrAddSpectrumWaveCommand =
			@"
            INSERT INTO TSPECTRUM_SETTINGS
                (SPECTRUM_SETTING_ID, WAVE_SETTING_ID, SPECTRUM_TYPE_ID, SPECTRUM_HIGH_FREQUENCY,
                SPECTRUM_LOW_FREQUENCY, LINES, WINDOW_TYPE_ID, OVERLAP_VALUE, SPECTRUM_AVERAGE_TYPE_ID,
                SPECTRUM_AVERAGE_SYNC_TYPE_ID,SPECTRUM_AVERAGE_ATTENUATION, SPECTRUM_AVERAGE_NUMBER, COMMENT)
            VALUES
                (@SpectrumId, @WaveId, @SpectrumTypeId, @HighFreq, @LowFreq, @Lines, @WindowTypeId, @OverlapValue,
                @SpecAverageTypeId,@SpecAverageSyncTypeId, @SpecAverageAttenuation, @SpecAverageNumber, @Comment)";

		private const string m_StrAddEnvelopeCommand =
			@"
            INSERT INTO TENVELOPE_SETTINGS
                (Envelope_SETTING_ID, PARAMETER_SETTING_ID, IS_SYNCRO, ENVELOPE_HIGH_FREQUENCY, ENVELOPE_LOW_FREQUENCY,
                SAMPLES, ENVELOPE_AVERAGE_TYPE_ID, ENVELOPE_AVERAGE_SYNC_TYPE_ID,
                ENVELOPE_AVERAGE_NUMBER, ENVELOPE_AVERAGE_ATTENUATION)
            VALUES
                (@EnvelopeSettingId, @ParameterSettingId, @IsSyncro, @HighFrequency, @LowFrequency, @Samples,
                @AverageTypeId, @AverageSyncTypeId, @AverageNumber, @AverageAttenuation)

            IF @PASS_LOW_FREQUENCY IS NOT NULL
                INSERT INTO TPASS_BANDS (PASS_BAND_ID, ENVELOPE_SETTING_ID, PASS_LOW_FREQUENCY, PASS_HIGH_FREQUENCY)
                VALUES (NEWID(), @ENVELOPESETTINGID, @PASS_LOW_FREQUENCY, @PASS_HIGH_FREQUENCY)";

		/// <summary>
		/// Adds further pass bands to an envelope, each with a fresh id, so the same range sent
		/// twice gives two rows.
		/// </summary>
		private const string m_StrAddPassBandCommand =
			@"
            INSERT INTO TPASS_BANDS (PASS_BAND_ID, ENVELOPE_SETTING_ID, PASS_LOW_FREQUENCY, PASS_HIGH_FREQUENCY)
            values (newid(), @EnvelopeSettingId, @PASS_LOW_FREQUENCY, @PASS_HIGH_FREQUENCY)";

		/// <summary>
		/// Same column layout as the wave spectrum text, but keyed to an envelope id. The envelope
		/// from m_StrAddEnvelopeCommand must already exist.
		/// </summary>
		private const string m_StrAddSpectrumEnvelopeCommand =
			@"
            INSERT INTO TENVELOPE_SPECTRUM_SETTINGS
                (ENVELOPE_SPECTRUM_SETTING_ID, ENVELOPE_SETTING_ID, SPECTRUM_TYPE_ID, SPECTRUM_HIGH_FREQUENCY,
                SPECTRUM_LOW_FREQUENCY, LINES, WINDOW_TYPE_ID, OVERLAP_VALUE, SPECTRUM_AVERAGE_TYPE_ID,
                SPECTRUM_AVERAGE_SYNC_TYPE_ID,SPECTRUM_AVERAGE_ATTENUATION, SPECTRUM_AVERAGE_NUMBER, COMMENT)
            VALUES
                (@SpectrumId, @EnvelopeId, @SpectrumTypeId, @HighFreq, @LowFreq, @Lines, @WindowTypeId, @OverlapValue,
                @SpecAverageTypeId,@SpecAverageSyncTypeId, @SpecAverageAttenuation, @SpecAverageNumber, @Comment)";

		/// <summary>
		/// Plain insert with no existence check, so repeating a channel/parameter pair adds a
		/// duplicate link. This differs from the parent link text that follows.
		/// </summary>
		private const string m_StrChannelParameterLinks =
			@"
            INSERT INTO TCHANNEL_PARAMETER_LINKS(CHANNEL_SETTING_ID, PARAMETER_SETTING_ID)
            VALUES(@ChannelSettingId, @ParameterSettingId)";

		/// <summary>
		/// Skips the insert when the channel/parameter pair is already linked, so repeating it for
		/// a shared parameter is harmless.
		/// </summary>
		private const string m_StrParentChannelParameterLinks =
			@"
            IF NOT EXISTS (SELECT CHANNEL_SETTING_ID FROM TPARENT_CHANNEL_PARAMETER_LINKS
                            WHERE CHANNEL_SETTING_ID = @ChannelSettingId AND
                            PARAMETER_SETTING_ID = @ParameterSettingId)
            INSERT INTO TPARENT_CHANNEL_PARAMETER_LINKS(CHANNEL_SETTING_ID, PARAMETER_SETTING_ID)
            VALUES(@ChannelSettingId, @ParameterSettingId)";

		private const string m_StrAddBandCommand =
			@"
            INSERT INTO TBAND_SETTINGS
                (BAND_SETTING_ID, PARAMETER_SETTING_ID, LOW_BAND_RANGE, HIGH_BAND_RANGE, BAND_TYPE_ID)
            VALUES
                (@BandSettingId, @ParameterId, @LowBandRange, @HighBandRange, @BandTypeId)";

		/// <summary>
		/// Each relative band is tied to a band, a rotation and a coefficient. The band and
		/// rotation rows must already exist before this runs.
		/// </summary>
		private const string m_StrAddRelBandCommand =
			@"
            INSERT INTO TRELBAND_SETTINGS
                (RELBAND_SETTING_ID, BAND_SETTING_ID, ROTATION_SETTING_ID, KOEFFICIENT, TYPE_RANGES_ID)
            VALUES
                (@RelbandId, @BandId, @RotationId, @Koefficient, @TypeRangesId)";

		/// <summary>
		/// Marks a band as a rem band by giving it a row of its own id.
		/// m_StrAddRemBandToRelBandLink finds rem bands only through this table, so this row must
		/// be written first.
		/// </summary>
		private const string m_StrAddRemBandToBandLink =
			@"
            INSERT INTO TREMBAND_SETTINGS (REMBAND_SETTING_ID, BAND_SETTING_ID)
            VALUES (@REM_ID, @BAND_ID)";

		private const string m_StrAddRemBandToRelBandLink =
			@"
            INSERT INTO TREMBAND_RELBAND_LINKS (REMBAND_SETTING_ID, BAND_SETTING_ID)
            SELECT RBS.REMBAND_SETTING_ID, BS_REL.BAND_SETTING_ID
            FROM TBAND_SETTINGS BS_REM
            INNER JOIN TREMBAND_SETTINGS RBS ON RBS.BAND_SETTING_ID = BS_REM.BAND_SETTING_ID
	            AND BS_REM.PARAMETER_SETTING_ID = @REM_BAND_PARAM_ID
            INNER JOIN TBAND_SETTINGS BS_REL ON BS_REL.PARAMETER_SETTING_ID = @REL_BAND_PARAM_ID";

		/// <summary>
		/// Inserts a rotation with the caller's id, comment and number. The bearing and gearing
		/// batches look a rotation up by element model and ROTATION_NUMBER, and create one with an
		/// empty comment only when none is found. Inserting rotations first therefore lets those
		/// batches reuse these rows.
		/// </summary>
		private const string m_StrAddRotationCommand =
			@"
            INSERT INTO TROTATION_SETTINGS
                (ROTATION_SETTING_ID, ELEMENT_MODEL_SETTING_ID, COMMENT, ROTATION_NUMBER)
            VALUES
            (@rotationId, @elementModelId, @comment, @number)";

		/// <summary>
		/// Skips the insert when the source/destination parameter pair is already linked under any
		/// element model. The model id is not part of the check.
		/// </summary>
		private const string m_StrAddParametersEMLinks =
			@"
            IF NOT EXISTS ( SELECT ELEMENT_MODEL_SETTING_ID 
                            FROM TPARAMS_IN_EM_LINKS 
                            WHERE SRC_PARAMETER_SETTING_ID = @SrcParameterId AND 
                            DST_PARAMETER_SETTING_ID = @DstParameterId)
            INSERT INTO TPARAMS_IN_EM_LINKS
            (ELEMENT_MODEL_SETTING_ID ,SRC_PARAMETER_SETTING_ID, DST_PARAMETER_SETTING_ID)
            VALUES(@ModelSettingId, @SrcParameterId, @DstParameterId)";

		/// <summary>
		/// A region row holds alarm and warning levels for one parameter, with hysteresis, timing
		/// and a life value. Each level is written next to its HAVE_ flag, and the text does not
		/// check a level against its flag. Both are stored exactly as bound.
		/// </summary>
		private const string m_StrAddRegion =
			@"
            INSERT INTO TREGION_SETTINGS
                (REGION_SETTING_ID, PARAMETER_SETTING_ID, PARAM_REGION_TYPE_ID,
                HIGH_ALARM_LEVEL, HIGH_WARNING_LEVEL, LOW_ALARM_LEVEL,LOW_WARNING_LEVEL, 
                HAVE_HIGH_ALARM_LEVEL,HAVE_HIGH_WARNING_LEVEL,HAVE_LOW_ALARM_LEVEL,HAVE_LOW_WARNING_LEVEL,
                IS_ACTIVE, TIME_INTERVAL, TIME_DELAY, HIGH_ALARM_HYSTERESIS,
                LOW_ALARM_HYSTERESIS, HIGH_WARNING_HYSTERESIS, 
                LOW_WARNING_HYSTERESIS, LIFE_REMAINING)
            VALUES
                (@RegionId, @ParameterId, @ParamRegionTypeId, 
                @HighAlarmLevel, @HighWarningLevel, @LowAlarmLevel,@LowWarningLevel,
                @HaveHighAlarmLevel,@HaveHighWarningLevel,@HaveLowAlarmLevel,@HaveLowWarningLevel,
                @IsActive,@TimeInterval, @TimeDelay, @HighAlarmHysteresis, 
                @LowAlarmHysteresis, @HighWarningHysteresis, 
                @LowWarningHysteresis, @LifeRemaining)";

		private const string m_StrAddFormula =
			@"
            INSERT INTO TFORMULA_SETTINGS(FORMULA_SETTING_ID,PARAMETER_SETTING_ID, FORMULA ) 
            VALUES(@FormulaSettingId, @ParameterSetingId, @Formula)";

		/// <summary>
		/// A phase row carries only its own id and the parameter it belongs to, so the parameter
		/// must exist first.
		/// </summary>
		private const string m_StrAddPhase =
			@"
            INSERT INTO TPHASE_SETTINGS(PHASE_SETTING_ID, PARAMETER_SETTING_ID)
            VALUES(@PhaseId, @ParameterId)";

		////Машины
		private const string m_StrAddMachineModel =
			@"INSERT INTO TMACHINE_MODEL_SETTINGS(MACHINE_MODEL_SETTING_ID, NAME, COMMENT, ORDER_NUMBER, MANUFACTURER,PICTURE)
                                                        VALUES(@Id, @Name, @Comment, @OrderId, @Manufacturer, @Picture)";

		/// <summary>
		/// Points of a machine model carry both a full id and a short id, and both are written as
		/// given.
		/// </summary>
		private const string m_StrAddMachinePoint = 
			@"INSERT INTO dbo.TPOINT(POINT_ID,SHORT_POINT_ID, POINT_SETTING_ID, POINT_NUMBER,COMMENT)
                                                        VALUES(@PointId,@ShortPointId, @PointSettingId, @PointNumber,@Comment)";

		/// <summary>
		/// Ties a machine model point to an element placed in a machine model. The point from
		/// m_StrAddMachinePoint and the element from m_StrAddMachineModelElement must both be
		/// inserted before this link.
		/// </summary>
		private const string m_StrAddMachinePointElementLink = 
			@"INSERT INTO dbo.TPOINT_ELEMENT_MM_LINKS(POINT_ID, ELEMENT_MODEL_IN_MM_SETTING_ID)
                                                        VALUES(@PointId, @ElementSettingId)";

		/// <summary>
		/// Places an element model into a machine model. The machine model and the element model
		/// rows must be added first.
		/// </summary>
		private const string m_StrAddMachineModelElement = 
			@"INSERT INTO
                                                        TELEMENT_MODEL_IN_MM_SETTINGS(ELEMENT_MODEL_IN_MM_SETTING_ID, MACHINE_MODEL_SETTING_ID,
                                                        ELEMENT_MODEL_SETTING_ID, NAME,ORDER_NUMBER)
                                                        VALUES( @ElementModelSettingId, @MachineModelId, @ElementId, @Name, @OrderId)";

        /// <summary>
        /// Unlike the element model links above, this has no existence check, so repeating a pair
        /// adds another row.
        /// </summary>
        private const string m_StrAddParametersMMLinks =
            @"
                                                    INSERT INTO  
                                                        TPARAMS_IN_MM_LINKS ( MACHINE_MODEL_SETTING_ID ,SRC_PARAMETER_SETTING_ID, DST_PARAMETER_SETTING_ID) 
                                                        VALUES(@MachineModelSettingId, @SrcParameterId, @DstParameterId)";

		/// <summary>
		/// Links a point to its machine model with no existence check, so repeating the pair gives
		/// a second row.
		/// </summary>
		private const string m_StrAddPointMMLinks = 
			@"INSERT INTO TPOINT_MM_SETTINGS_LINKS(POINT_ID, MACHINE_MODEL_SETTING_ID)
                                                        VALUES(@PointId, @MachineModelId)";

		private const string m_StrAddDeviceModel = 
			@"INSERT INTO
                                                        TONLINE_DEVICE_MODELS(ONLINE_DEVICE_MODEL_ID, DEVICE_TYPE_ID, NAME, COMMENT, VERSION,
                                                        MANUFACTURER, ORDER_NUMBER)
                                                                VALUES(@Id, @DeviceType, @Name, @Comment, @Version,
                                                        @Manufacturer, @OrderNumber)";

		/// <summary>
		/// Attaches a device model to a machine model. Both rows must exist, and a repeated pair is
		/// inserted again.
		/// </summary>
		private const string m_StrAddDeviceModelLink = 
			@"INSERT INTO
                                                        TONL_DEV_MODEL_MM_SETTING_LINKS(MACHINE_MODEL_SETTING_ID, ONLINE_DEVICE_MODEL_ID)
                                                        VALUES(@MachineId, @DeviceId)";

		private const string m_StrAddDeviceVibroCh = 
			@"INSERT INTO
                                                        TONL_DEV_VIBRO_CH_LINKS(ONLINE_DEVICE_MODEL_ID, CHANNEL_SETTING_ID,
                                                        POINT_ID,CHANNEL_NUMBER)
                                                        VALUES(@DevId, @ChannelId, @PointId, @ChannelNumber)
                                                        
                                                        IF @ASTD2_POINT_NUMBER IS NOT NULL AND @ASTD2_POINT_NUMBER <> -1
                                                        INSERT INTO TASTD2_POINT_LINKS
                                                            (ONLINE_DEVICE_MODEL_ID, CHANNEL_SETTING_ID, CHANNEL_NUMBER, ASTD2_POINT_NUMBER)
                                                        VALUES (@DEVID, @CHANNELID, @CHANNELNUMBER, @ASTD2_POINT_NUMBER)";

		/// <summary>
		/// Same ASTD2 rule as the vibration channels: the extra link is made only for a number
		/// other than NULL or -1.
		/// </summary>
		private const string m_StrAddDeviceTachoCh = 
			@"INSERT INTO TONL_DEV_TACHO_CH_LINKS
                                                        (ONLINE_DEVICE_MODEL_ID, CHANNEL_SETTING_ID,POINT_ID,CHANNEL_NUMBER)
                                                        VALUES(@DevId, @ChannelId ,@PointId, @ChannelNumber)
                                                        
                                                        IF @ASTD2_POINT_NUMBER IS NOT NULL AND @ASTD2_POINT_NUMBER <> -1
                                                        INSERT INTO TASTD2_POINT_LINKS
                                                            (ONLINE_DEVICE_MODEL_ID, CHANNEL_SETTING_ID, CHANNEL_NUMBER, ASTD2_POINT_NUMBER)
                                                        VALUES (@DEVID, @CHANNELID, @CHANNELNUMBER, @ASTD2_POINT_NUMBER)";

		/// <summary>
		/// Same as the other channel links, with the measuring range kept in MAX_VALUE and
		/// MIN_VALUE. The ASTD2 link again depends on a number other than NULL or -1.
		/// </summary>
		private const string m_StrAddDeviceSauCh = 
			@"INSERT INTO
                                                        TONL_DEV_SAU_CH_LINKS(ONLINE_DEVICE_MODEL_ID, CHANNEL_SETTING_ID,
                                                        POINT_ID,CHANNEL_NUMBER,MAX_VALUE,MIN_VALUE)
                                                        VALUES(@DevId, @ChannelId, @PointId, @ChannelNumber,@MaxVal, @MinVal)
                                                        
                                                        IF @ASTD2_POINT_NUMBER IS NOT NULL AND @ASTD2_POINT_NUMBER <> -1
                                                        INSERT INTO TASTD2_POINT_LINKS
                                                            (ONLINE_DEVICE_MODEL_ID, CHANNEL_SETTING_ID, CHANNEL_NUMBER, ASTD2_POINT_NUMBER)
                                                        VALUES (@DEVID, @CHANNELID, @CHANNELNUMBER, @ASTD2_POINT_NUMBER)";

		private const string m_StrAddFamily = 
			@"INSERT INTO TFAMILY (FAMILY_ID, MACHINE_MODEL_SETTING_ID, NAME, COMMENT, ORDER_NUMBER)
                                                        VALUES(@Id, @MachineId, @Name, @Comment, @OrderNumber)";

		/// <summary>
		/// Each parameter-in-family row gets a new id from the server. The point, parameter and
		/// channel must exist before the row is inserted.
		/// </summary>
		private const string m_StrAddFamilyParameter =
			@"INSERT INTO TPARAMETERS_FAMILY_LINKS(PARAMETER_FAMILY_LINK_ID,FAMILY_ID, POINT_ID,
                                                        PARAMETER_SETTING_ID, CHANNEL_SETTING_ID,ORDER_NUMBER)
                                                        VALUES(NEWID(),@Id, @PointId, @ParamId, @ChannelId, @OrderNumber)";

		/// <summary>
		/// Records that a parameter is used in a machine model. There is no existence check, so a
		/// repeated pair inserts a duplicate.
		/// </summary>
		private const string m_StrParameterMMLink = 
			@"INSERT INTO TPARAMETER_MM_SETTINGS_LINKS(MACHINE_MODEL_SETTING_ID, PARAMETER_SETTING_ID)
                                                        VALUES(@MachineModelId, @ParameterSettingId)";

		/// <summary>
		/// Connects a rotation with the channel that measures its frequency, within one element
		/// placed in a machine model. The rotation, the channel and the placed element must all be
		/// present first.
		/// </summary>
		private const string m_StrRotationLink =
			@"INSERT INTO TROTATION_FREQUENCY_LINKS(ROTATION_SETTING_ID, CHANNEL_SETTING_ID, ELEMENT_MODEL_IN_MM_SETTING_ID)
                        VALUES (@RotationId, @ChannelId, @MachineModelElementId)";

		/// <summary>
		/// Top of the site hierarchy. Plants refer to the organization id, so organizations are
		/// inserted before plants.
		/// </summary>
		private const string m_StrAddOrganization =
			@"INSERT INTO 
                                                    dbo.TORGANIZATIONS(ORGANIZATION_ID, NAME, CODE, COMMENT, ORDER_NUMBER)
                                                    VALUES(@Id, @Name, @Code, @Comment, @OrderNum)";

		/// <summary>
		/// A plant needs its organization's id. Divisions and shops then refer to the plant id in
		/// turn.
		/// </summary>
		private const string m_StrAddPlant = 
			@"INSERT INTO 
                                                    dbo.TPLANTS(PLANT_ID, NAME, CODE, COMMENT, ORDER_NUMBER, ORGANIZATION_ID)
                                                    VALUES(@Id, @Name, @Code, @Comment, @OrderNum, @OrganizationId)";

		/// <summary>
		/// SUBDIVISION_ID lets divisions nest under one another, so a parent division must be
		/// inserted before its children.
		/// </summary>
		private const string m_StrAddDivision =
			@" INSERT INTO
                                                    TDIVISIONS(DIVISION_ID, NAME, ORDER_NUMBER, SUBDIVISION_ID, PLANT_ID)
                                                    VALUES(@Id, @Name, @OrderNum, @SubDivisionId, @PlantId)";

		/// <summary>
		/// A shop refers to both a plant and a division. It is inserted after them and before the
		/// machines, routes and shop servers that refer to the shop.
		/// </summary>
		private const string m_StrAddShop =
			@"INSERT INTO 
                                                    dbo.TSHOPS(SHOP_ID, NAME, CODE, COMMENT, ORDER_NUMBER, PLANT_ID, DIVISION_ID)
                                                    VALUES(@Id, @Name, @Code, @Comment, @OrderNum, @PlantId, @DivisionId)";

		/// <summary>
		/// A machine refers to its machine model and shop, so both must already exist before the
		/// machine is inserted.
		/// </summary>
		private const string m_StrAddMachine = 
			@"INSERT INTO 
                                                    TMACHINES(MACHINE_ID, NAME, SERIAL_NUMBER, NUMBER, ORDER_ID, 
                                                    MACHINE_MODEL_SETTING_ID, SHOP_ID,COMMENT,SHORT_MACHINE_ID, IS_SEND_MAIL)
                                                    VALUES(@Id, @Name, @SerialNum, @Number, @OrderId, 
                                                    @MachineModelId, @ShopId, @Comment, @ShortId, @IsSendMail)";

		/// <summary>
		/// A machine element is one instance of an element placed in a machine model, on a given
		/// machine. Both the placed element and the machine must be inserted first.
		/// </summary>
		private const string m_StrAddMachineElement = 
			@" INSERT INTO 
                                                    TELEMENTS ( ELEMENT_ID, ELEMENT_MODEL_IN_MM_SETTING_ID, MACHINE_ID,
                                                    SERIAL_NUMBER, COMMENT )
                                                    VALUES(@Id, @MMModel, @MachineId, @SerialNumber, @Comment)";

		/// <summary>
		/// Routes belong to a shop and carry a device type plus flags for rotation and regime
		/// input. Route points refer to the route id, so the route comes first.
		/// </summary>
		private const string m_StrAddRoute = 
			@"INSERT INTO TROUTES(ROUTE_ID, NAME, IS_ROTATIONS_INPUT, IS_REGIME_INPUT, 
                                                    DEVICE_TYPE_ID, ORDER_ID, SHOP_ID)
                                                    VALUES(@Id, @Name, @IsRotationsInput, @IsRegimeInput, @DeviceTypeId, @OrderId, @ShopId)";

		/// <summary>
		/// Route channel rows get a fresh id on every insert, so importing the same route twice
		/// duplicates its points.
		/// </summary>
		private const string m_StrAddRoutePoint = 
			@"
                                            INSERT INTO dbo.TROUTE_CHANNEL_LINKS(ROUTE_CHANNEL_LINK_ID,POINT_ID,CHANNEL_SETTING_ID, MACHINE_ID,
                                                    ROUTE_ID, ROTATION_ID, TRANSDUCER_ID, SYNC_CHANNEL_ID, ORDER_ID,SYNC_POINT_ID)
                                                    VALUES(NEWID(),@PointId,@ChannelId, @MachineId, @RouteId, 
                                                    @RotationId, @TransducerId, @SyncChannelId,@OrderId,@SyncPointID)";

		private const string m_StrAddRouteTransducer = 
			@"INSERT INTO TTRANSDUCERS(TRANSDUCER_ID, TRANSDUCER_MODEL_ID, SENSITIVITY, OFFSET, SERIAL_NUMBER)
                                                    VALUES(@TransducerId, @TrsModelId, @Sensitivity, @Offset, @SerialNumber)";

		/// <summary>
		/// Leaves out DNS_NAME, TCP_PORT and FTP_PORT, so those columns get whatever the table
		/// gives when no value is supplied. The machine and the device model must exist first.
		/// </summary>
		private const string m_StrAddOnlineDevice =
			@"
                    INSERT INTO TONLINE_DEVICES 
                            (ONLINE_DEVICE_ID, SERIAL_NUMBER, PORT,SPEED, ADDRESS,
                            ONLINE_DEVICE_MODEL_ID, MACHINE_ID, LOGICAL_NUMBER)
                    VALUES(@Id, @SerialNumber, @Port, @Speed, @Address, @ModelId,
                            @MachineId, @LogicalNumber)";

		/// <summary>
		/// Used instead of the plain online device insert when network settings are present, adding
		/// the DNS name and TCP and FTP ports.
		/// </summary>
		private const string m_StrAddExtendedOnlineDevice =
			@"
                    INSERT INTO TONLINE_DEVICES 
                            (ONLINE_DEVICE_ID, SERIAL_NUMBER, PORT,SPEED, ADDRESS,
                            ONLINE_DEVICE_MODEL_ID, MACHINE_ID, LOGICAL_NUMBER, 
                            DNS_NAME, TCP_PORT, FTP_PORT)
                    VALUES(@Id, @SerialNumber, @Port, @Speed, @Address, @ModelId,
                            @MachineId, @LogicalNumber, @DNS_NAME, @TCP_PORT, @FTP_PORT)";

		/// <summary>
		/// Upsert of plain bearing properties for one machine point. The first run creates the
		/// settings and the machine/point link. Later runs update the same settings row in place,
		/// so each machine point keeps exactly one.
		/// </summary>
		private const string m_StrAddMachineBearings = 
			@"
                DECLARE @BEARING_SETTING_ID UNIQUEIDENTIFIER

                SELECT @BEARING_SETTING_ID = BEARING_SETTING_ID
                FROM TMACHINE_POINT_BEARING_SETTINGS_LINKS
                WHERE
                    MACHINE_ID = @MACHINE_ID AND
                    POINT_ID = @POINT_ID

                IF @BEARING_SETTING_ID IS NULL
                BEGIN
	                -- ДОБАВЛЕНИЕ СВОЙСТВ ПОДШИПНИКА
	                SET @BEARING_SETTING_ID = NEWID()

                    INSERT INTO TBEARING_SETTINGS (BEARING_SETTING_ID, GAP, TRANSDUCER_VALUE1, TRANSDUCER_VALUE2, INVERSE_TRNS_VALUES)
                    VALUES (@BEARING_SETTING_ID, @CLEARANCE, @TRNS_REF_VALUE_1, @TRNS_REF_VALUE_2, @INVERSE_TRNS_VALUES)
                	
                    INSERT INTO TMACHINE_POINT_BEARING_SETTINGS_LINKS (BEARING_SETTING_ID, MACHINE_ID, POINT_ID)
                    VALUES (@BEARING_SETTING_ID, @MACHINE_ID, @POINT_ID)
                END
                ELSE BEGIN
	                -- ОБНОВЛЕНИЕ СВОЙСТВ ПОДШИПНИКА
	                UPDATE TBEARING_SETTINGS
	                SET
		                GAP = @CLEARANCE,
		                TRANSDUCER_VALUE1 = @TRNS_REF_VALUE_1,
		                TRANSDUCER_VALUE2 = @TRNS_REF_VALUE_2,
                        INVERSE_TRNS_VALUES = @INVERSE_TRNS_VALUES
	                WHERE
		                BEARING_SETTING_ID = @BEARING_SETTING_ID
                END";

		private const string m_StrAddMachineRollingBearings =
			@"
                    -- ПРОВЕРКА СУЩЕСТВОВАНИЯ ОБОРОТНОЙ, И СОЗДАНИЕ В СЛУЧАЕ НЕОБХОДИМОСТИ
                    DECLARE @POINT_SETTING_ID UNIQUEIDENTIFIER
                    SELECT @POINT_SETTING_ID = POINT_SETTING_ID FROM TPOINT 
                        WHERE POINT_ID = @POINT_ID

                    DECLARE @ELEMENT_MODEL_SETTING_ID UNIQUEIDENTIFIER
                    SELECT @ELEMENT_MODEL_SETTING_ID = ELEMENT_MODEL_SETTING_ID FROM TPOINT_EM_SETTINGS_LINKS 
                        WHERE POINT_SETTING_ID = @POINT_SETTING_ID

                    DECLARE @ROTATION_SETTING_ID UNIQUEIDENTIFIER
                    SELECT @ROTATION_SETTING_ID = ROTATION_SETTING_ID
                    FROM TROTATION_SETTINGS
                    WHERE
	                    ELEMENT_MODEL_SETTING_ID = @ELEMENT_MODEL_SETTING_ID 
	                    AND ROTATION_NUMBER = @ROTATION_NUMBER

                    IF @ROTATION_SETTING_ID IS NULL
                    BEGIN
	                    SET @ROTATION_SETTING_ID = NEWID()
	                    INSERT INTO TROTATION_SETTINGS (ROTATION_SETTING_ID, ELEMENT_MODEL_SETTING_ID, COMMENT, ROTATION_NUMBER)
	                    VALUES (@ROTATION_SETTING_ID, @ELEMENT_MODEL_SETTING_ID, '', @ROTATION_NUMBER)
                    END

                    -- ПРОВЕРКА СУЩЕСТВОВАНИЯ ПРОИЗВОДИТЕЛЯ ПОДШИПНИКА, И СОЗДАНИЕ В СЛУЧАЕ НЕОБХОДИМОСТИ
                    DECLARE @MANUFACTURER_ID INTEGER_TYPE
                    SELECT @MANUFACTURER_ID = MANUFACTURER_ID FROM TROLLING_BEARING_MANUFACTURERS  
                        WHERE MANUFACTURER_NAME = @MANUFACTURER_NAME

                    IF @MANUFACTURER_ID IS NULL
                    BEGIN
                        DECLARE @MAX_MANUFACTURER_ID INTEGER_TYPE
                        SET @MAX_MANUFACTURER_ID = (SELECT MAX(MANUFACTURER_ID)
                            FROM TROLLING_BEARING_MANUFACTURERS)

                        IF @MAX_MANUFACTURER_ID IS NULL
                        BEGIN
                            SET @MAX_MANUFACTURER_ID = 0
                        END

	                    SET @MANUFACTURER_ID = @MAX_MANUFACTURER_ID + 1
	                    INSERT INTO TROLLING_BEARING_MANUFACTURERS (MANUFACTURER_ID, MANUFACTURER_NAME)
	                    VALUES (@MANUFACTURER_ID, @MANUFACTURER_NAME)
                    END

                    -- ПРОВЕРКА СУЩЕСТВОВАНИЯ ТИПА ПОДШИПНИКА, И СОЗДАНИЕ В СЛУЧАЕ НЕОБХОДИМОСТИ
                    DECLARE @ROLLING_BEARING_TYPE_ID INTEGER_TYPE
                    SELECT @ROLLING_BEARING_TYPE_ID = ROLLING_BEARING_TYPE_ID FROM TROLLING_BEARING_TYPES  
                        WHERE MANUFACTURER_ID = @MANUFACTURER_ID AND 
                        ROLLING_BEARING_TYPE_NAME = @ROLLING_BEARING_TYPE_NAME

                    IF @ROLLING_BEARING_TYPE_ID IS NULL
                    BEGIN
                        DECLARE @MAX_ROLLING_BEARING_TYPE_ID INTEGER_TYPE
                        SET @MAX_ROLLING_BEARING_TYPE_ID = (SELECT MAX(ROLLING_BEARING_TYPE_ID)
                            FROM TROLLING_BEARING_TYPES)

                        IF @MAX_ROLLING_BEARING_TYPE_ID IS NULL
                        BEGIN
                            SET @MAX_ROLLING_BEARING_TYPE_ID = 0
                        END

	                    SET @ROLLING_BEARING_TYPE_ID = @MAX_ROLLING_BEARING_TYPE_ID + 1
	                    INSERT INTO TROLLING_BEARING_TYPES (ROLLING_BEARING_TYPE_ID, MANUFACTURER_ID, ROLLING_BEARING_TYPE_NAME)
	                    VALUES (@ROLLING_BEARING_TYPE_ID, @MANUFACTURER_ID, @ROLLING_BEARING_TYPE_NAME)
                    END

                    -- ПРОВЕРКА СУЩЕСТВОВАНИЯ ПОДШИПНИКА, И СОЗДАНИЕ В СЛУЧАЕ НЕОБХОДИМОСТИ
                    DECLARE @ROLLING_BEARING_ID UNIQUEIDENTIFIER
                    SELECT @ROLLING_BEARING_ID = ROLLING_BEARING_ID FROM TROLLING_BEARINGS   
                        WHERE MANUFACTURER_ID = @MANUFACTURER_ID AND NAME = @NAME AND SOURCE = @SOURCE

                    IF @ROLLING_BEARING_ID IS NULL
                    BEGIN
	                    SET @ROLLING_BEARING_ID = NEWID()
	                    INSERT INTO TROLLING_BEARINGS (ROLLING_BEARING_ID, NAME, ADDITIONAL_NAME, MANUFACTURER_ID, 
                        ROLLING_BEARING_TYPE_ID, SOURCE, COMMENT, BPFI, BPFO, BSF, FTF, INNER_RING_DIAMETER, 
                        OUTER_RING_DIAMETER, CONTACT_ANGLE, ROLLING_ELEMENTS_DIAMETER, ROLLING_ELEMENTS_NUMBER)
	                    VALUES (@ROLLING_BEARING_ID, @NAME, @ADDITIONAL_NAME, @MANUFACTURER_ID, 
                        @ROLLING_BEARING_TYPE_ID, @SOURCE, @COMMENT, @BPFI, @BPFO, @BSF, @FTF, @INNER_RING_DIAMETER, 
                        @OUTER_RING_DIAMETER, @CONTACT_ANGLE, @ROLLING_ELEMENTS_DIAMETER, @ROLLING_ELEMENTS_NUMBER)
                    END

                    -- ПРОВЕРКА СУЩЕСТВОВАНИЯ СЕТТИНГА ПОДШИПНИКА, И СОЗДАНИЕ В СЛУЧАЕ НЕОБХОДИМОСТИ
                    DECLARE @ROLLING_BEARING_SETTING_ID UNIQUEIDENTIFIER
                    SELECT @ROLLING_BEARING_SETTING_ID = ROLLING_BEARING_SETTING_ID FROM TROLLING_BEARINGS_SETTINGS    
                        WHERE ROLLING_BEARING_ID = @ROLLING_BEARING_ID

                    IF @ROLLING_BEARING_SETTING_ID IS NULL
                    BEGIN
	                    SET @ROLLING_BEARING_SETTING_ID = NEWID()
	                    INSERT INTO TROLLING_BEARINGS_SETTINGS (ROLLING_BEARING_SETTING_ID, ROLLING_BEARING_ID)
	                    VALUES (@ROLLING_BEARING_SETTING_ID, @ROLLING_BEARING_ID)
                    END
                    
                    -- ПРОВЕРКА СУЩЕСТВОВАНИЯ ПАРАМЕТРОВ ЛИНКА НА ПОДШИПНИК
                    DECLARE @TMACHINE_ROLLING_BEARING_SETTING_ID UNIQUEIDENTIFIER
                    SELECT @TMACHINE_ROLLING_BEARING_SETTING_ID = ROLLING_BEARING_SETTING_ID
                    FROM TMACHINE_POINT_ROLLING_BEARING_SETTINGS_LINKS
                        WHERE MACHINE_ID = @MACHINE_ID AND POINT_ID = @POINT_ID AND 
                        ROLLING_BEARING_SETTING_ID = @ROLLING_BEARING_SETTING_ID

                    IF @TMACHINE_ROLLING_BEARING_SETTING_ID IS NOT NULL
                    BEGIN
                        UPDATE TMACHINE_POINT_ROLLING_BEARING_SETTINGS_LINKS SET ROTATION_SETTING_ID = @ROTATION_SETTING_ID 
                        WHERE MACHINE_ID = @MACHINE_ID AND POINT_ID = @POINT_ID AND 
                        ROLLING_BEARING_SETTING_ID = @ROLLING_BEARING_SETTING_ID
                    END
                    ELSE BEGIN
	                    INSERT INTO TMACHINE_POINT_ROLLING_BEARING_SETTINGS_LINKS 
                        (ROLLING_BEARING_SETTING_ID, MACHINE_ID, POINT_ID, ROTATION_SETTING_ID)
	                    VALUES (@ROLLING_BEARING_SETTING_ID, @MACHINE_ID, @POINT_ID, @ROTATION_SETTING_ID)
                    END";

		/// <summary>
		/// Clears the rolling bearing links of one machine point, so a following import replaces
		/// rather than merges them. The bearings themselves stay.
		/// </summary>
		private const string m_StrDeleteMachineRollingBearings =
			@"
            DELETE FROM TMACHINE_POINT_ROLLING_BEARING_SETTINGS_LINKS 
                WHERE MACHINE_ID = @MACHINE_ID AND POINT_ID = @POINT_ID";

        /// <summary>
        /// One row per server address for a shop. The shop must exist first. SHOP_SERVER_NOT_FOUND
        /// is a separate marker text and is never written by this insert.
        /// </summary>
        private const string m_StrAddShopServer =
            @"INSERT INTO 
                                                dbo.TSHOP_SERVERS(SHOP_SERVER_ID, ADDRESS, SHOP_ID)
                                                VALUES(@SHOP_SERVER_ID, @ADDRESS, @SHOP_ID)";

		#endregion

		/// <summary>
		/// The connection, log writer and database name are fixed once the object is built. Every
		/// command below runs on this one connection.
		/// </summary>
		private readonly SqlConnection m_dbConn;
		private readonly LogWriter m_logWriter;
		private readonly string m_dbName;

		/// <summary>
		/// Path and stream of the XML file currently being read or written.
		/// </summary>
		private string m_xmlFileName;
		private FileStream m_xmlFS;
		/// <summary>
		/// Last progress value reported, kept so that reporting moves forward from it.
		/// </summary>
		private int m_nCurrentProgressPercents;

		#region Sql Commands
		/// <summary>
		/// Each command field shares the suffix of its text constant above, for example
		/// m_CmdAddElementModel with m_StrAddElementModelCommand. No initializer is given here, so
		/// every field stays null until it is assigned.
		/// </summary>
		private SqlCommand m_CmdAddElementModel;
		private SqlCommand m_CmdAddModelPointCommand;
		private SqlCommand m_CmdAddModelPointLinkCommand;

		/// <summary>
		/// For bearings on an element model point, running the delete before the rolling bearing
		/// adds replaces the point's set. Running only the adds merges with what is already there.
		/// </summary>
		private SqlCommand m_CmdAddElementSlideBearingCommand;
		private SqlCommand m_CmdAddElementRollingBearingCommand;
		private SqlCommand m_CmdDeleteElementRollingBearingsCommand;

		/// <summary>
		/// The gearing pair follows the same delete-then-add pattern as the rolling bearing
		/// commands.
		/// </summary>
		private SqlCommand m_CmdAddElementGearingCommand;
		private SqlCommand m_CmdDeleteElementGearingsCommand;

		/// <summary>
		/// Commands for a channel's measurement tree. A usable order is channel, parameter, wave,
		/// then its spectrum, then envelope, pass bands and envelope spectrum, since each row
		/// refers to the one before.
		/// </summary>
		private SqlCommand m_CmdAddChannelCommand;
		private SqlCommand m_CmdAddParameterCommand;
		private SqlCommand m_CmdAddWaveCommand;
		private SqlCommand m_CmdAddSpectrumWaveCommand;
		private SqlCommand m_CmdAddEnvelopeCommand;
		private SqlCommand m_CmdAddPassBandCommand;
		private SqlCommand m_CmdAddSpectrumEnvelopeCommand;

		/// <summary>
		/// Plain link and existence-checked parent link between channels and parameters.
		/// m_QueryFindDimensions finds parameters only through the parent links.
		/// </summary>
		private SqlCommand m_CmdChannelParameterLinks;
		private SqlCommand m_CmdParentChannelParameterLinks;

		/// <summary>
		/// Band commands need band rows before relative and rem band rows. The rem band rows must
		/// exist before the rem-to-relative link is run. Relative bands also need the rotation
		/// inserted by m_CmdAddRotationCommand.
		/// </summary>
		private SqlCommand m_CmdAddBandCommand;
		private SqlCommand m_CmdAddRelBandCommand;
		private SqlCommand m_CmdAddRemBandToBandLink;
		private SqlCommand m_CmdAddRemBandToRelBandLink;
		private SqlCommand m_CmdAddRotationCommand;
		/// <summary>
		/// Element model parameter links are skipped when the source/destination pair already
		/// exists.
		/// </summary>
		private SqlCommand m_CmdAddParametersEMLinks;
        private SqlCommand m_CmdAddRegion;
		private SqlCommand m_CmdAddFormula;
		private SqlCommand m_CmdAddPhase;

		/// <summary>
		/// Machine model group. The model, its placed elements and its points come before the
		/// links, device models, families and rotation links that refer to them.
		/// </summary>
		private SqlCommand m_CmdAddMachineModel;
		private SqlCommand m_CmdAddMachinePoint;
		private SqlCommand m_CmdAddMachinePointElementLink;
		private SqlCommand m_CmdAddMachineModelElement;
        private SqlCommand m_CmdAddParametersMMLinks;
		private SqlCommand m_CmdAddPointMMLinks;
		private SqlCommand m_CmdAddDeviceModel;
		private SqlCommand m_CmdAddDeviceModelLink;
		/// <summary>
		/// All three channel link commands can also add an ASTD2 point link, under the same NULL or
		/// -1 rule.
		/// </summary>
		private SqlCommand m_CmdAddDeviceVibroCh;
		private SqlCommand m_CmdAddDeviceTachoCh;
		private SqlCommand m_CmdAddDeviceSauCh;
		private SqlCommand m_CmdAddFamily;
		private SqlCommand m_CmdAddFamilyParameter;
		private SqlCommand m_CmdParameterMMLink;
		private SqlCommand m_CmdRotationLink;
		/// <summary>
		/// Site hierarchy commands, used from organization down to machine and machine element.
		/// Each row refers to one above it.
		/// </summary>
		private SqlCommand m_CmdAddOrganization;
		private SqlCommand m_CmdAddPlant;
		private SqlCommand m_CmdAddDivision;
		private SqlCommand m_CmdAddShop;
		private SqlCommand m_CmdAddMachine;
		private SqlCommand m_CmdAddMachineElement;
		/// <summary>
		/// For route points, the transducer and the route must already be inserted.
		/// </summary>
		private SqlCommand m_CmdAddRoute;
        private SqlCommand m_CmdAddRoutePoint;
		private SqlCommand m_CmdAddRouteTransducer;
		/// <summary>
		/// Two inserts into the same table. The extended one also writes the DNS name and the TCP
		/// and FTP ports.
		/// </summary>
		private SqlCommand m_CmdAddOnlineDevice;
        private SqlCommand m_CmdAddExtendedOnlineDevice;
		/// <summary>
		/// Plain bearing settings are upserted per machine point. Rolling bearing links are cleared
		/// per machine point by the delete command and re-added by the add command.
		/// </summary>
		private SqlCommand m_CmdAddMachineBearings;
		private SqlCommand m_CmdAddMachineRollingBearings;
		private SqlCommand m_CmdDeleteMachineRollingBearings;
        /// <summary>
        /// Inserts shop server rows by caller-supplied id.
        /// </summary>
        private SqlCommand m_CmdAddShopServer;

		/// <summary>
		/// Marker text used in place of a shop server address when none is found. Any real address
		/// equal to it would be read as missing.
		/// </summary>
		private const string SHOP_SERVER_NOT_FOUND = "***";

		private const string m_QueryFindDimensions =
			@"SELECT POINT.POINT_ID, CS.CHANNEL_SETTING_ID, PS.PARAMETER_SETTING_ID
                FROM TPOINT POINT
                INNER JOIN TPOINT_SETTINGS PNTS ON PNTS.POINT_SETTING_ID = POINT.POINT_SETTING_ID
                INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = PNTS.POINT_SETTING_ID
                INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID
                WHERE
                	POINT.POINT_NUMBER = @POINT_NUMBER AND
	                ISNULL(@DIRECTION_TYPE_ID, CS.DIRECTION_TYPE_ID) = CS.DIRECTION_TYPE_ID AND
                	@SIGNAL_TYPE_ID = PS.SIGNAL_TYPE_ID";

		#endregion

		/// <summary>
		/// Receives progress updates while an export or import runs.
		/// </summary>
		private ProgressChangedDelegate m_progressChanged;
	}
}
