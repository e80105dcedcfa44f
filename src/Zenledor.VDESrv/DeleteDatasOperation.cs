/*
 * Deletes a set of measurements by ID, together with the measurements on the same event, point and
 * channel that depend on them. For each ID, DoExecute runs the first batch, which looks up the
 * measurement's event, parameter, point and channel. That batch deletes the linked measurements
 * and the measurement itself, then returns those four IDs. The IDs then drive a second batch that
 * walks the model link tables recursively and deletes deeper descendants. Region recalculation
 * calls are collected during the loop and sent as one batch afterwards, followed by the wave
 * cleanup, and GetResult reports success with no value.
 */
namespace Zenledor.VDESrv {
    using System;
    using System.Text;
    using System.Data;
    using System.Data.SqlClient;


    /// <summary>
    /// A write operation run through the BaseOperation machinery: the constructor sets its name,
    /// locking, rights and logging, DoExecute does all the work on m_SQLConnection, and GetResult
    /// hands back nothing.
    /// </summary>
    internal sealed class DeleteDatasOperation : BaseOperation {

        /// <summary>
        /// One batch per measurement ID. It deletes, all on the same event, point and channel, the
        /// direct children of the parameter in both link tables, the formula parameters depending
        /// on it, and, when its signal type is 5, the band parameters reached through the rotation
        /// links. It then deletes the row itself. The final SELECT sits inside the IF, so an
        /// unknown ID, or one whose event is NULL, yields no result set at all.
        /// </summary>
        const string m_QueryDeleteMeasurement = @"
            
            DECLARE @EVENT_ID UNIQUEIDENTIFIER
            DECLARE @PARAMETER_SETTING_ID UNIQUEIDENTIFIER
            DECLARE @CHANNEL_SETTING_ID UNIQUEIDENTIFIER
            DECLARE @POINT_ID UNIQUEIDENTIFIER
            
            SELECT 
                @EVENT_ID = MACHINE_EVENT_ID, 
                @PARAMETER_SETTING_ID = PARAMETER_SETTING_ID, 
                @CHANNEL_SETTING_ID = CHANNEL_SETTING_ID, 
                @POINT_ID = POINT_ID
            FROM 
                TMEASUREMENTS 
            WHERE 
                MEASUREMENT_ID = @MEASUREMENT_ID
            
            IF @EVENT_ID IS NOT NULL 
            BEGIN
                DELETE FROM TMEASUREMENTS 
                WHERE 
                    MACHINE_EVENT_ID = @EVENT_ID AND 
                    POINT_ID = @POINT_ID AND 
                    CHANNEL_SETTING_ID = @CHANNEL_SETTING_ID AND 
                    PARAMETER_SETTING_ID IN
                    (
            	        --ПОЛУЧЕНИЕ ДОЧЕРНИХ ПАРАМЕТРОВ В МОДЕЛИ АГРЕГАТА
	                    SELECT 
                            PS.PARAMETER_SETTING_ID
            	        FROM TPARAMS_IN_MM_LINKS MML
        	                INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = MML.DST_PARAMETER_SETTING_ID
    	                WHERE MML.SRC_PARAMETER_SETTING_ID = @PARAMETER_SETTING_ID
            	        
                        UNION ALL
                	    
                        --ПОЛУЧЕНИЕ ДОЧЕРНИХ ПАРАМЕТРОВ В МОДЕЛИ ЭЛЕМЕНТА
            	        SELECT 
                            PS.PARAMETER_SETTING_ID 
                        FROM
            	            TPARAMS_IN_EM_LINKS EML
            	                INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = EML.DST_PARAMETER_SETTING_ID
            	        WHERE EML.SRC_PARAMETER_SETTING_ID = @PARAMETER_SETTING_ID

            	        UNION ALL

            	        --ПОЛУЧЕНИЕ ЗАВИСИМЫХ ФОРМУЛ ОТ ПАРАМЕТРА
            	        SELECT 
                            FD.FORMULA_PARAMETER_SETTING_ID AS PARAMETER_SETTING_ID
            	        FROM TFORMULA_DEPENDENCIES FD
            	        WHERE 
            		        FD.CHANNEL_SETTING_ID = @CHANNEL_SETTING_ID AND 
    		                FD.PARAMETER_SETTING_ID = @PARAMETER_SETTING_ID AND
            		        (FD.POINT_ID = @POINT_ID OR FD.POINT_ID = '00000000-0000-0000-0000-000000000000')
                        
                        UNION ALL
                        
                        SELECT 
                            DST_PARAMETER_SETTING_ID AS PARAMETER_SETTING_ID
                        FROM TPARAMS_IN_MM_LINKS
                        WHERE SRC_PARAMETER_SETTING_ID = @PARAMETER_SETTING_ID
                    )

			    IF (SELECT SIGNAL_TYPE_ID FROM TPARAMETER_SETTINGS WHERE PARAMETER_SETTING_ID = @PARAMETER_SETTING_ID) = 5
                    DELETE FROM TMEASUREMENTS 
                    WHERE 
                        MACHINE_EVENT_ID = @EVENT_ID AND 
                        POINT_ID = @POINT_ID AND 
                        CHANNEL_SETTING_ID = @CHANNEL_SETTING_ID AND 
                        PARAMETER_SETTING_ID IN
                        (
				            --ПОЛУЧЕНИЕ ОТНОСИТЕЛЬНЫХ ПОЛОС
				            SELECT PS2.PARAMETER_SETTING_ID
				            FROM TPARAMETER_SETTINGS PS
				                INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS CPL ON CPL.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
				                INNER JOIN TCHANNEL_SETTINGS CS ON CS.CHANNEL_SETTING_ID = CPL.CHANNEL_SETTING_ID
				                INNER JOIN TROTATION_FREQUENCY_LINKS RFL ON RFL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
				                INNER JOIN TRELBAND_SETTINGS RBS ON RBS.ROTATION_SETTING_ID = RFL.ROTATION_SETTING_ID
				                INNER JOIN TBAND_SETTINGS BS ON BS.BAND_SETTING_ID = RBS.BAND_SETTING_ID
				                INNER JOIN TPARAMETER_SETTINGS PS2 ON PS2.PARAMETER_SETTING_ID = BS.PARAMETER_SETTING_ID
				            WHERE PS.PARAMETER_SETTING_ID = @PARAMETER_SETTING_ID
                        )

                DELETE FROM TMEASUREMENTS 
                WHERE 
                    MEASUREMENT_ID = @MEASUREMENT_ID
                
                SELECT 
                    @EVENT_ID AS EVENT_ID, 
                    @PARAMETER_SETTING_ID as PARAMETER_ID, 
                    @POINT_ID as POINT_ID, 
                    @CHANNEL_SETTING_ID as CHANNEL_SETTING_ID
            END";

        /// <summary>
        /// Two statements, one per link table, each with a recursive CTE that follows
        /// source-to-destination links to any depth. The second pass catches descendants deeper
        /// than the single level handled by the first batch. The semicolon ending the first DELETE
        /// is required because a WITH clause must begin a new, properly terminated statement. Each
        /// CTE is visible only to the DELETE right after it, which is why it is declared twice.
        /// </summary>
        const string deleteSubMeasurements = @"
            WITH PARAMETERS (PARAMETER_SETTING_ID, DST_PARAMETER_SETTING_ID)
            AS
            (
                SELECT PS.PARAMETER_SETTING_ID, PML.DST_PARAMETER_SETTING_ID
                FROM TPARAMETER_SETTINGS PS
                INNER JOIN TPARAMS_IN_MM_LINKS PML ON PML.SRC_PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
	            WHERE PS.PARAMETER_SETTING_ID = @PARAMETER_SETTING_ID
                UNION ALL
                SELECT PS.PARAMETER_SETTING_ID, PML.DST_PARAMETER_SETTING_ID 
                FROM TPARAMETER_SETTINGS PS 
                INNER JOIN TPARAMS_IN_MM_LINKS PML ON PML.SRC_PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                INNER JOIN PARAMETERS AS D ON PS.PARAMETER_SETTING_ID = D.DST_PARAMETER_SETTING_ID
            )

            DELETE FROM TMEASUREMENTS 
            WHERE 
                PARAMETER_SETTING_ID IN 
                (
                    SELECT 
                        DST_PARAMETER_SETTING_ID
                    FROM 
                        PARAMETERS
                ) AND
                MACHINE_EVENT_ID = @EVENT_ID  AND 
                POINT_ID = @POINT_ID AND 
                CHANNEL_SETTING_ID = @CHANNEL_SETTING_ID;

            WITH PARAMETERS (PARAMETER_SETTING_ID, DST_PARAMETER_SETTING_ID)
            AS
            (
                SELECT PS.PARAMETER_SETTING_ID, PML.DST_PARAMETER_SETTING_ID
                FROM TPARAMETER_SETTINGS PS
                INNER JOIN TPARAMS_IN_EM_LINKS PML ON PML.SRC_PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
	            WHERE PS.PARAMETER_SETTING_ID = @PARAMETER_SETTING_ID
                UNION ALL
                SELECT PS.PARAMETER_SETTING_ID, PML.DST_PARAMETER_SETTING_ID 
                FROM TPARAMETER_SETTINGS PS 
                INNER JOIN TPARAMS_IN_EM_LINKS PML ON PML.SRC_PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                INNER JOIN PARAMETERS AS D ON PS.PARAMETER_SETTING_ID = D.DST_PARAMETER_SETTING_ID
            )

            DELETE FROM TMEASUREMENTS 
            WHERE 
                PARAMETER_SETTING_ID IN 
                (
                    SELECT 
                        DST_PARAMETER_SETTING_ID
                    FROM 
                        PARAMETERS
                ) AND
                MACHINE_EVENT_ID = @EVENT_ID  AND 
                POINT_ID = @POINT_ID AND 
                CHANNEL_SETTING_ID = @CHANNEL_SETTING_ID;";
        
        /// <summary>
        /// Measurement IDs to delete, stored exactly as given; an empty array deletes nothing but
        /// still reaches the wave cleanup.
        /// </summary>
        private readonly System.Guid[] m_DatasID;
        /// <summary>
        /// Gathers one EXEC line per deleted measurement; an event shared by two measurements is
        /// appended twice.
        /// </summary>
        private readonly StringBuilder recalcBuilder = new StringBuilder();

        /// <summary>
        /// Only stores settings; no database work happens until DoExecute.
        /// </summary>
        public DeleteDatasOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, System.Guid[] datasId): base(parentOperation, contextObject) {
            m_OperationName = ResourceLoaderStr.GetString("DeleteDatasOperation");
            m_DatasID = datasId;

            m_OperationAction = OperationActionType.DataWrite;
            
            // A write block and write rights are requested because DoExecute removes rows from
            // several tables.
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForWrite;
            m_CurrentHandler.Rights = ReqRights.W; 
            m_CurrentHandler.OperationWriteEventLog = OperationWriteEventLogType.WriteAll;
            m_UseSQL = true;
        }

        /// <summary>
        /// Builds both commands once and reuses them for every ID, changing only their parameter
        /// values between runs.
        /// </summary>
        public override void DoExecute() {
            SqlCommand sqlDeleteMeasurement = null;
            SqlCommand sqlDeleteConvertedSubMeasurements = null;
            SqlCommand sqlRecalcTrendRegions = null;
            
            try {
                //// Удаляем данные из БД
                sqlDeleteMeasurement = new SqlCommand(m_QueryDeleteMeasurement, m_SQLConnection);
                // Zero removes the client-side time limit, since the cascading and recursive
                // deletes can run long.
                sqlDeleteMeasurement.CommandTimeout = 0;
                // The parameter is declared once here, and the loop assigns its real value before
                // each run.
                sqlDeleteMeasurement.Parameters.AddWithValue("@MEASUREMENT_ID", System.Guid.Empty);

                sqlDeleteConvertedSubMeasurements = new SqlCommand(deleteSubMeasurements, m_SQLConnection);
                sqlDeleteConvertedSubMeasurements.CommandTimeout = 0;
                // Same scheme for the second batch: the four values are written from the first
                // batch's result before each ExecuteNonQuery.
                sqlDeleteConvertedSubMeasurements.Parameters.AddWithValue("@EVENT_ID", System.Guid.Empty);
                sqlDeleteConvertedSubMeasurements.Parameters.AddWithValue("@POINT_ID", System.Guid.Empty);
                sqlDeleteConvertedSubMeasurements.Parameters.AddWithValue("@CHANNEL_SETTING_ID", System.Guid.Empty);
                sqlDeleteConvertedSubMeasurements.Parameters.AddWithValue("@PARAMETER_SETTING_ID", System.Guid.Empty);
               
                // Example: for IDs [A, B], where A exists under event E and B does not, A's rows
                // and its descendants are deleted and one recalculation line for E is queued. B is
                // skipped.
                foreach (System.Guid itemDataId in m_DatasID) {
                    sqlDeleteMeasurement.Parameters["@MEASUREMENT_ID"].Value = itemDataId;

                    // A DataSet is filled rather than calling ExecuteNonQuery because the batch
                    // both deletes rows and returns the IDs that the next step needs.
                    var reader = new SqlDataAdapter(sqlDeleteMeasurement);
                    var results = new DataSet();
                    reader.Fill(results);

                    // No table means the batch's IF was false, so there is nothing to cascade or
                    // recalculate for this ID.
                    if (results.Tables.Count == 0 || results.Tables[0].Rows.Count == 0)
                        continue;

                    // Each uniqueidentifier column is rebuilt from its string form; these four
                    // values scope the recursive delete to the same event, point and channel.
                    var ParameterId = new System.Guid(results.Tables[0].Rows[0]["PARAMETER_ID"].ToString());
                    var ChannelSettingId = new System.Guid(results.Tables[0].Rows[0]["CHANNEL_SETTING_ID"].ToString());
                    var PointId = new System.Guid(results.Tables[0].Rows[0]["POINT_ID"].ToString());
                    var EventId = new System.Guid(results.Tables[0].Rows[0]["EVENT_ID"].ToString());

                    sqlDeleteConvertedSubMeasurements.Parameters["@EVENT_ID"].Value = EventId;
                    sqlDeleteConvertedSubMeasurements.Parameters["@POINT_ID"].Value = PointId;
                    sqlDeleteConvertedSubMeasurements.Parameters["@CHANNEL_SETTING_ID"].Value = ChannelSettingId;
                    sqlDeleteConvertedSubMeasurements.Parameters["@PARAMETER_SETTING_ID"].Value = ParameterId;
                    // Runs after the first batch has already removed the measurement itself, so
                    // only descendant rows remain to match here.
                    sqlDeleteConvertedSubMeasurements.ExecuteNonQuery();

                    // The event Guid is written as text inside quotes. Only the event ID is
                    // passed, so the recalculation covers the whole event.
                    recalcBuilder.Append("EXEC USP_RECALC_PARAM_REGIONS '" + EventId + "' \r\n");
                }

                // The collected recalculations run as one batch, only after every deletion is
                // done, so regions are rebuilt from the final data. With every ID skipped there is
                // nothing to recalculate.
                if (recalcBuilder.Length > 0) {
                    // All queued EXEC lines go to the server in a single round trip.
                    sqlRecalcTrendRegions = new SqlCommand(recalcBuilder.ToString(), m_SQLConnection);
                    sqlRecalcTrendRegions.CommandTimeout = 0;
                    sqlRecalcTrendRegions.ExecuteNonQuery();
                }

                // Reached only when every SQL step succeeded, since any exception jumps straight
                // to the catch block.
                DeleteWavesFromFiles.DeleteWaves(m_ContextDataManage.WavesDataManager, m_CurrentHandler, m_ContextObject);
            } catch (Exception ex) {
                // Reports the failure with the client name and database name before it propagates.
                Zenledor.VDEFacade.VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                // The rethrown Exception keeps the original message and carries the original
                // exception as its inner exception.
                throw new Exception(ex.Message, ex);
            } finally {

                // Each command is disposed only if it was created, because a failure can occur
                // before the later ones exist.
                if (sqlDeleteMeasurement != null) {
                    sqlDeleteMeasurement.Dispose();
                }

                if (sqlDeleteConvertedSubMeasurements != null) {
                    sqlDeleteConvertedSubMeasurements.Dispose();
                }

                if (sqlRecalcTrendRegions != null) {
                    sqlRecalcTrendRegions.Dispose();
                }
            }
        }


        /// <summary>
        /// The operation produces no value: Result is always null and the method always returns
        /// true.
        /// </summary>
        public override bool GetResult(out object Result) {
            Result = null;
            return true;
        }
    }
}
