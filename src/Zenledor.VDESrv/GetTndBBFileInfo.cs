/*
 * Builds full paths of trend and black-box data files and sorts stored machine events by how they
 * overlap a time interval, all by SQL queries on a caller-supplied open connection. The three
 * file-name methods share one scheme: a folder prefix is built from the catalog, the connection's
 * database name and a Trends or BlackBox subfolder chosen by the event type. That prefix is put in
 * front of FILENAME values reached by joining measurements to their file-info rows.
 * CheckMeasurementExists instead fills a caller-owned dictionary with event IDs and an overlap
 * code. Each method creates and disposes its own command and reader, while the connection stays
 * open and belongs to the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    static class GetTndBBFileInfo
    {
        #region get

        /// <summary>
        /// Returns the path of the file for one point's measurement within one event, using only
        /// the first row the query returns. With no matching row ExecuteScalar yields null, and
        /// concatenating null leaves just the folder prefix.
        /// </summary>
        public static string GetFileName(string dbCatalog, SqlConnection connection, Guid eventID, 
            Guid pointID, MachineEventTypes eventType)
        {
            string fileName = string.Empty;

            // Example: catalog Cat, database Plant1, trend type and stored name a.dat give
            // Cat\Plant1\Trends\a.dat. Any other event type leaves the prefix empty, so the stored
            // name comes back unchanged.
            if (eventType == MachineEventTypes.t_evnTrend)
                fileName = dbCatalog + "\\" + connection.Database + "\\Trends\\";
            else if (eventType == MachineEventTypes.t_evnBB)
                fileName = dbCatalog + "\\" + connection.Database + "\\BlackBox\\";

            SqlCommand cmd = null;
	        try
	        {
                cmd = new SqlCommand(@"
                    SELECT TOP 1 FI.FILENAME
                    FROM TMEASUREMENTS M
                    INNER JOIN TMEASUREMENT_FILES_INFO FI ON FI.MEASUREMENT_ID = M.MEASUREMENT_ID
                    WHERE
                        M.MACHINE_EVENT_ID = @MACHINE_EVENT_ID AND
                        M.POINT_ID = @POINT_ID", connection);
	            // A timeout of 0 lets the query run with no time limit, which matters for large
	            // measurement tables.
	            cmd.CommandTimeout = 0;
	            cmd.Parameters.AddWithValue("@MACHINE_EVENT_ID", eventID);
	            cmd.Parameters.AddWithValue("@POINT_ID", pointID);

	            // The stored name is only a file name; the folder prefix chosen above supplies the
	            // directory part.
	            string fileNameFromDB = (string)cmd.ExecuteScalar();
	            return fileName + fileNameFromDB;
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
        /// Lists each distinct file of one event, but only when the event's stored TYPE_EVENT_ID
        /// equals machineEventType. A mismatched type gives an empty list, not an error.
        /// </summary>
        public static List<string> GetFileNames(string dbCatalog, SqlConnection connection, Guid eventID, MachineEventTypes machineEventType)
        {
            string fileName = string.Empty;

            if (machineEventType == MachineEventTypes.t_evnTrend)
                fileName = dbCatalog + "\\" + connection.Database + "\\Trends\\";
            else if (machineEventType == MachineEventTypes.t_evnBB)
                fileName = dbCatalog + "\\" + connection.Database + "\\BlackBox\\";

            SqlCommand cmd = null;
            SqlDataReader reader = null;
	        try
	        {
                cmd = new SqlCommand(@"
                    SELECT DISTINCT(FI.FILENAME)
                    FROM TMACHINE_EVENTS ME
                    INNER JOIN TMEASUREMENTS M ON M.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID
                    INNER JOIN TMEASUREMENT_FILES_INFO FI ON FI.MEASUREMENT_ID = M.MEASUREMENT_ID
                    WHERE
                        ME.MACHINE_EVENT_ID = @MACHINE_EVENT_ID AND
                        ME.TYPE_EVENT_ID = @EVENT_TYPE", connection);
	            cmd.CommandTimeout = 0;
	            cmd.Parameters.AddWithValue("@MACHINE_EVENT_ID", eventID);
	            // The enum value itself is sent and compared with TYPE_EVENT_ID, so its numeric
	            // values must match the ids stored in the table.
	            cmd.Parameters.AddWithValue("@EVENT_TYPE", machineEventType);

                List<string> list = new List<string>();
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    // The column value is concatenated, which converts it to text; DISTINCT in the
                    // query keeps each file name once.
                    list.Add(fileName + reader["FILENAME"]);
                }
                return list;
	        }
	        finally
	        {
	            if (reader != null)
	            {
	                reader.Close();
	                reader.Dispose();
	            }
	            if (cmd != null)
	            {
	                cmd.Dispose();
	            }
	        }
        }

        /// <summary>
        /// Lists the distinct files of all events of one machine and type whose EVENT_TIME falls in
        /// the inclusive range from dateFrom to dateTo.
        /// </summary>
        public static List<string> GetMachineFileNames(string dbCatalog, SqlConnection connection, Guid machineID, MachineEventTypes machineEventType, DateTime dateFrom, DateTime dateTo)
        {
            string fileName = string.Empty;

            if (machineEventType == MachineEventTypes.t_evnTrend)
                fileName = dbCatalog + "\\" + connection.Database + "\\Trends\\";
            else if (machineEventType == MachineEventTypes.t_evnBB)
                fileName = dbCatalog + "\\" + connection.Database + "\\BlackBox\\";

            SqlCommand cmd = null;
            SqlDataReader reader = null;
            try
            {
                cmd = new SqlCommand(@"
                    SELECT DISTINCT(FI.FILENAME)
                    FROM TMACHINE_EVENTS ME
                    INNER JOIN TMEASUREMENTS M ON M.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID
                    INNER JOIN TMEASUREMENT_FILES_INFO FI ON FI.MEASUREMENT_ID = M.MEASUREMENT_ID
                    WHERE
                        ME.MACHINE_ID = @MACHINE_ID AND
                        ME.TYPE_EVENT_ID = @TYPE_EVENT_ID AND
                        ME.EVENT_TIME >= ISNULL(@DATE_FROM, ME.EVENT_TIME) AND
                        ME.EVENT_TIME <= ISNULL(@DATE_TO, ME.EVENT_TIME)", connection);
                cmd.CommandTimeout = 0;
                cmd.Parameters.AddWithValue("@MACHINE_ID", machineID);
                cmd.Parameters.AddWithValue("@TYPE_EVENT_ID", machineEventType);

                // DateTime.MinValue means no lower bound. Sending NULL makes ISNULL substitute the
                // row's own EVENT_TIME, so the test passes for each row that has a time. The
                // parameter gets an explicit SQL type because DBNull carries none.
                if (dateFrom != DateTime.MinValue)
                {
                    cmd.Parameters.AddWithValue("@DATE_FROM", dateFrom);
                }
                else
                {
                    cmd.Parameters.Add("@DATE_FROM", SqlDbType.DateTime);
                    cmd.Parameters["@DATE_FROM"].Value = DBNull.Value; 
                }

                // DateTime.MaxValue likewise means no upper bound. Example: MinValue with MaxValue
                // returns the files of every event of the machine and type.
                if (dateTo != DateTime.MaxValue)
                {
                    cmd.Parameters.AddWithValue("@DATE_TO", dateTo);
                }
                else
                {
                    cmd.Parameters.Add("@DATE_TO", SqlDbType.DateTime);
                    cmd.Parameters["@DATE_TO"].Value = DBNull.Value;
                }

                List<string> list = new List<string>();
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    list.Add(fileName + reader["FILENAME"]);
                }
                return list;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Sorts existing events of the same machine and type against the interval eventTime to
        /// eventEndTime. If any event covers the whole interval, only those covering events are
        /// returned, with code 0. Otherwise partly overlapping events get code 1 and events lying
        /// inside the interval get code 2. Example for 10:00–11:00: 9:00–12:00 gives 0 and hides
        /// the rest; without it, 9:00–10:30 gives 1, 10:15–10:45 gives 2, and 9:00–10:00 is left
        /// out because the overlap tests are strict.
        /// </summary>
        public static void CheckMeasurementExists(SqlConnection connection, Guid machineID, MachineEventTypes machineEventType,
            DateTime eventTime, DateTime eventEndTime, Dictionary<Guid, short> measurementsInDB)
        {
            SqlCommand cmd = null;
            SqlDataReader reader = null;
            try
            {
                cmd = new SqlCommand(@"
                    IF((SELECT COUNT(*)
	                    FROM TMACHINE_EVENTS ME
	                    WHERE
		                    ME.TYPE_EVENT_ID = @EVENT_TYPE AND
		                    ME.MACHINE_ID = @MACHINE_ID AND
		                    ME.EVENT_TIME <= @EVENT_TIME AND
		                    ME.EVENT_END_TIME >= @EVENT_END_TIME) = 0)
                        BEGIN
	                        --Нет трендов больше чем добавляемый
	                        --Пересекающиеся тренды
	                        SELECT *, '1' AS TYPE_TREND 
	                        FROM TMACHINE_EVENTS ME
	                        WHERE 
		                        ME.TYPE_EVENT_ID = @EVENT_TYPE AND
		                        ME.MACHINE_ID = @MACHINE_ID AND

		                        ((ME.EVENT_TIME < @EVENT_TIME AND
		                        ME.EVENT_END_TIME < @EVENT_END_TIME AND
		                        ME.EVENT_END_TIME > @EVENT_TIME) 
		                        OR
		                        (ME.EVENT_TIME > @EVENT_TIME AND
		                        ME.EVENT_END_TIME > @EVENT_END_TIME AND
		                        ME.EVENT_TIME < @EVENT_END_TIME))
                        	
	                        UNION
                        	
	                        --Тренды внутри
	                        SELECT *, '2' AS TYPE_TREND 
	                        FROM TMACHINE_EVENTS ME
	                        WHERE 
		                        ME.TYPE_EVENT_ID = @EVENT_TYPE AND
		                        ME.MACHINE_ID = @MACHINE_ID AND
		                        ME.EVENT_TIME >= @EVENT_TIME AND
		                        ME.EVENT_END_TIME <= @EVENT_END_TIME
                        END
                        ELSE
                        BEGIN
	                        --Тренды, которые равны или больше
	                        SELECT *, '0' AS TYPE_TREND 
	                        FROM TMACHINE_EVENTS ME
	                        WHERE 
		                        ME.TYPE_EVENT_ID = @EVENT_TYPE AND
		                        ME.MACHINE_ID = @MACHINE_ID AND
		                        ME.EVENT_TIME <= @EVENT_TIME AND
		                        ME.EVENT_END_TIME >= @EVENT_END_TIME
                        END", connection);
                cmd.CommandTimeout = 0;
                cmd.Parameters.AddWithValue("@EVENT_TIME", eventTime);
                cmd.Parameters.AddWithValue("@EVENT_END_TIME", eventEndTime);
                cmd.Parameters.AddWithValue("@EVENT_TYPE", machineEventType);
                cmd.Parameters.AddWithValue("@MACHINE_ID", machineID);

                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    // TYPE_TREND comes back as a text literal, so it is parsed into a short; a
                    // NULL would become short.MinValue.
                    short typeTrend = reader["TYPE_TREND"] != DBNull.Value
                                          ? Convert.ToInt16(reader["TYPE_TREND"].ToString())
                                          : short.MinValue;

                    Guid meID = reader["MACHINE_EVENT_ID"] != DBNull.Value
                                    ? new Guid(reader["MACHINE_EVENT_ID"].ToString())
                                    : Guid.Empty;
                    // Dictionary.Add throws on a key already present, so the caller's dictionary
                    // must not already hold any returned event ID. The UNION branches cannot
                    // return the same row, because their time conditions exclude each other.
                    measurementsInDB.Add(meID, typeTrend);
                }
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
            }
        }

        #endregion
    }
}
