/*
 * Lists the rotation-frequency links of one element placement in a machine model, as pairs of
 * rotation setting id and channel setting id read from TROTATION_FREQUENCY_LINKS. DoExecute
 * replaces the result array with one entry per returned row. GetResult hands that array back and
 * returns false when it is empty.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using ParameterProps = Zenledor.DomainObjects.ParameterProperties;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDESrv
{
    #region Operations

    #region GetMachineModelRotationsOperation
    internal class GetMachineModelRotationOperation : BaseOperation
    {
        /// <summary>
        /// Starts as an empty array, so GetResult called before DoExecute returns an empty array
        /// and false instead of null.
        /// </summary>
        private RotationFreqDO[] m_rotationsDO = new RotationFreqDO[0];
        private readonly Guid m_MachineModelElementId = Guid.Empty;


        public GetMachineModelRotationOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid MachineModelElementId)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetMachineModelRotationOperation");
            m_MachineModelElementId = MachineModelElementId;
            m_OperationAction = OperationActionType.StructRead;

            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            m_CurrentHandler.Rights = ReqRights.S;
            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            SqlCommand cmd = null;
            try
            {
                // SELECT * is used and the two needed columns are then found by name, so any other
                // columns and their order in the table do not matter.
                cmd = new SqlCommand(@"SELECT *
                        FROM TROTATION_FREQUENCY_LINKS(NOLOCK) 
                        WHERE ELEMENT_MODEL_IN_MM_SETTING_ID = @MachineModelElementId", m_SQLConnection);
                cmd.Parameters.AddWithValue("@MachineModelElementId", m_MachineModelElementId);

                DataSet ds = new DataSet();
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(ds);

                DataTable tbl = ds.Tables["Table"];
                int rotationIdIndex = GetColIndex(tbl, "ROTATION_SETTING_ID");
                int channelIdIndex = GetColIndex(tbl, "CHANNEL_SETTING_ID");

                // The array is sized to the row count: 4 links give 4 entries, filled in row
                // order.
                m_rotationsDO = new RotationFreqDO[tbl.Rows.Count];
                for (int i = 0; i < tbl.Rows.Count; i++)
                {
                    DataRow row = tbl.Rows[i];
                    if (row != null)
                    {
                        m_rotationsDO[i] = new RotationFreqDO();
                        m_rotationsDO[i].RotationId = (Guid)row.ItemArray[rotationIdIndex];
                        m_rotationsDO[i].ChannelId = (Guid)row.ItemArray[channelIdIndex];
                    }
                }

            }
            catch (Exception exc)
            {
                VDException.Report(exc, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }

        }


        public override bool GetResult(out object Result)
        {
            Result = m_rotationsDO;
            // False only means no links were found; Result is still set to the empty array.
            return m_rotationsDO.Length != 0;
        }

        /// <summary>
        /// Throws a DataError VDSrvException when either expected column is missing, before any
        /// entry is built.
        /// </summary>
        private int GetColIndex(DataTable tbl, string ColName)
        {
            int ColIndex = tbl.Columns.IndexOf(ColName);
            if (ColIndex == -1)
            {
                throw new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName, m_OperationName, MessageType.DataError,
                                                          -1, "GetColIndex", ResourceLoaderStr.GetString("InvalidColumn"), ReportType.Error);
            }
            return ColIndex;
        }
    }
    #endregion

    #endregion
}
