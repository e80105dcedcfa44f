/*
 * Detects whether edited monitoring settings for bands, formulas, calculated parameters, channels,
 * waves, envelopes and regions differ from the values stored in the database, and deletes the
 * stored measurements and links that such a change invalidates. Each public CheckAndDelete method
 * reads the stored row or rows for the object's identifier and compares them field by field with
 * the object's in-memory properties. On a difference it calls the private helpers:
 * DeleteMeasurementData for a parameter and every parameter linked downstream of it,
 * DeleteDependentFormulasData for formula results keyed by a channel and parameter pair, and
 * DeleteRouteLinks for a channel's route rows. All commands come from the one connection given to
 * the constructor, so every read and delete runs on it in call order. Methods that read with a
 * SqlDataReader close it before any delete, because SqlClient refuses a new command on a
 * connection with an open reader unless multiple active result sets are enabled.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;

namespace Zenledor.VDESrv
{
	/// <summary>
	/// ???? ?????? ???????? ? ?????? ????????? ???? ? ??????????? ?????????
	/// </summary>
	internal class PropChangeChecker
	{
        /// <summary>
        /// ??????? ?????????? ? ?????? SQL ?????????. ?????? ???? ??????.
        /// </summary>
        private readonly SQLTransactConnection m_TrsConnection;

		/// <summary>
		/// ????????????? ???????? ???????? ??????????? ??????? ???? ? ??????????? ?????????.
		/// </summary>
        /// <param name="trsConnection">?????? ?????? SQL ????????, ? ??????? ??????????? ????? ?????? ? ?????? ?????????.</param>
        public PropChangeChecker(SQLTransactConnection trsConnection)
		{
			// Every command in the class is built with m_TrsConnection.CreateCommand, so the
			// object uses the caller's connection for its whole lifetime. The argument is not
			// checked here; a null only shows up as an exception at the first CreateCommand call.
			m_TrsConnection = trsConnection;
		}

		/// <summary>
		/// ?????????? ????????? ????? ? ??? ????????, ???? ??? ???????? ???????? ? 
		/// ?????? ? ????? ????? ?????????, ??? ????????? ????? ?????????.
		/// </summary>
		/// <param name="band">?????, ?? ???? ????????? ????????? ????????? ?? ????????? ??????.</param>
		public void CheckAndDeleteBandMeasurements(BandDO band)
		{
		    // Both are declared outside the try so the finally block can dispose whatever was
		    // created before a failure; they stay null if CreateCommand throws, which the null
		    // checks in finally allow for.
		    SqlCommand command = null;
            SqlDataReader reader = null;

			try
			{
                // The inner joins require a band row and a parent-channel link, so a parameter
                // without either returns no row and nothing is deleted. The relative-band and
                // rotation tables are left-joined and wrapped in ISNULL, so a plain band reads
                // coefficient 0 and rotation 0 instead of DBNull.
                command = m_TrsConnection.CreateCommand(@"
                SELECT PS.UNIT_TYPE_ID, BS.HIGH_BAND_RANGE, BS.LOW_BAND_RANGE,
                    ISNULL(RBS.KOEFFICIENT, 0) AS KOEFFICIENT,
                    ISNULL(RS.ROTATION_NUMBER, 0) AS ROTATION_NUMBER, CPL.CHANNEL_SETTING_ID,
                    PS.IS_CALCULATED
                FROM TPARAMETER_SETTINGS PS
                INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS CPL ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID
                INNER JOIN TBAND_SETTINGS BS ON BS.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                LEFT JOIN TRELBAND_SETTINGS RBS ON RBS.BAND_SETTING_ID = BS.BAND_SETTING_ID
                LEFT JOIN TROTATION_SETTINGS RS ON RS.ROTATION_SETTING_ID = RBS.ROTATION_SETTING_ID
                WHERE PS.PARAMETER_SETTING_ID = @ID");

                // AddWithValue infers the SQL type from the Guid, so the parameter is sent as
                // uniqueidentifier.
                command.Parameters.AddWithValue("@ID", band.Properties.Identifier); 
                
                reader = command.ExecuteReader();
			
				// Only the first row is used; if the parameter has several parent-channel links,
				// the other rows are ignored, and with no row the method returns without deleting.
				if (reader.Read())
                {
                    // These direct casts from object are unboxing conversions. UNIT_TYPE_ID must
                    // come back as the enum's underlying type, the ranges and KOEFFICIENT as SQL
                    // real (float), and IS_CALCULATED as smallint (short); otherwise an
                    // InvalidCastException is thrown. Only ROTATION_NUMBER goes through
                    // Convert.ToInt32, which accepts any numeric type.
                    UnitTypes unitType = (UnitTypes)reader["UNIT_TYPE_ID"];
                    float highBandRange = (float)reader["HIGH_BAND_RANGE"];
                    float lowBandRange = (float)reader["LOW_BAND_RANGE"];
                    float koefficient = (float)reader["KOEFFICIENT"];
                    int rotationNumber = Convert.ToInt32(reader["ROTATION_NUMBER"]);
				    // new Guid(string) parses the column's text form and throws FormatException if
				    // the text is not a GUID.
				    Guid channelSettingID = new Guid(reader["CHANNEL_SETTING_ID"].ToString());
                    // boolBand records whether the stored parameter is already marked calculated;
                    // it gates the dependent-formula cleanup below.
                    bool boolBand = ((short)reader["IS_CALCULATED"] != 0); 

                    // ??? ?????? ?????
                    reader.Close();

                    // The reader was closed just above, before any delete can run on the shared
                    // connection. A band counts as changed when its unit type or either range
                    // limit differs from the stored row, with the ranges compared through
                    // CommonRoutines.AccuracyEquals rather than ==. The cast to
                    // ParameterProperties throws if band.Properties is another type.
                    bool boolDiffBand = (((ParameterProperties)band.Properties).UnitType != unitType) ||
                        !CommonRoutines.AccuracyEquals(band.Properties.HighBandRange, highBandRange) ||
                        !CommonRoutines.AccuracyEquals(band.Properties.LowBandRange, lowBandRange);
                    
                    // Only relative bands carry a multiplier and a rotation number, so these extra
                    // comparisons run only when Properties is a RelBandProperties. The rotation
                    // number is taken from band.RotationNumber, not from the properties object.
                    RelBandProperties relBandProps = band.Properties as RelBandProperties;
                    if (relBandProps != null)
                    {
                        boolDiffBand = boolDiffBand ||
                            !CommonRoutines.AccuracyEquals(koefficient, relBandProps.Multiplier) ||
                            (rotationNumber != band.RotationNumber);
                    }

                    // channel and point are passed as Guid.Empty, which DeleteMeasurementData
                    // turns into no filter, so the band's measurements go on every channel and
                    // point, together with those of parameters linked downstream of it.
                    if (boolDiffBand)
                    {
                        DeleteMeasurementData(Guid.Empty, Guid.Empty, band.Properties.Identifier);
                    }

                    // Dependent formulas are cleared only when the stored row is not calculated,
                    // and then only if the band changed or the edited properties mark it
                    // calculated. Example: stored IS_CALCULATED 0, new IsCalculated true, ranges
                    // equal: nothing is deleted at the measurement step, but the channel's formula
                    // data is still cleared. With stored IS_CALCULATED 1 this block is skipped
                    // even if the ranges changed.
                    if (!boolBand)
                    {
                        if (boolDiffBand || ((ParameterProperties)band.Properties).IsCalculated)
                        {
                            // DeleteDependentFormulasData compares both arguments with plain
                            // equality against TFORMULA_DEPENDENCIES and has no NULL wildcard.
                            DeleteDependentFormulasData(channelSettingID, Guid.Empty);
                        }
                    }
                }
			}
			finally
			{
                // Close and Dispose are repeated here because the early Close inside the try is
                // skipped when a read or cast throws; Close on a reader that is already closed has
                // no further effect.
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                if (command != null)
                {
                    command.Dispose();
                }
			}
		}
		
		/// <summary>
		/// ?????????? ????????? ????? ? ??? ????????, ???? ??? ???????? ???????? ? 
		/// ?????? ? ?????? ?????? ?????????, ??? ????????? ?????? ?????????.
		/// </summary>
		/// <param name="parameter">???? ??????????, ?? ???? ????????? ????????? ????????? ?? ????????? ??????.</param>
		public void CheckAndDeleteFormulaMeasurements(MonitoringFormulaDO parameter)
		{
		    SqlCommand command = null;
            SqlDataReader reader = null;

			try
			{
                // The inner joins mean a parameter without a formula row or a parent channel
                // yields no row, and the method then deletes nothing.
                command = m_TrsConnection.CreateCommand(@"
                SELECT PS.UNIT_TYPE_ID, CPL.CHANNEL_SETTING_ID, FS.FORMULA
                FROM TPARAMETER_SETTINGS PS
                INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS CPL ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID
                INNER JOIN TFORMULA_SETTINGS FS ON FS.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                WHERE PS.PARAMETER_SETTING_ID = @ID");

                command.Parameters.AddWithValue("@ID", parameter.Properties.Identifier);

                reader = command.ExecuteReader();
			
				if (reader.Read())
                {
                    UnitTypes unitType = (UnitTypes)reader["UNIT_TYPE_ID"];
                    // UNIT_TYPE_ID is unboxed and must match the enum's underlying type; the
                    // formula is turned into text for the comparison below.
                    string formula = reader["FORMULA"].ToString();

                    // ??? ?????? ?????
                    reader.Close();

                    // The formula text is compared with string !=, an ordinal, case-sensitive
                    // comparison, so a difference in letter case or spacing alone counts as a
                    // change. Unlike the band and calculated-parameter checks, no
                    // dependent-formula cleanup follows.
                    if ((parameter.Properties.UnitType != unitType) ||
                        (parameter.Properties.Formula != formula))
                    {
                        // With point and channel set to Guid.Empty, the parameter's measurements
                        // go on every channel, together with those of parameters linked
                        // downstream.
                        DeleteMeasurementData(Guid.Empty, Guid.Empty, parameter.Properties.Identifier);
                    }
				}
			}
			finally
			{
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                if (command != null)
                {
                    command.Dispose();
                }
			}
		}

        /// <summary>
        /// ?????????? ????????? ????? ? ??? ????????, ???? ??? ???????? ???????? ? 
        /// ?????? ? ?????? ?????? ?????????, ??? ????????? ?????? ?????????.
        /// </summary>
        /// <param name="parameter">???? ??????????, ?? ???? ????????? ????????? ????????? ?? ????????? ??????.</param>
        public void CheckAndDeleteParameterMeasurements(CalcParameterDO parameter)
        {
            SqlCommand command = null;
            SqlDataReader reader = null;

            try
            {
                // Only the unit type, the calculated flag and the parent channel are read; a
                // parameter without a TPARENT_CHANNEL_PARAMETER_LINKS row returns nothing and is
                // left alone.
                command = m_TrsConnection.CreateCommand(@"
                SELECT PS.UNIT_TYPE_ID, PS.IS_CALCULATED, CPL.CHANNEL_SETTING_ID
                FROM TPARAMETER_SETTINGS PS
                INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS CPL ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID
                WHERE PS.PARAMETER_SETTING_ID = @ID");

                command.Parameters.AddWithValue("@ID", parameter.Properties.Identifier);

                reader = command.ExecuteReader();

                if (reader.Read())
                {
                    bool boolParam;
                    Guid channelSettingID;
                    UnitTypes unitType = (UnitTypes)reader["UNIT_TYPE_ID"];

                    // IS_CALCULATED must be a smallint for this unboxing cast to succeed.
                    boolParam = ((short)reader["IS_CALCULATED"] != 0);
                    channelSettingID = new Guid(reader["CHANNEL_SETTING_ID"].ToString());
                    
                    // ??? ?????? ?????
                    reader.Close();

                    // A unit-type change is the only difference that removes the parameter's own
                    // measurements in this method.
                    bool boolDiffUnit = (parameter.Properties.UnitType != unitType);
                    if (boolDiffUnit)
                    {
			            DeleteMeasurementData(Guid.Empty, Guid.Empty, parameter.Properties.Identifier);
                    }

                    // This follows the same rule as for bands. With the stored row not calculated,
                    // the channel's dependent formulas are cleared when the unit changed or the
                    // edited parameter is now marked calculated. A stored calculated row skips the
                    // block.
                    if (!boolParam)
                    {
                        if (boolDiffUnit || parameter.Properties.IsCalculated)
                        {
                            DeleteDependentFormulasData(channelSettingID, Guid.Empty);
                        }
                    }
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }

                if (command != null)
                {
                    command.Dispose();
                }
            }
        }
		
		/// <summary>
		/// ?????????? ????????? ???????? ? ??? ????????, ???? ??? ?????????? ???? ? 
		/// ???????????? ??????? ????? ?????????, ??? ????????? ?????? ?????????.
		/// </summary>
		/// <param name="channel">?????? ???????????? ?????, ??? ???????? ??????????? ?, ???? ???????? ?? ???????????? ???? ??????????, ???????? ????? ???????? ?? ?????????.</param>
		public void CheckAndDeleteChannelMeasurements(ChannelDO channel)
		{
			// The NOLOCK hint reads without taking shared locks, so it can see uncommitted data
			// from other transactions. Reading through a SqlDataAdapter leaves no reader open
			// during the deletes in the loop.
			SqlCommand command = m_TrsConnection.CreateCommand(@"SELECT * FROM TCHANNEL_SETTINGS(NOLOCK) 
													 WHERE CHANNEL_SETTING_ID = @ID");
			command.Parameters.AddWithValue("@ID", channel.Properties.Identifier); 
			
            SqlDataAdapter adapter = new SqlDataAdapter(command);
			DataSet ds = new DataSet();

			// Fill buffers all rows before the loop; an unknown channel id gives an empty table,
			// and nothing is deleted.
			adapter.Fill(ds);

			DataTable dt = ds.Tables[0];

			DirectionTypes dirType;
			bool boolDiffMeasCID;
			bool boolDiffDir;
			
			foreach (DataRow row in dt.Rows)
			{
				// Direction_Type_ID is unboxed straight into DirectionTypes, so the column type
				// must equal the enum's underlying type.
				dirType = (DirectionTypes)row["Direction_Type_ID"];
				// Both flags hold the same direction comparison, so a direction change triggers
				// both deletes below and an unchanged direction triggers neither.
				boolDiffMeasCID = (dirType != channel.Properties.Direction);
				boolDiffDir = (dirType != channel.Properties.Direction);
				
				//???? ?? ????????? ?????, ??? ???????? ?? ?????????????
				if (boolDiffMeasCID)
				{
					// Only the channel condition is set, so every measurement recorded on this
					// channel is removed, whatever its point or parameter.
					DeleteMeasurementData(Guid.Empty, channel.Properties.Identifier, Guid.Empty);
				}
				//???? ? ??????????? ?????, ???????? ? ??????????????
				if (boolDiffDir)
				{
					// Route links are removed where this channel is either the routed channel or
					// the sync channel.
					DeleteRouteLinks(channel.Properties.Identifier);
				}
			}
		}

        /// <summary>
        /// ?????????? ????????? ???? ? ????????? ? ?? ????????, ???? ??? ??????????? ?? ??????????? ? ?????????? ?????, 
        /// ??? ????????? ????? ?????????.
        /// </summary>
        /// <param name="isSameMeasNotSameControl"></param>
        /// <param name="elementModelSettingID"></param>
        /// <param name="wave">????? ???????????? ???, ?? ???????? ????????? ????????? ????????? ?? ????????? ??????.</param>
        public void CheckAndDeleteWaveMeasurements(bool isSameMeasNotSameControl, Guid elementModelSettingID, WaveDO wave)
        {
            // The outer finally disposes only this command.
            SqlCommand command = null;

			try
			{
                // The batch branches on @IsSameMeasNotSameControl. With 0 it reads only the wave
                // parameter @ID. With 1 it ignores @ID and reads every parameter with
                // SIGNAL_TYPE_ID 1 that is attached to element model @ElementModelSettingId
                // through point and channel links, with GROUP BY removing duplicates from the
                // subquery. Both branches return the same columns, so the loop below handles
                // either.
                command = m_TrsConnection.CreateCommand(@"
               IF @IsSameMeasNotSameControl = 0
               BEGIN
                SELECT PS.UNIT_TYPE_ID, WS.SAMPLES, WS.WAVE_HIGH_FREQUENCY, WS.WAVE_LOW_FREQUENCY,
                WS.WAVE_AVERAGE_TYPE_ID,WS.WAVE_AVERAGE_NUMBER, WS.WAVE_AVERAGE_SYNC_TYPE_ID, CPL.CHANNEL_SETTING_ID,
                SS.WINDOW_TYPE_ID, SS.LINES, SS.OVERLAP_VALUE, SS.SPECTRUM_AVERAGE_TYPE_ID, SS.SPECTRUM_AVERAGE_SYNC_TYPE_ID,
                SS.SPECTRUM_AVERAGE_NUMBER, PS.PARAMETER_SETTING_ID
                FROM TPARAMETER_SETTINGS PS
                INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS CPL ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID
                INNER JOIN TWAVE_SETTINGS WS ON WS.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                INNER JOIN TSPECTRUM_SETTINGS SS ON SS.WAVE_SETTING_ID = WS.WAVE_SETTING_ID
                WHERE PS.PARAMETER_SETTING_ID = @ID
               END 

               ELSE

               BEGIN     
                SELECT PS.UNIT_TYPE_ID, WS.SAMPLES, WS.WAVE_HIGH_FREQUENCY, WS.WAVE_LOW_FREQUENCY,
                WS.WAVE_AVERAGE_TYPE_ID,WS.WAVE_AVERAGE_NUMBER, WS.WAVE_AVERAGE_SYNC_TYPE_ID, CPL.CHANNEL_SETTING_ID,
                SS.WINDOW_TYPE_ID, SS.LINES, SS.OVERLAP_VALUE, SS.SPECTRUM_AVERAGE_TYPE_ID, SS.SPECTRUM_AVERAGE_SYNC_TYPE_ID,
                SS.SPECTRUM_AVERAGE_NUMBER, PS.PARAMETER_SETTING_ID
                FROM TPARAMETER_SETTINGS PS
                INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS CPL ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID
                INNER JOIN TWAVE_SETTINGS WS ON WS.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                INNER JOIN TSPECTRUM_SETTINGS SS ON SS.WAVE_SETTING_ID = WS.WAVE_SETTING_ID
                WHERE PS.PARAMETER_SETTING_ID IN (
                                        SELECT PS.PARAMETER_SETTING_ID
                                        FROM
                                              TPOINT_EM_SETTINGS_LINKS PEML
                                          INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = PEML.POINT_SETTING_ID
                                          INNER JOIN TCHANNEL_PARAMETER_LINKS PCL ON PCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                                          INNER JOIN TPARAMETER_SETTINGS PS ON PCL.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                                        WHERE
                                            PEML.ELEMENT_MODEL_SETTING_ID = @ElementModelSettingId
                                            AND PS.SIGNAL_TYPE_ID = 1
                                        GROUP BY PS.PARAMETER_SETTING_ID)

               END");

                command.Parameters.AddWithValue("@ID", wave.Properties.Identifier);
                // The bool is sent as 1 or 0 to match the integer test in the batch.
                // @ElementModelSettingId is sent in both cases because the batch text refers to
                // it, even though the 0 branch does not use it.
                command.Parameters.AddWithValue("@IsSameMeasNotSameControl", isSameMeasNotSameControl ? 1 : 0);
                command.Parameters.AddWithValue("@ElementModelSettingId", elementModelSettingID);


                SqlDataAdapter adapter = new SqlDataAdapter(command);
			    DataSet ds = new DataSet();

                // Fill reads all rows up front, so the per-row deletes and extra queries can run
                // on the same connection without an open reader.
                adapter.Fill(ds);

			    DataTable dt = ds.Tables[0];
			    
                // In the 1 branch each row is another parameter of the element model, and each one
                // is compared against this single wave's properties, so any row whose settings
                // differ from the wave is treated as changed.
                foreach (DataRow row in dt.Rows)
			    {
                    // Enum fields use unboxing casts and need exact column types; numeric fields
                    // use Convert, which accepts any numeric column type.
                    UnitTypes unitType = (UnitTypes)row["unit_type_id"];
			        int samples = Convert.ToInt32(row["samples"]);
			        float highFrequency = Convert.ToSingle(row["wave_high_frequency"]);
			        float lowFrequency = Convert.ToSingle(row["wave_low_frequency"]);
			        AverageTypes averageType = (AverageTypes)row["wave_average_type_id"];
			        int averageNumber = Convert.ToInt32(row["wave_average_number"]);
			        SyncTypes avSyncType = (SyncTypes) row["wave_average_sync_type_id"];
			        WindowTypes windowType = (WindowTypes) row["WINDOW_TYPE_ID"];
			        int lines = Convert.ToInt32(row["lines"]);
			        float overlapValue = Convert.ToSingle(row["OVERLAP_VALUE"]);
			        AverageTypes spAverageType = (AverageTypes) row["SPECTRUM_AVERAGE_TYPE_ID"];
			        SyncTypes spAvSyncType = (SyncTypes) row["SPECTRUM_AVERAGE_SYNC_TYPE_ID"];
			        int spAverageNumber = Convert.ToInt32(row["SPECTRUM_AVERAGE_NUMBER"]);
			        Guid cId = new Guid(row["channel_setting_id"].ToString());
                    Guid paramId = new Guid(row["PARAMETER_SETTING_ID"].ToString());

			        // A difference in unit, sample count, high frequency or wave averaging marks
			        // the row's own measurements invalid. Low frequency and spectrum settings are
			        // checked separately below, and they only affect derived parameters.
			        bool boolDiffMeasWave = ((wave.Properties.UnitType != unitType) ||
				        (wave.Properties.Samples != samples) ||
				        (!CommonRoutines.AccuracyEquals(wave.Properties.HighFrequency, highFrequency)) ||
				        (wave.Properties.AverageType != averageType) ||
                        (wave.Properties.AverageNumber != averageNumber) ||
				        (wave.Properties.AverageSyncType != avSyncType));

			        // Route links are removed under the same condition as the wave's own
			        // measurements.
			        bool boolDiffCh = boolDiffMeasWave;

			        // ???? ?????? ??????? ???? ??? ??????? ?????? ????????, ??? ??? ?? ???????? ?? ???????? ?????
			        bool diffLowFreq = !CommonRoutines.AccuracyEquals(wave.Properties.LowFrequency, lowFrequency);
			 
			        if (diffLowFreq)
			        {
			            SqlCommand getDependetParamsCommand = null;
                		
			            try
			            {
			                // This query selects calculated parameters (IS_CALCULATED non-zero)
			                // linked directly from the wave through TPARAMS_IN_EM_LINKS whose
			                // VALUE_TYPE_ID is in the listed set; the set is wider than the one
			                // used for spectrum changes. The source is the wave's own identifier
			                // for every row, even when the row being processed belongs to another
			                // parameter of the element model.
			                getDependetParamsCommand = m_TrsConnection.CreateCommand(@"SELECT PS2.PARAMETER_SETTING_ID FROM
                                TPARAMETER_SETTINGS(NOLOCK) PS1
                                INNER JOIN TPARAMS_IN_EM_LINKS(NOLOCK) PL ON PL.SRC_PARAMETER_SETTING_ID = PS1.PARAMETER_SETTING_ID
                                INNER JOIN TPARAMETER_SETTINGS(NOLOCK) PS2 ON PS2.PARAMETER_SETTING_ID = PL.DST_PARAMETER_SETTING_ID
                                WHERE
                                	PS1.PARAMETER_SETTING_ID = @PARAMETER_ID AND
                                    PS2.IS_CALCULATED != 0 AND
                                    PS2.VALUE_TYPE_ID IN (1,2,3,4,5,6,7,14,15,16,17,18,19,20)");

			                getDependetParamsCommand.Parameters.AddWithValue("@PARAMETER_ID", wave.Properties.Identifier);
			               
			                SqlDataAdapter dependenParamsAdapter = new SqlDataAdapter(getDependetParamsCommand);
			                DataSet dependentParamsSet = new DataSet();
			        
			                dependenParamsAdapter.Fill(dependentParamsSet);

			                DataTable dependentParamsTable = dependentParamsSet.Tables[0];
			        
			                foreach (DataRow dependentParamRow in dependentParamsTable.Rows)
			                {
			                    // Each dependent parameter loses its measurements on all channels,
			                    // and DeleteMeasurementData also clears parameters linked further
			                    // downstream of it.
			                    Guid dependentParamID = new Guid(dependentParamRow[0].ToString());
			                    // ??????? ?? ????? ?????????? ? ??? ??????? ??? ???? ???????????
			                    DeleteMeasurementData(Guid.Empty, Guid.Empty, dependentParamID);
			                }
			            }
			            finally
			            {
			                if (getDependetParamsCommand != null)
			                {
			                    getDependetParamsCommand.Dispose();
			                }
			            }
			        }

                    // ???? ?????? ??????? ? ?????? ?????????????, ??? ?? ?????? ????????? ??????? ?????,
                    // ??????? ???????? ?????? ???????? ???? ?? ???????? ?????
                    bool boolDiffSpectrum = (wave.Properties.Spectrum.WindowType != windowType || 
                                             wave.Properties.Spectrum.Lines != lines ||
                                             !CommonRoutines.AccuracyEquals(wave.Properties.Spectrum.OverlapValue, overlapValue) ||
                                             wave.Properties.Spectrum.AverageType != spAverageType ||
                                             wave.Properties.Spectrum.AverageSyncType != spAvSyncType ||
                                             wave.Properties.Spectrum.AverageNumber != spAverageNumber);
			        // A change in spectrum window, line count, overlap or spectrum averaging
			        // counts; only OverlapValue is compared with AccuracyEquals. The lookup that
			        // follows uses the same link table but a narrower VALUE_TYPE_ID set than the
			        // low-frequency case.
			        if (boolDiffSpectrum)
			        {
			            SqlCommand getDependetParamsCommand = null;
                		
			            try
			            {
			                getDependetParamsCommand = m_TrsConnection.CreateCommand(@"SELECT PS2.PARAMETER_SETTING_ID FROM
                                TPARAMETER_SETTINGS(NOLOCK) PS1
                                INNER JOIN TPARAMS_IN_EM_LINKS(NOLOCK) PL ON PL.SRC_PARAMETER_SETTING_ID = PS1.PARAMETER_SETTING_ID
                                INNER JOIN TPARAMETER_SETTINGS(NOLOCK) PS2 ON PS2.PARAMETER_SETTING_ID = PL.DST_PARAMETER_SETTING_ID
                                WHERE
                                	PS1.PARAMETER_SETTING_ID = @PARAMETER_ID AND
                                    PS2.IS_CALCULATED != 0 AND
                                    PS2.VALUE_TYPE_ID in (1,7,17,18,19)");

			                getDependetParamsCommand.Parameters.AddWithValue("@PARAMETER_ID", wave.Properties.Identifier);
			               
			                SqlDataAdapter dependenParamsAdapter = new SqlDataAdapter(getDependetParamsCommand);
			                DataSet dependentParamsSet = new DataSet();
			        
			                dependenParamsAdapter.Fill(dependentParamsSet);

			                DataTable dependentParamsTable = dependentParamsSet.Tables[0];
			        
			                foreach (DataRow dependentParamRow in dependentParamsTable.Rows)
			                {
			                    Guid dependentParamID = new Guid(dependentParamRow[0].ToString());
			                    // ??????? ?? ????? ?????????? ? ??? ??????? ??? ???? ???????????
			                    DeleteMeasurementData(Guid.Empty, Guid.Empty, dependentParamID);
			                }
			            }
			            finally
			            {
			                if (getDependetParamsCommand != null)
			                {
			                    getDependetParamsCommand.Dispose();
			                }
			            }
			        }

                    //???? ?? ????????? ???, ??? ???????? ?? ??????????? ? ??????????? ????????
                    if (boolDiffMeasWave)
			        {
                        // A changed wave loses its measurements for this channel and parameter
                        // pair, and formula results stored for the channel with Guid.Empty as
                        // parameter are cleared next. The per-parameter formula cleanup at the end
                        // of the loop also runs, because boolDiffMeasWave is one of its
                        // conditions.
                        DeleteMeasurementData(Guid.Empty, cId, paramId);
                        DeleteDependentFormulasData(cId, Guid.Empty);
			        }

			        //???? ? ?????????? ???, ???????? ? ??????????????
					// 03.07.2017 ???? ???? ??????? ?????? ??? ?? ???????? ??????????????
			        if (boolDiffCh)
			        {
			            // Route links are dropped only for changes in the wave's own settings;
			            // low-frequency or spectrum changes keep them.
			            DeleteRouteLinks(cId);
			        }


			        // Formula results for this exact channel and parameter are cleared after any
			        // of the three kinds of change. Example: only OverlapValue differs, so
			        // boolDiffMeasWave and diffLowFreq are false and boolDiffSpectrum is true. The
			        // dependent calculated parameters lose their measurements and this call runs,
			        // while the wave's own measurements and route links stay.
			        if (boolDiffMeasWave || diffLowFreq || boolDiffSpectrum)
			        {
			            DeleteDependentFormulasData(cId, paramId);
			        }
			    }
			}
			finally
			{
				if (command != null)
				{
					command.Dispose();
				}
			}
		}

        /// <summary>
        /// Counterpart of CheckAndDeleteWaveMeasurements for envelopes, with the same flags, the
        /// same order of deletes and the same branch on isSameMeasNotSameControl. It reads
        /// TENVELOPE_SETTINGS and TENVELOPE_SPECTRUM_SETTINGS, selects SIGNAL_TYPE_ID 8 parameters
        /// in the element-model branch, and compares against envelope.Properties and its
        /// EnvelopeSpectrum.
        /// </summary>
        public void CheckAndDeleteEnvelopeMeasurements(bool isSameMeasNotSameControl, Guid elementModelSettingID, EnvelopeDO envelope)
        {
            SqlCommand command = null;

			try
			{
                // The 0 branch reads only the envelope parameter @ID. The 1 branch ignores @ID and
                // reads every SIGNAL_TYPE_ID 8 parameter of element model @ElementModelSettingId.
                command = m_TrsConnection.CreateCommand(@"

                
                IF @IsSameMeasNotSameControl = 0
                BEGIN
           
                SELECT PS.UNIT_TYPE_ID, ES.SAMPLES, ES.ENVELOPE_HIGH_FREQUENCY, ES.ENVELOPE_LOW_FREQUENCY,
                ES.ENVELOPE_AVERAGE_TYPE_ID,ES.ENVELOPE_AVERAGE_NUMBER, ES.ENVELOPE_AVERAGE_SYNC_TYPE_ID, CPL.CHANNEL_SETTING_ID,
                SS.WINDOW_TYPE_ID, SS.LINES, SS.OVERLAP_VALUE, SS.SPECTRUM_AVERAGE_TYPE_ID, SS.SPECTRUM_AVERAGE_SYNC_TYPE_ID,
                SS.SPECTRUM_AVERAGE_NUMBER, PS.PARAMETER_SETTING_ID
                FROM TPARAMETER_SETTINGS PS
                INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS CPL ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID
                INNER JOIN TENVELOPE_SETTINGS ES ON ES.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                INNER JOIN TENVELOPE_SPECTRUM_SETTINGS SS ON SS.ENVELOPE_SETTING_ID = ES.ENVELOPE_SETTING_ID
                WHERE PS.PARAMETER_SETTING_ID = @ID
                END

                ELSE

                BEGIN

                SELECT PS.UNIT_TYPE_ID, ES.SAMPLES, ES.ENVELOPE_HIGH_FREQUENCY, ES.ENVELOPE_LOW_FREQUENCY,
                ES.ENVELOPE_AVERAGE_TYPE_ID,ES.ENVELOPE_AVERAGE_NUMBER, ES.ENVELOPE_AVERAGE_SYNC_TYPE_ID, CPL.CHANNEL_SETTING_ID,
                SS.WINDOW_TYPE_ID, SS.LINES, SS.OVERLAP_VALUE, SS.SPECTRUM_AVERAGE_TYPE_ID, SS.SPECTRUM_AVERAGE_SYNC_TYPE_ID,
                SS.SPECTRUM_AVERAGE_NUMBER, PS.PARAMETER_SETTING_ID
                FROM TPARAMETER_SETTINGS PS
                INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS CPL ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID
                INNER JOIN TENVELOPE_SETTINGS ES ON ES.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                INNER JOIN TENVELOPE_SPECTRUM_SETTINGS SS ON SS.ENVELOPE_SETTING_ID = ES.ENVELOPE_SETTING_ID
                WHERE PS.PARAMETER_SETTING_ID IN (
                                        SELECT PS.PARAMETER_SETTING_ID
                                        FROM
                                              TPOINT_EM_SETTINGS_LINKS PEML
                                          INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = PEML.POINT_SETTING_ID
                                          INNER JOIN TCHANNEL_PARAMETER_LINKS PCL ON PCL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                                          INNER JOIN TPARAMETER_SETTINGS PS ON PCL.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                                        WHERE
                                            PEML.ELEMENT_MODEL_SETTING_ID = @ElementModelSettingId
                                            AND PS.SIGNAL_TYPE_ID = 8
                                        GROUP BY PS.PARAMETER_SETTING_ID)

                END
                ");

                command.Parameters.AddWithValue("@ID", envelope.Properties.Identifier);
                command.Parameters.AddWithValue("@IsSameMeasNotSameControl", isSameMeasNotSameControl ? 1 : 0);
                command.Parameters.AddWithValue("@ElementModelSettingId", elementModelSettingID);

                SqlDataAdapter adapter = new SqlDataAdapter(command);
			    DataSet ds = new DataSet();

			    adapter.Fill(ds);

			    DataTable dt = ds.Tables[0];
			    
                // Each row is compared against this single envelope's properties, as in the wave
                // method.
                foreach (DataRow row in dt.Rows)
			    {
			        UnitTypes unitType = (UnitTypes)row["UNIT_TYPE_ID"];
			        int samples = Convert.ToInt32(row["SAMPLES"]);
			        float highFrequency = Convert.ToSingle(row["ENVELOPE_HIGH_FREQUENCY"]);
			        float lowFrequency = Convert.ToSingle(row["ENVELOPE_LOW_FREQUENCY"]);
			        AverageTypes averageType = (AverageTypes)row["ENVELOPE_AVERAGE_TYPE_ID"];
			        int averageNumber = Convert.ToInt32(row["ENVELOPE_AVERAGE_NUMBER"]);
			        SyncTypes avSyncType = (SyncTypes)row["ENVELOPE_AVERAGE_SYNC_TYPE_ID"];
			        WindowTypes windowType = (WindowTypes)row["WINDOW_TYPE_ID"];
			        int lines = Convert.ToInt32(row["LINES"]);
			        float overlapValue = Convert.ToSingle(row["OVERLAP_VALUE"]);
			        AverageTypes spAverageType = (AverageTypes)row["SPECTRUM_AVERAGE_TYPE_ID"];
			        SyncTypes spAvSyncType = (SyncTypes)row["SPECTRUM_AVERAGE_SYNC_TYPE_ID"];
			        int spAverageNumber = Convert.ToInt32(row["SPECTRUM_AVERAGE_NUMBER"]);
			        Guid cId = new Guid(row["CHANNEL_SETTING_ID"].ToString());
                    Guid paramId = new Guid(row["PARAMETER_SETTING_ID"].ToString());
			        
                    // The flag keeps the wave method's name but covers the envelope's unit, sample
                    // count, high frequency and envelope averaging; low frequency and spectrum are
                    // checked separately below.
                    bool boolDiffMeasWave = ((envelope.Properties.UnitType != unitType) ||
                        (envelope.Properties.Samples != samples) ||
                        (!CommonRoutines.AccuracyEquals(envelope.Properties.HighFrequency, highFrequency)) ||
                        (envelope.Properties.AverageType != averageType) ||
                        (envelope.Properties.AverageNumber != averageNumber) ||
                        (envelope.Properties.AverageSyncType != avSyncType));
                    
                    bool boolDiffCh = boolDiffMeasWave;
			        

                    // ???? ?????? ??????? ???? ??? ??????? ?????? ????????, ??? ??? ?? ???????? ?? ???????? ?????
                    bool diffLowFreq = !CommonRoutines.AccuracyEquals(envelope.Properties.LowFrequency, lowFrequency);
			        
                    if (diffLowFreq)
			        {
			            SqlCommand getDependetParamsCommand = null;
                		
			            try
			            {
			                // Low-frequency dependents are found through TPARAMS_IN_EM_LINKS,
			                // always starting from the envelope's own identifier.
			                getDependetParamsCommand = m_TrsConnection.CreateCommand(@"SELECT PS2.PARAMETER_SETTING_ID FROM
                                TPARAMETER_SETTINGS(NOLOCK) PS1
                                INNER JOIN TPARAMS_IN_EM_LINKS(NOLOCK) PL ON PL.SRC_PARAMETER_SETTING_ID = PS1.PARAMETER_SETTING_ID
                                INNER JOIN TPARAMETER_SETTINGS(NOLOCK) PS2 ON PS2.PARAMETER_SETTING_ID = PL.DST_PARAMETER_SETTING_ID
                                WHERE
                                	PS1.PARAMETER_SETTING_ID = @PARAMETER_ID AND
                                    PS2.IS_CALCULATED != 0 AND
	                                PS2.VALUE_TYPE_ID IN (1,2,3,4,5,6,7,14,15,16,17,18,19,20)");

			                getDependetParamsCommand.Parameters.AddWithValue("@PARAMETER_ID", envelope.Properties.Identifier);
			               
			                SqlDataAdapter dependenParamsAdapter = new SqlDataAdapter(getDependetParamsCommand);
			                DataSet dependentParamsSet = new DataSet();
			        
			                dependenParamsAdapter.Fill(dependentParamsSet);

			                DataTable dependentParamsTable = dependentParamsSet.Tables[0];
			        
			                foreach (DataRow dependentParamRow in dependentParamsTable.Rows)
			                {
			                    Guid dependentParamID = new Guid(dependentParamRow[0].ToString());
			                    // ??????? ?? ????? ?????????? ? ??? ??????? ??? ???? ???????????
			                    DeleteMeasurementData(Guid.Empty, Guid.Empty, dependentParamID);
			                }
			            }
			            finally
			            {
			                if (getDependetParamsCommand != null)
			                {
			                    getDependetParamsCommand.Dispose();
			                }
			            }
			        }

			        // ???? ?????? ??????? ? ?????? ?????????????, ??? ?? ?????? ????????? ??????? ?????,
			        // ??????? ???????? ?????? ???????? ???? ?? ???????? ?????
			        bool boolDiffSpectrum = (envelope.Properties.EnvelopeSpectrum.WindowType != windowType || 
			                                envelope.Properties.EnvelopeSpectrum.Lines != lines ||
			                                !CommonRoutines.AccuracyEquals(envelope.Properties.EnvelopeSpectrum.OverlapValue, overlapValue) ||
			                                envelope.Properties.EnvelopeSpectrum.AverageType != spAverageType ||
			                                envelope.Properties.EnvelopeSpectrum.AverageSyncType != spAvSyncType ||
			                                envelope.Properties.EnvelopeSpectrum.AverageNumber != spAverageNumber);
			        if (boolDiffSpectrum)
			        {
			            SqlCommand getDependetParamsCommand = null;
                		
			            try
			            {
			                // Unlike the wave method, an envelope's spectrum dependents are looked
			                // up through TPARAMS_IN_MM_LINKS instead of TPARAMS_IN_EM_LINKS, using
			                // the narrower VALUE_TYPE_ID set.
			                getDependetParamsCommand = m_TrsConnection.CreateCommand(@"SELECT PS2.PARAMETER_SETTING_ID FROM
                                TPARAMETER_SETTINGS(NOLOCK) PS1
                                INNER JOIN TPARAMS_IN_MM_LINKS(NOLOCK) PL ON PL.SRC_PARAMETER_SETTING_ID = PS1.PARAMETER_SETTING_ID
                                INNER JOIN TPARAMETER_SETTINGS(NOLOCK) PS2 ON PS2.PARAMETER_SETTING_ID = PL.DST_PARAMETER_SETTING_ID
                                WHERE
                                	PS1.PARAMETER_SETTING_ID = @PARAMETER_ID AND
                                    PS2.IS_CALCULATED != 0 AND
	                                PS2.VALUE_TYPE_ID in (1,7,17,18,19)");

			                getDependetParamsCommand.Parameters.AddWithValue("@PARAMETER_ID", envelope.Properties.Identifier);
			               
			                SqlDataAdapter dependenParamsAdapter = new SqlDataAdapter(getDependetParamsCommand);
			                DataSet dependentParamsSet = new DataSet();
			        
			                dependenParamsAdapter.Fill(dependentParamsSet);

			                DataTable dependentParamsTable = dependentParamsSet.Tables[0];
			        
			                foreach (DataRow dependentParamRow in dependentParamsTable.Rows)
			                {
			                    Guid dependentParamID = new Guid(dependentParamRow[0].ToString());
			                    // ??????? ?? ????? ?????????? ? ??? ??????? ??? ???? ???????????
			                    DeleteMeasurementData(Guid.Empty, Guid.Empty, dependentParamID);
			                }
			            }
			            finally
			            {
			                if (getDependetParamsCommand != null)
			                {
			                    getDependetParamsCommand.Dispose();
			                }
			            }
			        }

			        //???? ?? ????????? ?? ????? ? ???????? ?? ?????????? ???? ??????????
			        if (boolDiffMeasWave)
			        {
			            // This is the same cleanup as for a changed wave: the
			            // channel-and-parameter measurements first, then the channel's formula
			            // results.
			            DeleteMeasurementData(Guid.Empty, cId, paramId);
			            DeleteDependentFormulasData(cId, Guid.Empty);
			        }

                    //???? ? ?????????? ??? ????????: ???????? ? ??????????????
					// 03.07.2017 ???? ????? ???????? ?????????? ???, ?? ???????? ??????????????
			        if (boolDiffCh)
			        {
			            DeleteRouteLinks(cId);
			        }

			        // Example: only ENVELOPE_LOW_FREQUENCY differs, so diffLowFreq alone is true.
			        // The dependent calculated parameters lose their measurements and this call
			        // clears formula results for the channel and parameter, while route links and
			        // the envelope's own measurements stay.
			        if (boolDiffMeasWave || diffLowFreq || boolDiffSpectrum)
			        {
			            DeleteDependentFormulasData(cId, paramId);
			        }
			    }
			}
			finally
			{
				if (command != null)
				{
					command.Dispose();
				}
			}
		}

        /// <summary>
        /// ?????????? ????????? ???????? ? ??? ????????, ???? ??? ?????????? ????? ? 
        /// ????? ? ??????? ????? ?????????, ??? ????????? ?????? ?????????.
        /// </summary>
        /// <param name="region">????? ??????? ???????? ???, ??? ?????? ??????????? ? ???????????? ???? ?????????, ???? ?????? ?? ?? ????????, ??????? ????? ???????? ?? ?????????.</param>
        public void CheckAndDeleteRegionMeasurements(ParamRegionDO region)
        {
            SqlCommand command = null;
            SqlDataReader reader = null;

            try
            {
                // The inner joins require region settings and a parent channel; without them no
                // row comes back and nothing is deleted.
                command = m_TrsConnection.CreateCommand(@"
                SELECT CPL.CHANNEL_SETTING_ID, RS.HIGH_ALARM_LEVEL, RS.HIGH_WARNING_LEVEL,
                RS.LOW_ALARM_LEVEL, RS.LOW_WARNING_LEVEL, RS.TIME_INTERVAL
                FROM TPARAMETER_SETTINGS PS
                INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS CPL ON PS.PARAMETER_SETTING_ID = CPL.PARAMETER_SETTING_ID
                INNER JOIN TREGION_SETTINGS RS ON RS.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                WHERE PS.PARAMETER_SETTING_ID = @ID");

                command.Parameters.AddWithValue("@ID", region.Properties.Identifier);
                
                reader = command.ExecuteReader();
			
                if (reader.Read())
                {
                    Guid cId = new Guid(reader["CHANNEL_SETTING_ID"].ToString());
                    
                    // Levels and interval go through Convert.ToSingle, so any numeric column type
                    // is accepted here, unlike the unboxing casts in the band method.
                    float highAlarmLevel = Convert.ToSingle(reader["HIGH_ALARM_LEVEL"]);
                    float highWarningLevel = Convert.ToSingle(reader["HIGH_WARNING_LEVEL"]);
                    float lowAlarmLevel = Convert.ToSingle(reader["LOW_ALARM_LEVEL"]);
                    float lowWarningLevel = Convert.ToSingle(reader["LOW_WARNING_LEVEL"]);
                    float timeInterval = Convert.ToSingle(reader["TIME_INTERVAL"]);
				    
                    // ??? ?????? ?????
                    reader.Close();

                    // interval stays 0 unless the region type is AbsoluteDifference or
                    // RelativeDifference, the only types whose properties carry a TimeInterval;
                    // for any other type, 0 is compared with the stored TIME_INTERVAL. Each cast
                    // throws InvalidCastException if the region type and the properties class
                    // disagree.
                    float interval = 0;
                    switch (region.Properties.ParamRegionType)
                    {
                        case ParamRegionTypes.AbsoluteDifference:
                            AbsDiffParamRegionProperties absProps = (AbsDiffParamRegionProperties)region.Properties;
                            interval = absProps.TimeInterval;
                            break;
                        case ParamRegionTypes.RelativeDifference:
                            RelDiffParamRegionProperties relProps = (RelDiffParamRegionProperties)region.Properties;
                            interval = relProps.TimeInterval;
                            break;
                    }
                    
                    // A change in any alarm or warning level, or in the interval, removes this
                    // region's measurements on its parent channel. Example: HighAlarmLevel edited
                    // from 10 to 12 with the rest equal makes boolRegion true, and
                    // DeleteMeasurementData runs for the channel and the region identifier.
                    bool boolRegion = (!CommonRoutines.AccuracyEquals(region.Properties.HighAlarmLevel, highAlarmLevel)) ||
                                      (!CommonRoutines.AccuracyEquals(region.Properties.HighWarningLevel, highWarningLevel)) ||
                                      (!CommonRoutines.AccuracyEquals(region.Properties.LowAlarmLevel, lowAlarmLevel)) ||
                                      (!CommonRoutines.AccuracyEquals(region.Properties.LowWarningLevel, lowWarningLevel)) ||
                                      (!CommonRoutines.AccuracyEquals(interval, timeInterval));

                    if (boolRegion)
                    {
                        DeleteMeasurementData(Guid.Empty, cId, region.Properties.Identifier);
                    }
                }
            }
			finally
			{
				if (command != null)
				{
					command.Dispose();
				}

			    // The reader is normally closed already inside the try; these calls cover an
			    // exception thrown before that point.
			    if (reader != null)
			    {
			        reader.Close();
			        reader.Dispose();
			    }
			}
		}
		
		/// <summary>
		/// ??????? ?? TMEASUREMENTS ????? ? ?????? ????? ??????, ?????? ? ??????? ersid ???????.
		/// </summary>
		/// <param name="channelSettingID">ersid ?????? ?? ?????? TCHANNEL_SETTINGS, ?? ???? ???? ??????? ????? ? ??????? TMEASUREMENTS. ?????????? ??????? ???????? ?????????? ?????? ? ?????? ??????? ????????? ?????.</param>
		/// <param name="parameterSettingID">ersid ????????? ?? ?????? TPARAMETERS, ?? ?????? ???? ??????? ????? ? ??????? TMEASUREMENTS.</param>
		private void DeleteMeasurementData(Guid pointID, Guid channelSettingID, Guid parameterSettingID)
		{
			SqlCommand command = null;
			
			try	
			{
				// Each condition has the form column = @x OR @x IS NULL, so a NULL parameter
				// switches that condition off; the code below sends DBNull for each Guid.Empty
				// argument. Example: (Guid.Empty, channelId, Guid.Empty) deletes every measurement
				// of that channel, whatever its point or parameter.
				command = m_TrsConnection.CreateCommand(@"DELETE FROM TMEASUREMENTS
				WHERE
					(POINT_ID = @PNTID OR @PNTID IS NULL) AND
					(CHANNEL_SETTING_ID = @CID OR @CID IS NULL) AND
					(PARAMETER_SETTING_ID = @PID OR @PID IS NULL)");

				// Every caller in this class passes Guid.Empty for pointID, so the point condition
				// is always switched off.
				if (pointID != Guid.Empty)
				{
					command.Parameters.AddWithValue("@pntid", pointID);
				}
				else
				{
					command.Parameters.AddWithValue("@pntid", DBNull.Value);
				}

				if (channelSettingID != Guid.Empty)
				{
					command.Parameters.AddWithValue("@cid", channelSettingID);
				}
				else
				{
					command.Parameters.AddWithValue("@cid", DBNull.Value);
				}

				if (parameterSettingID != Guid.Empty)
				{
					command.Parameters.AddWithValue("@pid", parameterSettingID);
				}
				else
				{
					command.Parameters.AddWithValue("@pid", DBNull.Value);
				}

				command.ExecuteNonQuery();
			}
			finally
			{
				if (command != null)
				{
					command.Dispose();
				}
			}

            // A recursive CTE follows TPARAMS_IN_EM_LINKS from parameterSettingID to every
            // parameter reachable through any number of links, then deletes their measurements;
            // only the destinations are deleted, not the start. Example: with links A to B and B
            // to C and A passed in, the anchor yields (A, B), the recursive part yields (B, C),
            // and the measurements of B and C are deleted.
            SqlCommand delCommand = null;
			
            try	
            {
                // UNION ALL keeps no record of visited rows, so a cycle in the link table makes
                // the recursion run until SQL Server's default limit of 100 levels ends the
                // statement with an error. The join to PS2 in the anchor keeps only links whose
                // destination exists in TPARAMETER_SETTINGS.
                delCommand = m_TrsConnection.CreateCommand(@"
            WITH PARAMETERS (PARAMETER_SETTING_ID, DST_PARAMETER_SETTING_ID)
            AS
            (
                SELECT PS.PARAMETER_SETTING_ID, PML.DST_PARAMETER_SETTING_ID
                FROM TPARAMETER_SETTINGS PS 
            	INNER JOIN TPARAMS_IN_EM_LINKS PML ON
                    PML.SRC_PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID AND
	                PS.PARAMETER_SETTING_ID = @PARAMETER_ID
                INNER JOIN TPARAMETER_SETTINGS PS2 ON
                    PML.DST_PARAMETER_SETTING_ID = PS2.PARAMETER_SETTING_ID
                UNION ALL
                SELECT PS.PARAMETER_SETTING_ID, PML.DST_PARAMETER_SETTING_ID 
                FROM TPARAMETER_SETTINGS PS 
	            INNER JOIN TPARAMS_IN_EM_LINKS PML ON PML.SRC_PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                INNER JOIN PARAMETERS AS D ON PS.PARAMETER_SETTING_ID = D.DST_PARAMETER_SETTING_ID
            )
            DELETE FROM TMEASUREMENTS WHERE PARAMETER_SETTING_ID IN (SELECT DST_PARAMETER_SETTING_ID FROM PARAMETERS)");

                // @PARAMETER_ID gets the raw argument, without the DBNull mapping used in the
                // first statement.
                delCommand.Parameters.AddWithValue("@PARAMETER_ID", parameterSettingID);

                delCommand.ExecuteNonQuery();
            }
            finally
            {
                if (delCommand != null)
                {
                    delCommand.Dispose();
                }
            }

            // This step repeats the walk over TPARAMS_IN_MM_LINKS. The two walks are separate, so
            // a chain that switches from an EM link to an MM link is not followed past the switch.
            delCommand = null;
			
            try	
            {
                delCommand = m_TrsConnection.CreateCommand(@"
            WITH PARAMETERS (PARAMETER_SETTING_ID, DST_PARAMETER_SETTING_ID)
            AS
            (
                SELECT PS.PARAMETER_SETTING_ID, PML.DST_PARAMETER_SETTING_ID
                FROM TPARAMETER_SETTINGS PS 
            	INNER JOIN TPARAMS_IN_MM_LINKS PML ON
                    PML.SRC_PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID AND
	                PS.PARAMETER_SETTING_ID = @PARAMETER_ID
                INNER JOIN TPARAMETER_SETTINGS PS2 ON
                    PML.DST_PARAMETER_SETTING_ID = PS2.PARAMETER_SETTING_ID
                UNION ALL
                SELECT PS.PARAMETER_SETTING_ID, PML.DST_PARAMETER_SETTING_ID 
                FROM TPARAMETER_SETTINGS PS 
	            INNER JOIN TPARAMS_IN_MM_LINKS PML ON PML.SRC_PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                INNER JOIN PARAMETERS AS D ON PS.PARAMETER_SETTING_ID = D.DST_PARAMETER_SETTING_ID
            )
            DELETE FROM TMEASUREMENTS WHERE PARAMETER_SETTING_ID IN (SELECT DST_PARAMETER_SETTING_ID FROM PARAMETERS)");

                delCommand.Parameters.AddWithValue("@PARAMETER_ID", parameterSettingID);

                delCommand.ExecuteNonQuery();
            }
            finally
            {
                if (delCommand != null)
                {
                    delCommand.Dispose();
                }
            }
		}
		
		/// <summary>
		/// ??????? ?? TMEASUREMENTS ?????, ? ?????? ?????? ??????? ? ??????? FORMULA_DEPENDENCIES.
		/// </summary>
		/// <param name="channelSettingID">ersid ?????? ?? ?????? TCHANNELS, ?? ???? ???? ??????? ????? ? ??????? TMEASUREMENTS. ?????????? ??????? ???????? ?????????? ?????? ? ?????? ??????? ????????? ?????.</param>
		/// <param name="parameterSettingID">ersid ????????? ?? ?????? TPARAMETERS, ?? ?????? ???? ??????? ????? ? ??????? TMEASUREMENTS.</param>
		private void DeleteDependentFormulasData(Guid channelSettingID, Guid parameterSettingID)
		{
            // Deletes measurements of the formula parameters listed in TFORMULA_DEPENDENCIES for
            // this exact channel and parameter pair, with DISTINCT only trimming the IN list. Both
            // values are compared with =, without the NULL wildcard used in DeleteMeasurementData.
            using (SqlCommand command = m_TrsConnection.CreateCommand(@"
                DELETE
                FROM TMEASUREMENTS
                WHERE PARAMETER_SETTING_ID IN
                (
                    SELECT DISTINCT FD.FORMULA_PARAMETER_SETTING_ID
                    FROM TFORMULA_DEPENDENCIES FD
                    WHERE FD.CHANNEL_SETTING_ID = @ChannelSettingID AND
                        FD.PARAMETER_SETTING_ID = @ParameterSettingID
                )"))
            {
                command.Parameters.AddWithValue("@ChannelSettingID", channelSettingID);
                command.Parameters.AddWithValue("@ParameterSettingID", parameterSettingID);
                // A timeout of 0 lets the delete run without a time limit.
                command.CommandTimeout = 0;

                command.ExecuteNonQuery();
            }
		}

		/// <summary>
		/// ??????? ?? TMEASSUREMENT ??? ????????? ????????????? ? ???????????? ???????????, ?????????? ?? ??????? ? ???????? ????????.
		/// </summary>
		/// <param name="channelSettingID">ersid ?????? ?? ?????? TCHANNELS, ?? ???? ???? ??????? ????? ? ??????? TMEASUREMENTS. ?????????? ??????? ???????? ?????????? ?????? ? ?????? ??????? ????????? ?????.</param>
		private void DeleteRouteLinks(Guid channelSettingID)
		{
            SqlCommand command = null;
			
			try
			{
				// Rows are removed where the channel is on either side of a route link, as routed
				// channel or as sync channel; one @ID value serves both conditions.
				command = m_TrsConnection.CreateCommand(@"
                DELETE FROM TROUTE_CHANNEL_LINKS
                WHERE CHANNEL_SETTING_ID = @ID OR SYNC_CHANNEL_ID = @ID");
                
                // A timeout of 0 means the delete has no time limit.
                command.CommandTimeout = 0;

				command.Parameters.AddWithValue("@id", channelSettingID);
				
				command.ExecuteNonQuery();
			}
			finally
			{
				if (command != null)
				{
					command.Dispose();
				}
			}
		}
	}
}
