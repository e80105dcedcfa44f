/*
 * Collects full paths of the measurement files recorded for operator run-up and coast-down events
 * on one machine, at a given list of points. For each point, the same SQL command is
 * re-parameterised and run, and its rows come back ordered by event time. Each file name is joined
 * to a directory built from the database catalog and database name. A missing file or an empty
 * file name aborts the whole operation with a reported error. The result is null when no files are
 * found, and GetResult returns true either way.
 */
namespace Zenledor.VDESrv
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.IO;
    using Zenledor.DomainObjects;
    using Zenledor.VDEFacade;

    internal class GetAPFRunUpCoastDownFileNamesOperation : BaseOperation
    {
        #region Fields

        private readonly Guid m_MachineID;
        private readonly Guid[] m_deviceAPFPointIDs;
        private string[] m_Result;

        #endregion

        #region Constructor
        public GetAPFRunUpCoastDownFileNamesOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineID, Guid[] pointIDs)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetAPFRunUpCoastDownFileNamesOperation");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;
            m_MachineID = machineID;
            m_deviceAPFPointIDs = pointIDs;
        }

        #endregion

        #region Public methods
        public override void DoExecute()
        {
            SqlCommand cmd = null;
            try
            {
                // Directory prefix for every file name; the FILENAME values from the database are
                // appended to it unchanged.
                string path = String.Format("{0}\\{1}\\{2}\\", m_ContextObject.DBCatalog, m_SQLConnection.Database, @"\DeviceAPF\");
                cmd = new SqlCommand(@"
                    SELECT ME.EVENT_TIME, ME.MACHINE_EVENT_ID, ME.COMMENT, FI.FILENAME  
                        FROM TMACHINE_EVENTS ME
                        INNER JOIN TMEASUREMENTS M ON M.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID 
                        INNER JOIN TMEASUREMENT_FILES_INFO FI ON FI.MEASUREMENT_ID = M.MEASUREMENT_ID 
                    WHERE
                        ME.MACHINE_ID = @MACHINE_ID AND
                        (ME.TYPE_EVENT_ID = @TYPE_EVENT_ID1 OR ME.TYPE_EVENT_ID = @TYPE_EVENT_ID2)
                        AND M.POINT_ID = @POINT_ID
                    ORDER BY ME.EVENT_TIME", m_SQLConnection);


                List<string> fileNames = new List<string>();
                // Names accumulate across points, so the output is grouped by point in input order
                // and sorted by event time within each point.
                for (int i = 0; i < m_deviceAPFPointIDs.Length; ++i)
                {
                    ReadFileNames(cmd, path, m_deviceAPFPointIDs[i], ref fileNames);
                }

                // When no rows match at all, m_Result stays null rather than becoming an empty
                // array.
                if (fileNames.Count > 0)
                {
                    m_Result = new string[fileNames.Count];
                    int i = 0;
                    foreach (string name in fileNames)
                    {
                        m_Result[i] = name;
                        ++i;
                    }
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
        /// Runs the shared command for one point and appends each row's resolved path. Parameters
        /// are cleared first because the same command object is reused for every point.
        /// </summary>
        private void ReadFileNames(SqlCommand command, string path, Guid pointID, ref List<string> fileNames)
        {
            SqlDataReader reader = null;
            try
            {
                command.Parameters.Clear();
                command.Parameters.AddWithValue("@MACHINE_ID", m_MachineID);
                command.Parameters.AddWithValue("@POINT_ID", pointID);
                command.Parameters.AddWithValue("@TYPE_EVENT_ID1", MachineEventTypes.OperatorRunUp);
                command.Parameters.AddWithValue("@TYPE_EVENT_ID2", MachineEventTypes.OperatorCoastDown);

                reader = command.ExecuteReader();
                while (reader.Read())
                {
                    // A NULL column is treated like an empty name and so raises the no-data error
                    // below.
                    string fileName = reader["FILENAME"] is DBNull ? string.Empty : (string)reader["FILENAME"];

                    if (!string.IsNullOrEmpty(fileName))
                    {
                        fileName = path + fileName;
                        if (!File.Exists(fileName))
                        {
                            VDException ex = new VDException(m_OperationName, MessageType.Error, -1, "DoExecute", ResourceLoaderStr.GetString("OpGetAPFDataForStartStopWaysErrorCannotFindFile"), ReportType.Syslog);
                            throw ex;
                        }
                        fileNames.Add(fileName);
                    }
                    else
                    {
                        VDException ex = new VDException(m_OperationName, MessageType.Error, -1, "DoExecute", ResourceLoaderStr.GetString("OpGetAPFDataForStartStopWaysErrorNoDataInDB"), ReportType.Syslog);
                        throw ex;
                    }
                }
            }
            catch (Exception exc)
            {
                // Every failure, including the two raised above, is wrapped, reported and
                // rethrown, so one bad row ends the whole run.
                VDSrvException ex = new VDSrvException(exc);
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw ex;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns true even when m_Result is null.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Result;
            return true;
        }
        #endregion

    }
}
