/*
 * Removes one element from a machine model inside a single SQL transaction. It first reads the
 * element's parent machine model id, then deletes the element row. It then renumbers the model's
 * remaining elements into a dense 1..n ORDER_NUMBER sequence and has
 * RenumberMachineModelPointNumbers rework the model's point numbers on the same connection. After
 * the commit, DeleteWaves runs outside the transaction. Failures are reported with the client and
 * database names and then rethrown.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using Guid=System.Guid;

namespace Zenledor.VDESrv
{
    //=========================================================================
	//Delete Machine Model Element Settings
	//=========================================================================
    internal class DeleteMachineModelElementOperation : BaseOperation
    {
        /// <summary>
        /// Id of the ELEMENT_MODEL_IN_MM_SETTINGS row to delete, set once by the constructor.
        /// </summary>
        readonly Guid m_ElementId = Guid.Empty;

        /// <summary>
        /// Marks the operation as a structural write: it requests BlockForStructWrite and rights E,
        /// and works through the SQL connection.
        /// </summary>
        public DeleteMachineModelElementOperation(BaseOperation parentOperation, 
            IDCObject_MainProperties contextObject, Guid elementId)
            :base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("DeleteMachineModelElementOperation");
            m_ElementId = elementId;
            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            try
            {
                using(SQLTransactConnection conn=new SQLTransactConnection( m_SQLConnection))
                {
                    conn.BeginTransaction();

                    // Stays empty until the lookup below fills it; both the reorder query and the
                    // point renumbering are keyed on this parent id.
                    Guid machineId=Guid.Empty;
                   
                    // The parent lookup has to run before the DELETE, because once the row is gone
                    // nothing links the element back to its machine model.
                    using(SqlCommand command = conn.CreateCommand("SELECT MACHINE_MODEL_SETTING_ID FROM dbo.TELEMENT_MODEL_IN_MM_SETTINGS " +
                        @"WHERE ELEMENT_MODEL_IN_MM_SETTING_ID = @Id"))
                    {
                        command.Parameters.AddWithValue("@Id", m_ElementId);
                        SqlDataAdapter da = new SqlDataAdapter(command);
                        DataSet ds = new DataSet();
                        da.Fill(ds);

                        DataTable dt = ds.Tables["Table"];

                        int col_MachineModelId = GetOperationBase.GetColumnIndex(dt, "MACHINE_MODEL_SETTING_ID");

                        // For an unknown element id the method returns here. Nothing is deleted,
                        // the transaction is never committed, and DeleteWaves is not reached.
                        if (dt.Rows.Count == 0 || dt.Rows[0] == null)
                        {
                            return;
                        }

                        // The value is cast straight to Guid, so the column must hold a non-NULL
                        // uniqueidentifier for this row.
                        machineId = (Guid)dt.Rows[0].ItemArray[col_MachineModelId];
                    }

                    using(SqlCommand command = conn.CreateCommand("DELETE FROM dbo.TELEMENT_MODEL_IN_MM_SETTINGS WHERE ELEMENT_MODEL_IN_MM_SETTING_ID = @Id"))
                    {
                        command.Parameters.AddWithValue("@Id", m_ElementId);

                       command.ExecuteNonQuery();
                    }

                    // Numbering restarts at 1 so the survivors close the gap. For example, orders
                    // 1,2,4,5 left after deleting order 3 become 1,2,3,4.
                    int orderNumber = 1;
                    List<KeyValuePair<Guid, int>> lstOrder = new List<KeyValuePair<Guid, int>>();

                    // Ascending ORDER_NUMBER keeps the surviving elements in their existing
                    // relative order while they are renumbered.
                    using(SqlCommand command = conn.CreateCommand(@"SELECT ELEMENT_MODEL_IN_MM_SETTING_ID FROM dbo.TELEMENT_MODEL_IN_MM_SETTINGS
                        WHERE MACHINE_MODEL_SETTING_ID = @Id ORDER BY ORDER_NUMBER ASC"))
                    {
                        command.Parameters.AddWithValue("@Id", machineId);
                        SqlDataAdapter da = new SqlDataAdapter(command);
                        DataSet ds = new DataSet();
                        da.Fill(ds);

                        DataTable dt = ds.Tables["Table"];

                        int col_ElementId = GetOperationBase.GetColumnIndex(dt, "ELEMENT_MODEL_IN_MM_SETTING_ID");

                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            if (dt.Rows[i] == null)
                            {
                                continue;
                            }

                            Guid elementId = (Guid)dt.Rows[i].ItemArray[col_ElementId];
                            lstOrder.Add(new KeyValuePair<Guid, int>(elementId, orderNumber++));
                        }
                    }

                    // One UPDATE command is reused for every element; it runs inside the
                    // transaction that the command was created from.
                    using(SqlCommand command = conn.CreateCommand(@"UPDATE TELEMENT_MODEL_IN_MM_SETTINGS SET ORDER_NUMBER = @OrderNumber
                    WHERE ELEMENT_MODEL_IN_MM_SETTING_ID = @ElementId"))
                    {
                        foreach (KeyValuePair<Guid, int> element in lstOrder)
                        {
                            // AddWithValue appends to the collection, so the parameters are
                            // cleared on each pass to avoid piling up duplicate names.
                            command.Parameters.Clear();
                            command.Parameters.AddWithValue("@OrderNumber", element.Value);
                            command.Parameters.AddWithValue("@ElementId", element.Key);
                            command.ExecuteNonQuery();
                        }
                    }

                    // Runs on the same transactional connection, so the commit covers the delete,
                    // the reorder and the point renumbering together.
                    SetOperationsBase.RenumberMachineModelPointNumbers(machineId, conn);
                    conn.Commit();

                }

                // Delete infowaves used in the embeded module even if they are not defined there
                DeleteWavesFromFiles.DeleteWaves(m_ContextDataManage.WavesDataManager, 
                    this.m_CurrentHandler, this.m_ContextObject);
            }
            catch (Exception e)
            {
                // Reports the error with the client and database names. The bare throw then
                // rethrows it with its original stack.
                VDException.Report(e, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
        }

        /// <summary>
        /// This operation produces no data: Result is always null and the call always returns true.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = null;
            return true;
        }
    }
}
