/*
 * Resolves a batch of point IDs into PointInfoDO records by running up to three parameterized SQL
 * lookups per point on the base operation's connection. DoExecute drives the loop: each point
 * first gets its element link and machine model, then its machine model from the direct link
 * table, then the element on the requested machine. The three commands are created lazily on first
 * use, reused for every later point, and disposed when the run ends. GetResult returns only the
 * points that resolved to a machine model.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using Zenledor.VDEFacade;
using System.Resources;
using System.Data;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDESrv
{
    class GetPointInfoOperation : BaseOperation
    {
        /// <summary>
        /// Input point IDs, processed in array order. A null array makes the loop throw, which is
        /// reported and rethrown like any other failure.
        /// </summary>
        private readonly Guid[] m_PointID;
        /// <summary>
        /// When this is Guid.Empty, the element-on-machine lookup is skipped and MachineElementID
        /// stays empty.
        /// </summary>
        private readonly Guid m_MachineID;

        private const string READ_ELEMENT_ID =
                            @"SELECT 
                                    pel.ELEMENT_MODEL_IN_MM_SETTING_ID, em.MACHINE_MODEL_SETTING_ID
                              FROM 
                                    TPOINT_ELEMENT_MM_LINKS pel
                                    INNER JOIN TELEMENT_MODEL_IN_MM_SETTINGS em
                                              ON em.ELEMENT_MODEL_IN_MM_SETTING_ID = pel.ELEMENT_MODEL_IN_MM_SETTING_ID
                              WHERE pel.POINT_ID = @PointID";

        private const string READ_MM_ID =
                            @"SELECT 
                                    pml.MACHINE_MODEL_SETTING_ID
                              FROM 
                                    TPOINT_MM_SETTINGS_LINKS pml
                              WHERE pml.POINT_ID = @PointID";

        private const string READ_ELEMENT_MACHINE =
                            @"SELECT e.ELEMENT_ID 
                                FROM TPOINT_ELEMENT_MM_LINKS pel
                                INNER JOIN TELEMENTS e ON e.ELEMENT_MODEL_IN_MM_SETTING_ID = pel.ELEMENT_MODEL_IN_MM_SETTING_ID
                                WHERE pel.POINT_ID = @PointID AND e.MACHINE_ID = @MachineID";

        /// <summary>
        /// Filled by DoExecute. It is set to null when execution fails.
        /// </summary>
        private List<PointInfoDO> m_Result = new List<PointInfoDO>();
        /// <summary>
        /// The three cached commands are shared across loop iterations so each is built and
        /// prepared once per DoExecute, then released by DisposeCommands.
        /// </summary>
        private SqlCommand m_ReadElementIDCmd;
        private SqlCommand m_ReadMachineModelIDCmd;
        private SqlCommand m_ReadElementMachineCmd;

        public GetPointInfoOperation(
                    BaseOperation parentOperation
                    , IDCObject_MainProperties contextObject
                    , Guid machineID
                    , Guid[] pointID
                   ) : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetPointInfoOperation");

            m_PointID = pointID;
            m_MachineID = machineID;
            // Configures the base operation as a structure read with S rights. m_UseSQL marks it
            // as working through m_SQLConnection, which the lookup helpers use.
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            m_CurrentHandler.Rights = ReqRights.S;
            m_OperationAction = OperationActionType.StructRead;
            m_UseSQL = true;
        }

        public override bool GetResult(out object Result)
        {
            // Copies the list, so the result can hold fewer entries than m_PointID; unresolved
            // points are left out.
            Result = m_Result.ToArray();
            return true;
        }
        public override void DoExecute()
        {
            try
            {
                for (int i = 0; i < m_PointID.Length; ++i)
                {
                    PointInfoDO pointInfo = new PointInfoDO();

                    pointInfo.PointID = this.m_PointID[i];
                    // Order matters: this call sets MachineModelID from the element link, and the
                    // next call overwrites it when the point also has a direct machine model link.
                    // For example, element link gives M1 and direct link gives M2, so the stored
                    // model is M2.
                    GetMachineModelElementID(m_PointID[i], pointInfo);
                    GetMachineModelID(m_PointID[i], pointInfo);
                    pointInfo.MachineElementID = GetElementMachine(m_MachineID, m_PointID[i]);
                    
                    // A point with no row in either model query keeps Guid.Empty and is dropped.
                    // With inputs [A, B] where only A has links, the result holds one record.
                    if (pointInfo.MachineModelID != Guid.Empty)
                        m_Result.Add(pointInfo);
                }
            }
            catch (Exception ex)
            {
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                m_Result = null;
                throw;
            }
            finally
            {
                // Runs on success and failure, so a later DoExecute rebuilds the commands from
                // scratch.
                DisposeCommands();
            }
        }

        /// <summary>
        /// Column ordinals that must match the SELECT list order in READ_ELEMENT_ID; the other two
        /// enums play the same role for their queries.
        /// </summary>
        private enum ElementIDIndexes
        {
            ElementMMID = 0
            , MachineModelID = 1
        }
        private enum MachineModelIDIndexes
        {
            MachineModelID = 0
        }

        private enum ElementMachineIndexes
        {
            ElementMachineID = 0
        }

        private void GetMachineModelElementID(Guid pointID, PointInfoDO pointInfo)
        {
            SqlDataReader reader = null;
            try
            {
                if (m_ReadElementIDCmd == null)
                {
                    m_ReadElementIDCmd = new SqlCommand(READ_ELEMENT_ID, m_SQLConnection);
                    // Zero means the command has no time limit.
                    m_ReadElementIDCmd.CommandTimeout = 0;

                    m_ReadElementIDCmd.Parameters.Add(new SqlParameter("PointID", SqlDbType.UniqueIdentifier));
                    m_ReadElementIDCmd.Prepare();
                }
                // Rebinds the prepared parameter per point instead of rebuilding the command.
                m_ReadElementIDCmd.Parameters["PointID"].Value = pointID;

                reader = m_ReadElementIDCmd.ExecuteReader();
                // Only the first row is read. Extra matching rows are ignored, and no row leaves
                // pointInfo's ElementID and MachineModelID unchanged.
                if (reader.Read())
                {
                    pointInfo.ElementID = reader.GetGuid((int)ElementIDIndexes.ElementMMID);
                    pointInfo.MachineModelID = reader.GetGuid((int)ElementIDIndexes.MachineModelID);

                    // Closing the reader before the next command runs on the same connection
                    // matters, because a connection without multiple active result sets allows
                    // only one open reader. Nulling it keeps the finally block from closing it
                    // again.
                    reader.Close();
                    reader = null;
                }
            }
            finally
            {
                // Reached with a live reader when no row was read or an exception occurred.
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
            }
        }

        private void GetMachineModelID(Guid pointID, PointInfoDO pointInfo)
        {
            SqlDataReader reader = null;
            try
            {
                if (m_ReadMachineModelIDCmd == null)
                {
                    m_ReadMachineModelIDCmd = new SqlCommand(READ_MM_ID, m_SQLConnection);
                    m_ReadMachineModelIDCmd.CommandTimeout = 0;

                    m_ReadMachineModelIDCmd.Parameters.Add(new SqlParameter("PointID", SqlDbType.UniqueIdentifier));
                    m_ReadMachineModelIDCmd.Prepare();
                }
                m_ReadMachineModelIDCmd.Parameters["PointID"].Value = pointID;

                reader = m_ReadMachineModelIDCmd.ExecuteReader();
                if (reader.Read())
                {
                    // Overwrites any model already taken from the element link query.
                    pointInfo.MachineModelID = reader.GetGuid((int)MachineModelIDIndexes.MachineModelID);

                    reader.Close();
                    reader = null;
                }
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

        private Guid GetElementMachine(Guid machineID, Guid pointID)
        {
            // Returns without touching the database, so no command is created for an empty
            // machine.
            if (machineID == Guid.Empty)
                return Guid.Empty;

            Guid elementID = Guid.Empty;
            SqlDataReader reader = null;
            try
            {
                if (m_ReadElementMachineCmd == null)
                {
                    m_ReadElementMachineCmd = new SqlCommand(READ_ELEMENT_MACHINE, m_SQLConnection);
                    m_ReadElementMachineCmd.CommandTimeout = 0;

                    m_ReadElementMachineCmd.Parameters.Add(new SqlParameter("@PointID", SqlDbType.UniqueIdentifier));
                    m_ReadElementMachineCmd.Parameters.Add(new SqlParameter("@MachineID", SqlDbType.UniqueIdentifier));
                    m_ReadElementMachineCmd.Prepare();
                }
                m_ReadElementMachineCmd.Parameters["@PointID"].Value = pointID;
                m_ReadElementMachineCmd.Parameters["@MachineID"].Value = machineID;

                reader = m_ReadElementMachineCmd.ExecuteReader();
                // Returns the first matching element, or Guid.Empty when the point has no element
                // on this machine.
                if (reader.Read())
                {
                    elementID = reader.GetGuid((int)ElementMachineIndexes.ElementMachineID);

                    reader.Close();
                    reader = null;
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
            }
            return elementID;
        }

        /// <summary>
        /// Each command is nulled after disposal so the lazy creation checks build a fresh one next
        /// time.
        /// </summary>
        private void DisposeCommands()
        {
            if (m_ReadElementMachineCmd != null)
            {
                m_ReadElementMachineCmd.Dispose();
                m_ReadElementMachineCmd = null;
            }

            if (m_ReadElementIDCmd != null)
            {
                m_ReadElementIDCmd.Dispose();
                m_ReadElementIDCmd = null;
            }

            if (m_ReadMachineModelIDCmd != null)
            {
                m_ReadMachineModelIDCmd.Dispose();
                m_ReadMachineModelIDCmd = null;
            }
        }
    }
}
