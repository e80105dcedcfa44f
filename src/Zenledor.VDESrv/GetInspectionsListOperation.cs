/*
 * Lists the inspection events recorded for one machine inside the user's current time window. Each
 * event comes with how many of the machine's vibro, tacho and regime channels were measured, the
 * highest alarm status found, and any recommendations attached to it. DoExecute runs a single SQL
 * batch that returns two result sets: one row per event, and the times of events flagged as basic.
 * For each event row it then runs a second query to fetch that event's recommendations. The filled
 * InspectionsListDO is read back through GetResult after DoExecute has run.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Read-only operation bound to one machine. The constructor fixes its lock, rights and SQL
    /// settings, and DoExecute fills m_Result in place.
    /// </summary>
    internal sealed class GetInspectionsListOperation : BaseOperation
    {
        private const string m_queryGetList =
@"
            DECLARE @MACHINE_MODEL_SETTING_ID UNIQUEIDENTIFIER
            SELECT @MACHINE_MODEL_SETTING_ID = MACHINE_MODEL_SETTING_ID FROM TMACHINES WHERE MACHINE_ID = @MACHINE_ID
            
            DECLARE @VIBRO_CHANNELS INT
            DECLARE @TACHO_CHANNELS INT
            DECLARE @REGIME_PARAMETERS INT
            
            --СПИСОК ВЫБРОКАНАЛОВ, ТАХОКАНАЛОВ И РЕЖИМНЫХ ПАРАМЕТРОВ СДЕЛАН ЧЕРЕЗ ВРЕМЕННЫЕ ТАБЛИЦЫ ЧТОБЫ НЕ СТРОИТЬ
            --ОДИН И ТОТ-ЖЕ КОРТЕЖ ДЛЯ КАЖДОГО СОБЫТИЯ !!!! ПО ОДНОМУ И ТОМУ ЖЕ АГРЕГАТУ !!!!
            
            CREATE TABLE #TEMPTABLE_VIBRO_CHANNELS
            (
            	POINT_ID UNIQUEIDENTIFIER,
	            CHANNEL_SETTING_ID UNIQUEIDENTIFIER,
            	PARAMETER_SETTING_ID UNIQUEIDENTIFIER,
            )

            CREATE TABLE #TEMPTABLE_TACHO_CHANNELS
            (
            	POINT_ID UNIQUEIDENTIFIER,
            	CHANNEL_SETTING_ID UNIQUEIDENTIFIER,
            	PARAMETER_SETTING_ID UNIQUEIDENTIFIER,
            )
            
            CREATE TABLE #TEMPTABLE_REGIME_PARAMETERS
            (
            	POINT_ID UNIQUEIDENTIFIER,
            	CHANNEL_SETTING_ID UNIQUEIDENTIFIER,
            	PARAMETER_SETTING_ID UNIQUEIDENTIFIER,
            )
            
            --ВСЕ ВИБРОКАНАЛЫ АГРЕГАТА
            INSERT INTO #TEMPTABLE_VIBRO_CHANNELS
	        SELECT P.POINT_ID, CS.CHANNEL_SETTING_ID, PS.PARAMETER_SETTING_ID
            FROM TMACHINE_MODEL_SETTINGS MMS (NOLOCK)
            	INNER JOIN TELEMENT_MODEL_IN_MM_SETTINGS (NOLOCK) EMMS ON EMMS.MACHINE_MODEL_SETTING_ID = MMS.MACHINE_MODEL_SETTING_ID
            	INNER JOIN TPOINT_ELEMENT_MM_LINKS (NOLOCK) PEMML ON PEMML.ELEMENT_MODEL_IN_MM_SETTING_ID = EMMS.ELEMENT_MODEL_IN_MM_SETTING_ID
            	INNER JOIN TPOINT (NOLOCK) P ON P.POINT_ID = PEMML.POINT_ID
            	INNER JOIN TCHANNEL_SETTINGS (NOLOCK) CS ON CS.POINT_SETTING_ID = P.POINT_SETTING_ID
            	INNER JOIN TCHANNEL_PARAMETER_LINKS (NOLOCK) CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
            	INNER JOIN TPARAMETER_SETTINGS (NOLOCK) PS ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID AND PS.SIGNAL_TYPE_ID IN (1, 8)
            WHERE
                EMMS.MACHINE_MODEL_SETTING_ID = @MACHINE_MODEL_SETTING_ID
            
            --ВСЕ ТАХОКАНАЛЫ АГРЕГАТА
            INSERT INTO #TEMPTABLE_TACHO_CHANNELS
            SELECT P.POINT_ID, CS.CHANNEL_SETTING_ID, PS.PARAMETER_SETTING_ID
            FROM TMACHINE_MODEL_SETTINGS (NOLOCK) MMS
            	INNER JOIN TPOINT_MM_SETTINGS_LINKS (NOLOCK) PMMS ON PMMS.MACHINE_MODEL_SETTING_ID = MMS.MACHINE_MODEL_SETTING_ID
            	INNER JOIN TPOINT (NOLOCK) P ON P.POINT_ID = PMMS.POINT_ID
            	INNER JOIN TCHANNEL_SETTINGS (NOLOCK) CS ON CS.POINT_SETTING_ID = P.POINT_SETTING_ID
            	INNER JOIN TCHANNEL_PARAMETER_LINKS (NOLOCK) CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
            	INNER JOIN TPARAMETER_SETTINGS (NOLOCK) PS ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID AND PS.SIGNAL_TYPE_ID = 5
	        WHERE
                MMS.MACHINE_MODEL_SETTING_ID = @MACHINE_MODEL_SETTING_ID
            
            --ВСЕ РЕЖИМНЫЕ ПАРАМЕТРЫ
            INSERT INTO #TEMPTABLE_REGIME_PARAMETERS
            SELECT P.POINT_ID, CS.CHANNEL_SETTING_ID, PS.PARAMETER_SETTING_ID
            FROM TMACHINE_MODEL_SETTINGS (NOLOCK) MS
            	INNER JOIN TPOINT_MM_SETTINGS_LINKS (NOLOCK) PMMS ON PMMS.MACHINE_MODEL_SETTING_ID = MS.MACHINE_MODEL_SETTING_ID
            	INNER JOIN TPOINT (NOLOCK) P ON P.POINT_ID = PMMS.POINT_ID
            	INNER JOIN TCHANNEL_SETTINGS (NOLOCK) CS ON CS.POINT_SETTING_ID = P.POINT_SETTING_ID
            	INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS (NOLOCK) CPL ON CPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
            	INNER JOIN TPARAMETER_SETTINGS (NOLOCK) PS ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID AND PS.SIGNAL_TYPE_ID = 6
            WHERE
            	MS.MACHINE_MODEL_SETTING_ID = @MACHINE_MODEL_SETTING_ID
            
            SELECT @VIBRO_CHANNELS = COUNT(*) FROM #TEMPTABLE_VIBRO_CHANNELS
            SELECT @TACHO_CHANNELS = COUNT(*) FROM #TEMPTABLE_TACHO_CHANNELS
            SELECT @REGIME_PARAMETERS = COUNT(*) FROM #TEMPTABLE_REGIME_PARAMETERS
            
            SELECT
              	ME.MACHINE_EVENT_ID, ME.EVENT_TIME, ISNULL(ME.IS_BASIC, 0) AS IS_BASIC, ISNULL(ME.REGIME, 0) AS REGIME,
                ISNULL(ME.COMMENT, '') AS COMMENT,
            	@VIBRO_CHANNELS AS VIBRO_CHANNELS,
            	@TACHO_CHANNELS AS TACHO_CHANNELS,
            	@REGIME_PARAMETERS AS REGIME_PARAMETERS,
                --------------------
                --- КОЛИЧЕСТВО ИЗМЕРЕННЫХ ВИБРОКАНАЛОВ
            	(
            	SELECT COUNT(*) FROM TMEASUREMENTS (NOLOCK) M
            	WHERE M.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID
            	AND EXISTS
            	(
            		SELECT TT.POINT_ID FROM #TEMPTABLE_VIBRO_CHANNELS TT
            		WHERE TT.POINT_ID = M.POINT_ID AND TT.CHANNEL_SETTING_ID = M.CHANNEL_SETTING_ID AND TT.PARAMETER_SETTING_ID = M.PARAMETER_SETTING_ID
            	)
            	) AS VIBRO_CHANNELS_MEAS,
                --------------------
                --- КОЛИЧЕСТВО ИЗМЕРЕННЫХ ТАХОКАНАЛОВ
            	(
            	SELECT COUNT(*) FROM TMEASUREMENTS (NOLOCK) M
            	WHERE M.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID
            	AND EXISTS
            	(
	        		SELECT TT.POINT_ID FROM #TEMPTABLE_TACHO_CHANNELS TT
            		WHERE TT.POINT_ID = M.POINT_ID AND TT.CHANNEL_SETTING_ID = M.CHANNEL_SETTING_ID AND TT.PARAMETER_SETTING_ID = M.PARAMETER_SETTING_ID
            	)
                ) AS TACHO_CHANNELS_MEAS,
                --------------------
                --- КОЛИЧЕСТВО ИЗМЕРЕННЫХ РЕЖИМНЫХ ПАРАМЕТРОВ
            	(
            	SELECT COUNT(*) FROM TMEASUREMENTS (NOLOCK) M
            	WHERE M.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID
            	AND EXISTS
            	(
            		SELECT TT.POINT_ID FROM #TEMPTABLE_REGIME_PARAMETERS TT
            		WHERE TT.POINT_ID = M.POINT_ID AND TT.CHANNEL_SETTING_ID = M.CHANNEL_SETTING_ID AND TT.PARAMETER_SETTING_ID = M.PARAMETER_SETTING_ID
            	)
                ) AS REGIME_PARAMETERS_MEAS,
                --------------------
                --- МАКСИМАЛЬНАЯ УСТАВКА ПО ОБСЛЕДОВАНИЮ (ПО УМОЛЧАНИЮ EVENTSTATUSTYPEPASSIVE)
                (
                SELECT ISNULL(MAX(PRV.ALARM_ID), 2)  FROM TMEASUREMENTS (NOLOCK) M
                INNER JOIN TPARAM_REGION_VALUES (NOLOCK) PRV ON PRV.MEASUREMENT_ID = M.MEASUREMENT_ID
                WHERE M.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID
                ) AS MAX_EVENT_STATUS
            FROM
            	TMACHINE_EVENTS (NOLOCK) ME
            WHERE
                ME.MACHINE_ID = @MACHINE_ID 
                AND ME.TYPE_EVENT_ID = 3
                AND (ME.EVENT_TIME >= ISNULL(@TIME_FROM, ME.EVENT_TIME))
                AND (ME.EVENT_TIME <= ISNULL(@TIME_TO, ME.EVENT_TIME))
            ORDER BY ME.EVENT_TIME DESC

            SELECT ME.EVENT_TIME FROM TMACHINE_EVENTS (NOLOCK) ME WHERE ME.MACHINE_ID = @MACHINE_ID AND ME.IS_BASIC = 1
            
            DROP TABLE #TEMPTABLE_VIBRO_CHANNELS
	        DROP TABLE #TEMPTABLE_TACHO_CHANNELS
            DROP TABLE #TEMPTABLE_REGIME_PARAMETERS";


        /// <summary>
        /// MER.* supplies the PRIORITY, MACHINE_EVENT_RECOMMENDATION_ID, RECOMMENDATION_ID and
        /// COMMENT columns that DoExecute reads, and the join adds the display name.
        /// Recommendations whose id has no TRECOMENDATIONS row are dropped by the inner join.
        /// </summary>
        private const string m_queryGetRecommendations =
            @"SELECT MER.*, R.RECOMENDATION_NAME
            FROM TMACHINE_EVENT_RECOMMENDATIONS (NOLOCK) MER
            INNER JOIN TRECOMENDATIONS (NOLOCK) R ON R.RECOMENDATION_ID = MER.RECOMMENDATION_ID
            WHERE MACHINE_EVENT_ID = @EVENTID";

        private readonly Guid m_MachineID;
        /// <summary>
        /// Created up front and only ever added to, so it is never null. GetResult therefore
        /// returns true even if DoExecute failed part way or never ran, possibly with a partly
        /// filled list.
        /// </summary>
        private readonly InspectionsListDO m_Result = new InspectionsListDO();

        public GetInspectionsListOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineID)
            : base(parentOperation, contextObject)
        {
            // Marks the operation as a data read that needs a read block and R rights, and sets
            // m_UseSQL so that DoExecute works through m_SQLConnection.
            m_OperationName = ResourceLoaderStr.GetString("OpGetInspectionsListOperation");
            m_MachineID = machineID;
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;
        }

        /// <summary>
        /// Fills m_Result from the two result sets of the list query, plus one recommendations
        /// query per event row. Any exception is reported and rethrown, leaving whatever was
        /// already added in m_Result.
        /// </summary>
        public override void DoExecute()
        {
            SqlCommand query = null;
            SqlCommand queryRecommendations = null;

            try
            {
                // DateTime.MinValue in either bound means that side is open. For example, if Begin
                // is MinValue and End is set, only events at or before End are returned.
                DateTime timeFrom = m_CurrentHandler.CurrentClientHandler.UserSettings.TimeInterval.Begin;
                DateTime timeTo = m_CurrentHandler.CurrentClientHandler.UserSettings.TimeInterval.End;

                query = new SqlCommand(m_queryGetList, m_SQLConnection);
                // A timeout of 0 lets the batch run without limit, since it builds and scans the
                // temp tables before it returns anything.
                query.CommandTimeout = 0;                
                query.Parameters.AddWithValue("@MACHINE_ID", m_MachineID);
                if (timeFrom != DateTime.MinValue)
                {
                    query.Parameters.AddWithValue("@TIME_FROM", timeFrom);
                }
                else
                {
                    // DBNull rather than a missing parameter keeps @TIME_FROM declared for the
                    // batch, and the ISNULL in the WHERE clause turns it into no filter.
                    query.Parameters.AddWithValue("@TIME_FROM", DBNull.Value);
                }

                if (timeTo != DateTime.MinValue)
                {
                    query.Parameters.AddWithValue("@TIME_TO", timeTo);
                }
                else
                {
                    query.Parameters.AddWithValue("@TIME_TO", DBNull.Value);
                }

                SqlDataAdapter dataAdapter = new SqlDataAdapter(query);
                DataSet dataSet = new DataSet();
                // Fill stores the result sets in batch order, so Tables[0] holds the event rows
                // and Tables[1] holds the basic event times. The variable assignments and inserts
                // in the batch produce no tables.
                dataAdapter.Fill(dataSet);

                //вытаскиваем рекомендации
                queryRecommendations = new SqlCommand(m_queryGetRecommendations, m_SQLConnection);
                // One command is reused for every event, with only its @EVENTID parameter replaced
                // on each pass.
                queryRecommendations.CommandTimeout = 0;

                foreach (DataRow info in dataSet.Tables[0].Rows)
                {
                    InspectionDetail IDO = new InspectionDetail();
                    // The id is rebuilt from its string form and used both as the dictionary key
                    // and as the recommendations query parameter.
                    Guid EventID = new Guid(info["MACHINE_EVENT_ID"].ToString());

                    IDO.Comment = info["COMMENT"].ToString();
                    IDO.Date = Convert.ToDateTime(info["EVENT_TIME"]);
                    IDO.Regime = Convert.ToInt32(info["REGIME"]);
                    IDO.IsBasic = Convert.ToBoolean(info["IS_BASIC"]);
                    IDO.VibroTotal = Convert.ToInt32(info["VIBRO_CHANNELS"]);
                    IDO.VibroMeasurement = Convert.ToInt32(info["VIBRO_CHANNELS_MEAS"]);
                    IDO.TachoTotal = Convert.ToInt32(info["TACHO_CHANNELS"]);
                    IDO.TachoMeasurement = Convert.ToInt32(info["TACHO_CHANNELS_MEAS"]);
                    IDO.ParametersTotal = Convert.ToInt32(info["REGIME_PARAMETERS"]);
                    IDO.ParametersMeasurement = Convert.ToInt32(info["REGIME_PARAMETERS_MEAS"]);
                    // This is a direct unboxing cast, so it works only while the column arrives
                    // boxed as the enum's underlying type; any other numeric type throws
                    // InvalidCastException.
                    IDO.EventStatus = (EventStatusTypes)info["MAX_EVENT_STATUS"];
                    // True if any of the three measured counts is non-zero. For example, counts 0,
                    // 0 and 3 give true; all zeros give false even though the event row exists.
                    IDO.IsEventHaveData = (IDO.VibroMeasurement != 0 || IDO.TachoMeasurement != 0 || IDO.ParametersMeasurement != 0);

                    // Clearing first keeps exactly one @EVENTID on the reused command; without it
                    // the collection would grow by one parameter per event.
                    queryRecommendations.Parameters.Clear();
                    queryRecommendations.Parameters.AddWithValue("@EVENTID", EventID);

                    SqlDataAdapter dataAdapterRecomm = new SqlDataAdapter(queryRecommendations);
                    DataSet dataSetRecomm = new DataSet();
                    dataAdapterRecomm.Fill(dataSetRecomm);

                    foreach (DataRow infoRecomm in dataSetRecomm.Tables[0].Rows)
                    {
                        InspectionRecommendationDO recomm = new InspectionRecommendationDO();

                        // Plain casts: a NULL PRIORITY or RECOMMENDATION_ID would arrive as DBNull
                        // and throw, which ends the whole operation through the catch below.
                        recomm.Priority = (int)infoRecomm["PRIORITY"];
                        recomm.RecommendationEventID = (Guid)infoRecomm["MACHINE_EVENT_RECOMMENDATION_ID"];
                        recomm.RecommendationID = (int)infoRecomm["RECOMMENDATION_ID"];
                        recomm.Comment = infoRecomm["COMMENT"].ToString();
                        recomm.Name = infoRecomm["RECOMENDATION_NAME"].ToString();

                        IDO.Recommendations.Add(recomm);
                    }

                    // Keyed by event id, with the recommendations already attached.
                    m_Result.InspectionsDetail.Add(EventID, IDO);
                }

                // Only the first basic event time is used. The query does not order these rows, so
                // with several basic events the date taken is not fixed.
                if (dataSet.Tables[1].Rows.Count != 0)
                {
                    m_Result.BasicInspectionDate = Convert.ToDateTime(dataSet.Tables[1].Rows[0]["EVENT_TIME"]);
                }
                else
                {
                    // A null date tells callers that the machine has no event flagged as basic at
                    // all.
                    m_Result.BasicInspectionDate = null;
                }
            }
            catch (Exception ex)
            {
                // Reports the failure with the client name and database name, then rethrows with
                // the original stack, so the caller still sees the error.
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
            finally
            {
                // Both commands are disposed whether or not the reads succeeded; either may still
                // be null if the failure came before it was created.
                if (query != null)
                    query.Dispose();

                if (queryRecommendations != null)
                    queryRecommendations.Dispose();
            }
        }

        /// <summary>
        /// Always hands back the same m_Result instance; the return value only reflects the null
        /// check, which cannot fail here.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Result;
            return (m_Result != null);
        }
    }
}
