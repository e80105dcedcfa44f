/*
 * Finds the earliest bump-test event recorded for one machine and point, then fills a single
 * result object in two stages. DoExecute runs a query joining events, measurements and measurement
 * file records and copies the first row's time, ID and comment. It then builds a path from the
 * catalog and database name and has ReadBumpTestDataFile copy the file's header and spectrum
 * values into the same object. GetResult should be called after DoExecute, since it returns
 * whatever the object holds at that moment.
 */
namespace Zenledor.VDESrv
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.IO;
    using Zenledor.VDEConnectivity;
    using Zenledor.DomainObjects;
    using Zenledor.VDEFacade;
    using Zenledor.Astd3DataFiles;
    using Astd3DataFileLib;

    /// <summary>
    /// Returns the earliest bump-test event for the machine and point, plus the spectrum data read
    /// from its file.
    /// </summary>
    internal class GetBumpTestEventOperation : BaseOperation
    {
        #region Fields

        private readonly Guid m_MachineID;
        private readonly Guid m_PointID;
        /// <summary>
        /// Created with the operation and filled in place by DoExecute and ReadBumpTestDataFile, so
        /// fields that were never reached keep their default values.
        /// </summary>
        private readonly BumpTestDataDO m_Result = new BumpTestDataDO();

        #endregion

        #region Constructor
        public GetBumpTestEventOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineID, Guid pointID)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetBumpTestEventOperation");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;
            m_MachineID = machineID;
            m_PointID = pointID;
        }

        #endregion

        #region Public methods
        public override void DoExecute()
        {
            SqlCommand cmd = null;
            SqlDataReader reader = null;
            try
            {
                // The third argument already contains backslashes, so the path holds doubled
                // separators around BumpTest.
                string path = String.Format("{0}\\{1}\\{2}\\", m_ContextObject.DBCatalog, m_SQLConnection.Database, @"\BumpTest\");
                cmd = new SqlCommand(@"
                    SELECT ME.EVENT_TIME, ME.MACHINE_EVENT_ID, ME.COMMENT, FI.FILENAME  
                        FROM TMACHINE_EVENTS ME
                        INNER JOIN TMEASUREMENTS M ON M.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID 
                        INNER JOIN TMEASUREMENT_FILES_INFO FI ON FI.MEASUREMENT_ID = M.MEASUREMENT_ID 
                    WHERE
                        ME.MACHINE_ID = @MACHINE_ID AND
                        ME.TYPE_EVENT_ID = @TYPE_EVENT_ID 
                        AND M.POINT_ID = @POINT_ID
                    ORDER BY ME.EVENT_TIME", m_SQLConnection);
                // A timeout of 0 lets the query run without a time limit.
                cmd.CommandTimeout = 0;
                cmd.Parameters.AddWithValue("@MACHINE_ID", m_MachineID);
                cmd.Parameters.AddWithValue("@POINT_ID", m_PointID);
                cmd.Parameters.AddWithValue("@TYPE_EVENT_ID", MachineEventTypes.BumpTest);

                reader = cmd.ExecuteReader();
                // Only the first row is used, which is the oldest event given the ORDER BY
                // EVENT_TIME. With no rows, the result keeps its default values.
                if (reader.Read())
                {
                    m_Result.EventTime = (DateTime)reader["EVENT_TIME"];
                    m_Result.EventId = (Guid)reader["MACHINE_EVENT_ID"];
                    // A NULL comment is stored as an empty string, so the result never carries a
                    // null comment read from the database.
                    m_Result.Comment = reader["COMMENT"] is DBNull ? string.Empty : (string)reader["COMMENT"];

                    string fileName = reader["FILENAME"] is DBNull ? string.Empty : (string)reader["FILENAME"];

                    // An empty filename or a missing file throws. The catch below reports the
                    // error and rethrows it wrapped.
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        // For example, with catalog C:\Data and database Plant1, path is
                        // C:\Data\Plant1\\BumpTest\\, and the file a.dat becomes
                        // C:\Data\Plant1\\BumpTest\\a.dat.
                        fileName = path + fileName;
                        if (File.Exists(fileName))
                        {
                            ReadBumpTestDataFile(fileName);
                        }
                        else
                        {
                            VDException ex = new VDException(m_OperationName, MessageType.Error, -1, "DoExecute", ResourceLoaderStr.GetString("OpGetBumpTestEventErrorCannotFindFile"), ReportType.Syslog);
                            throw ex;
                        }
                    }
                    else
                    {
                        VDException ex = new VDException(m_OperationName, MessageType.Error, -1, "DoExecute", ResourceLoaderStr.GetString("OpGetBumpTestEventErrorNoDataInDB"), ReportType.Syslog);
                        throw ex;
                    }
                }
            }
            catch (Exception exc)
            {
                // Both the VDExceptions thrown above and SQL or file errors pass through here, so
                // callers always receive a VDSrvException built from the caught exception, after
                // it has been reported with the client and database names.
                VDSrvException ex = new VDSrvException(exc);
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw ex;
            }
            finally
            {
                if (reader != null)
                {
                    // The reader is closed before the command is disposed. Doing this in finally
                    // frees the connection even when the file step throws, because an open reader
                    // keeps the connection busy for other commands.
                    reader.Close();
                    reader.Dispose();
                }
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }

        }

        public override bool GetResult(out object Result)
        {
            Result = m_Result;
            // This always returns true, even when no event row matched or DoExecute failed, so
            // callers cannot use the return value to tell whether an event was found.
            return true;
        }

        /// <summary>
        /// Copies the header and spectrum values from the file. The file is closed in finally even
        /// if a read fails.
        /// </summary>
        private void ReadBumpTestDataFile(string FileName)
        {
            Astd3BumpDeviceDataFile hFile = null;
            try
            {
                hFile = new Astd3BumpDeviceDataFile();
                hFile.Open(FileName, E_ASTD3_FILE_OPEN_MODE.FOM_READ);
                // The values are read one by one after Open. If a property getter throws, the
                // fields set before it keep their new values and the rest keep their previous
                // ones, and the error reaches DoExecute's catch.
                m_Result.HasHummerData = hFile.HasHummerData;
                m_Result.MeashurmentTime = hFile.MeashurmentTime;
                m_Result.UnitType = hFile.UnitType;
                m_Result.HighFreq = hFile.HighFreq;
                m_Result.LowFreq = hFile.LowFreq;
                m_Result.SpectrumAmplitudes = hFile.SpectrumAmpl;
                m_Result.SpectrumLinesToHighFreq = hFile.SpectrumLinesToHighFreq;
            }
            finally
            {
                if (hFile != null)
                {
                    hFile.Close(); ;
                }
            }
        }

        #endregion
    }
}
