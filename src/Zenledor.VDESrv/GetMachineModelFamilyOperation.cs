/*
 * Reads the families of one machine model and their parameter links in two queries on the same
 * connection. The first query fills both a list, which keeps the order, and a dictionary keyed by
 * family id. The second query reads every link of the model and attaches each one to its family
 * through that dictionary. GetResult returns the array stored at the end of DoExecute.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Reads the families of a machine model (TFAMILY) with their parameter links
    /// (TPARAMETERS_FAMILY_LINKS), as SetMachineModelFamilyOperation writes them; families and
    /// links come in their order numbers.
    /// </summary>
    internal class GetMachineModelFamilyOperation : BaseOperation
    {
        private readonly Guid m_MachineModelId;
        /// <summary>
        /// Starts empty, so GetResult returns an array even when DoExecute has not run or has
        /// failed.
        /// </summary>
        private FamilyDO[] m_Families = new FamilyDO[0];

        public GetMachineModelFamilyOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid MachineModelId)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetMachineModelFamilyOperation");
            m_MachineModelId = MachineModelId;
            m_OperationAction = OperationActionType.StructRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            m_CurrentHandler.Rights = ReqRights.S;
            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            // These are declared outside the try so that the finally block can close whichever
            // reader and command are open when a read throws.
            SqlCommand cmd = null;
            SqlDataReader reader = null;
            try
            {
                List<FamilyDO> families = new List<FamilyDO>();
                Dictionary<Guid, FamilyDO> familiesById = new Dictionary<Guid, FamilyDO>();

                cmd = new SqlCommand(
                    @"SELECT FAMILY_ID, NAME, COMMENT, ORDER_NUMBER FROM TFAMILY(NOLOCK)
                        WHERE MACHINE_MODEL_SETTING_ID = @MachineModelId ORDER BY ORDER_NUMBER", m_SQLConnection);
                cmd.Parameters.AddWithValue("@MachineModelId", m_MachineModelId);
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    FamilyDO family = new FamilyDO();
                    family.Properties.Identifier = reader.GetGuid(0);
                    family.Properties.Name = reader.IsDBNull(1) ? string.Empty : reader.GetString(1);
                    family.Properties.Comments = reader.IsDBNull(2) ? string.Empty : reader.GetString(2);
                    // A NULL order number becomes 0.
                    family.Properties.OrderNumer = reader.IsDBNull(3) ? 0 : reader.GetInt32(3);
                    families.Add(family);
                    // The indexer overwrites an earlier entry with the same id, while the list
                    // keeps both families; links then go only to the last one.
                    familiesById[family.Properties.Identifier] = family;
                }
                // The first reader must be closed before the second command runs, since a
                // connection without multiple active result sets allows only one open reader.
                reader.Close();
                cmd.Dispose();

                cmd = new SqlCommand(
                    @"SELECT PFL.FAMILY_ID, PFL.POINT_ID, PFL.CHANNEL_SETTING_ID, PFL.PARAMETER_SETTING_ID, PFL.ORDER_NUMBER
                        FROM TPARAMETERS_FAMILY_LINKS(NOLOCK) PFL
                            JOIN TFAMILY(NOLOCK) F ON PFL.FAMILY_ID = F.FAMILY_ID
                        WHERE F.MACHINE_MODEL_SETTING_ID = @MachineModelId
                        ORDER BY PFL.FAMILY_ID, PFL.ORDER_NUMBER", m_SQLConnection);
                cmd.Parameters.AddWithValue("@MachineModelId", m_MachineModelId);
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    FamilyDO family;
                    // A link row whose family was not read in the first query is skipped.
                    if (!familiesById.TryGetValue(reader.GetGuid(0), out family))
                        continue;
                    FamilyLinkDO link = new FamilyLinkDO();
                    // Each NULL id becomes Guid.Empty, and a NULL order number becomes 0.
                    link.PointId = reader.IsDBNull(1) ? Guid.Empty : reader.GetGuid(1);
                    link.ChannelId = reader.IsDBNull(2) ? Guid.Empty : reader.GetGuid(2);
                    link.ParameterId = reader.IsDBNull(3) ? Guid.Empty : reader.GetGuid(3);
                    link.OrderNumber = reader.IsDBNull(4) ? 0 : reader.GetInt32(4);
                    link.ResetChanges();
                    family.Links.Add(link);
                }

                // The change state is reset only after all links have been added, so building the
                // families does not count as an edit.
                foreach (FamilyDO family in families)
                {
                    family.Properties.ResetChangeFlag();
                    family.ResetChanges();
                }
                m_Families = families.ToArray();
            }
            catch (Exception ex)
            {
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
            finally
            {
                // Closing a reader that is already closed and disposing a command twice do no
                // harm, so this cleanup is safe after the explicit close above.
                if (reader != null)
                    reader.Close();
                if (cmd != null)
                    cmd.Dispose();
            }
        }

        /// <summary>
        /// The array is always returned; false means the model has no families.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Families;
            return m_Families.Length != 0;
        }
    }
}
