/*
 * Deletes a machine model setting together with the online device models linked to it. One
 * two-statement batch runs under a local transaction on the operation's connection. Device models
 * are chosen through TONL_DEV_MODEL_MM_SETTING_LINKS by the model id and deleted before the
 * TMACHINE_MODEL_SETTINGS row. On any exception the transaction is rolled back if it was started,
 * the error is reported and rethrown, and the command is disposed in finally.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using Guid=System.Guid;

namespace Zenledor.VDESrv
{
    //=========================================================================
    //Delete Machine Model Settings
    //=========================================================================
    internal class DeleteMachineModelOperation : BaseOperation
    {
        /// <summary>
        /// Id of the TMACHINE_MODEL_SETTINGS row to delete; the same value also selects the linked
        /// device models.
        /// </summary>
        readonly Guid m_MachineId = Guid.Empty;

        /// <summary>
        /// Configures a structural write that requests BlockForStructWrite and rights E, and uses
        /// SQL.
        /// </summary>
        public DeleteMachineModelOperation(BaseOperation parentOperation,
            IDCObject_MainProperties contextObject, Guid machineId)
            :base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("DeleteMachineModelOperation");
            m_MachineId = machineId;
            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            // Both are declared outside the try so that the catch can roll back and the finally
            // can dispose them.
            SqlTransaction tr = null;
            SqlCommand command = null;

            try
            {
                //Create the command and set its properties
                command = new SqlCommand(
                        @"

                    DELETE FROM
                        TONLINE_DEVICE_MODELS
                    WHERE 
                        ONLINE_DEVICE_MODEL_ID IN
                            (SELECT 
                                ODMMMS.ONLINE_DEVICE_MODEL_ID
                             FROM
                                TONL_DEV_MODEL_MM_SETTING_LINKS ODMMMS
                             WHERE
                                ODMMMS.MACHINE_MODEL_SETTING_ID=@Id
                            )


                    DELETE FROM 
                        TMACHINE_MODEL_SETTINGS 
                    WHERE 
                        MACHINE_MODEL_SETTING_ID=@Id", this.m_SQLConnection);
                // The single @Id parameter serves both DELETE statements in the batch.
                command.Parameters.AddWithValue("@Id", m_MachineId);

                //Start a local transaction for the selected connection object
                tr = this.m_SQLConnection.BeginTransaction();

                //Assign transaction object for a pending local transactino
                command.Transaction = tr;

                //Execute the command
                command.ExecuteNonQuery();

                // Both deletes become permanent together here; a failure before this point leaves
                // neither applied.
                tr.Commit();
            }
            catch (Exception e)
            {
                // tr is still null if the failure came before BeginTransaction returned, and then
                // there is nothing to roll back.
                if (tr != null)
                {
                    tr.Rollback();
                }

                // Reports with the client and database names and rethrows after the rollback.
                VDException.Report(e, this.m_CurrentHandler.CurrentClientHandler.ClientName, this.m_ContextObject.DBName);
                throw;
            }
            finally
            {
                // The command is disposed on success and on failure; the connection itself is left
                // open for the caller.
                if (command != null) command.Dispose();
            }
        }

        public override bool GetResult(out object Result)
        {
            Result = null;
            return true;
        }
    }
}
