/*
 * Copies configuration records stored in SQL Server by cloning rows table by table on the caller's
 * transactional connection. It copies either a whole element model or single points inside one.
 * Each copy first builds session temporary tables that pair a source ID with the ID its copy will
 * get, and the insert batches join through these maps so copied channels, parameters, bands and
 * links point at the copies. A map row whose new ID equals its old ID makes the later inserts skip
 * cloning that record and link to the existing row instead. The temporary tables are dropped,
 * created and filled before any copy batch runs, and dropped again afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text.RegularExpressions;

using Zenledor.DomainObjects;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Keeps per-call state in fields: the public methods set the source and new IDs first and then
    /// run private helpers that read them, so the helpers only give correct results in the order
    /// the public methods call them.
    /// </summary>
    internal class DuplicateRoutinesModelElements
    {
        /// <summary>
        /// Every SQL batch and reader runs on this one connection; the # temporary tables live in
        /// its session, so all steps of one copy must use it for the maps to be visible.
        /// </summary>
        private SQLTransactConnection m_TrsConnection;
        private Guid m_ElementID;
        /// <summary>
        /// ID given to the copied element model; stays empty on the point copy path.
        /// </summary>
        private Guid m_NewElementID = Guid.Empty;
        /// <summary>
        /// Source point ID, set only on the point copy path.
        /// </summary>
        private Guid m_PointID = Guid.Empty;
        /// <summary>
        /// ID of the point copy being made; replaced with a fresh Guid on each loop pass so each
        /// copy gets its own row.
        /// </summary>
        private Guid m_NewPointID = Guid.Empty;

        /// <summary>
        /// Element model loaded on the point copy path; FillModelPointTmpTables reads its
        /// IsSameBands and IsSameMeasures flags to decide whether signals and parameters get new
        /// IDs, so it must be set before that call.
        /// </summary>
        private ElementModel m_CurrentElementModel;

        public DuplicateRoutinesModelElements(SQLTransactConnection trsConnection)
        {
            m_TrsConnection = trsConnection;
        }

        /// <summary>
        /// Fills the ID maps for a whole element model copy. Every point linked to the element,
        /// each channel on those points, the signals and control parameters tied to those channels,
        /// and the element's rotations get a fresh NEWID(). The signal and parameter inserts join
        /// #TCHANNELS, so the channel map has to be filled earlier in the batch. GROUP BY keeps one
        /// map row per parameter even when it hangs under several channels, so it is copied once.
        /// Here NEW_ID always differs from OLD_ID, so the later inserts filtered on that inequality
        /// copy every mapped row.
        /// </summary>
        private void FillModelElementTmpTables()
        {
            SQLExecuteCmd.ExecuteNonQueryCmd(m_TrsConnection, 
@"
                --ЗАПОЛНЕНИЕ ВРЕМЕННЫХ ТАБЛИЦ

                INSERT INTO #TPOINTSETTINGS
                SELECT ps.POINT_SETTING_ID, NEWID()
                FROM
                TPOINT_SETTINGS ps
                INNER JOIN TPOINT_EM_SETTINGS_LINKS pel ON pel.POINT_SETTING_ID = ps.POINT_SETTING_ID
                WHERE
                    pel.ELEMENT_MODEL_SETTING_ID = @ElementID

                INSERT INTO #TCHANNELS
                SELECT CS.CHANNEL_SETTING_ID, NEWID()
                FROM
                       TCHANNEL_SETTINGS cs
                       INNER JOIN TPOINT_EM_SETTINGS_LINKS pel ON pel.POINT_SETTING_ID = cs.POINT_SETTING_ID
                WHERE
                    pel.ELEMENT_MODEL_SETTING_ID = @ElementID
                                       
                INSERT INTO #TSIGNALS
                SELECT ps.PARAMETER_SETTING_ID, NEWID()
                FROM
                            TPARENT_CHANNEL_PARAMETER_LINKS cpl
                            INNER JOIN TPARAMETER_SETTINGS ps ON cpl.PARAMETER_SETTING_ID = ps.PARAMETER_SETTING_ID
                            INNER JOIN #TCHANNELS ch ON ch.OLD_ID = cpl.CHANNEL_SETTING_ID
                WHERE 
                            ps.SIGNAL_TYPE_ID = 1 OR ps.SIGNAL_TYPE_ID = 8
                GROUP BY ps.PARAMETER_SETTING_ID

                INSERT INTO #ROTATIONS
                SELECT ROTATION_SETTING_ID, NEWID()
                FROM  TROTATION_SETTINGS WHERE ELEMENT_MODEL_SETTING_ID = @ElementID

                INSERT INTO #TPARAMETERS
                SELECT ps.PARAMETER_SETTING_ID, NEWID()
                FROM
                            TPARENT_CHANNEL_PARAMETER_LINKS cpl
                            INNER JOIN TPARAMETER_SETTINGS ps ON cpl.PARAMETER_SETTING_ID = ps.PARAMETER_SETTING_ID
                            INNER JOIN #TCHANNELS ch ON ch.OLD_ID = cpl.CHANNEL_SETTING_ID
                WHERE
                            PS.VALUE_TYPE_ID = 1 OR  -- RMS
                            PS.VALUE_TYPE_ID = 2 OR  -- PEAK
                            PS.VALUE_TYPE_ID = 3 OR  -- PEAKPEAK
                            PS.VALUE_TYPE_ID = 4 OR  -- AVERAGE
                            PS.VALUE_TYPE_ID = 5 OR  -- PHASE
                            PS.VALUE_TYPE_ID = 7 OR  -- REMAINDER
                            PS.VALUE_TYPE_ID = 11 OR -- REGION
                            PS.VALUE_TYPE_ID = 12 OR -- FORMULA
                            PS.VALUE_TYPE_ID = 14 OR -- CREST
                            PS.VALUE_TYPE_ID = 15 OR -- KURTOSIS
                            PS.VALUE_TYPE_ID = 16 OR -- SKEWNESS
                            PS.VALUE_TYPE_ID = 17 OR -- MODULATION FACTOR
                            PS.VALUE_TYPE_ID = 18 OR -- EQ. PEAK
                            PS.VALUE_TYPE_ID = 19 OR -- EQ. PEAK-PEAK
                            PS.VALUE_TYPE_ID = 20    -- WAVE RMS
                GROUP BY ps.PARAMETER_SETTING_ID", new SqlParameter("ElementID", m_ElementID));
        }
        /// <summary>
        /// Fills the maps for copying one point. Its channels always get new IDs, while signals and
        /// parameters can keep their own ID. With IsSameMeasures and IsSameBands both true, a
        /// signal maps to itself, so the copy step does not clone it and only links the new
        /// channels to the existing signal; with IsSameBands true alone, signals are cloned and
        /// control parameters map to themselves. Every rotation in TROTATION_SETTINGS, with no
        /// element filter, maps to itself, so copied relative band settings keep pointing at the
        /// original rotation rows. #TPOINTSETTINGS stays empty on this path.
        /// </summary>
        private void FillModelPointTmpTables()
        {
            SQLExecuteCmd.ExecuteNonQueryCmd(m_TrsConnection,
@"
            --ЗАПОЛНЕНИЕ ВРЕМЕННЫХ ТАБЛИЦ

            INSERT INTO #TCHANNELS
            SELECT CS.CHANNEL_SETTING_ID, NEWID()
            FROM
                   TCHANNEL_SETTINGS CS
            WHERE
                CS.POINT_SETTING_ID = @PointSettingID
                                   
            INSERT INTO #TSIGNALS
            SELECT ps.PARAMETER_SETTING_ID, 
                    case WHEN ( @SameSignals = 1 AND @SameBands = 1 ) THEN ps.PARAMETER_SETTING_ID ELSE NEWID() END
            FROM
                        TPARENT_CHANNEL_PARAMETER_LINKS cpl
                        INNER JOIN TPARAMETER_SETTINGS ps ON cpl.PARAMETER_SETTING_ID = ps.PARAMETER_SETTING_ID
                        INNER JOIN #TCHANNELS ch ON ch.OLD_ID = cpl.CHANNEL_SETTING_ID
            WHERE 
                        ps.SIGNAL_TYPE_ID = 1 OR ps.SIGNAL_TYPE_ID = 8
            GROUP BY ps.PARAMETER_SETTING_ID

            INSERT INTO #ROTATIONS
            SELECT 
                  ROTATION_SETTING_ID, ROTATION_SETTING_ID
            FROM 
                TROTATION_SETTINGS



            INSERT INTO #TPARAMETERS
            SELECT ps.PARAMETER_SETTING_ID, case WHEN( @SameBands = 1) THEN ps.PARAMETER_SETTING_ID ELSE NEWID() END
            FROM
                        TPARENT_CHANNEL_PARAMETER_LINKS cpl
                        INNER JOIN TPARAMETER_SETTINGS ps ON cpl.PARAMETER_SETTING_ID = ps.PARAMETER_SETTING_ID
                        INNER JOIN #TCHANNELS ch ON ch.OLD_ID = cpl.CHANNEL_SETTING_ID
            WHERE
                        PS.VALUE_TYPE_ID = 1 OR  -- RMS
                        PS.VALUE_TYPE_ID = 2 OR  -- PEAK
                        PS.VALUE_TYPE_ID = 3 OR  -- PEAKPEAK
                        PS.VALUE_TYPE_ID = 4 OR  -- AVERAGE
                        PS.VALUE_TYPE_ID = 5 OR  -- PHASE
                        PS.VALUE_TYPE_ID = 7 OR  -- REMAINDER
                        PS.VALUE_TYPE_ID = 11 OR -- REGION
                        PS.VALUE_TYPE_ID = 12 OR -- FORMULA
                        PS.VALUE_TYPE_ID = 14 OR -- CREST
                        PS.VALUE_TYPE_ID = 15 OR -- KURTOSIS
                        PS.VALUE_TYPE_ID = 16 OR -- SKEWNESS
                        PS.VALUE_TYPE_ID = 17 OR -- MODULATION FACTOR
                        PS.VALUE_TYPE_ID = 18 OR -- EQ. PEAK
                        PS.VALUE_TYPE_ID = 19 OR -- EQ. PEAK-PEAK
                        PS.VALUE_TYPE_ID = 20    -- WAVE RMS
            GROUP BY ps.PARAMETER_SETTING_ID"
                        , new SqlParameter("PointSettingID", m_PointID)
                        , new SqlParameter("SameBands", m_CurrentElementModel.IsSameBands)
                        , new SqlParameter("SameSignals", m_CurrentElementModel.IsSameMeasures)
                        );
        }
        /// <summary>
        /// Inserts the element model copy under the new ID and name, taking the other columns,
        /// including the sharing flags, from the source row. It then copies each point listed in
        /// #TPOINTSETTINGS under its mapped ID and links those copies to the new element. Points
        /// keep their own names and ORDER_ID; only the element gets the new name.
        /// FillModelElementTmpTables must run first, or the inner join finds no points to copy.
        /// </summary>
        private void DuplicateModelElementPoints(string name)
        {
            SQLExecuteCmd.ExecuteNonQueryCmd(m_TrsConnection, 
@"

            --КОПИРОВАНИЕ МОДЕЛИ ЭЛЕМЕНТА
            INSERT INTO TELEMENT_MODEL_SETTINGS
                        (ELEMENT_MODEL_SETTING_ID,NAME,PICTURE,MANUFACTURER,COMMENT,ORDER_ID,
                         DEVICE_TYPE_ID,IS_SAME_MEASURES,IS_SAME_BANDS)
            SELECT @NewElementID,@Name,PICTURE,MANUFACTURER,COMMENT,ORDER_ID,
                   DEVICE_TYPE_ID,IS_SAME_MEASURES,IS_SAME_BANDS 
            FROM TELEMENT_MODEL_SETTINGS 
            WHERE ELEMENT_MODEL_SETTING_ID = @ElementID

            --КОПИРОВАНИЕ СВОЙСТВ ТОЧКИ
            INSERT INTO TPOINT_SETTINGS(POINT_SETTING_ID,NAME,SUFFIX,COMMENT,ORDER_ID)
                SELECT pg.NEW_ID ,NAME ,SUFFIX ,COMMENT ,ORDER_ID 
                FROM TPOINT_SETTINGS ps
                INNER JOIN #TPOINTSETTINGS pg ON ps.POINT_SETTING_ID = pg.OLD_ID

            INSERT INTO TPOINT_EM_SETTINGS_LINKS(POINT_SETTING_ID,ELEMENT_MODEL_SETTING_ID)
                 SELECT  NEW_ID,@NewElementID FROM #TPOINTSETTINGS"

            , new SqlParameter("ElementID", m_ElementID)
            , new SqlParameter("NewElementID", m_NewElementID)
            , new SqlParameter("Name", name));
        }
        /// <summary>
        /// Copies each rotation in #ROTATIONS under its mapped ID and attaches it to the new
        /// element, carrying COMMENT and ROTATION_NUMBER over unchanged. Only the element path
        /// calls it, where the map holds just the source element's rotations.
        /// </summary>
        private void DuplicateRotations()
        {
            SQLExecuteCmd.ExecuteNonQueryCmd(m_TrsConnection, 
@"
                --КОПИРОВАНИЕ ОБОРОТНЫХ
                INSERT INTO TROTATION_SETTINGS
                    (ROTATION_SETTING_ID, ELEMENT_MODEL_SETTING_ID, COMMENT, ROTATION_NUMBER)
                SELECT rg.NEW_ID, @NewElementID, COMMENT, ROTATION_NUMBER
                FROM 
                    TROTATION_SETTINGS rs
                    INNER JOIN #ROTATIONS rg ON rg.OLD_ID = rs.ROTATION_SETTING_ID",
              new SqlParameter("ElementID", m_ElementID)
              , new SqlParameter("NewElementID", m_NewElementID));
        }
        /// <summary>
        /// Creates the new point row under m_NewPointID and pointName, linked to the same element
        /// model rows as the source point. The order number is one past the highest ORDER_ID among
        /// the element's points: existing 1, 2 and 4 give 5, and ISNULL makes it 1 when the element
        /// has no points. A bearing setting linked to the source is cloned as a new
        /// TBEARING_SETTINGS row that the copy owns. Rolling bearing and gearing links reuse the
        /// same setting IDs, so those settings are shared by both points.
        /// </summary>
        private void DuplicateModelPoint(string pointName)
        {
            SQLExecuteCmd.ExecuteNonQueryCmd(m_TrsConnection, 
@"
                --КОПИРОВАНИЕ СВОЙСТВ ТОЧКИ--

                --ВЫЧИСЛЕНИЕ ПОРЯДКОВОГО НОМЕРА ТОЧКИ
                DECLARE @OrderNumber AS INTEGER_TYPE
                SELECT @OrderNumber = ISNULL(MAX(ps.ORDER_ID),0) + 1 FROM TPOINT_SETTINGS ps 
                INNER JOIN TPOINT_EM_SETTINGS_LINKS psl ON ps.POINT_SETTING_ID = psl.POINT_SETTING_ID
                WHERE  psl.ELEMENT_MODEL_SETTING_ID = @ElementID


                INSERT INTO TPOINT_SETTINGS(POINT_SETTING_ID,NAME,SUFFIX,COMMENT,ORDER_ID)
                    SELECT @NewPointSettingID,@PointName,SUFFIX,COMMENT,@OrderNumber FROM TPOINT_SETTINGS
                WHERE POINT_SETTING_ID = @PointSettingID

                INSERT INTO TPOINT_EM_SETTINGS_LINKS(POINT_SETTING_ID,ELEMENT_MODEL_SETTING_ID)
                             SELECT  @NewPointSettingID,ELEMENT_MODEL_SETTING_ID FROM TPOINT_EM_SETTINGS_LINKS 
                             WHERE POINT_SETTING_ID = @PointSettingID

                DECLARE @OLD_BEARING UNIQUEIDENTIFIER
                SELECT @OLD_BEARING = BEARING_SETTING_ID FROM TEM_POINT_BEARING_SETTINGS_LINKS WHERE POINT_SETTING_ID = @POINTSETTINGID
                IF @OLD_BEARING IS NOT NULL
                BEGIN
	                DECLARE @NEW_BEARING UNIQUEIDENTIFIER
	                SET @NEW_BEARING = NEWID()

	                INSERT INTO  TBEARING_SETTINGS (BEARING_SETTING_ID, GAP, TRANSDUCER_VALUE1, TRANSDUCER_VALUE2, INVERSE_TRNS_VALUES)
	                SELECT @NEW_BEARING, GAP, TRANSDUCER_VALUE1, TRANSDUCER_VALUE2, INVERSE_TRNS_VALUES 
	                FROM TBEARING_SETTINGS
	                WHERE BEARING_SETTING_ID = @OLD_BEARING

	                INSERT INTO TEM_POINT_BEARING_SETTINGS_LINKS(BEARING_SETTING_ID, POINT_SETTING_ID, ROTATION_SETTING_ID)
	                SELECT @NEW_BEARING, @NEWPOINTSETTINGID, ROTATION_SETTING_ID
	                FROM TEM_POINT_BEARING_SETTINGS_LINKS
	                WHERE POINT_SETTING_ID = @POINTSETTINGID
                END

                INSERT INTO TEM_POINT_ROLLING_BEARING_SETTINGS_LINKS(ROLLING_BEARING_SETTING_ID, POINT_SETTING_ID, ROTATION_SETTING_ID)
                SELECT ROLLING_BEARING_SETTING_ID, @NEWPOINTSETTINGID, ROTATION_SETTING_ID
                FROM TEM_POINT_ROLLING_BEARING_SETTINGS_LINKS
                WHERE POINT_SETTING_ID = @POINTSETTINGID

                INSERT INTO TEM_POINT_GEARING_SETTINGS_LINKS(GEARING_SETTING_ID, POINT_SETTING_ID, ROTATION_SETTING_ID)
                SELECT GEARING_SETTING_ID, @NEWPOINTSETTINGID, ROTATION_SETTING_ID
                FROM TEM_POINT_GEARING_SETTINGS_LINKS
                WHERE POINT_SETTING_ID = @POINTSETTINGID"
            , new SqlParameter("ElementID", m_ElementID)
            , new SqlParameter("PointName", pointName)
            , new SqlParameter("NewPointSettingID", m_NewPointID)
            , new SqlParameter("PointSettingID", m_PointID));
        }

        /// <summary>
        /// Copies every channel in #TCHANNELS under its mapped ID and puts all of them on the new
        /// point; on the point path that map holds only the source point's channels.
        /// </summary>
        private void DuplicateChannelsModelPoint()
        {
            SQLExecuteCmd.ExecuteNonQueryCmd(m_TrsConnection, 
@"--КОПИРОВАНИЕ СВОЙСТВ КАНАЛОВ
            INSERT INTO TCHANNEL_SETTINGS ( CHANNEL_SETTING_ID,NAME,DIRECTION_TYPE_ID,SYNCRO_GROUP_ID,
                                            CHANNEL_NUMBER,POINT_SETTING_ID,ANGLE)
                        SELECT tcs.NEW_ID,cs.NAME,cs.DIRECTION_TYPE_ID,cs.SYNCRO_GROUP_ID,
                                cs.CHANNEL_NUMBER,@NewPointSettingID,cs.ANGLE 
                        FROM   TCHANNEL_SETTINGS cs
                               INNER JOIN  #TCHANNELS tcs ON tcs.OLD_ID = cs.CHANNEL_SETTING_ID"
                , new SqlParameter("NewPointSettingID", m_NewPointID));
        }
        /// <summary>
        /// Copies each mapped channel and hangs it on the copy of its own point, found through
        /// #TPOINTSETTINGS; the inner join leaves out a channel whose point is not in that map.
        /// </summary>
        private void DuplicateChannelsElementModel()
        {
            SQLExecuteCmd.ExecuteNonQueryCmd(m_TrsConnection, 
@"--КОПИРОВАНИЕ СВОЙСТВ КАНАЛОВ
            INSERT INTO TCHANNEL_SETTINGS ( CHANNEL_SETTING_ID,NAME,DIRECTION_TYPE_ID,SYNCRO_GROUP_ID,
                                        CHANNEL_NUMBER,POINT_SETTING_ID,ANGLE)
                    SELECT tcs.NEW_ID,cs.NAME,cs.DIRECTION_TYPE_ID,cs.SYNCRO_GROUP_ID,
                            cs.CHANNEL_NUMBER,pg.NEW_ID,cs.ANGLE 
                    FROM   TCHANNEL_SETTINGS cs
                           INNER JOIN  #TCHANNELS tcs ON tcs.OLD_ID = cs.CHANNEL_SETTING_ID
                           INNER JOIN  #TPOINTSETTINGS pg ON pg.OLD_ID = cs.POINT_SETTING_ID");
        }
        /// <summary>
        /// Clones the configuration behind the mapped channels: signals with their wave, spectrum,
        /// envelope, pass band and envelope spectrum settings, then control parameters with links,
        /// formulas, phase, band and region settings. A child without its own map finds its new
        /// parent by joining on the new parameter ID, e.g. a spectrum finds its wave copy where
        /// TWAVE_SETTINGS.PARAMETER_SETTING_ID equals the signal's NEW_ID, so each parent insert
        /// must stay above its children. Rows mapped to themselves are not cloned, but the channel
        /// link inserts have no such filter, so new channels link to the shared rows.
        /// </summary>
        private void DuplicateControlaAndSignals(Guid elementID)
        {
            // elementID fills ELEMENT_MODEL_SETTING_ID of the copied parameter-to-parameter links:
            // it is the source element for point copies and the new element for element copies.
            SQLExecuteCmd.ExecuteNonQueryCmd(m_TrsConnection, 
@"
                --КОПИРОВАНИЕ СВОЙСТВ СИГНАЛОВ

                INSERT INTO TPARAMETER_SETTINGS(PARAMETER_SETTING_ID,VALUE_TYPE_ID,UNIT_TYPE_ID,NAME,COMMENT,ORDER_ID,
                                                DATA_TYPE_ID,DATA_SIZE_ID,SIGNAL_TYPE_ID,IS_CALCULATED)
                            SELECT sg.NEW_ID ,ps.VALUE_TYPE_ID,ps.UNIT_TYPE_ID,ps.NAME,ps.COMMENT,ORDER_ID,
                                            ps.DATA_TYPE_ID,ps.DATA_SIZE_ID,ps.SIGNAL_TYPE_ID,ps.IS_CALCULATED 
                            FROM TPARAMETER_SETTINGS ps 
                            INNER JOIN  #TSIGNALS sg ON ps.PARAMETER_SETTING_ID = sg.OLD_ID
                            WHERE sg.NEW_ID <> sg.OLD_ID


                INSERT INTO TPARENT_CHANNEL_PARAMETER_LINKS(CHANNEL_SETTING_ID,PARAMETER_SETTING_ID)
                            SELECT tcs.NEW_ID,sg.NEW_ID
                            FROM TPARENT_CHANNEL_PARAMETER_LINKS pcl
                            INNER JOIN #TSIGNALS sg ON pcl.PARAMETER_SETTING_ID = sg.OLD_ID
                            INNER JOIN #TCHANNELS tcs ON pcl.CHANNEL_SETTING_ID = tcs.OLD_ID
                            

                INSERT INTO TCHANNEL_PARAMETER_LINKS(CHANNEL_SETTING_ID,PARAMETER_SETTING_ID)
                            SELECT tcs.NEW_ID,sg.NEW_ID FROM TCHANNEL_PARAMETER_LINKS pcl
                            INNER JOIN #TSIGNALS sg ON pcl.PARAMETER_SETTING_ID = sg.OLD_ID
                            INNER JOIN #TCHANNELS tcs ON pcl.CHANNEL_SETTING_ID = tcs.OLD_ID

                                           
                INSERT INTO TWAVE_SETTINGS(WAVE_SETTING_ID,PARAMETER_SETTING_ID,IS_SYNCRO,WAVE_HIGH_FREQUENCY,
                            WAVE_LOW_FREQUENCY,SAMPLES,WAVE_AVERAGE_TYPE_ID,WAVE_AVERAGE_SYNC_TYPE_ID,
                            WAVE_AVERAGE_NUMBER,WAVE_AVERAGE_ATTENUATION)
                            SELECT 
                            NEWID(),sg.NEW_ID,ws.IS_SYNCRO,ws.WAVE_HIGH_FREQUENCY,
                            ws.WAVE_LOW_FREQUENCY,ws.SAMPLES,ws.WAVE_AVERAGE_TYPE_ID,ws.WAVE_AVERAGE_SYNC_TYPE_ID,
                            ws.WAVE_AVERAGE_NUMBER,ws.WAVE_AVERAGE_ATTENUATION
                            FROM TWAVE_SETTINGS ws
                            INNER JOIN #TSIGNALS sg ON sg.OLD_ID = ws.PARAMETER_SETTING_ID
                            WHERE sg.NEW_ID <> sg.OLD_ID


                INSERT INTO TSPECTRUM_SETTINGS(SPECTRUM_SETTING_ID,WAVE_SETTING_ID,SPECTRUM_TYPE_ID,SPECTRUM_HIGH_FREQUENCY,
                            SPECTRUM_LOW_FREQUENCY,LINES,WINDOW_TYPE_ID,OVERLAP_VALUE,SPECTRUM_AVERAGE_TYPE_ID,
                            SPECTRUM_AVERAGE_SYNC_TYPE_ID,SPECTRUM_AVERAGE_ATTENUATION,SPECTRUM_AVERAGE_NUMBER,
                            COMMENT)
                            SELECT 
                            NEWID(),ws1.WAVE_SETTING_ID,ss.SPECTRUM_TYPE_ID,ss.SPECTRUM_HIGH_FREQUENCY,
                            ss.SPECTRUM_LOW_FREQUENCY,ss.LINES,ss.WINDOW_TYPE_ID,ss.OVERLAP_VALUE,ss.SPECTRUM_AVERAGE_TYPE_ID,
                            ss.SPECTRUM_AVERAGE_SYNC_TYPE_ID,ss.SPECTRUM_AVERAGE_ATTENUATION,ss.SPECTRUM_AVERAGE_NUMBER,
                            ss.COMMENT
                            FROM TSPECTRUM_SETTINGS ss
                            INNER JOIN TWAVE_SETTINGS ws ON ws.WAVE_SETTING_ID = ss.WAVE_SETTING_ID
                            INNER JOIN #TSIGNALS sg ON ws.PARAMETER_SETTING_ID = sg.OLD_ID
                            INNER JOIN TWAVE_SETTINGS ws1 ON ws1.PARAMETER_SETTING_ID = sg.NEW_ID
                            WHERE sg.NEW_ID <> sg.OLD_ID


                INSERT INTO TENVELOPE_SETTINGS(ENVELOPE_SETTING_ID,PARAMETER_SETTING_ID,IS_SYNCRO,ENVELOPE_HIGH_FREQUENCY,
                            ENVELOPE_LOW_FREQUENCY,SAMPLES,ENVELOPE_AVERAGE_TYPE_ID,ENVELOPE_AVERAGE_SYNC_TYPE_ID,
                            ENVELOPE_AVERAGE_NUMBER,ENVELOPE_AVERAGE_ATTENUATION)
                            SELECT 
                            NEWID(),sg.NEW_ID,es.IS_SYNCRO,es.ENVELOPE_HIGH_FREQUENCY,
                            es.ENVELOPE_LOW_FREQUENCY,es.SAMPLES,es.ENVELOPE_AVERAGE_TYPE_ID,es.ENVELOPE_AVERAGE_SYNC_TYPE_ID,
                            es.ENVELOPE_AVERAGE_NUMBER,es.ENVELOPE_AVERAGE_ATTENUATION
                            FROM TENVELOPE_SETTINGS es
                            INNER JOIN #TSIGNALS sg ON es.PARAMETER_SETTING_ID = sg.OLD_ID
                            WHERE sg.NEW_ID <> sg.OLD_ID

                INSERT INTO TPASS_BANDS(PASS_BAND_ID,ENVELOPE_SETTING_ID,PASS_HIGH_FREQUENCY,PASS_LOW_FREQUENCY)
                            SELECT   NEWID(),es1.ENVELOPE_SETTING_ID, bp.PASS_HIGH_FREQUENCY,bp.PASS_LOW_FREQUENCY
                            FROM   TPASS_BANDS bp 
                            INNER JOIN TENVELOPE_SETTINGS es ON es.ENVELOPE_SETTING_ID = bp.ENVELOPE_SETTING_ID
                            INNER JOIN #TSIGNALS sg ON es.PARAMETER_SETTING_ID = sg.OLD_ID
                            INNER JOIN TENVELOPE_SETTINGS es1 ON es1.PARAMETER_SETTING_ID = sg.NEW_ID
                            WHERE sg.NEW_ID <> sg.OLD_ID

                INSERT INTO TENVELOPE_SPECTRUM_SETTINGS(ENVELOPE_SPECTRUM_SETTING_ID,ENVELOPE_SETTING_ID,SPECTRUM_TYPE_ID,
                            SPECTRUM_HIGH_FREQUENCY,SPECTRUM_LOW_FREQUENCY,LINES,WINDOW_TYPE_ID,OVERLAP_VALUE,
                            SPECTRUM_AVERAGE_TYPE_ID,SPECTRUM_AVERAGE_SYNC_TYPE_ID,SPECTRUM_AVERAGE_ATTENUATION,
                            SPECTRUM_AVERAGE_NUMBER,COMMENT)
                            SELECT 
                            NEWID(),es1.ENVELOPE_SETTING_ID,ss.SPECTRUM_TYPE_ID,
                            ss.SPECTRUM_HIGH_FREQUENCY,ss.SPECTRUM_LOW_FREQUENCY,ss.LINES,ss.WINDOW_TYPE_ID,ss.OVERLAP_VALUE,
                            ss.SPECTRUM_AVERAGE_TYPE_ID,ss.SPECTRUM_AVERAGE_SYNC_TYPE_ID,ss.SPECTRUM_AVERAGE_ATTENUATION,
                            ss.SPECTRUM_AVERAGE_NUMBER,COMMENT
                            FROM TENVELOPE_SPECTRUM_SETTINGS ss
                            INNER JOIN TENVELOPE_SETTINGS es ON es.ENVELOPE_SETTING_ID = ss.ENVELOPE_SETTING_ID
                            INNER JOIN #TSIGNALS sg ON es.PARAMETER_SETTING_ID = sg.OLD_ID
                            INNER JOIN TENVELOPE_SETTINGS es1 ON es1.PARAMETER_SETTING_ID = sg.NEW_ID
                            WHERE sg.NEW_ID <> sg.OLD_ID

                --КОПИРОВАНИЕ СВОЙСТВ КОНТРОЛЬНЫХ ПАРАМЕТРОВ

                INSERT INTO TPARAMETER_SETTINGS(PARAMETER_SETTING_ID,VALUE_TYPE_ID,UNIT_TYPE_ID,NAME,COMMENT,ORDER_ID,
                                                DATA_TYPE_ID,DATA_SIZE_ID,SIGNAL_TYPE_ID,IS_CALCULATED)
                            SELECT pg.NEW_ID ,ps.VALUE_TYPE_ID,ps.UNIT_TYPE_ID,ps.NAME,ps.COMMENT,ORDER_ID,
                                            ps.DATA_TYPE_ID,ps.DATA_SIZE_ID,ps.SIGNAL_TYPE_ID,ps.IS_CALCULATED 
                            FROM TPARAMETER_SETTINGS ps 
                            INNER JOIN  #TPARAMETERS pg ON ps.PARAMETER_SETTING_ID = pg.OLD_ID
                            WHERE pg.NEW_ID <> pg.OLD_ID

                INSERT INTO TPARENT_CHANNEL_PARAMETER_LINKS(CHANNEL_SETTING_ID,PARAMETER_SETTING_ID)
                            SELECT tcs.NEW_ID,pg.NEW_ID
                            FROM TPARENT_CHANNEL_PARAMETER_LINKS pcl
                            INNER JOIN #TPARAMETERS pg ON pcl.PARAMETER_SETTING_ID = pg.OLD_ID
                            INNER JOIN #TCHANNELS tcs ON pcl.CHANNEL_SETTING_ID = tcs.OLD_ID
                            

                INSERT INTO TCHANNEL_PARAMETER_LINKS(CHANNEL_SETTING_ID,PARAMETER_SETTING_ID)
                            SELECT tcs.NEW_ID,pg.NEW_ID FROM TCHANNEL_PARAMETER_LINKS pcl
                            INNER JOIN #TPARAMETERS pg ON pcl.PARAMETER_SETTING_ID = pg.OLD_ID
                            INNER JOIN #TCHANNELS tcs ON pcl.CHANNEL_SETTING_ID = tcs.OLD_ID

                INSERT INTO TPARAMS_IN_EM_LINKS(ELEMENT_MODEL_SETTING_ID,SRC_PARAMETER_SETTING_ID,DST_PARAMETER_SETTING_ID)
                           SELECT @ElementID,spg.NEW_ID,dpg.NEW_ID FROM TPARAMS_IN_EM_LINKS pel
                            INNER JOIN #TSIGNALS spg ON pel.SRC_PARAMETER_SETTING_ID = spg.OLD_ID
                            INNER JOIN #TPARAMETERS dpg ON pel.DST_PARAMETER_SETTING_ID = dpg.OLD_ID 
                            WHERE spg.NEW_ID <> spg.OLD_ID                                          

                INSERT INTO TPARAMS_IN_EM_LINKS(ELEMENT_MODEL_SETTING_ID,SRC_PARAMETER_SETTING_ID,DST_PARAMETER_SETTING_ID)
                            SELECT @ElementID,spg.NEW_ID,dpg.NEW_ID FROM TPARAMS_IN_EM_LINKS pel
                            INNER JOIN #TPARAMETERS spg ON pel.SRC_PARAMETER_SETTING_ID = spg.OLD_ID
                            INNER JOIN #TPARAMETERS dpg ON pel.DST_PARAMETER_SETTING_ID = dpg.OLD_ID
                            WHERE spg.NEW_ID <> spg.OLD_ID 

                 INSERT INTO TFORMULA_SETTINGS(FORMULA_SETTING_ID,PARAMETER_SETTING_ID, FORMULA)
                            SELECT NEWID(), pg.NEW_ID, FORMULA  FROM TFORMULA_SETTINGS fs 
                            INNER JOIN #TPARAMETERS pg ON fs.PARAMETER_SETTING_ID = pg.OLD_ID
                            WHERE pg.OLD_ID <> pg.NEW_ID


                 INSERT INTO TFORMULA_DEPENDENCIES(FORMULA_PARAMETER_SETTING_ID,POINT_ID,CHANNEL_SETTING_ID,PARAMETER_SETTING_ID)
                            SELECT pg.NEW_ID,'{00000000-0000-0000-0000-000000000000}', 
                            tcs.NEW_ID,pg1.NEW_ID 
                            FROM TFORMULA_DEPENDENCIES fd
                            INNER JOIN #TPARAMETERS pg ON fd.FORMULA_PARAMETER_SETTING_ID = pg.OLD_ID
                            INNER JOIN #TPARAMETERS pg1 ON fd.PARAMETER_SETTING_ID = pg1.OLD_ID
                            INNER JOIN #TCHANNELS tcs ON fd.CHANNEL_SETTING_ID = tcs.OLD_ID
                            WHERE pg.OLD_ID <> pg.NEW_ID

                  INSERT INTO TPHASE_SETTINGS(PHASE_SETTING_ID,PARAMETER_SETTING_ID)
                            SELECT NEWID(), pg.NEW_ID FROM 
                            TPHASE_SETTINGS phs
                            INNER JOIN #TPARAMETERS pg ON phs.PARAMETER_SETTING_ID = pg.OLD_ID
                            WHERE pg.OLD_ID <> pg.NEW_ID

                  INSERT INTO TBAND_SETTINGS(BAND_SETTING_ID,PARAMETER_SETTING_ID,LOW_BAND_RANGE,HIGH_BAND_RANGE,BAND_TYPE_ID)
                            SELECT NEWID(),pg.NEW_ID,bs.LOW_BAND_RANGE,bs.HIGH_BAND_RANGE,bs.BAND_TYPE_ID
                            FROM TBAND_SETTINGS bs
                            INNER JOIN #TPARAMETERS pg ON bs.PARAMETER_SETTING_ID = pg.OLD_ID
                            WHERE pg.OLD_ID <> pg.NEW_ID

                  INSERT INTO TRELBAND_SETTINGS(RELBAND_SETTING_ID,ROTATION_SETTING_ID,BAND_SETTING_ID,KOEFFICIENT,TYPE_RANGES_ID)
                            SELECT NEWID(),rg.NEW_ID,bs1.BAND_SETTING_ID,rbs.KOEFFICIENT,rbs.TYPE_RANGES_ID 
                            FROM TRELBAND_SETTINGS rbs
                            INNER JOIN TBAND_SETTINGS bs ON bs.BAND_SETTING_ID = rbs.BAND_SETTING_ID
                            INNER JOIN #TPARAMETERS pg ON pg.OLD_ID = bs.PARAMETER_SETTING_ID
                            INNER JOIN TBAND_SETTINGS bs1 ON bs1.PARAMETER_SETTING_ID = pg.NEW_ID
                            INNER JOIN #ROTATIONS rg ON  rbs.ROTATION_SETTING_ID = rg.OLD_ID
                            WHERE pg.OLD_ID <> pg.NEW_ID
                    
                  INSERT INTO TREMBAND_SETTINGS(REMBAND_SETTING_ID,BAND_SETTING_ID)
                            SELECT NEWID(),bs1.BAND_SETTING_ID FROM TREMBAND_SETTINGS rmbs
                            INNER JOIN TBAND_SETTINGS bs ON bs.BAND_SETTING_ID = rmbs.BAND_SETTING_ID
                            INNER JOIN #TPARAMETERS pg ON pg.OLD_ID = bs.PARAMETER_SETTING_ID
                            INNER JOIN TBAND_SETTINGS bs1 ON bs1.PARAMETER_SETTING_ID = pg.NEW_ID
                            WHERE pg.OLD_ID <> pg.NEW_ID

                  INSERT INTO TREMBAND_RELBAND_LINKS(REMBAND_SETTING_ID,BAND_SETTING_ID)
                            SELECT RMBS1.REMBAND_SETTING_ID, REL_BS.BAND_SETTING_ID
                            FROM TREMBAND_RELBAND_LINKS BMRL 
                            INNER JOIN TREMBAND_SETTINGS RMBS ON RMBS.REMBAND_SETTING_ID = BMRL.REMBAND_SETTING_ID
                            INNER JOIN TBAND_SETTINGS BS ON BS.BAND_SETTING_ID = RMBS.BAND_SETTING_ID
                            INNER JOIN #TPARAMETERS PG ON BS.PARAMETER_SETTING_ID = PG.OLD_ID
                            INNER JOIN TBAND_SETTINGS BS1 ON BS1.PARAMETER_SETTING_ID = PG.NEW_ID
                            INNER JOIN TREMBAND_SETTINGS RMBS1 ON RMBS1.BAND_SETTING_ID = BS1.BAND_SETTING_ID
                            INNER JOIN TBAND_SETTINGS BS2 ON BS2.BAND_SETTING_ID = BMRL.BAND_SETTING_ID
                            INNER JOIN #TPARAMETERS PG1 ON BS2.PARAMETER_SETTING_ID = PG1.OLD_ID
                            INNER JOIN TBAND_SETTINGS REL_BS ON REL_BS.PARAMETER_SETTING_ID = PG1.NEW_ID 
                            WHERE PG.OLD_ID <> PG.NEW_ID

                    INSERT INTO TREGION_SETTINGS (REGION_SETTING_ID,PARAMETER_SETTING_ID,PARAM_REGION_TYPE_ID,
                            IS_ACTIVE,HIGH_ALARM_LEVEL,HIGH_WARNING_LEVEL,HIGH_DANGER_LEVEL,LOW_ALARM_LEVEL,LOW_WARNING_LEVEL,
                            LOW_DANGER_LEVEL,HAVE_HIGH_ALARM_LEVEL,HAVE_HIGH_WARNING_LEVEL,HAVE_HIGH_DANGER_LEVEL,
                            HAVE_LOW_ALARM_LEVEL,HAVE_LOW_WARNING_LEVEL,HAVE_LOW_DANGER_LEVEL,TIME_INTERVAL,TIME_DELAY,
                            HIGH_ALARM_HYSTERESIS,LOW_ALARM_HYSTERESIS,HIGH_WARNING_HYSTERESIS,
                            LOW_WARNING_HYSTERESIS,LIFE_REMAINING)
                     SELECT NEWID() ,pg.NEW_ID ,PARAM_REGION_TYPE_ID,
                            IS_ACTIVE,HIGH_ALARM_LEVEL,HIGH_WARNING_LEVEL,HIGH_DANGER_LEVEL,LOW_ALARM_LEVEL,LOW_WARNING_LEVEL,
                            LOW_DANGER_LEVEL,HAVE_HIGH_ALARM_LEVEL,HAVE_HIGH_WARNING_LEVEL,HAVE_HIGH_DANGER_LEVEL,
                            HAVE_LOW_ALARM_LEVEL,HAVE_LOW_WARNING_LEVEL,HAVE_LOW_DANGER_LEVEL,TIME_INTERVAL,TIME_DELAY,
                            HIGH_ALARM_HYSTERESIS,LOW_ALARM_HYSTERESIS,HIGH_WARNING_HYSTERESIS,
                            LOW_WARNING_HYSTERESIS,LIFE_REMAINING
                            FROM TREGION_SETTINGS rs
                            INNER JOIN #TPARAMETERS pg ON rs.PARAMETER_SETTING_ID = pg.OLD_ID
                            WHERE pg.OLD_ID <> pg.NEW_ID",
            new SqlParameter("ElementID",  elementID));
        }
        /// <summary>
        /// Drops each map that exists in this session; the OBJECT_ID checks make each drop a no-op
        /// when the table is absent, so this can run both before the maps are created and after a
        /// copy.
        /// </summary>
        private void DeleteTmpTables()
        {
            SQLExecuteCmd.ExecuteNonQueryCmd(m_TrsConnection,
@"
                -- УДАЛЕНИЕ ВРЕМЕННЫХ ТАБЛИЦ

                IF OBJECT_ID('tempdb..#TCHANNELS') IS NOT NULL
                    DROP TABLE #TCHANNELS

                IF OBJECT_ID('tempdb..#TSIGNALS') IS NOT NULL
                    DROP TABLE #TSIGNALS

                IF OBJECT_ID('tempdb..#TPARAMETERS') IS NOT NULL
                    DROP TABLE #TPARAMETERS

                IF OBJECT_ID('tempdb..#TPOINTSETTINGS') IS NOT NULL
                    DROP TABLE #TPOINTSETTINGS

                IF OBJECT_ID('tempdb..#ROTATIONS') IS NOT NULL
                    DROP TABLE #ROTATIONS");
        }
        /// <summary>
        /// Creates the five OLD_ID/NEW_ID maps. CREATE TABLE on a # name that already exists in the
        /// session raises an error, which is why both public methods call DeleteTmpTables just
        /// before this.
        /// </summary>
        private void CreateTmpTables()
        {
            SQLExecuteCmd.ExecuteNonQueryCmd(m_TrsConnection, 
@"
                -- СОЗДАНИЕ ВРЕМЕННЫХ ТАБЛИЦ

                CREATE TABLE #TPOINTSETTINGS
                (
                    OLD_ID UNIQUEIDENTIFIER,
                    NEW_ID UNIQUEIDENTIFIER
                )

                CREATE TABLE #TCHANNELS
                (
                    OLD_ID UNIQUEIDENTIFIER,
                    NEW_ID UNIQUEIDENTIFIER
                )

                CREATE TABLE #TSIGNALS
                (
                    OLD_ID UNIQUEIDENTIFIER,
                    NEW_ID UNIQUEIDENTIFIER
                )

                CREATE TABLE #TPARAMETERS
                (
                    OLD_ID UNIQUEIDENTIFIER,
                    NEW_ID UNIQUEIDENTIFIER
                )

                CREATE TABLE #ROTATIONS
                (
                    OLD_ID UNIQUEIDENTIFIER,
                    NEW_ID UNIQUEIDENTIFIER
                )");
        }

        /// <summary>
        /// Reads every element model name into names, used as a set whose values are always 0. It
        /// returns the source element's full name, or an empty string when no row matches
        /// m_ElementID.
        /// </summary>
        private string GetElementNames(out Dictionary<string, int> names)
        {
            names = new Dictionary<string, int>();
            string elementName = string.Empty;
            SqlCommand cmd = null;
            SqlDataReader reader = null;
            try
            {
                cmd = m_TrsConnection.CreateCommand("SELECT ems.NAME, ems.ELEMENT_MODEL_SETTING_ID FROM TELEMENT_MODEL_SETTINGS ems");
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    Guid id = reader.GetGuid(1);
                    // Only the source element's row sets the returned name; every row, the
                    // source's included, still goes into names.
                    if (m_ElementID == id)
                    {
                        elementName = reader.GetString(0);
                    }
                    // Every element name becomes a key, so FindNextElementName tests candidates
                    // against all element models.
                    names.Add(reader.GetString(0), 0);
                }
                return elementName;
            }
            finally
            {
                // Runs in finally so the reader is closed and the command disposed even when a
                // read throws, freeing the connection for the next batch.
                if (reader != null)
                {
                    reader.Close();
                }
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }
        /// <summary>
        /// Collects the names of all points on the source element into names. It returns the source
        /// point's name with its trailing digits cut off, which serves as the stem for new point
        /// names, or an empty string when m_PointID is not among the element's points.
        /// </summary>
        private string GetPointNames(out Dictionary<string, int> names)
        {
            // Matches the run of digits at the end of a name, which may be empty; splitting on it
            // leaves the text before the digits in parts[0], e.g. "Point12" gives "Point" and
            // "Pump" stays "Pump".
            Regex numberSearch = new Regex(@"\d*$");
            names = new Dictionary<string, int>();
            string clearPointName = "";
            string[] parts;
            SqlCommand cmd = null;
            SqlDataReader reader = null;
            try
            {
                cmd = m_TrsConnection.CreateCommand(
@"SELECT ps.NAME, ps.POINT_SETTING_ID FROM TPOINT_SETTINGS ps 
                                      INNER JOIN TPOINT_EM_SETTINGS_LINKS psl ON ps.POINT_SETTING_ID = psl.POINT_SETTING_ID
                                      WHERE  psl.ELEMENT_MODEL_SETTING_ID = @ElementID");
                // Limits the lookup to points linked to the source element, so numbering only
                // avoids clashes within that element.
                cmd.Parameters.AddWithValue("ElementID", m_ElementID);
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    Guid id = reader.GetGuid(1);

                    // Only the source point's own name is split into a stem; the other rows only
                    // fill names.
                    if (m_PointID == id)
                    {
                        parts = numberSearch.Split(reader.GetString(0));

                        if (parts.Length > 0)
                        {
                            clearPointName = parts[0];
                        }
                    }
                    // Stores the full names with digits, which are the forms FindNextPointName
                    // checks candidates against.
                    names.Add(reader.GetString(0), 0);
                }
                return clearPointName;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }
        /// <summary>
        /// Finds the first free name of the form stem plus number, counting from 1, and reserves it
        /// in pointNames so the next call in the same loop does not return it again. With stem
        /// "Point" and existing Point1, Point2 and Point12, the result is "Point3" and the next
        /// call gives "Point4".
        /// </summary>
        private static string FindNextPointName(string clearPointName, Dictionary<string, int> pointNames)
        {
            int i = 1;
            while (pointNames.ContainsKey(clearPointName + i))
            {
                ++i;
            }
            pointNames.Add(clearPointName + i, 0);
            return clearPointName + i;
        }
        /// <summary>
        /// Same search for element names, with the number in parentheses after a space: with
        /// "Motor" and "Motor (1)" taken, the result is "Motor (2)". The stem is the source's full
        /// name, so copying "Motor (1)" yields "Motor (1) (1)", and an empty stem gives " (1)".
        /// </summary>
        private static string FindNextElementName(string clearElementName, IDictionary<string, int> elementNames)
        {
            int i = 1;
            while (elementNames.ContainsKey(clearElementName + " " + "(" + i + ")"))
            {
                ++i;
            }
            elementNames.Add(clearElementName + " " + "(" + i + ")", 0);
            return clearElementName + " " + "(" + i + ")";
        }
        /// <summary>
        /// Makes pointsNumber copies of one point within its element model and returns their new
        /// IDs in creation order. Each pass rebuilds the maps and copies from the original source
        /// point, not from the previous copy. After the loop, each new point ID is passed to
        /// AttachMPToMachine.Attach, and the point numbers of every machine model that uses this
        /// element are renumbered. With pointsNumber zero or less the loop is skipped, but the
        /// renumbering still runs.
        /// </summary>
        public List<Guid> DuplicateModelPoint(Guid sourceElementModelID, Guid sourceModelPointID, int pointsNumber)
        {
            List<Guid> newModelPoints = new List<Guid>();
            AttachMPToMachine attacher = null;
            m_PointID = sourceModelPointID;
            // These fields must be set before GetPointNames and the fill and copy helpers run,
            // since those read them rather than taking arguments.
            m_ElementID = sourceElementModelID;
            SQLElementModelProperties lem = null;
            try
            {
                lem = new SQLElementModelProperties(m_TrsConnection);
                List<ElementModel> elements = lem.LoadElementModelProperties(sourceElementModelID, false);
                // With no element model row, nothing is copied and an empty list is returned
                // before any map is touched.
                if (elements.Count == 0)
                {
                    return newModelPoints;
                }
                m_CurrentElementModel = elements[0];

                Dictionary<string, int> names;
                // names is read once; FindNextPointName adds each new name to it, so names stay
                // unique across the passes without querying again.
                string clearPointName = GetPointNames(out names);
                for (int i = 0; i < pointsNumber; i++)
                {
                    // A fresh ID per pass; FillModelPointTmpTables does not use it, but the point
                    // and channel copy batches read it as @NewPointSettingID.
                    m_NewPointID = Guid.NewGuid();
                    string newPointName = FindNextPointName(clearPointName, names);
                    // Drop then create gives each pass empty maps; leftover rows from the previous
                    // pass would pair the same old IDs with a second set of new IDs.
                    DeleteTmpTables();
                    CreateTmpTables();
                    FillModelPointTmpTables();
                    DuplicateModelPoint(newPointName);
                    DuplicateChannelsModelPoint();
                    // Passing the source element ID makes the copied parameter links belong to the
                    // element the new point is linked to.
                    DuplicateControlaAndSignals(sourceElementModelID);
                    newModelPoints.Add(m_NewPointID);
                }


                // The maps are dropped once all points are copied and before the attach and
                // renumber steps, which do not use them.
                DeleteTmpTables();
                attacher = new AttachMPToMachine(m_TrsConnection);
                foreach (Guid item in newModelPoints)
                {
                    attacher.Attach(item);
                }
                // Renumbering runs once after all copies are in place, for every machine model
                // returned for this element model.
                List<Guid> machineModels = SetOperationsBase.GetMachineModelsByElementModel(sourceElementModelID, m_TrsConnection);
                foreach (Guid item in machineModels)
                {
                    SetOperationsBase.RenumberMachineModelPointNumbers(item, m_TrsConnection);
                }
                return newModelPoints;
            }
            finally
            {
                // Disposes the helpers in finally, whether the copy finished, returned early or
                // threw.
                if (attacher != null) attacher.Dispose();
                if (lem != null) lem.Dispose();
            }
        }
        /// <summary>
        /// Copies a whole element model with its points, rotations, channels, signals and control
        /// parameters and returns the new element's ID. The new name is the source name plus the
        /// first free " (n)" suffix. All maps are filled from the source before any row is
        /// inserted. The inserts then go element and points, rotations, channels, then signals and
        /// parameters, since each batch uses IDs that earlier batches created or mapped.
        /// </summary>
        public Guid DuplicateModelElement(Guid sourceElementModelID)
        {
            m_ElementID = sourceElementModelID;
            m_NewElementID = Guid.NewGuid();
            Dictionary<string, int> names;
            string clearElementName = GetElementNames(out names);
            string newElementName = FindNextElementName(clearElementName, names);
            // Drop then create starts from empty maps even if an earlier copy on this session left
            // them behind.
            DeleteTmpTables();
            CreateTmpTables();
            FillModelElementTmpTables();
            // Commits the work so far and starts a new transaction, so the inserts below run in a
            // transaction begun after the maps were filled; # tables belong to the session, so the
            // maps remain available across this boundary.
            m_TrsConnection.Commit();
            m_TrsConnection.BeginTransaction();
            // Must run before DuplicateChannelsElementModel, whose channels are placed on the
            // point copies made here.
            DuplicateModelElementPoints(newElementName);
            DuplicateRotations();
            DuplicateChannelsElementModel();
            // The new element ID goes into the copied parameter-to-parameter links, tying them to
            // the copy rather than the source.
            DuplicateControlaAndSignals(m_NewElementID);
            // If a batch above throws, this line is not reached and the maps remain in the
            // session; the DeleteTmpTables call at the start of the next copy removes them.
            DeleteTmpTables();
            return m_NewElementID;
        }
    }
}
