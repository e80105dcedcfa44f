/*
 * Deletes a single online device model row by id with one parameterized statement, without an
 * explicit transaction. Errors are reported and rethrown, and the command is always disposed.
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
    //Delete Online Device Settings
    //=========================================================================
    internal class DeleteOnLineDeviceModelOperation : BaseOperation
    {
        /// <summary>
        /// Primary key of the TONLINE_DEVICE_MODELS row to remove.
        /// </summary>
        readonly Guid m_DeviceId;

        /// <summary>
        /// Sets up a structural write needing BlockForStructWrite and rights E over SQL.
        /// </summary>
        public DeleteOnLineDeviceModelOperation(BaseOperation parentOperation,
                    IDCObject_MainProperties contextObject, Guid deviceModelId)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("DeleteOnLineDeviceOperation");
            m_DeviceId = deviceModelId;
            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            SqlCommand command = null;

            try
            {

                //Create the command and set its properties
                command = new SqlCommand("DELETE FROM dbo.TONLINE_DEVICE_MODELS WHERE ONLINE_DEVICE_MODEL_ID = @Id", this.m_SQLConnection);
                // If no row has this id, the DELETE simply affects zero rows and no error is
                // raised.
                command.Parameters.AddWithValue("@Id", m_DeviceId);

                //Execute the command
                command.ExecuteNonQuery();
                
            }
            catch (Exception e)
            {
                // Reports with the client and database names, then rethrows with the original
                // stack.
                VDException.Report(e, this.m_CurrentHandler.CurrentClientHandler.ClientName, this.m_ContextObject.DBName);
                throw;
            }
            finally
            {
                // Disposed on both paths; the shared connection stays open.
                if (command != null) command.Dispose();
            }
            
        }

        /// <summary>
        /// Nothing to return: Result is null and the call always succeeds.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = null;
            return true;
        }
    }
}
