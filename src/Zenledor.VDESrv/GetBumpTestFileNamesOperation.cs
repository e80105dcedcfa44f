/*
 * Looks up one measurement file path per requested bump-test point of a machine and returns the
 * paths as a string array. DoExecute builds a base folder from the context catalog and the
 * connection's database name, prepares one SQL command, and calls ReadFileName once per point ID.
 * ReadFileName binds fresh parameters, reads the earliest matching Metrological event, and turns
 * its FILENAME into a full path that must exist on disk. Points with no matching event are
 * skipped. Any other failure is reported and aborts the whole operation.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using System.Data.SqlClient;
using System.IO;

namespace Zenledor.VDESrv
{
    internal class GetBumpTestFileNamesOperation : BaseOperation
    {
        private readonly Guid m_MachineID;
        private readonly Guid[] m_bumpTestPointIDs;

        /// <summary>
        /// Stays null when no point produced a file name, and GetResult hands that null back
        /// unchanged.
        /// </summary>
        private string[] m_Result;

        public GetBumpTestFileNamesOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid machineID, Guid[] bumpTestPointIDs)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetBumpTestFileNamesOperation");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;

            m_MachineID = machineID;
            m_bumpTestPointIDs = bumpTestPointIDs;
        }

        public override void DoExecute()
        {
            SqlCommand cmd = null;
            try
            {
                // Base folder that each FILENAME from the database is appended to. It joins the
                // context's DBCatalog, the connected database name and a BumpTest folder.
                string path = string.Format(@"{0}\{1}\{2}\", m_ContextObject.DBCatalog, m_SQLConnection.Database, @"\BumpTest\");
                
                // One command serves every point; ReadFileName swaps its parameters on each call.
                // Because of ORDER BY EVENT_TIME ascending, the first row read is the earliest
                // matching event.
                cmd = new SqlCommand(
                    @"
                    SELECT ME.EVENT_TIME, ME.MACHINE_EVENT_ID, ME.COMMENT, FI.FILENAME  
                        FROM TMACHINE_EVENTS ME
                        INNER JOIN TMEASUREMENTS M ON M.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID 
                        INNER JOIN TMEASUREMENT_FILES_INFO FI ON FI.MEASUREMENT_ID = M.MEASUREMENT_ID 
                    WHERE
                        ME.MACHINE_ID = @MACHINE_ID AND
                        ME.TYPE_EVENT_ID = @TYPE_EVENT_ID 
                        AND M.POINT_ID = @POINT_ID
                    ORDER BY ME.EVENT_TIME", m_SQLConnection);

                List<string> tmpResult = new List<string>();

                for (int i = 0; i < m_bumpTestPointIDs.Length; i++)
                {
                    string fileName = ReadFileName(cmd, path, m_bumpTestPointIDs[i]);
                    // An empty name means the point had no matching event row, so it adds nothing.
                    // For example, points [A, B, C] where only A and C have events give a
                    // two-element result.
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        tmpResult.Add(fileName);
                    }
                }

                // The list is copied into an array only when it is non-empty. With zero names,
                // m_Result keeps its null.
                if (tmpResult.Count > 0)
                {
                    m_Result = new string[tmpResult.Count];
                    int i = 0;
                    foreach (string fileName in tmpResult)
                    {
                        m_Result[i] = fileName;
                        i++;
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

        private string ReadFileName(SqlCommand command, string path, Guid pointID)
        {
            string fileName = string.Empty;

            SqlDataReader dr = null;
            try
            {
                // Parameters must be cleared first because the same command is reused per point.
                // Adding them again without clearing would leave duplicate parameter names.
                command.Parameters.Clear();
                command.Parameters.AddWithValue(@"@MACHINE_ID", m_MachineID);
                command.Parameters.AddWithValue(@"@POINT_ID", pointID);
                command.Parameters.AddWithValue(@"@TYPE_EVENT_ID", MachineEventTypes.Metrological);

                dr = command.ExecuteReader();
                // Only the first row is used, so later events for the same point are ignored. If
                // no row exists, fileName stays empty and is returned without error.
                if (dr.Read())
                {
                    // A DBNull FILENAME becomes an empty string, so a NULL and a blank value both
                    // end up in the same error branch below.
                    fileName = (dr["FILENAME"] is DBNull) ? string.Empty : (string)dr["FILENAME"];

                    if (!string.IsNullOrEmpty(fileName))
                    {
                        fileName = path + fileName;
                        // The joined path must exist on disk, otherwise the point fails with the
                        // cannot-find-file message.
                        if (!File.Exists(fileName))
                        {
                            VDException ex = new VDException(
                               m_OperationName,
                               MessageType.ERROR,
                               -1,
                               "DoExecute",
                                ResourceLoaderStr.GetString("OpGetBumpTestEventErrorCannotFindFile"),
                               ReportType.LOG);
                            throw ex;
                        }
                    }
                    else
                    {
                        VDException ex = new VDException(
                           m_OperationName,
                           MessageType.ERROR,
                           -1,
                           "DoExecute",
                            ResourceLoaderStr.GetString("OpGetBumpTestEventErrorNoDataInDB"),
                           ReportType.LOG);
                        throw ex;
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure is wrapped in a VDSrvException, including the two VDExceptions
                // thrown above. It is reported with the client and database names and rethrown, so
                // DoExecute stops at the first failing point.
                VDSrvException srvEx = new VDSrvException(ex);
                VDException.Report(srvEx, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw srvEx;
            }
            finally
            {
                // The reader is closed before returning, which lets the next point's ExecuteReader
                // run on the same connection.
                if (dr != null)
                {
                    dr.Close();
                    dr.Dispose();
                }
            }

            return fileName;
        }

        public override bool GetResult(out object Result)
        {
            Result = m_Result;

            return true;
        }
    }
}
