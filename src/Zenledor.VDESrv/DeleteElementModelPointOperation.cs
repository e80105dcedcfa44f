/*
 * Deletes one point from its element model inside a SQL transaction. The SQL batch closes the gap
 * in ORDER_ID among the remaining points of the same element model, deletes the point, and removes
 * parameter links whose destination parameter no longer exists. The batch returns the owning
 * element model ID, which is used to renumber point numbers in each machine model built on that
 * element model before the commit. Wave data is deleted only after the commit succeeds, and any
 * failure is reported with client and database names and then rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.EnterpriseServices;
using System.Runtime.Serialization.Formatters;

using Zenledor.VDFObjects;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Operations used for handling of client requests
    /// </summary>
    internal sealed class DeleteElementModelPointOperation : BaseOperation
    {

        #region Member variables

        /// <summary>
        /// Identifies the row in TPOINT_SETTINGS and TPOINT_EM_SETTINGS_LINKS that the batch works
        /// on.
        /// </summary>
        private readonly Guid m_PointID;

        #endregion

        #region Constructor

        public DeleteElementModelPointOperation(
            BaseOperation parentOperation,
            IDCObject_MainProperties contextObject,
            Guid pointID) : base(parentOperation, contextObject)
        {
            m_PointID = pointID;

            m_OperationName = ResourceLoaderStr.GetString("DeleteElementModelPointOperation");
            m_OperationAction = OperationActionType.StructWrite;

            // The handler requests the structure-write block state and rights E for this write.
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;

            m_UseSQL = true;
        }

        #endregion

        #region BaseOperation overrides

        public override void DoExecute()
        {
            try
            {
                using (SQLTransactConnection trans = new SQLTransactConnection(m_SQLConnection))
                {
                    trans.BeginTransaction();

                    // The UPDATE runs before the DELETE, so orders 1,2,3,4 with point 2 removed
                    // become 1,2,3. The deleted row itself is skipped because its ORDER_ID is not
                    // greater than @OLD_ORDER_ID.
                    using (SqlCommand command = trans.CreateCommand(@"
                    DECLARE @OLD_ORDER_ID INT
                    DECLARE @ELEMENT_MODEL_SETTING_ID UNIQUEIDENTIFIER
                    SELECT @ELEMENT_MODEL_SETTING_ID = ELEMENT_MODEL_SETTING_ID FROM TPOINT_EM_SETTINGS_LINKS
                    WHERE POINT_SETTING_ID = @POINT_ID

                    SELECT @OLD_ORDER_ID = ORDER_ID FROM TPOINT_SETTINGS WHERE POINT_SETTING_ID = @POINT_ID

                    UPDATE TPOINT_SETTINGS
                    SET ORDER_ID = ORDER_ID - 1
                    WHERE 
                        ORDER_ID > @OLD_ORDER_ID
                        AND POINT_SETTING_ID IN 
                        (
                            SELECT POINT_SETTING_ID FROM TPOINT_EM_SETTINGS_LINKS
                            WHERE ELEMENT_MODEL_SETTING_ID = @ELEMENT_MODEL_SETTING_ID
                        )

                    DELETE FROM TPOINT_SETTINGS WHERE POINT_SETTING_ID = @POINT_ID

                    DELETE FROM TPARAMS_IN_EM_LINKS WHERE 
                    DST_PARAMETER_SETTING_ID NOT IN (SELECT PARAMETER_SETTING_ID FROM  TPARAMETER_SETTINGS)
                    SELECT @ELEMENT_MODEL_SETTING_ID"))
                    {
                        // A timeout of 0 lets the batch run with no time limit.
                        command.CommandTimeout = 0;
                        command.Parameters.AddWithValue("@POINT_ID", m_PointID);
                        // The assignment SELECTs, UPDATE and DELETEs produce no rows, so the
                        // scalar is the final SELECT. If the point has no element-model link, the
                        // value is DBNull, which does not parse as a Guid, so the operation fails
                        // before Commit.
                        Guid result = new Guid(command.ExecuteScalar().ToString());

                        //after deletion it is necessary to renumber points in Machine Models
                        List<Guid> machineModels = SetOperationsBase.GetMachineModelsByElementModel(result, trans);
                        foreach (Guid item in machineModels)
                        {
                            SetOperationsBase.RenumberMachineModelPointNumbers(item, trans);
                        }
                    }
                    trans.Commit();
                }

                // This runs outside the transaction and is reached only after the commit.
                DeleteWavesFromFiles.DeleteWaves(m_ContextDataManage.WavesDataManager, m_CurrentHandler, m_ContextObject);
            }
            catch (Exception ex)
            {
                Zenledor.VDEFacade.VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
        }

        #endregion
    }
}
