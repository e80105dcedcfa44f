using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data.SqlClient;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Writes the points of one element model, the way SetMachineModelsPointsOperation writes the
    /// points of a machine model: new points are inserted, changed points updated and points
    /// marked IsToDelete deleted, all in one transaction. The channels and signals of a point are
    /// written by SetPointSignalsOperation, so they are not touched here.
    /// </summary>
    class SetElementModelPointsOperation : BaseOperation
    {
        /// <summary>
        /// Set only in the constructor. New points are linked to this model.
        /// </summary>
        private readonly Guid m_ElementModelId = Guid.Empty;
        private readonly ModelPointsDO m_arrModelPoints;
        /// <summary>
        /// When true, every point is inserted as a new row, and the change and delete flags are
        /// ignored.
        /// </summary>
        private readonly bool m_AllCreateNew;

        private readonly List<ModelPointDO> m_Added = new List<ModelPointDO>();
        private readonly List<ModelPointDO> m_Updated = new List<ModelPointDO>();
        private readonly List<Guid> m_Deleted = new List<Guid>();

        private double m_NumberSteps = 0;
        private double m_OneStepPercents = 0;
        private double m_CurrentPercents = 0;
        private AsyncOperation m_AsyncOp = null;
        private SQLTransactConnection m_TrsConnection = null;

        /// <summary>
        /// Asks for a structure write lock and E rights, and runs against SQL.
        /// </summary>
        public SetElementModelPointsOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid elementModelId, ModelPointsDO arrModelPoints, bool allCreateNew)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("SetElementModelPointsOperation");
            m_ElementModelId = elementModelId;
            m_arrModelPoints = arrModelPoints;
            m_AllCreateNew = allCreateNew;
            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            m_UseSQL = true;
        }
        protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp)
        {
            m_AsyncOp = asyncOp;

            m_CurrentPercents = m_OneStepPercents = 0;
            Exception error = null;

            try
            {
                SendProgress(0, asyncOp, ResourceLoaderStr.GetString("OpSetModelPointsConfigStructure"));
                if (!m_AllCreateNew)
                {
                    ProcessPointsDOs();
                }
                else
                {
                    ProcessPointsDOsAllCreateNew();
                }

                // Ninety-five percent of the bar is shared evenly among the points queued above.
                m_OneStepPercents = 95.0 / m_NumberSteps;
                if (IsStopped())
                {
                    return;
                }
                SendProgress((int)m_CurrentPercents, asyncOp, ResourceLoaderStr.GetString("OpSetModelPointsConfigDelete"));

                // All deletes, inserts, updates and the renumbering of the machine models run in
                // this one transaction. A return on stop leaves the block before Commit.
                using (m_TrsConnection = new SQLTransactConnection(m_SQLConnection))
                {
                    m_TrsConnection.BeginTransaction();

                    DeleteDOs();
                    if (IsStopped())
                    {
                        return;
                    }

                    SendProgress((int)m_CurrentPercents, asyncOp, ResourceLoaderStr.GetString("OpSetModelPointsConfigCreate"));
                    AddDOs();
                    if (IsStopped())
                    {
                        return;
                    }

                    UpdateDOs();
                    if (IsStopped())
                    {
                        return;
                    }

                    // The point numbers of every machine model built on this element model follow
                    // the element model's points, as after AddElementModelPointOperation and
                    // DeleteElementModelPointOperation.
                    List<Guid> machineModels = SetOperationsBase.GetMachineModelsByElementModel(m_ElementModelId, m_TrsConnection);
                    foreach (Guid mmID in machineModels)
                    {
                        SetOperationsBase.RenumberMachineModelPointNumbers(mmID, m_TrsConnection);
                    }

                    SendProgress((int)m_CurrentPercents, asyncOp, ResourceLoaderStr.GetString("OpSetModelPointsConfigUpdate"));

                    m_TrsConnection.Commit();
                }
                m_TrsConnection = null;

                // Runs only after the commit succeeds and outside the transaction.
                DeleteWavesFromFiles.DeleteWaves(m_ContextDataManage.WavesDataManager, m_CurrentHandler, m_ContextObject);

                SendProgress(99, asyncOp, ResourceLoaderStr.GetString("OpSetModelPointsConfigEnd"));

            }
            catch (Exception e)
            {
                error = e;
                VDException.Report(e, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
            }
            finally
            {
                Complete(error, asyncOp);
            }

        }
        /// <summary>
        /// This operation returns no data; success or failure is reported through Complete.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = null;
            return true;
        }

        /// <summary>
        /// Sorts every point into the added, updated or deleted set, and counts one progress step
        /// for each queued point. An empty Identifier marks a new point, a set IsToDelete flag on a
        /// stored point a delete, and a change flag on the point or its properties an update.
        /// </summary>
        protected void ProcessPointsDOs()
        {
            for (int iPoint = 0; iPoint < m_arrModelPoints.ModelPoints.Length; ++iPoint)
            {
                ModelPointDO modelPointDO = m_arrModelPoints.ModelPoints[iPoint];
                if (modelPointDO.Properties.Identifier == Guid.Empty)
                {
                    m_Added.Add(modelPointDO);
                    ++m_NumberSteps;
                }
                else if (modelPointDO.Properties.Identifier != Guid.Empty &&
                    (modelPointDO.IsChanged ||
                    modelPointDO.Properties.IsChanged) &&
                    !modelPointDO.IsToDelete)
                {
                    m_Updated.Add(modelPointDO);
                    ++m_NumberSteps;
                }
                else if (modelPointDO.Properties.Identifier != Guid.Empty && modelPointDO.IsToDelete)
                {
                    m_Deleted.Add(modelPointDO.Properties.Identifier);
                    ++m_NumberSteps;
                }
            }
        }

        /// <summary>
        /// Copy mode. Every point is inserted as new whatever its flags are. Identifiers are
        /// cleared here, on the caller's objects, so that AddDOs gives them fresh Guids.
        /// </summary>
        protected void ProcessPointsDOsAllCreateNew()
        {
            for (int iPoint = 0; iPoint < m_arrModelPoints.ModelPoints.Length; ++iPoint)
            {
                ModelPointDO modelPointDO = m_arrModelPoints.ModelPoints[iPoint];
                modelPointDO.Properties.Identifier = Guid.Empty;
                m_Added.Add(modelPointDO);
                ++m_NumberSteps;
            }
        }

        /// <summary>
        /// Deletes each point with the statement of DeleteElementModelPointOperation: the later
        /// points of the element model move up by one, and the parameter links left without a
        /// parameter are removed.
        /// </summary>
        protected void DeleteDOs()
        {
            using (SqlCommand sqlCommDelStructPoints = m_TrsConnection.CreateCommand(@"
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
                    DST_PARAMETER_SETTING_ID NOT IN (SELECT PARAMETER_SETTING_ID FROM  TPARAMETER_SETTINGS)"))
            {
                sqlCommDelStructPoints.CommandTimeout = 0;
                for (int iDel = 0; iDel < m_Deleted.Count; ++iDel)
                {
                    sqlCommDelStructPoints.Parameters.Clear();
                    sqlCommDelStructPoints.Parameters.AddWithValue("@POINT_ID", m_Deleted[iDel]);
                    sqlCommDelStructPoints.ExecuteNonQuery();

                    m_CurrentPercents += m_OneStepPercents;
                    if (IsStopped())
                    {
                        return;
                    }
                    SendProgress((int)m_CurrentPercents, m_AsyncOp, ResourceLoaderStr.GetString("OpSetModelPointsConfigCreate"));
                }
            }
        }

        /// <summary>
        /// Inserts each new point's settings row and its link to the element model, then gives
        /// every machine built on the element model its copy of the point (AttachMPToMachine, as in
        /// AddElementModelPointOperation). The new id is written back into the point's properties.
        /// </summary>
        protected void AddDOs()
        {
            using (SqlCommand sqlCommNewPointStruct = m_TrsConnection.CreateCommand(
                    @"INSERT INTO TPOINT_SETTINGS(POINT_SETTING_ID, NAME, SUFFIX, COMMENT, ORDER_ID)
                VALUES(@PointSettingId, @Name, @Suffix, @Comment, @OrderId)"))
            using (SqlCommand sqlCommNewPointElementModelLink = m_TrsConnection.CreateCommand(
                @"INSERT INTO TPOINT_EM_SETTINGS_LINKS(ELEMENT_MODEL_SETTING_ID, POINT_SETTING_ID)
                VALUES(@ElementModelId, @PointSettingId)"))
            using (AttachMPToMachine attachPointToMachine = new AttachMPToMachine(m_TrsConnection))
            {
                sqlCommNewPointStruct.CommandTimeout = 0;
                sqlCommNewPointElementModelLink.CommandTimeout = 0;
                foreach (ModelPointDO modelPointDO in m_Added)
                {
                    modelPointDO.Properties.Identifier = Guid.NewGuid();
                    sqlCommNewPointStruct.Parameters.Clear();
                    sqlCommNewPointStruct.Parameters.AddWithValue("@PointSettingId", modelPointDO.Properties.Identifier);
                    sqlCommNewPointStruct.Parameters.AddWithValue("@Name", modelPointDO.Properties.Name);
                    sqlCommNewPointStruct.Parameters.AddWithValue("@Suffix", modelPointDO.Properties.Suffix);
                    sqlCommNewPointStruct.Parameters.AddWithValue("@Comment", modelPointDO.Properties.Comments);
                    sqlCommNewPointStruct.Parameters.AddWithValue("@OrderId", modelPointDO.Properties.PointOrderNumber);
                    sqlCommNewPointStruct.ExecuteNonQuery();

                    sqlCommNewPointElementModelLink.Parameters.Clear();
                    sqlCommNewPointElementModelLink.Parameters.AddWithValue("@ElementModelId", m_ElementModelId);
                    sqlCommNewPointElementModelLink.Parameters.AddWithValue("@PointSettingId", modelPointDO.Properties.Identifier);
                    sqlCommNewPointElementModelLink.ExecuteNonQuery();

                    // Reads the link row written just above, so it must come after it.
                    attachPointToMachine.Attach(modelPointDO.Properties.Identifier);

                    m_CurrentPercents += m_OneStepPercents;
                    if (IsStopped())
                    {
                        return;
                    }
                    SendProgress((int)m_CurrentPercents, m_AsyncOp, ResourceLoaderStr.GetString("OpSetModelPointsConfigCreate"));
                }
            }
        }

        /// <summary>
        /// Updates the settings row of each changed point.
        /// </summary>
        protected void UpdateDOs()
        {
            using (SqlCommand sqlCommUpdateStructPoint = m_TrsConnection.CreateCommand(
                @"UPDATE TPOINT_SETTINGS
                        SET NAME = @Name, SUFFIX = @Suffix, COMMENT = @Comment, ORDER_ID = @OrderId
                        WHERE POINT_SETTING_ID = @PointSettingId"))
            {
                sqlCommUpdateStructPoint.CommandTimeout = 0;
                foreach (ModelPointDO modelPointDO in m_Updated)
                {
                    sqlCommUpdateStructPoint.Parameters.Clear();
                    sqlCommUpdateStructPoint.Parameters.AddWithValue("@PointSettingId", modelPointDO.Properties.Identifier);
                    sqlCommUpdateStructPoint.Parameters.AddWithValue("@Name", modelPointDO.Properties.Name);
                    sqlCommUpdateStructPoint.Parameters.AddWithValue("@Suffix", modelPointDO.Properties.Suffix);
                    sqlCommUpdateStructPoint.Parameters.AddWithValue("@Comment", modelPointDO.Properties.Comments);
                    sqlCommUpdateStructPoint.Parameters.AddWithValue("@OrderId", modelPointDO.Properties.PointOrderNumber);
                    sqlCommUpdateStructPoint.ExecuteNonQuery();

                    m_CurrentPercents += m_OneStepPercents;
                    if (IsStopped())
                    {
                        return;
                    }
                    SendProgress((int)m_CurrentPercents, m_AsyncOp, ResourceLoaderStr.GetString("OpSetModelPointsConfigCreate"));
                }
            }
        }
    }
}
