/*
 * Builds, parameterizes and prepares every SQL command that the inspection-data calculation runs
 * over m_TransactedConnection, and stores each one in an instance field for later execution. Apart
 * from the event-selection query, whose WHERE text is assembled from m_IDList and
 * m_IsMachineEventIDs, every command has fixed text. Parameters are only declared here with their
 * SQL types; callers set the values before executing. Most queries are keyed either by a machine
 * model setting (configuration: points, waves, bands, formulas) or by a machine event (measured
 * data and values). CreateSQLs therefore has to run after m_TransactedConnection is set and before
 * any of these fields is used.
 */
using System;
using System.ServiceProcess;
using Microsoft.Win32;
using System.Security.Principal;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Zenledor.DomainObjects;
using Zenledor.VDECommonSrv;
using Zenledor.VDEScripting;
using System.Xml.Serialization;
using Zenledor.VDECommon;
using Zenledor.VDEDatabaseStructXml;
using Zenledor.RBDatabaseProcessor;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Подсчет измеренных и вычисляемых параметров.
    /// </summary>
    internal partial class CalcInspectionDataOperation : BaseOperation
    {
        /// <summary>
        /// Assigns every m_sql… command field from scratch on each call. Nothing is executed here,
        /// so no database rows change until a caller runs the commands. The event filter is baked
        /// into the command text, so a changed m_IDList only takes effect after this method runs
        /// again.
        /// </summary>
        protected void CreateSQLs()
        {
            #region Получаем события измерения по ID машин или ID событий машин
            // Accumulates the OR-joined ID predicate that goes inside the parentheses of the
            // events query's WHERE clause.
            StringBuilder builder = new StringBuilder();
            // With IDs present, each one adds an equality term; otherwise the else branch supplies
            // a predicate that is always false.
            if (m_IDList.Count > 0)
            {
                for (int i = 0; i < m_IDList.Count; i++)
                {
                    // Separators go only between terms, so for two IDs a and b in machine mode the
                    // text becomes "ME.MACHINE_ID=('a') OR ME.MACHINE_ID=('b')".
                    if (i > 0) builder.Append(" OR ");
                    // m_IsMachineEventIDs picks the column that every ID is matched against: event
                    // IDs select single events, machine IDs select all events of those machines.
                    // Each ID is written as a quoted literal in the "D" format, so the resulting
                    // text depends on the list contents.
                    builder.Append(
                        (m_IsMachineEventIDs ?
                            String.Format("ME.MACHINE_EVENT_ID=('{0}')", m_IDList[i].ToString("D")) :
                            String.Format("ME.MACHINE_ID=('{0}')", m_IDList[i].ToString("D"))));
                }
            }
            else
            {
                // An empty list still has to produce valid SQL, because "AND ()" would not parse.
                // "0=1" is never true, so the query returns no rows.
                builder.Append("0=1");
            }
            // The ID predicate is wrapped in parentheses so that its ORs stay under the AND with
            // the event type. Rows are ordered by model setting, then machine, then event time, so
            // events of one machine model setting come out together and each machine's events come
            // in time order.
            var commandText = @"

                SELECT     
                    ME.MACHINE_ID, ME.MACHINE_EVENT_ID
                FROM         
                    TMACHINE_EVENTS ME
	                    JOIN TMACHINES M ON ME.MACHINE_ID=M.MACHINE_ID
                WHERE
                    ME.TYPE_EVENT_ID = @TypeEventID AND (" + builder + @")
                ORDER BY
                    M.MACHINE_MODEL_SETTING_ID, ME.MACHINE_ID, ME.EVENT_TIME";
            // The command text is fixed at this point. Only TypeEventID stays a parameter, and it
            // must be set before execution.
            m_sqlSelectInspectionEvents = m_TransactedConnection.CreateCommand(commandText, true);
            // The parameter name carries no "@" prefix, unlike the command text; SqlClient matches
            // the names either way.
            m_sqlSelectInspectionEvents.Parameters.Add(new SqlParameter("TypeEventID", SqlDbType.Int));
            m_sqlSelectInspectionEvents.Prepare();
            #endregion

            #region Получаем информацию о событии замера
            // Fetches event time, machine identity and the shop, plant and organization codes and
            // names for one event. All joins are inner, so an event whose machine lacks a shop,
            // plant or organization row yields no row.
            m_sqlSelectInspectionInfo = m_TransactedConnection.CreateCommand(@"
                                                    SELECT 
	                                                    ME.EVENT_TIME, M.MACHINE_ID, M.MACHINE_MODEL_SETTING_ID,
                                                        M.NUMBER AS MNUMBER, M.NAME AS MNAME,
                                                        S.CODE AS SCODE, S.NAME AS SNAME,
                                                        P.CODE AS PCODE, P.NAME AS PNAME,
                                                        O.CODE AS OCODE, O.NAME AS ONAME
                                                    FROM
	                                                    TMACHINE_EVENTS ME
		                                                    JOIN TMACHINES M ON ME.MACHINE_ID=M.MACHINE_ID
		                                                    JOIN TSHOPS S ON M.SHOP_ID=S.SHOP_ID
		                                                    JOIN TPLANTS P ON S.PLANT_ID=P.PLANT_ID
		                                                    JOIN TORGANIZATIONS O ON P.ORGANIZATION_ID=O.ORGANIZATION_ID
                                                    WHERE
	                                                    ME.MACHINE_EVENT_ID = @MachineEventID",
                                                    true);
            // Typed as UniqueIdentifier because it is compared with MACHINE_EVENT_ID.
            m_sqlSelectInspectionInfo.Parameters.Add(new SqlParameter("MachineEventID", SqlDbType.UniqueIdentifier));
            m_sqlSelectInspectionInfo.Prepare();
            #endregion

            #region Получаем точки вибродатчиков МТ
            // Lists the model's physical points that have a wave or envelope parameter on a
            // channel. There is one row per point, channel and matching parameter, so a point with
            // several channels or both signal types appears several times, ordered by POINT_ID.
            m_sqlSelectMMPoints = m_TransactedConnection.CreateCommand(@"
                SELECT
                    P.POINT_ID, P.POINT_NUMBER, EMIMS.ELEMENT_MODEL_IN_MM_SETTING_ID,
                    EMIMS.ELEMENT_MODEL_SETTING_ID, P.POINT_SETTING_ID,	
                    CS.CHANNEL_SETTING_ID, DT.DIRECTION_TYPE_ID, DT.DIRECTION_TYPE_SYMBOL , PS.SIGNAL_TYPE_ID,
                    PTS.NAME, PTS.SUFFIX
                FROM
	                TELEMENT_MODEL_IN_MM_SETTINGS EMIMS
		                JOIN TPOINT_ELEMENT_MM_LINKS PEML ON EMIMS.ELEMENT_MODEL_IN_MM_SETTING_ID=PEML.ELEMENT_MODEL_IN_MM_SETTING_ID
		                JOIN TPOINT P ON PEML.POINT_ID=P.POINT_ID
                        JOIN TPOINT_SETTINGS PTS ON P.POINT_SETTING_ID=PTS.POINT_SETTING_ID
		                JOIN TCHANNEL_SETTINGS CS ON PTS.POINT_SETTING_ID=CS.POINT_SETTING_ID
		                JOIN TDIRECTION_TYPES DT ON CS.DIRECTION_TYPE_ID=DT.DIRECTION_TYPE_ID
		                JOIN TCHANNEL_PARAMETER_LINKS CPL ON CS.CHANNEL_SETTING_ID=CPL.CHANNEL_SETTING_ID
		                JOIN TPARAMETER_SETTINGS PS ON CPL.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
                WHERE
	                (PS.SIGNAL_TYPE_ID = @SignalTypeWave OR PS.SIGNAL_TYPE_ID = @SignalTypeEnvelope)  AND
	                EMIMS.MACHINE_MODEL_SETTING_ID = @MachineModelSettingID
                ORDER BY
	                P.POINT_ID", true);
            // Added in a different order than they appear in the SQL; SqlClient binds named
            // parameters by name, so the order does not matter.
            m_sqlSelectMMPoints.Parameters.Add(new SqlParameter("SignalTypeEnvelope", SqlDbType.Int));
            m_sqlSelectMMPoints.Parameters.Add(new SqlParameter("SignalTypeWave", SqlDbType.Int));
            m_sqlSelectMMPoints.Parameters.Add(new SqlParameter("MachineModelSettingID", SqlDbType.UniqueIdentifier));
            m_sqlSelectMMPoints.Prepare();
            #endregion

            #region Получаем измеренные вибросигналы по схеме замера
            // Reads the wave and spectrum acquisition settings of every wave parameter attached to
            // element models in the given machine model. It joins only channel 1 of each point and
            // filters on a literal signal type. The LEFT JOINs to destination parameters and bands
            // can multiply rows per wave. GROUP BY collapses them back to one row per settings
            // combination, and MAX(CASE…) picks a single SPECTRUM_UNIT_TYPE. For example, if a
            // wave has unit 3 and two linked destinations, one qualifying band with unit 5 and one
            // that falls back to 3, the result is MAX(5, 3) = 5.
            m_sqlSelectWaves = m_TransactedConnection.CreateCommand(@"
SELECT 
		TPOINT_EM_SETTINGS_LINKS.ELEMENT_MODEL_SETTING_ID, 
		TPOINT_SETTINGS.POINT_SETTING_ID,
		TPARAMETER_SETTINGS.PARAMETER_SETTING_ID, 
		TPARAMETER_SETTINGS.UNIT_TYPE_ID,
		TWAVE_SETTINGS.WAVE_HIGH_FREQUENCY, 
		TWAVE_SETTINGS.WAVE_LOW_FREQUENCY, 
		TWAVE_SETTINGS.SAMPLES,
		TSPECTRUM_SETTINGS.SPECTRUM_HIGH_FREQUENCY, 
		TSPECTRUM_SETTINGS.SPECTRUM_LOW_FREQUENCY, 
		TSPECTRUM_SETTINGS.LINES, 
		TSPECTRUM_SETTINGS.WINDOW_TYPE_ID,
		TSPECTRUM_SETTINGS.OVERLAP_VALUE, 
		TSPECTRUM_SETTINGS.SPECTRUM_AVERAGE_TYPE_ID, 
		TSPECTRUM_SETTINGS.SPECTRUM_AVERAGE_SYNC_TYPE_ID,
		TSPECTRUM_SETTINGS.SPECTRUM_AVERAGE_ATTENUATION, 
		TSPECTRUM_SETTINGS.SPECTRUM_AVERAGE_NUMBER
		--,PS2.UNIT_TYPE_ID AS SPECTRUM_UNIT_TYPE
		,MAX
			(
			CASE
			 WHEN (TBAND_SETTINGS.PARAMETER_SETTING_ID IS NULL) OR (PS2.VALUE_TYPE_ID <> 1) THEN TPARAMETER_SETTINGS.UNIT_TYPE_ID
			 ELSE PS2.UNIT_TYPE_ID 
			 END 
			 ) AS SPECTRUM_UNIT_TYPE
FROM 
		TWAVE_SETTINGS
			JOIN TSPECTRUM_SETTINGS ON 
				TWAVE_SETTINGS.WAVE_SETTING_ID = TSPECTRUM_SETTINGS.WAVE_SETTING_ID
			JOIN TPARAMETER_SETTINGS ON 
				TWAVE_SETTINGS.PARAMETER_SETTING_ID = TPARAMETER_SETTINGS.PARAMETER_SETTING_ID
			JOIN TCHANNEL_PARAMETER_LINKS ON 
				TPARAMETER_SETTINGS.PARAMETER_SETTING_ID = TCHANNEL_PARAMETER_LINKS.PARAMETER_SETTING_ID
			JOIN TCHANNEL_SETTINGS ON 
				TCHANNEL_PARAMETER_LINKS.CHANNEL_SETTING_ID = TCHANNEL_SETTINGS.CHANNEL_SETTING_ID 
					AND 
				TCHANNEL_SETTINGS.CHANNEL_NUMBER = 1
			JOIN TPOINT_SETTINGS ON 
				TCHANNEL_SETTINGS.POINT_SETTING_ID = TPOINT_SETTINGS.POINT_SETTING_ID
			JOIN TPOINT_EM_SETTINGS_LINKS ON 
				TPOINT_SETTINGS.POINT_SETTING_ID = TPOINT_EM_SETTINGS_LINKS.POINT_SETTING_ID
			LEFT JOIN TPARAMS_IN_EM_LINKS ON 
				TPARAMS_IN_EM_LINKS.SRC_PARAMETER_SETTING_ID = TPARAMETER_SETTINGS.PARAMETER_SETTING_ID
			LEFT JOIN TPARAMETER_SETTINGS PS2 ON 
				PS2.PARAMETER_SETTING_ID = TPARAMS_IN_EM_LINKS.DST_PARAMETER_SETTING_ID
			LEFT JOIN TBAND_SETTINGS ON 
				TBAND_SETTINGS.PARAMETER_SETTING_ID = PS2.PARAMETER_SETTING_ID
WHERE 
		TPARAMETER_SETTINGS.SIGNAL_TYPE_ID = 1 
			AND
		TPOINT_EM_SETTINGS_LINKS.ELEMENT_MODEL_SETTING_ID IN 
		(
			SELECT
				ELEMENT_MODEL_SETTING_ID
			FROM
				TELEMENT_MODEL_IN_MM_SETTINGS
			WHERE
				MACHINE_MODEL_SETTING_ID = @MachineModelSettingID
		)
GROUP BY
		TPOINT_EM_SETTINGS_LINKS.ELEMENT_MODEL_SETTING_ID, 
		TPOINT_SETTINGS.POINT_SETTING_ID,
		TPARAMETER_SETTINGS.PARAMETER_SETTING_ID, 
		TPARAMETER_SETTINGS.UNIT_TYPE_ID,
		TWAVE_SETTINGS.WAVE_HIGH_FREQUENCY, 
		TWAVE_SETTINGS.WAVE_LOW_FREQUENCY, 
		TWAVE_SETTINGS.SAMPLES,
		TSPECTRUM_SETTINGS.SPECTRUM_HIGH_FREQUENCY, 
		TSPECTRUM_SETTINGS.SPECTRUM_LOW_FREQUENCY, 
		TSPECTRUM_SETTINGS.LINES, 
		TSPECTRUM_SETTINGS.WINDOW_TYPE_ID,
		TSPECTRUM_SETTINGS.OVERLAP_VALUE, 
		TSPECTRUM_SETTINGS.SPECTRUM_AVERAGE_TYPE_ID, 
		TSPECTRUM_SETTINGS.SPECTRUM_AVERAGE_SYNC_TYPE_ID,
		TSPECTRUM_SETTINGS.SPECTRUM_AVERAGE_ATTENUATION, 
		TSPECTRUM_SETTINGS.SPECTRUM_AVERAGE_NUMBER
ORDER BY 
		TPOINT_EM_SETTINGS_LINKS.ELEMENT_MODEL_SETTING_ID, TPOINT_SETTINGS.POINT_SETTING_ID", true);
            // The same model setting value feeds the IN subquery that limits element models to
            // this machine model.
            m_sqlSelectWaves.Parameters.Add(new SqlParameter("MachineModelSettingID", SqlDbType.UniqueIdentifier));
            m_sqlSelectWaves.Prepare();
            #endregion

            #region Получаем измеренные огибающие по схеме замера
            // Envelope counterpart of the wave query. It has no channel-number or signal-type
            // filter, and its fallback in the CASE is -1 rather than the envelope's own unit. A
            // group with no qualifying linked band therefore returns SPECTRUM_UNIT_TYPE = -1,
            // while any qualifying band whose unit is above -1 wins through MAX.
            m_sqlSelectEnvelopes = m_TransactedConnection.CreateCommand(@"
                SELECT 
                    PESL.ELEMENT_MODEL_SETTING_ID, PNTS.POINT_SETTING_ID,
                    PS.PARAMETER_SETTING_ID, PS.UNIT_TYPE_ID,
                    ES.ENVELOPE_HIGH_FREQUENCY, ES.ENVELOPE_LOW_FREQUENCY, ES.SAMPLES,
                    ESS.SPECTRUM_HIGH_FREQUENCY, ESS.SPECTRUM_LOW_FREQUENCY, ESS.LINES, ESS.WINDOW_TYPE_ID,
                    ESS.OVERLAP_VALUE, ESS.SPECTRUM_AVERAGE_TYPE_ID, ESS.SPECTRUM_AVERAGE_SYNC_TYPE_ID,
                    ESS.SPECTRUM_AVERAGE_ATTENUATION, ESS.SPECTRUM_AVERAGE_NUMBER,
                    MAX
                        (CASE
                         WHEN (BS.PARAMETER_SETTING_ID IS NULL) OR (PS2.VALUE_TYPE_ID <> 17) THEN -1
                         ELSE PS2.UNIT_TYPE_ID END ) AS SPECTRUM_UNIT_TYPE

                FROM 
                    TENVELOPE_SETTINGS ES
		                JOIN TENVELOPE_SPECTRUM_SETTINGS ESS ON ES.ENVELOPE_SETTING_ID = ESS.ENVELOPE_SETTING_ID
		                JOIN TPARAMETER_SETTINGS PS ON ES.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
                        JOIN TCHANNEL_PARAMETER_LINKS CPL ON PS.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
                        JOIN TCHANNEL_SETTINGS CS ON CPL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID 
                        JOIN TPOINT_SETTINGS PNTS ON CS.POINT_SETTING_ID=PNTS.POINT_SETTING_ID
                        JOIN TPOINT_EM_SETTINGS_LINKS PESL ON PNTS.POINT_SETTING_ID=PESL.POINT_SETTING_ID
		                LEFT JOIN TPARAMS_IN_EM_LINKS PAR_EML ON PAR_EML.SRC_PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
		                LEFT JOIN TPARAMETER_SETTINGS PS2 ON PS2.PARAMETER_SETTING_ID = PAR_EML.DST_PARAMETER_SETTING_ID
                        LEFT JOIN TBAND_SETTINGS BS ON BS.PARAMETER_SETTING_ID = PS2.PARAMETER_SETTING_ID
                WHERE 
                    PESL.ELEMENT_MODEL_SETTING_ID IN 
                    (
                        SELECT
                            ELEMENT_MODEL_SETTING_ID
                        FROM
                            TELEMENT_MODEL_IN_MM_SETTINGS
                        WHERE
                            MACHINE_MODEL_SETTING_ID = @MachineModelSettingID
                    )
                GROUP BY PESL.ELEMENT_MODEL_SETTING_ID, PNTS.POINT_SETTING_ID,
                    PS.PARAMETER_SETTING_ID, PS.UNIT_TYPE_ID,
                    ES.ENVELOPE_HIGH_FREQUENCY, ES.ENVELOPE_LOW_FREQUENCY, ES.SAMPLES,
                    ESS.SPECTRUM_HIGH_FREQUENCY, ESS.SPECTRUM_LOW_FREQUENCY, ESS.LINES, ESS.WINDOW_TYPE_ID,
                    ESS.OVERLAP_VALUE, ESS.SPECTRUM_AVERAGE_TYPE_ID, ESS.SPECTRUM_AVERAGE_SYNC_TYPE_ID,
                    ESS.SPECTRUM_AVERAGE_ATTENUATION, ESS.SPECTRUM_AVERAGE_NUMBER
                ORDER BY 
                    PESL.ELEMENT_MODEL_SETTING_ID, PNTS.POINT_SETTING_ID", true);
            // Rows come ordered by element model then point setting, the same order the wave query
            // uses.
            m_sqlSelectEnvelopes.Parameters.Add(new SqlParameter("MachineModelSettingID", SqlDbType.UniqueIdentifier));
            m_sqlSelectEnvelopes.Prepare();
            #endregion

            #region Получаем виброполосы-параметры по схеме замера (вычисляемые), не узкополосные
            // Lists calculated parameters (IS_CALCULATED=1) whose source parameter is a wave or
            // envelope on some channel of this model's points. Band, related-band, remainder-band
            // and rotation data are LEFT-joined, so a calculated parameter without those rows
            // still appears with NULLs in the band columns. REMBAND_SETTING_ID is the key that
            // later feeds m_sqlSelectRelRmBands. GROUP BY removes duplicates caused by multiple
            // channels or links.
            m_sqlSelectBands = m_TransactedConnection.CreateCommand(@"

                SELECT
	                PESL.ELEMENT_MODEL_SETTING_ID, PNTS.POINT_SETTING_ID,
                    PS.PARAMETER_SETTING_ID, PS.NAME, PS.VALUE_TYPE_ID,
                    BS.BAND_TYPE_ID, BS.LOW_BAND_RANGE, BS.HIGH_BAND_RANGE, 
                    RBS.KOEFFICIENT, RS.ROTATION_NUMBER, RMS.REMBAND_SETTING_ID,
                    PS1.SIGNAL_TYPE_ID, PS.UNIT_TYPE_ID 
                FROM 
                    TPARAMETER_SETTINGS PS		
                        JOIN TPARAMS_IN_EM_LINKS PIEL ON PS.PARAMETER_SETTING_ID=PIEL.DST_PARAMETER_SETTING_ID
                        JOIN TPARAMETER_SETTINGS PS1 ON PIEL.SRC_PARAMETER_SETTING_ID=PS1.PARAMETER_SETTING_ID
                        JOIN TCHANNEL_PARAMETER_LINKS CPL ON PS1.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
                        JOIN TCHANNEL_SETTINGS CS ON CPL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID 
                        JOIN TPOINT_SETTINGS PNTS ON CS.POINT_SETTING_ID=PNTS.POINT_SETTING_ID
                        JOIN TPOINT_EM_SETTINGS_LINKS PESL ON PNTS.POINT_SETTING_ID=PESL.POINT_SETTING_ID
                        LEFT OUTER JOIN TBAND_SETTINGS BS ON PS.PARAMETER_SETTING_ID=BS.PARAMETER_SETTING_ID
                        LEFT OUTER JOIN TRELBAND_SETTINGS RBS ON BS.BAND_SETTING_ID=RBS.BAND_SETTING_ID
                        LEFT OUTER JOIN TREMBAND_SETTINGS RMS ON BS.BAND_SETTING_ID=RMS.BAND_SETTING_ID
                        LEFT OUTER JOIN TROTATION_SETTINGS RS ON RBS.ROTATION_SETTING_ID=RS.ROTATION_SETTING_ID
                WHERE 
                    PS.IS_CALCULATED=1 AND 
	                (PS1.SIGNAL_TYPE_ID = @SignalTypeWave OR PS1.SIGNAL_TYPE_ID = @SignalTypeEnvelope) AND
	                PESL.ELEMENT_MODEL_SETTING_ID IN 
	                (
		                SELECT
			                ELEMENT_MODEL_SETTING_ID
		                FROM
			                TELEMENT_MODEL_IN_MM_SETTINGS
		                WHERE
			                MACHINE_MODEL_SETTING_ID = @MachineModelSettingID
	                )
                GROUP BY
	                PESL.ELEMENT_MODEL_SETTING_ID, PNTS.POINT_SETTING_ID,
                    PS.PARAMETER_SETTING_ID, PS.NAME, PS.VALUE_TYPE_ID,
                    BS.BAND_TYPE_ID, BS.LOW_BAND_RANGE, BS.HIGH_BAND_RANGE, 
                    RBS.KOEFFICIENT, RS.ROTATION_NUMBER,RMS.REMBAND_SETTING_ID,
                    PS1.SIGNAL_TYPE_ID, PS.UNIT_TYPE_ID
                ORDER BY 
	                PESL.ELEMENT_MODEL_SETTING_ID, PNTS.POINT_SETTING_ID", true);
            // Wave and envelope signal types are both parameters here, matching the OR filter on
            // PS1.
            m_sqlSelectBands.Parameters.Add(new SqlParameter("SignalTypeWave", SqlDbType.Int));
            m_sqlSelectBands.Parameters.Add(new SqlParameter("SignalTypeEnvelope", SqlDbType.Int));
            m_sqlSelectBands.Parameters.Add(new SqlParameter("MachineModelSettingID", SqlDbType.UniqueIdentifier));
            m_sqlSelectBands.Prepare();
            #endregion

            #region Получаем связанную в "Да" вибрационную полосу
            // For one remainder-band setting, returns the linked band definitions together with
            // coefficient and rotation number. All joins are inner, so only bands that have both a
            // related-band row and a rotation row are listed. ISNULL turns a NULL rotation number
            // into 0. That fifth column has no alias, so readers must take it by ordinal position.
            m_sqlSelectRelRmBands = m_TransactedConnection.CreateCommand(@"

                SELECT
                    BS.BAND_TYPE_ID, BS.LOW_BAND_RANGE, BS.HIGH_BAND_RANGE, 
                    RBS.KOEFFICIENT, ISNULL(RS.ROTATION_NUMBER,0)
                FROM 
                    TPARAMETER_SETTINGS PS		
                        JOIN TBAND_SETTINGS BS ON PS.PARAMETER_SETTING_ID=BS.PARAMETER_SETTING_ID
                        JOIN TRELBAND_SETTINGS RBS ON BS.BAND_SETTING_ID=RBS.BAND_SETTING_ID
                        JOIN TROTATION_SETTINGS RS ON RBS.ROTATION_SETTING_ID=RS.ROTATION_SETTING_ID
                        JOIN TREMBAND_RELBAND_LINKS RMBL ON BS.BAND_SETTING_ID = RMBL.BAND_SETTING_ID
                WHERE 
                    RMBL.REMBAND_SETTING_ID = @RemBandSettingID", true);
            m_sqlSelectRelRmBands.Parameters.Add(new SqlParameter("RemBandSettingID", SqlDbType.UniqueIdentifier));
            m_sqlSelectRelRmBands.Prepare();
            #endregion

            #region Получаем параметры-фазы по схеме замера
            // Finds calculated phase parameters through two link hops: phase parameter PS comes
            // from band PS1, which comes from measured signal PS2 on a channel. Band, related-band
            // and rotation joins are inner, so only phases whose source band carries a rotation
            // come back. The NAME and UNIT_TYPE_ID returned are those of the band, not of the
            // phase itself.
            m_sqlSelectPhases = m_TransactedConnection.CreateCommand(@"

                SELECT
                    PESL.ELEMENT_MODEL_SETTING_ID, PNTS.POINT_SETTING_ID, 
                    PS.PARAMETER_SETTING_ID, PS1.NAME, RBS.KOEFFICIENT, RS.ROTATION_NUMBER, PS2.SIGNAL_TYPE_ID,
                    PS1.UNIT_TYPE_ID
                FROM 
                    TPHASE_SETTINGS PHS
                        JOIN TPARAMETER_SETTINGS PS ON PHS.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
                        JOIN TPARAMS_IN_EM_LINKS PIEL1 ON PS.PARAMETER_SETTING_ID=PIEL1.DST_PARAMETER_SETTING_ID
                        JOIN TPARAMETER_SETTINGS PS1 ON PIEL1.SRC_PARAMETER_SETTING_ID=PS1.PARAMETER_SETTING_ID
                        JOIN TPARAMS_IN_EM_LINKS PIEL2 ON PS1.PARAMETER_SETTING_ID=PIEL2.DST_PARAMETER_SETTING_ID
                        JOIN TPARAMETER_SETTINGS PS2 ON PIEL2.SRC_PARAMETER_SETTING_ID=PS2.PARAMETER_SETTING_ID
                        JOIN TCHANNEL_PARAMETER_LINKS CPL ON PS2.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
                        JOIN TCHANNEL_SETTINGS CS ON CPL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID
                        JOIN TPOINT_SETTINGS PNTS ON CS.POINT_SETTING_ID=PNTS.POINT_SETTING_ID
                        JOIN TPOINT_EM_SETTINGS_LINKS PESL ON PNTS.POINT_SETTING_ID=PESL.POINT_SETTING_ID
                        JOIN TBAND_SETTINGS BS ON PS1.PARAMETER_SETTING_ID=BS.PARAMETER_SETTING_ID
                        JOIN TRELBAND_SETTINGS RBS ON BS.BAND_SETTING_ID=RBS.BAND_SETTING_ID
                        JOIN TROTATION_SETTINGS RS ON RBS.ROTATION_SETTING_ID=RS.ROTATION_SETTING_ID
                WHERE 
                    PS.IS_CALCULATED=1 AND 
                    PESL.ELEMENT_MODEL_SETTING_ID IN 
                    (
                        SELECT
                            ELEMENT_MODEL_SETTING_ID
                        FROM
                            TELEMENT_MODEL_IN_MM_SETTINGS
                        WHERE
                            MACHINE_MODEL_SETTING_ID = @MachineModelSettingID
                    )
                GROUP BY
                    PESL.ELEMENT_MODEL_SETTING_ID, PNTS.POINT_SETTING_ID, 
                    PS.PARAMETER_SETTING_ID, PS1.NAME, RBS.KOEFFICIENT, RS.ROTATION_NUMBER, 
                    PS2.SIGNAL_TYPE_ID, PS1.UNIT_TYPE_ID
                ORDER BY 
                    PESL.ELEMENT_MODEL_SETTING_ID, PNTS.POINT_SETTING_ID", true);
            // Only the model setting is a parameter; IS_CALCULATED=1 is written into the text.
            m_sqlSelectPhases.Parameters.Add(new SqlParameter("MachineModelSettingID", SqlDbType.UniqueIdentifier));
            m_sqlSelectPhases.Prepare();
            #endregion

            #region Получаем параметры-точки по схеме замера
            // Returns point-level formula parameters per element model and point. The inner
            // subquery groups rows to one per element, point, parameter, name and signal type.
            // That signal type is taken from a sibling parameter on the same channel whose
            // VALUE_TYPE_ID equals the literal in the join. The outer query then joins
            // TFORMULA_SETTINGS again to attach the FORMULA text, with a NOLOCK hint so that read
            // does not take shared locks. A formula parameter with several formula rows would
            // repeat once per row.
            m_sqlSelectPointFormulas = m_TransactedConnection.CreateCommand(@"
                SELECT 
                SUB.ELEMENT_MODEL_SETTING_ID,
                SUB.POINT_SETTING_ID,
                SUB.PARAMETER_SETTING_ID,
                SUB.NAME,
                FS1.FORMULA,
                SUB.SIGNAL_TYPE_ID
                FROM
                (SELECT
	                PESL.ELEMENT_MODEL_SETTING_ID, PNTS.POINT_SETTING_ID, PS.PARAMETER_SETTING_ID, PS.NAME,
                    PS2.SIGNAL_TYPE_ID
                FROM
	                TPARAMETER_SETTINGS PS
		                JOIN TFORMULA_SETTINGS FS ON PS.PARAMETER_SETTING_ID=FS.PARAMETER_SETTING_ID
		                JOIN TCHANNEL_PARAMETER_LINKS CPL ON PS.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
		                JOIN TCHANNEL_SETTINGS CS ON CPL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID
						JOIN TCHANNEL_PARAMETER_LINKS CPL2 ON CS.CHANNEL_SETTING_ID=CPL2.CHANNEL_SETTING_ID
						JOIN TPARAMETER_SETTINGS PS2 ON PS2.PARAMETER_SETTING_ID = CPL2.PARAMETER_SETTING_ID AND PS2.VALUE_TYPE_ID = 8
                        JOIN TPOINT_SETTINGS PNTS ON CS.POINT_SETTING_ID=PNTS.POINT_SETTING_ID
		                JOIN TPOINT_EM_SETTINGS_LINKS PESL ON CS.POINT_SETTING_ID=PESL.POINT_SETTING_ID
                WHERE	
	                PESL.ELEMENT_MODEL_SETTING_ID IN 
	                (
		                SELECT
			                ELEMENT_MODEL_SETTING_ID
		                FROM
			                TELEMENT_MODEL_IN_MM_SETTINGS
		                WHERE
			                MACHINE_MODEL_SETTING_ID = @MachineModelSettingID
	                )
                GROUP BY
	                PESL.ELEMENT_MODEL_SETTING_ID, PNTS.POINT_SETTING_ID, PS.PARAMETER_SETTING_ID, PS.NAME,
                    PS2.SIGNAL_TYPE_ID) SUB
  		        join  TFORMULA_SETTINGS(NOLOCK) FS1 ON FS1.PARAMETER_SETTING_ID = SUB.PARAMETER_SETTING_ID
                ORDER BY 
	                ELEMENT_MODEL_SETTING_ID, POINT_SETTING_ID", true);
            m_sqlSelectPointFormulas.Parameters.Add(new SqlParameter("MachineModelSettingID", SqlDbType.UniqueIdentifier));
            m_sqlSelectPointFormulas.Prepare();
            // A CommandTimeout of 0 lets this query run without any time limit. It is assigned
            // after Prepare and applies to every later execution.
            m_sqlSelectPointFormulas.CommandTimeout = 0;
            #endregion

            #region Получаем параметры-машины по схеме замера
            // Returns machine-level formulas linked directly to the model setting. They are
            // ordered by ORDER_ID, so the sequence in which rows are read follows that column.
            m_sqlSelectMachineFormulas = m_TransactedConnection.CreateCommand(@"
                SELECT
	                PMSL.MACHINE_MODEL_SETTING_ID, PS.ORDER_ID, PS.PARAMETER_SETTING_ID, PS.NAME, FS.FORMULA
                FROM
	                TPARAMETER_SETTINGS PS 
		                JOIN TFORMULA_SETTINGS FS ON PS.PARAMETER_SETTING_ID=FS.PARAMETER_SETTING_ID
		                JOIN TPARAMETER_MM_SETTINGS_LINKS PMSL ON PS.PARAMETER_SETTING_ID=PMSL.PARAMETER_SETTING_ID
                WHERE
	                PMSL.MACHINE_MODEL_SETTING_ID = @MachineModelSettingID
                ORDER BY
	                PMSL.MACHINE_MODEL_SETTING_ID, PS.ORDER_ID", true);
            // The ORDER BY on MACHINE_MODEL_SETTING_ID is constant within one execution, since the
            // WHERE fixes it to this single value.
            m_sqlSelectMachineFormulas.Parameters.Add(new SqlParameter("MachineModelSettingID", SqlDbType.UniqueIdentifier));
            m_sqlSelectMachineFormulas.Prepare();
            #endregion

            #region Контролируем наличие лишних параметров
            // Removes, for one event, measurements of calculated parameters (IS_CALCULATED<>0)
            // that are not linked to any machine model through a formula. Because of the LEFT
            // OUTER JOINs, a calculated parameter without a formula or without a model link has a
            // NULL PMSL key and is deleted. The subquery scans all measurements, but the outer
            // MACHINE_EVENT_ID condition limits deletion to the given event.
            m_sqlDeleteCalculatedParameters = m_TransactedConnection.CreateCommand(@"

                DELETE FROM
                    TMEASUREMENTS
                WHERE
                    PARAMETER_SETTING_ID IN 
                    (
	                    SELECT
		                    MS.PARAMETER_SETTING_ID
	                    FROM
		                    TMEASUREMENTS MS
			                    JOIN TPARAMETER_SETTINGS PS ON MS.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
			                    LEFT OUTER JOIN TFORMULA_SETTINGS FS ON PS.PARAMETER_SETTING_ID=FS.PARAMETER_SETTING_ID
			                    LEFT OUTER JOIN TPARAMETER_MM_SETTINGS_LINKS PMSL ON FS.PARAMETER_SETTING_ID=PMSL.PARAMETER_SETTING_ID
	                    WHERE
		                    PS.IS_CALCULATED<>0 AND
		                    PMSL.PARAMETER_SETTING_ID IS NULL
                    ) AND
                    MACHINE_EVENT_ID=@MachineEventID", true);
            // The event ID is the only caller-supplied value; the choice of parameters to delete
            // comes from configuration joins alone.
            m_sqlDeleteCalculatedParameters.Parameters.Add(new SqlParameter("MachineEventID", SqlDbType.UniqueIdentifier));
            m_sqlDeleteCalculatedParameters.Prepare();

            // Deletes, for one event, every measurement whose parameter has a formula linked to a
            // machine model setting — the same rows that m_sqlSelectMachineFormulas can return.
            // The link is checked against any model, not only the event's own model.
            m_sqlDeleteMachineFormulas = m_TransactedConnection.CreateCommand(@"

                DELETE
	                TMEASUREMENTS
                WHERE
	                PARAMETER_SETTING_ID IN 
	                (
		                SELECT
			                MS.PARAMETER_SETTING_ID
		                FROM
			                TMEASUREMENTS MS
				                JOIN TFORMULA_SETTINGS FS ON MS.PARAMETER_SETTING_ID=FS.PARAMETER_SETTING_ID
				                JOIN TPARAMETER_MM_SETTINGS_LINKS PMSL ON FS.PARAMETER_SETTING_ID=PMSL.PARAMETER_SETTING_ID
	                ) AND
	                MACHINE_EVENT_ID=@MachineEventID", true);
            // The IN subquery is not correlated with the event, so only this parameter limits
            // which event's rows go.
            m_sqlDeleteMachineFormulas.Parameters.Add(new SqlParameter("MachineEventID", SqlDbType.UniqueIdentifier));
            m_sqlDeleteMachineFormulas.Prepare();
            #endregion

            #region Работаем с измерениями и значениями
            // Inserts one measurement row that ties a parameter to an event, optionally to a
            // channel and point, at a given time. The caller supplies MEASUREMENT_ID, and that
            // same value must be passed to m_sqlInsertParamValue so the value row links to this
            // measurement.
            m_sqlInsertMeasureValue = m_TransactedConnection.CreateCommand(@"
            
                INSERT INTO TMEASUREMENTS(MEASUREMENT_ID, MEASURE_TIME, CHANNEL_SETTING_ID, 
                                          PARAMETER_SETTING_ID, MACHINE_EVENT_ID, POINT_ID)
                VALUES(@MeasurementID, @MeasureTime, @ChannelSettingID, 
                       @ParameterSettingID, @MachineEventID, @PointID)", true);
            m_sqlInsertMeasureValue.Parameters.Add(new SqlParameter("MeasurementID", SqlDbType.UniqueIdentifier));
            m_sqlInsertMeasureValue.Parameters.Add(new SqlParameter("MeasureTime", SqlDbType.DateTime));
            m_sqlInsertMeasureValue.Parameters.Add(new SqlParameter("ChannelSettingID", SqlDbType.UniqueIdentifier));
            m_sqlInsertMeasureValue.Parameters.Add(new SqlParameter("ParameterSettingID", SqlDbType.UniqueIdentifier));
            m_sqlInsertMeasureValue.Parameters.Add(new SqlParameter("MachineEventID", SqlDbType.UniqueIdentifier));
            m_sqlInsertMeasureValue.Parameters.Add(new SqlParameter("PointID", SqlDbType.UniqueIdentifier));
            // Only PointID and ChannelSettingID are flagged nullable; the other four are declared
            // without that flag.
            m_sqlInsertMeasureValue.Parameters["PointID"].IsNullable = true;
            m_sqlInsertMeasureValue.Parameters["ChannelSettingID"].IsNullable = true;
            m_sqlInsertMeasureValue.Prepare();

            // Stores one numeric value for an existing measurement. SqlDbType.Float maps to SQL
            // float, a double-precision value.
            m_sqlInsertParamValue = m_TransactedConnection.CreateCommand(@"
                
                INSERT INTO TPARAM_VALUES(PARAM_VALUE_ID, VALUE, MEASUREMENT_ID)
                VALUES(@ParamValueID, @Value, @MeasurementID)", true);
            m_sqlInsertParamValue.Parameters.Add(new SqlParameter("ParamValueID", SqlDbType.UniqueIdentifier));
            m_sqlInsertParamValue.Parameters.Add(new SqlParameter("Value", SqlDbType.Float));
            m_sqlInsertParamValue.Parameters.Add(new SqlParameter("MeasurementID", SqlDbType.UniqueIdentifier));
            m_sqlInsertParamValue.Prepare();

            // Overwrites the value of an existing TPARAM_VALUES row found by its own ID, without
            // touching its measurement. An unknown ID updates zero rows.
            m_sqlUpdateParamValue = m_TransactedConnection.CreateCommand(@"
                
                UPDATE TPARAM_VALUES
                SET VALUE = @Value
                WHERE PARAM_VALUE_ID = @ParamValueID", true);
            m_sqlUpdateParamValue.Parameters.Add(new SqlParameter("Value", SqlDbType.Float));
            m_sqlUpdateParamValue.Parameters.Add(new SqlParameter("ParamValueID", SqlDbType.UniqueIdentifier));
            m_sqlUpdateParamValue.Prepare();

            // Removes one TMEASUREMENTS row by its ID. Any TPARAM_VALUES rows that reference it
            // are not named by this statement.
            m_sqlDeleteParamValue = m_TransactedConnection.CreateCommand(@"
                DELETE FROM TMEASUREMENTS
                WHERE MEASUREMENT_ID = @MeasurementID", true);
            m_sqlDeleteParamValue.Parameters.Add(new SqlParameter("MeasurementID", SqlDbType.UniqueIdentifier));
            m_sqlDeleteParamValue.Prepare();
            #endregion

            #region Работаем с данными тахометра
            // Counts wave-data rows across all measurements of one event. It returns 0 when the
            // event has no wave data.
            m_sqlGetWaveCount = m_TransactedConnection.CreateCommand(@"
                SELECT  COUNT(*)
                FROM TWAVE_DATA WD 
		            JOIN TMEASUREMENTS M ON WD.MEASUREMENT_ID=M.MEASUREMENT_ID
                WHERE 
                    M.MACHINE_EVENT_ID = @MachineEventID", true);
            m_sqlGetWaveCount.Parameters.Add(new SqlParameter("MachineEventID", SqlDbType.UniqueIdentifier));
            m_sqlGetWaveCount.Prepare();

            // Reads tachometer sync records for wave data of one event, limited to measurement
            // points whose number lies in a half-open range. For example, Begin=1 and End=5
            // selects points 1 to 4. The inner join to TPOINT TP drops records whose tacho point
            // has no TPOINT row. Rows are ordered by wave data then sync data ID, so all records
            // of one wave come together.
            m_sqlSelectSyncData = m_TransactedConnection.CreateCommand(@"

                SELECT 
                    SD.WAVE_DATA_ID, SD.SYNC_DATA_ID, 
	                SD.COUNT, SD.TIME_PRECISION, SD.TACHO_POINT_ID, SD.SYNC_DATA
                FROM 
                    TSYNC_DATA SD
		                JOIN TWAVE_DATA WD ON SD.WAVE_DATA_ID=WD.WAVE_DATA_ID
                        JOIN TMEASUREMENTS M ON WD.MEASUREMENT_ID=M.MEASUREMENT_ID
                        JOIN TPOINT P ON M.POINT_ID=P.POINT_ID
                        JOIN TPOINT TP ON SD.TACHO_POINT_ID=TP.POINT_ID
                WHERE 
                    M.MACHINE_EVENT_ID = @MachineEventID AND
                    P.POINT_NUMBER >= @PointNumberBegin AND
                    P.POINT_NUMBER < @PointNumberEnd
                ORDER BY 
	                SD.WAVE_DATA_ID, SD.SYNC_DATA_ID", true);
            // All three parameters must be set; a NULL bound would make the comparison unknown and
            // return no rows.
            m_sqlSelectSyncData.Parameters.Add(new SqlParameter("MachineEventID", SqlDbType.UniqueIdentifier));
            m_sqlSelectSyncData.Parameters.Add(new SqlParameter("PointNumberBegin", SqlDbType.Int));
            m_sqlSelectSyncData.Parameters.Add(new SqlParameter("PointNumberEnd", SqlDbType.Int));
            m_sqlSelectSyncData.Prepare();
            #endregion

            #region Работаем с данными математики
            // Lists, per point number and direction, the element placement and wave frequency
            // limits of the model's wave parameters. It is ordered by point number and direction,
            // the same order as the envelope and value queries that follow.
            m_sqlSelectDataObjectNames = m_TransactedConnection.CreateCommand(@"

                SELECT 
	                P.POINT_NUMBER, CS.DIRECTION_TYPE_ID, PEML.ELEMENT_MODEL_IN_MM_SETTING_ID,
                    WS.WAVE_LOW_FREQUENCY, WS.WAVE_HIGH_FREQUENCY,PS.SIGNAL_TYPE_ID,PS.UNIT_TYPE_ID
                FROM
	                TPOINT P
		                JOIN TCHANNEL_SETTINGS CS ON P.POINT_SETTING_ID=CS.POINT_SETTING_ID
		                JOIN TCHANNEL_PARAMETER_LINKS CPL ON CS.CHANNEL_SETTING_ID=CPL.CHANNEL_SETTING_ID
		                JOIN TPARAMETER_SETTINGS PS ON CPL.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
		                JOIN TWAVE_SETTINGS WS ON PS.PARAMETER_SETTING_ID=WS.PARAMETER_SETTING_ID
		                JOIN TPOINT_ELEMENT_MM_LINKS PEML ON P.POINT_ID=PEML.POINT_ID
		                JOIN TELEMENT_MODEL_IN_MM_SETTINGS EMIMS ON PEML.ELEMENT_MODEL_IN_MM_SETTING_ID=EMIMS.ELEMENT_MODEL_IN_MM_SETTING_ID
                WHERE
	                EMIMS.MACHINE_MODEL_SETTING_ID = @MachineModelSettingID
                ORDER BY
	                P.POINT_NUMBER, CS.DIRECTION_TYPE_ID", true);
            m_sqlSelectDataObjectNames.Parameters.Add(new SqlParameter("MachineModelSettingID", SqlDbType.UniqueIdentifier));
            m_sqlSelectDataObjectNames.Prepare();
            // Same shape as the wave names query, with the two frequency columns taken from
            // envelope settings in low-then-high order. A reader can therefore use the same
            // ordinals for both.
            m_sqlSelectDataObjectEnvelopeNames = m_TransactedConnection.CreateCommand(@"
                SELECT 
	                P.POINT_NUMBER, CS.DIRECTION_TYPE_ID, PEML.ELEMENT_MODEL_IN_MM_SETTING_ID,
                    ES.ENVELOPE_LOW_FREQUENCY,ES.ENVELOPE_HIGH_FREQUENCY,PS.SIGNAL_TYPE_ID,PS.UNIT_TYPE_ID
                FROM
	                TPOINT P
		                JOIN TCHANNEL_SETTINGS CS ON P.POINT_SETTING_ID=CS.POINT_SETTING_ID
		                JOIN TCHANNEL_PARAMETER_LINKS CPL ON CS.CHANNEL_SETTING_ID=CPL.CHANNEL_SETTING_ID
		                JOIN TPARAMETER_SETTINGS PS ON CPL.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
		                JOIN TENVELOPE_SETTINGS ES ON PS.PARAMETER_SETTING_ID=ES.PARAMETER_SETTING_ID
		                JOIN TPOINT_ELEMENT_MM_LINKS PEML ON P.POINT_ID=PEML.POINT_ID
		                JOIN TELEMENT_MODEL_IN_MM_SETTINGS EMIMS ON PEML.ELEMENT_MODEL_IN_MM_SETTING_ID=EMIMS.ELEMENT_MODEL_IN_MM_SETTING_ID
                WHERE
	                EMIMS.MACHINE_MODEL_SETTING_ID = @MachineModelSettingID
                ORDER BY
	                P.POINT_NUMBER, CS.DIRECTION_TYPE_ID", true);
            m_sqlSelectDataObjectEnvelopeNames.Parameters.Add(new SqlParameter("MachineModelSettingID", SqlDbType.UniqueIdentifier));
            m_sqlSelectDataObjectEnvelopeNames.Prepare();
            // Returns the wave-data IDs measured in one event along with their point number,
            // direction and signal type. The point and channel joins are inner, so wave data whose
            // measurement has no point or channel is absent.
            m_sqlSelectDataObjectValues = m_TransactedConnection.CreateCommand(@"
                SELECT 
                    P.POINT_NUMBER, CS.DIRECTION_TYPE_ID, WD.WAVE_DATA_ID, PS.SIGNAL_TYPE_ID
                FROM 
                    TWAVE_DATA WD 
                        JOIN TMEASUREMENTS M ON WD.MEASUREMENT_ID=M.MEASUREMENT_ID
		                JOIN TMACHINE_EVENTS ME ON M.MACHINE_EVENT_ID=ME.MACHINE_EVENT_ID
                        JOIN TCHANNEL_SETTINGS CS ON M.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID
                        JOIN TPARAMETER_SETTINGS PS ON M.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
                        JOIN TPOINT P ON M.POINT_ID=P.POINT_ID
                WHERE
                    ME.MACHINE_EVENT_ID = @MachineEventID
                ORDER BY
                    P.POINT_NUMBER, CS.DIRECTION_TYPE_ID", true);
            m_sqlSelectDataObjectValues.Parameters.Add(new SqlParameter("MachineEventID", SqlDbType.UniqueIdentifier));
            m_sqlSelectDataObjectValues.Prepare();
            // Lists non-calculated vibration parameters of the model together with point,
            // direction and band data. In string.Format, each {n:d} writes the integer value of
            // the matching ValueTypes argument. The first branch uses every index except 4, and
            // the second uses only {4}, so parameters of that type come solely from the two-hop
            // branch. There, band columns are taken from the intermediate parameter PS1 and the
            // signal type from the measured source PS2. UNION also removes duplicate rows across
            // both branches.
            m_sqlSelectVibroParameters = m_TransactedConnection.CreateCommand(string.Format(@"
                -- все вибропараметры кроме фаз
                SELECT
                    P.POINT_NUMBER,
                    CS.DIRECTION_TYPE_ID,
                    PS.PARAMETER_SETTING_ID,
                    PS.VALUE_TYPE_ID,
                    PS.UNIT_TYPE_ID,
					PS1.SIGNAL_TYPE_ID,
                    BS.BAND_TYPE_ID,
                    BS.LOW_BAND_RANGE,
                    BS.HIGH_BAND_RANGE, 
                    RBS.KOEFFICIENT,
                    RS.ROTATION_NUMBER
                FROM
                    TPARAMETER_SETTINGS PS
                JOIN TPARAMS_IN_EM_LINKS PIEL ON
                    PS.PARAMETER_SETTING_ID = PIEL.DST_PARAMETER_SETTING_ID AND
                    PS.IS_CALCULATED = 0 AND
                    PS.VALUE_TYPE_ID IN ({0:d}, {1:d}, {2:d}, {3:d}, {5:d}, {6:d}, {7:d}, {8:d},
                        {9:d}, {10:d}, {11:d}, {12:d}, {13:d}, {14:d})
		        JOIN TELEMENT_MODEL_IN_MM_SETTINGS EMMS ON
                    EMMS.ELEMENT_MODEL_SETTING_ID = PIEL.ELEMENT_MODEL_SETTING_ID AND
				    EMMS.MACHINE_MODEL_SETTING_ID = @MachineModelSettingID
                JOIN TPARAMETER_SETTINGS PS1 ON
                    PIEL.SRC_PARAMETER_SETTING_ID=PS1.PARAMETER_SETTING_ID
                JOIN TCHANNEL_PARAMETER_LINKS CPL ON
                    PS1.PARAMETER_SETTING_ID=CPL.PARAMETER_SETTING_ID
                JOIN TCHANNEL_SETTINGS CS ON
                    CPL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID 
                JOIN TPOINT P ON
                    P.POINT_SETTING_ID=CS.POINT_SETTING_ID
                JOIN TFORMULA_DEPENDENCIES FD ON
                    FD.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID AND
                    FD.PARAMETER_SETTING_ID = '00000000-0000-0000-0000-000000000000' AND
                    (FD.POINT_ID = P.POINT_ID OR
                    FD.POINT_ID = '00000000-0000-0000-0000-000000000000')
                LEFT OUTER JOIN TBAND_SETTINGS BS ON
                    PS.PARAMETER_SETTING_ID = BS.PARAMETER_SETTING_ID
				LEFT OUTER JOIN
                (
                    TRELBAND_SETTINGS RBS JOIN TROTATION_SETTINGS RS ON
                        RBS.ROTATION_SETTING_ID = RS.ROTATION_SETTING_ID
                ) ON
                    BS.BAND_SETTING_ID = RBS.BAND_SETTING_ID
                
                UNION
                
                -- фазы
                SELECT
                    P.POINT_NUMBER,
                    CS.DIRECTION_TYPE_ID,
                    PS.PARAMETER_SETTING_ID,
                    PS.VALUE_TYPE_ID,
                    PS.UNIT_TYPE_ID,
					PS2.SIGNAL_TYPE_ID,
                    BS.BAND_TYPE_ID,
                    BS.LOW_BAND_RANGE,
                    BS.HIGH_BAND_RANGE, 
                    RBS.KOEFFICIENT,
                    RS.ROTATION_NUMBER
                FROM 
                    TPARAMETER_SETTINGS PS
                JOIN TPARAMS_IN_EM_LINKS PIEL ON
                    PS.PARAMETER_SETTING_ID = PIEL.DST_PARAMETER_SETTING_ID AND
                    PS.IS_CALCULATED = 0 AND
                    PS.VALUE_TYPE_ID = {4:d}
		        JOIN TELEMENT_MODEL_IN_MM_SETTINGS EMMS ON
                    EMMS.ELEMENT_MODEL_SETTING_ID = PIEL.ELEMENT_MODEL_SETTING_ID AND
				    EMMS.MACHINE_MODEL_SETTING_ID = @MachineModelSettingID
                JOIN TPARAMETER_SETTINGS PS1 ON
                    PIEL.SRC_PARAMETER_SETTING_ID = PS1.PARAMETER_SETTING_ID
                JOIN TPARAMS_IN_EM_LINKS PIEL1 ON
                    PS1.PARAMETER_SETTING_ID = PIEL1.DST_PARAMETER_SETTING_ID
                JOIN TPARAMETER_SETTINGS PS2 ON
                    PIEL1.SRC_PARAMETER_SETTING_ID = PS2.PARAMETER_SETTING_ID
                JOIN TCHANNEL_PARAMETER_LINKS CPL ON
                    PS2.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID
                JOIN TCHANNEL_SETTINGS CS ON
                    CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                JOIN TPOINT P ON
                    P.POINT_SETTING_ID = CS.POINT_SETTING_ID
                JOIN TFORMULA_DEPENDENCIES FD ON
                    FD.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID AND
                    FD.PARAMETER_SETTING_ID = '00000000-0000-0000-0000-000000000000' AND
                    (FD.POINT_ID = P.POINT_ID OR
                    FD.POINT_ID = '00000000-0000-0000-0000-000000000000')
                LEFT OUTER JOIN TBAND_SETTINGS BS ON
                    PS1.PARAMETER_SETTING_ID = BS.PARAMETER_SETTING_ID
				LEFT OUTER JOIN
                (
                    TRELBAND_SETTINGS RBS JOIN TROTATION_SETTINGS RS ON
                        RBS.ROTATION_SETTING_ID = RS.ROTATION_SETTING_ID
                ) ON
                    BS.BAND_SETTING_ID = RBS.BAND_SETTING_ID",
                ValueTypes.VELOCITY,
                ValueTypes.ACCELERATION,
                ValueTypes.DISPLACEMENT,
                ValueTypes.GSE,
                ValueTypes.PHASE,
                ValueTypes.TIME_WAVEFORM,
                ValueTypes.ENVELOPE,
                ValueTypes.SPECTRUM,
                ValueTypes.ENVELOPE_SPECTRUM,
                ValueTypes.CEPSTRUM,
                ValueTypes.BEARING_WEAR,
                ValueTypes.BEARING_QUALITY,
                ValueTypes.BEARING_OUTER_RACE,
                ValueTypes.BEARING_SPALL,
                ValueTypes.PROGRESS_CALC_PARAMS_GET_PREVIOUS), true);
            // Both UNION branches use the same @MachineModelSettingID, so one parameter serves
            // both.
            m_sqlSelectVibroParameters.Parameters.Add(new SqlParameter("MachineModelSettingID", SqlDbType.UniqueIdentifier));
            // The relband-rotation pair is nested inside its own LEFT OUTER JOIN, so a band row
            // keeps NULL coefficient and rotation unless both rows exist. The text has been fully
            // formatted at this point, so Prepare sees the literal value-type numbers.
            m_sqlSelectVibroParameters.Prepare();
            // Reads stored values of non-calculated vibration parameters for one event, with point
            // number, direction and parameter. Here all fifteen value types are in one IN list.
            // DISTINCT collapses duplicate rows that appear when more than one
            // TFORMULA_DEPENDENCIES row matches the same measurement.
            m_sqlSelectVibroParameterValues = m_TransactedConnection.CreateCommand(string.Format(@"
                SELECT DISTINCT
	                P.POINT_NUMBER,
                    CS.DIRECTION_TYPE_ID,
                    PS.PARAMETER_SETTING_ID,
	                PV.VALUE
                FROM
	                TPARAM_VALUES PV
                JOIN TMEASUREMENTS M ON
                    PV.MEASUREMENT_ID = M.MEASUREMENT_ID
                JOIN TMACHINE_EVENTS ME ON
                    M.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID AND
	                ME.MACHINE_EVENT_ID = @MachineEventID
                JOIN TPOINT P ON
                    M.POINT_ID = P.POINT_ID
                JOIN TCHANNEL_SETTINGS CS ON
                    M.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                JOIN TPARAMETER_SETTINGS PS ON
                    M.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID AND
                    PS.IS_CALCULATED = 0 AND
                    PS.VALUE_TYPE_ID IN ({0:d}, {1:d}, {2:d}, {3:d}, {4:d}, {5:d}, {6:d}, {7:d},
                        {8:d}, {9:d}, {10:d}, {11:d}, {12:d}, {13:d}, {14:d})
                JOIN TFORMULA_DEPENDENCIES FD ON
                    FD.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID AND
                    FD.PARAMETER_SETTING_ID = '00000000-0000-0000-0000-000000000000' AND
                    (FD.POINT_ID = P.POINT_ID OR
                    FD.POINT_ID = '00000000-0000-0000-0000-000000000000')",                
                ValueTypes.VELOCITY,
                ValueTypes.ACCELERATION,
                ValueTypes.DISPLACEMENT,
                ValueTypes.GSE,
                ValueTypes.PHASE,
                ValueTypes.TIME_WAVEFORM,
                ValueTypes.ENVELOPE,
                ValueTypes.SPECTRUM,
                ValueTypes.ENVELOPE_SPECTRUM,
                ValueTypes.CEPSTRUM,
                ValueTypes.BEARING_WEAR,
                ValueTypes.BEARING_QUALITY,
                ValueTypes.BEARING_OUTER_RACE,
                ValueTypes.BEARING_SPALL,
                ValueTypes.PROGRESS_CALC_PARAMS_GET_PREVIOUS), true);
            // Rows come back unordered, because DISTINCT has no ORDER BY to pair with.
            m_sqlSelectVibroParameterValues.Parameters.Add(new SqlParameter("MachineEventID", SqlDbType.UniqueIdentifier));
            m_sqlSelectVibroParameterValues.Prepare();
            // Lists the tachometer and regime parameters per point for points linked directly to
            // the machine model. A parameter is included only when a formula dependency names
            // exactly that point, channel and parameter. GROUP BY includes DIRECTION_TYPE_ID
            // without selecting it, so one signal type and point can appear once per direction.
            m_sqlSelectTachoRegimeParameterNames = m_TransactedConnection.CreateCommand(string.Format(@"
                SELECT
                    SIGNAL_TYPE_ID,
	                P.POINT_NUMBER
                FROM
	                TPOINT P 
	                JOIN TPOINT_MM_SETTINGS_LINKS PMSL ON P.POINT_ID=PMSL.POINT_ID
	                JOIN TCHANNEL_SETTINGS CS ON P.POINT_SETTING_ID=CS.POINT_SETTING_ID
	                JOIN TCHANNEL_PARAMETER_LINKS CPL ON CS.CHANNEL_SETTING_ID=CPL.CHANNEL_SETTING_ID
	                JOIN TPARAMETER_SETTINGS PS ON CPL.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
                    JOIN TFORMULA_DEPENDENCIES FD ON FD.POINT_ID = P.POINT_ID AND
                        FD.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID AND
                        FD.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                WHERE
	                PMSL.MACHINE_MODEL_SETTING_ID = @MachineModelSettingID AND
	                PS.SIGNAL_TYPE_ID IN ({0:d}, {1:d})
                GROUP BY PS.SIGNAL_TYPE_ID, P.POINT_NUMBER, CS.DIRECTION_TYPE_ID", SignalTypes.TACH, SignalTypes.REGM), true);
            // SignalTypes.TACH and SignalTypes.REGM are formatted as integers into the IN list, so
            // only MachineModelSettingID remains a parameter.
            m_sqlSelectTachoRegimeParameterNames.Parameters.Add(new SqlParameter("MachineModelSettingID", SqlDbType.UniqueIdentifier));
            m_sqlSelectTachoRegimeParameterNames.Prepare();
            // Reads tachometer and regime values measured in one event with the same exact
            // dependency match as the names query. The signal type comes through CPL from every
            // parameter on the measurement's channel, not from the measurement's own parameter.
            // Grouping by signal type, point and value collapses identical values, while differing
            // values for one point give separate rows.
            m_sqlSelectTachoRegimeParameterValues = m_TransactedConnection.CreateCommand(string.Format(@"

                SELECT 
                    PS.SIGNAL_TYPE_ID,
	                P.POINT_NUMBER,
	                PV.VALUE
                FROM
	                TPARAM_VALUES PV 
		                JOIN TMEASUREMENTS M ON PV.MEASUREMENT_ID=M.MEASUREMENT_ID
		                JOIN TMACHINE_EVENTS ME ON M.MACHINE_EVENT_ID=ME.MACHINE_EVENT_ID
                        JOIN TPOINT P ON M.POINT_ID=P.POINT_ID
		                JOIN TCHANNEL_SETTINGS CS ON M.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID
		                JOIN TCHANNEL_PARAMETER_LINKS CPL ON CS.CHANNEL_SETTING_ID=CPL.CHANNEL_SETTING_ID
		                JOIN TPARAMETER_SETTINGS PS ON CPL.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
                        JOIN TFORMULA_DEPENDENCIES FD ON FD.POINT_ID = P.POINT_ID AND FD.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                                                            AND FD.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                WHERE
	                ME.MACHINE_EVENT_ID = @MachineEventID AND
	                PS.SIGNAL_TYPE_ID IN ({0:d}, {1:d})
                GROUP BY PS.SIGNAL_TYPE_ID, P.POINT_NUMBER, PV.VALUE", SignalTypes.TACH, SignalTypes.REGM), true);
            // Only the event ID varies between executions.
            m_sqlSelectTachoRegimeParameterValues.Parameters.Add(new SqlParameter("MachineEventID", SqlDbType.UniqueIdentifier));
            m_sqlSelectTachoRegimeParameterValues.Prepare();
            // Lists every rotation of each element placement in the model, together with the
            // channel and point that supply its frequency. The outer joins keep rotations without
            // a frequency link, returning NULL channel, point and name for them. Results are
            // ordered by placement then rotation number.
            m_sqlSelectRotationParams = m_TransactedConnection.CreateCommand(@"

                SELECT
                    EMIMS.ELEMENT_MODEL_IN_MM_SETTING_ID, RS.ROTATION_NUMBER, 
	                P.POINT_ID, PNTS.POINT_SETTING_ID, RFL.CHANNEL_SETTING_ID, 
	                P.POINT_NUMBER, PNTS.NAME
                FROM
                    TELEMENT_MODEL_IN_MM_SETTINGS EMIMS
                        JOIN TROTATION_SETTINGS RS ON EMIMS.ELEMENT_MODEL_SETTING_ID=RS.ELEMENT_MODEL_SETTING_ID
                        LEFT OUTER JOIN TROTATION_FREQUENCY_LINKS RFL ON RS.ROTATION_SETTING_ID=RFL.ROTATION_SETTING_ID AND
						                                                 EMIMS.ELEMENT_MODEL_IN_MM_SETTING_ID=RFL.ELEMENT_MODEL_IN_MM_SETTING_ID
		                LEFT OUTER JOIN TCHANNEL_SETTINGS CS ON RFL.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID
		                LEFT OUTER JOIN TPOINT_SETTINGS PNTS ON CS.POINT_SETTING_ID=PNTS.POINT_SETTING_ID
		                LEFT OUTER JOIN TPOINT P ON CS.POINT_SETTING_ID=P.POINT_SETTING_ID
                WHERE
                    EMIMS.MACHINE_MODEL_SETTING_ID = @MachineModelSettingID
                ORDER BY
                    EMIMS.ELEMENT_MODEL_IN_MM_SETTING_ID, RS.ROTATION_NUMBER", true);
            // The model setting restricts EMIMS; all rotation rows of those element models are
            // included.
            m_sqlSelectRotationParams.Parameters.Add(new SqlParameter("MachineModelSettingID", SqlDbType.UniqueIdentifier));
            m_sqlSelectRotationParams.Prepare();
            // Reads, for one event, the values and units of parameters whose signal type equals
            // the SignalTypeRpm parameter, keyed by channel. The ORDER BY CHANNEL_SETTING_ID
            // groups the values of one channel together.
            m_sqlSelectRotationValues = m_TransactedConnection.CreateCommand(@"

                SELECT
	                M.CHANNEL_SETTING_ID, PV.VALUE, PS.UNIT_TYPE_ID
                FROM
	                TPARAM_VALUES PV
		                JOIN TMEASUREMENTS M ON PV.MEASUREMENT_ID=M.MEASUREMENT_ID
		                JOIN TPARAMETER_SETTINGS PS ON M.PARAMETER_SETTING_ID=PS.PARAMETER_SETTING_ID
                WHERE
	                M.MACHINE_EVENT_ID = @MachineEventID AND
	                PS.SIGNAL_TYPE_ID = @SignalTypeRpm
                ORDER BY
	                M.CHANNEL_SETTING_ID", true);
            // SignalTypeRpm is set by the caller, unlike the tacho queries where the signal types
            // are written into the text.
            m_sqlSelectRotationValues.Parameters.Add(new SqlParameter("MachineEventID", SqlDbType.UniqueIdentifier));
            m_sqlSelectRotationValues.Parameters.Add(new SqlParameter("SignalTypeRpm", SqlDbType.Int));
            m_sqlSelectRotationValues.Prepare();
            #endregion

            #region Расчет регионов параметров
            // Runs the stored procedure usp_recalc_param_regions_array with a machine ID and a
            // calculation mode. Both arguments are passed positionally, so their order in the text
            // must match the procedure's parameter order.
            m_sqlRegionCalc = m_TransactedConnection.CreateCommand(@"execute usp_recalc_param_regions_array @MachineId, @CalcMode", true);
            m_sqlRegionCalc.Parameters.Add(new SqlParameter("MachineId", SqlDbType.UniqueIdentifier));
            m_sqlRegionCalc.Parameters.Add(new SqlParameter("CalcMode", SqlDbType.Int));
            m_sqlRegionCalc.Prepare();

            // #CALC_EVENTS is a local temporary table. It lives in the connection's session until
            // it is dropped or the session ends. The create command must run before the insert,
            // and again after each drop; a second create without a drop fails because the table
            // already exists.
            m_sqlCreateTmpRegionTable = m_TransactedConnection.CreateCommand(@" CREATE TABLE #CALC_EVENTS(MACHINE_EVENT_ID uniqueidentifier not null)", true);
            m_sqlCreateTmpRegionTable.Prepare();
            // Dropping while the table does not exist raises an error, so this command must follow
            // a successful create.
            m_sqlDropTmpRegionsTable = m_TransactedConnection.CreateCommand(@"DROP TABLE #CALC_EVENTS", true);
            m_sqlDropTmpRegionsTable.Prepare();
            // Adds one event ID per execution. The column is NOT NULL, so EventId must hold a
            // value.
            m_sqlInsertTmpRegionsTable = m_TransactedConnection.CreateCommand(@"INSERT INTO #CALC_EVENTS(MACHINE_EVENT_ID) VALUES(@EventId)", true);
            m_sqlInsertTmpRegionsTable.Parameters.Add(new SqlParameter("EventId", SqlDbType.UniqueIdentifier));
            m_sqlInsertTmpRegionsTable.Prepare();
            #endregion
        }
    }
}
