/*
 * Builds a shaft centre-line trend for one machine and measurement point over an optional time
 * window. The public method reads the point's settings through GetShaftCLConfig. Only when
 * settings exist does it create a ShaftCentralLineDO and let LoadShaftCLTrends fill it from one
 * SQL query. That query pairs the two channel averages taken in the same machine event with an
 * optional tacho reading. The loader copies each row into parallel arrays that share one index,
 * and the unit types from the settings are set after the arrays are loaded.
 */
using System;
using Zenledor.VDEConnectivity;
using System.Data.SqlClient;
using System.Data;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv
{
    static class GetShaftCLData
    {
        #region Public Methods
        /// <summary>
        /// Returns null when GetConfigArcTrend reports no settings; otherwise returns the loaded
        /// object. A beginTime of DateTime.MinValue or an endTime of DateTime.MaxValue leaves that
        /// side of the window open.
        /// </summary>
        public static ShaftCentralLineDO GetArcTrendShaftCLData(SqlConnection connection, Guid m_MachineID, Guid m_PointID, DateTime beginTime, DateTime endTime)
        {
            ShaftCentralLineDO shaftCL = null;
            GetShaftCLConfig config = new GetShaftCLConfig(connection, m_MachineID, m_PointID);
            bool haveConfig;
            Guid channel1SettingID;
            Guid channel2SettingID;
            Guid channel1AverageSettingID;
            Guid channel2AverageSettingID;
            UnitTypes averageUnitTypeID;
            Guid tachoChannelSettingID;
            UnitTypes frequencyUnitTypeID;
            config.GetConfigArcTrend(out haveConfig, out channel1SettingID, out channel2SettingID,
                out channel1AverageSettingID, out channel2AverageSettingID, out averageUnitTypeID,
                out tachoChannelSettingID, out frequencyUnitTypeID);

            if (haveConfig)
            {
                shaftCL = new ShaftCentralLineDO();
                LoadShaftCLTrends(shaftCL, connection, m_MachineID, m_PointID,
                    channel1SettingID, channel2SettingID, channel1AverageSettingID, channel2AverageSettingID,
                    tachoChannelSettingID, beginTime, endTime);
                shaftCL.AverageUnitType = averageUnitTypeID;
                shaftCL.FrequencyUnitType = frequencyUnitTypeID;
            }

            return shaftCL;
        } 
        #endregion

        #region private Methods
        /// <summary>
        /// Загрузка трендов <see cref="ShaftCentralLineDO"/>
        /// </summary>
        private static void LoadShaftCLTrends(ShaftCentralLineDO shaftCL,
            SqlConnection m_SQLConnection, Guid m_MachineID, Guid m_PointID, 
            Guid channel1ID, Guid channel2ID, Guid channel1AverageID, Guid channel2AverageID,
            Guid tachoChannelID, DateTime beginTime, DateTime endTime)
        {
            #region SQL-скрипт

            // The time clauses and the parameters added further down depend on the same
            // comparison. A clause without its parameter would make the command fail, so both must
            // change together.
            string beginDateTimeCondition = beginTime == DateTime.MinValue
                ? string.Empty
                : "AND ME.EVENT_TIME>=@BeginDateTime";

            string endDateTimeCondition = endTime == DateTime.MaxValue
                ? string.Empty
                : "AND ME.EVENT_TIME<=@EndDateTime";

            // Each row is one event time with the channel 1 and channel 2 values recorded for it.
            // The tacho joins are LEFT joins, so events with no tacho measurement still appear,
            // with VALUE_RPM null. GROUP BY with MAX merges several tacho values for the same time
            // and value pair into one row. Rows come back in time order, so the arrays built below
            // are sorted by time.
            string sqlCmd = string.Format(@"
                SELECT
	                ME.EVENT_TIME, PV_C1.VALUE AS VALUE_C1, PV_C2.VALUE AS VALUE_C2, MAX(PV_RPM.VALUE) AS VALUE_RPM
                FROM TMACHINE_EVENTS ME
                INNER JOIN TMEASUREMENTS M_C1 ON M_C1.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID
                INNER JOIN TPARAM_VALUES PV_C1 ON PV_C1.MEASUREMENT_ID = M_C1.MEASUREMENT_ID
                INNER JOIN TMEASUREMENTS M_C2 ON M_C2.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID
                INNER JOIN TPARAM_VALUES PV_C2 ON PV_C2.MEASUREMENT_ID = M_C2.MEASUREMENT_ID
                LEFT JOIN TMEASUREMENTS M_RPM ON M_RPM.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID AND M_RPM.CHANNEL_SETTING_ID = @TACHO_CHANNEL_ID
                LEFT JOIN TPARAM_VALUES PV_RPM ON PV_RPM.MEASUREMENT_ID = M_RPM.MEASUREMENT_ID
                WHERE
                    ME.MACHINE_ID = @MACHINE_ID AND
	                --AVERAGE1
                    M_C1.POINT_ID = @POINT_ID AND
                    M_C1.CHANNEL_SETTING_ID = @CHANNEL1_ID AND
                    M_C1.PARAMETER_SETTING_ID =  @CHANNEL1_AVERAGE_ID AND
	                --AVERAGE2
                    M_C2.POINT_ID = @POINT_ID AND
                    M_C2.CHANNEL_SETTING_ID = @CHANNEL2_ID AND
                    M_C2.PARAMETER_SETTING_ID =  @CHANNEL2_AVERAGE_ID AND
	                --TACHO
	                (M_RPM.CHANNEL_SETTING_ID =  @TACHO_CHANNEL_ID OR PV_RPM.VALUE IS NULL)
                    {0}
                    {1}
                GROUP BY ME.EVENT_TIME, PV_C1.VALUE, PV_C2.VALUE 
                ORDER BY ME.EVENT_TIME", beginDateTimeCondition, endDateTimeCondition);

            #endregion

            SqlCommand cmd = null;
            SqlDataAdapter da = null;
            DataSet ds = null;

            try
            {
                cmd = new SqlCommand(sqlCmd, m_SQLConnection);
                // Zero removes the command time limit, so a long range can run as long as the
                // server takes.
                cmd.CommandTimeout = 0;
                cmd.Parameters.AddWithValue("@MACHINE_ID", m_MachineID);
                cmd.Parameters.AddWithValue("@POINT_ID", m_PointID);
                cmd.Parameters.AddWithValue("@CHANNEL1_ID", channel1ID);
                cmd.Parameters.AddWithValue("@CHANNEL2_ID", channel2ID);
                cmd.Parameters.AddWithValue("@CHANNEL1_AVERAGE_ID", channel1AverageID);
                cmd.Parameters.AddWithValue("@CHANNEL2_AVERAGE_ID", channel2AverageID);
                cmd.Parameters.AddWithValue("@TACHO_CHANNEL_ID", tachoChannelID);

                if (beginTime != DateTime.MinValue)
                {
                    cmd.Parameters.AddWithValue("@BeginDateTime", beginTime);
                }

                if (endTime != DateTime.MaxValue)
                {
                    cmd.Parameters.AddWithValue("@EndDateTime", endTime);
                }

                da = new SqlDataAdapter(cmd);
                ds = new DataSet();
                da.Fill(ds);

                // Every array is sized to the row count, so index i means the same event in all
                // four. An empty result gives arrays of length zero.
                DataTable dt = ds.Tables[0];
                shaftCL.Channel1Average = new Single[dt.Rows.Count];
                shaftCL.Channel2Average = new Single[dt.Rows.Count];
                shaftCL.Date = new double[dt.Rows.Count];
                shaftCL.Frequency = new Single[dt.Rows.Count];

                bool addDataWithFrequency = false;
                bool notAllRowsHaveTacho = false;

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // The unboxing casts succeed only when the column holds a Single, which is
                    // what a SQL real column returns. A double, or a DBNull from a null value,
                    // throws InvalidCastException.
                    shaftCL.Channel1Average[i] = (float)dt.Rows[i]["VALUE_C1"];
                    shaftCL.Channel2Average[i] = (float)dt.Rows[i]["VALUE_C2"];

                    if (dt.Rows[i]["VALUE_RPM"] != DBNull.Value)
                    {
                        shaftCL.Frequency[i] = (float)dt.Rows[i]["VALUE_RPM"];
                        addDataWithFrequency = true;
                    }
                    else
                    {
                        notAllRowsHaveTacho = true;
                    }

                    // The time is stored as an OLE Automation date: whole days since 30 December
                    // 1899 plus the time as a fraction, so noon adds 0.5.
                    shaftCL.Date[i] = ((DateTime)dt.Rows[i]["EVENT_TIME"]).ToOADate();
                }

                // How the arrays end up depends on the tacho values. If all rows have one,
                // everything is kept. If none has one, only Frequency is emptied. With a mix, for
                // example 3 rows of which 2 have RPM, all four arrays become zero-length.
                if (notAllRowsHaveTacho)
                {
                    if (addDataWithFrequency)
                    {
                        shaftCL.Channel1Average = new Single[0];
                        shaftCL.Channel2Average = new Single[0];
                        shaftCL.Date = new double[0];
                    }

                    shaftCL.Frequency = new Single[0];
                }
            }
            finally
            {
                // Only objects created here are disposed. The connection belongs to the caller and
                // is left as it was passed in.
                if (ds != null)
                {
                    ds.Dispose();
                }

                if (da != null)
                {
                    da.Dispose();
                }

                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        } 
        #endregion
    }
}
