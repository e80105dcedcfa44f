/*
 * Saves edits to the families of one machine model inside a single SQL transaction. Each FamilyDO
 * in the supplied array is inserted, deleted, updated or skipped, depending on its Identifier and
 * its IsToDelete and IsChanged flags. DoExecute opens the transaction in m_Transaction, and the
 * helper methods run their commands on it, so all the writes either commit together or are rolled
 * back together when any step throws. Updating a family rewrites its TPARAMETERS_FAMILY_LINKS rows
 * by deleting them and inserting the current Links again. GetResult hands back the same array, in
 * which new families now carry the identifiers assigned while saving.
 */
using System;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDESrv
{
    internal class SetMachineModelFamilyOperation : BaseOperation
    {
        /// <summary>
        /// Written as MACHINE_MODEL_SETTING_ID on every inserted or updated family, which attaches
        /// every family in the array to this one model.
        /// </summary>
        private readonly Guid m_MachineModelId;
        private readonly FamilyDO[] m_familiesDO;
        /// <summary>
        /// Opened by DoExecute before any helper runs. Every helper passes it to its SqlCommand, so
        /// the helpers depend on being called from inside DoExecute's loop.
        /// </summary>
        private SqlTransaction m_Transaction;

        public SetMachineModelFamilyOperation(BaseOperation parentOperation,
                                          IDCObject_MainProperties contextObject,
                                          Guid MachineModelId,
                                          FamilyDO[] familiesDO)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("SetMachineModelFamilyOperation");
            m_MachineModelId = MachineModelId;
            m_familiesDO = familiesDO;
            // Classifies the operation as a structure write and sets the block state and rights
            // that the handler requests for it.
            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            try
            {
                // Every insert, update and delete below is enlisted in this one transaction, so a
                // failure on a later family also undoes the families already saved.
                m_Transaction = m_SQLConnection.BeginTransaction();
                for (int i = 0; i < m_familiesDO.Length; i++)
                {
                    FamilyDO family = m_familiesDO[i];
                    // An empty Identifier marks a new family, and this test comes before
                    // IsToDelete, so a new family flagged for deletion is dropped unwritten.
                    if (family.Properties.Identifier == Guid.Empty)
                    {
                        if (!family.IsToDelete)
                        {
                            AddFamily(family);
                        }
                    }
                    else if (family.IsToDelete)
                    {
                        DeleteFamily(family);
                    }
                    else
                    {
                        // Families reaching here already exist and are not flagged for deletion.
                        // Those where neither the family nor its Properties changed are left
                        // untouched, so their links are not rewritten.
                        if (family.Properties.Identifier != Guid.Empty && !family.IsToDelete)
                        {
                            if (family.IsChanged || family.Properties.IsChanged)
                            {
                                UpdateFamily(family);
                            }
                        }
                    }
                }
                // Reached only after every family in the array has been processed without an
                // exception.
                m_Transaction.Commit();
            }
            catch (Exception ex)
            {

                // m_Transaction is still null if BeginTransaction itself threw, in which case
                // there is nothing to roll back.
                if (m_Transaction != null)
                {
                    m_Transaction.Rollback();
                    m_Transaction = null;
                }
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                // Rethrowing keeps the original stack trace, so the caller sees the failure after
                // it has been reported and the writes undone.
                throw;
            }
        }
        
        private void AddFamily(FamilyDO family)
        {
            // The new Identifier is written onto the caller's object before the insert. AddLinks
            // and GetResult both read it from there, and it stays set even if the transaction is
            // later rolled back.
            family.Properties.Identifier = Guid.NewGuid();
            SqlCommand cmd = null;
            try
            {
                cmd = new SqlCommand(
                    @"INSERT INTO TFAMILY (FAMILY_ID, MACHINE_MODEL_SETTING_ID, NAME, COMMENT, ORDER_NUMBER)
                        VALUES(@Id, @MachineId, @Name, @Comment, @OrderNumber)",
                         m_SQLConnection, m_Transaction);
                cmd.Parameters.AddWithValue("@Id",family.Properties.Identifier);
                cmd.Parameters.AddWithValue("@MachineId",m_MachineModelId);
                cmd.Parameters.AddWithValue("@Name",family.Properties.Name);
                // A null Comments value is bound as DBNull.Value, because a SqlParameter whose
                // Value is null is not sent and the statement would fail for a missing parameter.
                cmd.Parameters.AddWithValue("@Comment",(object)family.Properties.Comments ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@OrderNumber",family.Properties.OrderNumer);
                cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
            // Links are inserted only after the family row exists, and they carry its freshly
            // assigned FAMILY_ID.
            AddLinks(family);
        }

        private void AddLinks(FamilyDO family)
        {
            SqlCommand cmd = null;
            try
            {
                // NEWID() gives each link row its own identifier on the server. One command object
                // is reused for every link.
                cmd = new SqlCommand(@"INSERT INTO TPARAMETERS_FAMILY_LINKS(PARAMETER_FAMILY_LINK_ID,FAMILY_ID, POINT_ID,
                PARAMETER_SETTING_ID, CHANNEL_SETTING_ID,ORDER_NUMBER)
                VALUES(NEWID(),@Id, @PointId, @ParamId, @ChannelId, @OrderNumber)",
                                m_SQLConnection, m_Transaction);

                // An empty Links collection inserts nothing, and the command is never executed.
                foreach (FamilyLinkDO linkDo in family.Links)
                {
                    // AddWithValue appends parameters, so without this Clear the second link would
                    // add duplicate parameter names and its execution would fail.
                    cmd.Parameters.Clear();
                    cmd.Parameters.AddWithValue("@Id",family.Properties.Identifier);
                    cmd.Parameters.AddWithValue("@PointId",linkDo.PointId);
                    cmd.Parameters.AddWithValue("@ParamId",linkDo.ParameterId);
                    cmd.Parameters.AddWithValue("@ChannelId",linkDo.ChannelId);
                    cmd.Parameters.AddWithValue("@OrderNumber",linkDo.OrderNumber);
                    cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
        }

        private void DeleteFamily(FamilyDO family)
        {
            SqlCommand cmd = null;
            try
            {
                // Removes only the TFAMILY row matching the family's Identifier.
                cmd = new SqlCommand(
                    @"DELETE FROM TFAMILY WHERE FAMILY_ID = @Id",
                         m_SQLConnection, m_Transaction);
                cmd.Parameters.AddWithValue("@Id",family.Properties.Identifier);
                cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
        }
        
        private void DeleteLinks(FamilyDO family)
        {
            SqlCommand cmd = null;
            try
            {
                cmd = new SqlCommand(
                    @"DELETE FROM TPARAMETERS_FAMILY_LINKS WHERE FAMILY_ID = @Id",
                         m_SQLConnection, m_Transaction);
                cmd.Parameters.AddWithValue("@Id",family.Properties.Identifier);
                cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
        }

        private void UpdateFamily(FamilyDO family)
        {
            // Old links are removed before the update, and AddLinks reinserts them from Links. The
            // stored links therefore end up matching the collection exactly, including removed or
            // reordered entries.
            DeleteLinks(family);
            SqlCommand cmd = null;
            try
            {
                cmd = new SqlCommand(
                    @"UPDATE TFAMILY
                                SET MACHINE_MODEL_SETTING_ID = @MachineId, NAME = @Name, COMMENT = @Comment, ORDER_NUMBER = @OrderNumber
                                WHERE FAMILY_ID = @Id",
                         m_SQLConnection, m_Transaction);
                cmd.Parameters.AddWithValue("@Id",family.Properties.Identifier);
                cmd.Parameters.AddWithValue("@MachineId",m_MachineModelId);
                cmd.Parameters.AddWithValue("@Name",family.Properties.Name);
                cmd.Parameters.AddWithValue("@Comment",(object)family.Properties.Comments ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@OrderNumber",family.Properties.OrderNumer);
                cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
            AddLinks(family);
        }

        public override bool GetResult(out object Result)
        {
            // Returns the input array itself, so new families now expose the identifiers that
            // AddFamily assigned.
            Result = m_familiesDO;
            return true;
        }
    }
}
