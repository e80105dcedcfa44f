/*
 * Works in one SQL transaction on m_SQLConnection, which every command below shares through
 * m_Transaction. When m_deleteMeasurements is set, it first reads each rotation's stored channel
 * and, if that channel changed, deletes the measurements of the rotation's band parameters and of
 * every parameter derived from them. It then deletes all rotation frequency links of the element
 * and inserts one link per array entry. Any exception rolls the transaction back, is reported and
 * is rethrown, so neither the measurement deletions nor the link changes persist on failure.
 */
using System;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Replaces all rotation frequency links of one machine model element, optionally deleting
    /// measurements whose rotation moved to a different channel.
    /// </summary>
    internal class SetMachineModelRotationOperation : BaseOperation
    {
        /// <summary>
        /// The id matched against ELEMENT_MODEL_IN_MM_SETTING_ID, both when old links are deleted
        /// and when new ones are inserted.
        /// </summary>
        private readonly Guid m_MachineModelElementId;
        private readonly RotationFreqDO[] m_rotationsDO;
        /// <summary>
        /// Created in DoExecute and passed to every command, because SqlClient requires a command
        /// on a connection with a pending local transaction to carry that transaction.
        /// </summary>
        private SqlTransaction m_Transaction;

        /// <summary>
        /// When false, no measurement is deleted and the select and both delete commands are never
        /// created.
        /// </summary>
        private readonly bool m_deleteMeasurements;

        public SetMachineModelRotationOperation(BaseOperation parentOperation,
                                          IDCObject_MainProperties contextObject,
                                          Guid MachineModelElementId,
                                          RotationFreqDO[] rotationsDO, bool deleteMeasurements)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("SetMachineModelRotationOperation");
            m_MachineModelElementId = MachineModelElementId;
            m_rotationsDO = rotationsDO;
            m_deleteMeasurements = deleteMeasurements;
            m_OperationAction = OperationActionType.StructWrite;
            // Same action type, block state and rights as the family write operation, which also
            // changes model structure.
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            m_UseSQL = true;
        }

        public override void DoExecute()
        {

            SqlCommand cmdSel = null;
            SqlCommand cmd2 = null;
            SqlCommand cmd = null;
            SqlCommand deleteParameters = null;
            SqlCommand parameters = null;
            try
            {
                m_Transaction = m_SQLConnection.BeginTransaction();
                // The channel check must run before the links are deleted below, since it reads
                // the old CHANNEL_SETTING_ID from TROTATION_FREQUENCY_LINKS.
                if (m_deleteMeasurements)
                {
                    cmdSel = new SqlCommand(
                            @"SELECT ISNULL(CHANNEL_SETTING_ID, '00000000-0000-0000-0000-000000000000') FROM
                            TROTATION_FREQUENCY_LINKS WHERE ROTATION_SETTING_ID = @ROTATIONID",
                         m_SQLConnection, m_Transaction);

                    deleteParameters = new SqlCommand(@"DELETE FROM TMEASUREMENTS WHERE PARAMETER_SETTING_ID IN 
                        (
                        SELECT BS.PARAMETER_SETTING_ID
                        FROM TRELBAND_SETTINGS RBS
                        INNER JOIN TBAND_SETTINGS BS ON BS.BAND_SETTING_ID = RBS.BAND_SETTING_ID
                        WHERE ROTATION_SETTING_ID = @ROTATIONID
                        )",
                                                      m_SQLConnection, m_Transaction);

                    // Recursive CTE: starts from the band parameters of the rotation and follows
                    // TPARAMS_IN_MM_LINKS from source to destination, so measurements of every
                    // parameter derived from them are deleted too.
                    parameters = new SqlCommand(
                        @"WITH PARAMETERS (PARAMETER_SETTING_ID, DST_PARAMETER_SETTING_ID)
                    AS
                        (
                            SELECT PS.PARAMETER_SETTING_ID, PML.DST_PARAMETER_SETTING_ID
                            FROM TPARAMETER_SETTINGS PS 
                        	INNER JOIN TPARAMS_IN_MM_LINKS PML ON PML.SRC_PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
	                        WHERE PS.PARAMETER_SETTING_ID in
                            (
                                SELECT BS.PARAMETER_SETTING_ID
                                FROM TRELBAND_SETTINGS RBS
                                INNER JOIN TBAND_SETTINGS BS ON BS.BAND_SETTING_ID = RBS.BAND_SETTING_ID
                                WHERE ROTATION_SETTING_ID = @ROTATIONID
                            )
                            UNION ALL
                            SELECT PS.PARAMETER_SETTING_ID, PML.DST_PARAMETER_SETTING_ID 
                            FROM TPARAMETER_SETTINGS PS 
            	            INNER JOIN TPARAMS_IN_MM_LINKS PML ON PML.SRC_PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                            INNER JOIN PARAMETERS AS D ON PS.PARAMETER_SETTING_ID = D.DST_PARAMETER_SETTING_ID
                        )
                        DELETE FROM TMEASUREMENTS WHERE PARAMETER_SETTING_ID IN (SELECT PARAMETER_SETTING_ID FROM PARAMETERS UNION SELECT DST_PARAMETER_SETTING_ID FROM PARAMETERS)",
                                              m_SQLConnection, m_Transaction);

                    // Parameters are created once with a placeholder and only their values are set
                    // per rotation, so the commands are not rebuilt in the loop.
                    deleteParameters.Parameters.AddWithValue("@ROTATIONID", Guid.Empty);
                    parameters.Parameters.AddWithValue("@ROTATIONID", Guid.Empty);
                    cmdSel.Parameters.AddWithValue("@ROTATIONID", Guid.Empty);
                    // The loop must finish before the links are replaced, because each pass
                    // compares against the links stored before this operation.
                    for (int i = 0; i < m_rotationsDO.Length; i++)
                    {
                        RotationFreqDO rotationDO = m_rotationsDO[i];
                        cmdSel.Parameters["@ROTATIONID"].Value = rotationDO.RotationId;
                        // The select filters on ROTATION_SETTING_ID alone, and ExecuteScalar
                        // returns only the first column of the first row it gets.
                        object channelId = cmdSel.ExecuteScalar();
                        // No existing link row gives null, so rotations new to this element never
                        // delete measurements.
                        if (channelId != null)
                        {
                            // ISNULL turns a stored NULL channel into the empty Guid, so the value
                            // always parses. A NULL channel then counts as Guid.Empty: a request
                            // with ChannelId Guid.Empty leaves measurements alone, while any other
                            // ChannelId deletes them.
                            Guid id = new Guid(channelId.ToString());
                            // Measurements are only deleted when the stored channel differs from
                            // the requested one; an unchanged channel keeps its data.
                            if (id != rotationDO.ChannelId)
                            {
                                // The direct delete runs first because the recursive query's
                                // anchor joins TPARAMS_IN_MM_LINKS, so a band parameter with no
                                // outgoing link is not in its set and its measurements would
                                // survive without this command.
                                deleteParameters.Parameters["@ROTATIONID"].Value = rotationDO.RotationId;
                                deleteParameters.ExecuteNonQuery();
                                // Rows the direct delete already removed are simply not found
                                // again, so running both commands is harmless.
                                parameters.Parameters["@ROTATIONID"].Value = rotationDO.RotationId;
                                parameters.ExecuteNonQuery();
                            }
                        }
                    }
                }

                // CreateCommand does not attach the pending transaction, so the next line assigns
                // it before the command executes.
                cmd2 = m_SQLConnection.CreateCommand();
                cmd2.Transaction = m_Transaction;
                
                // Every existing link of the element is removed, so a rotation left out of the
                // array loses its link.
                cmd2.CommandText = @"DELETE FROM TROTATION_FREQUENCY_LINKS 
                                                WHERE ELEMENT_MODEL_IN_MM_SETTING_ID = @MachineModelElementId";
                cmd2.Parameters.AddWithValue("@MachineModelElementId",m_MachineModelElementId);
                // Runs whether or not measurements were deleted, and also when the array is empty.
                cmd2.ExecuteNonQuery();

                cmd = new SqlCommand(
                    @"INSERT INTO TROTATION_FREQUENCY_LINKS(ROTATION_SETTING_ID, CHANNEL_SETTING_ID, ELEMENT_MODEL_IN_MM_SETTING_ID)
                        VALUES (@RotationId, @ChannelId, @MachineModelElementId)",
                                        m_SQLConnection, m_Transaction);

                // The three parameters are added once with placeholder values and overwritten on
                // each pass, so the command keeps exactly three parameters.
                cmd.Parameters.AddWithValue("@RotationId",Guid.Empty);
                cmd.Parameters.AddWithValue("@ChannelId",Guid.Empty);
                cmd.Parameters.AddWithValue("@MachineModelElementId",Guid.Empty);
                // An empty array leaves the element with no rotation frequency links.
                for (int i = 0; i < m_rotationsDO.Length; i++)
                {
                    // Each array entry inserts one row. A RotationId that appears twice is
                    // inserted twice, and if the database rejects a row, the catch rolls back the
                    // whole batch, including the earlier measurement deletions.
                    RotationFreqDO rotationDO = m_rotationsDO[i];
                    cmd.Parameters["@RotationId"].Value = rotationDO.RotationId;
                    cmd.Parameters["@ChannelId"].Value = rotationDO.ChannelId;
                    // The element id is the same on every pass. It is reassigned here only because
                    // the parameter was created with a placeholder.
                    cmd.Parameters["@MachineModelElementId"].Value = m_MachineModelElementId;
                    cmd.ExecuteNonQuery();
                }

                // A commit is reached only when every statement succeeded, so deleted measurements
                // and replaced links are saved together.
                m_Transaction.Commit();
            }
            catch (Exception ex)
            {
                // The transaction is still null when BeginTransaction itself threw, and then there
                // is nothing to roll back.
                if (m_Transaction != null)
                {
                    m_Transaction.Rollback();
                    m_Transaction = null;
                }
                // The plain throw afterwards rethrows the same exception with its original stack
                // trace.
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
            finally
            {
                // Disposal runs after a commit and after a rethrow alike. A command that was never
                // created is still null and is skipped, as the three deletion commands are when
                // m_deleteMeasurements is false.
                if (parameters != null) parameters.Dispose();
                if (deleteParameters != null) deleteParameters.Dispose();
                if (cmdSel != null) cmdSel.Dispose();
                if (cmd2 != null) cmd2.Dispose();
                if (cmd != null) cmd.Dispose();
            }
        }
        
        public override bool GetResult(out object Result)
        {
            // Nothing comes back to the caller. Success is signalled only by DoExecute returning
            // without an exception.
            Result = null;
            return true;
        }
    }
}
