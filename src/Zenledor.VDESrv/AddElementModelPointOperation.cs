/*
 * Adds a new point setting to an element model and creates a matching point in every machine model
 * that uses that element model, all inside one SQL transaction. DoExecute opens the transaction
 * connection, and GetDefaultPointName, CreateElementModelPoint and AttachMPToMachine all share it,
 * so they work only while it is open. The new point's id and name are set on m_Result first. The
 * setting is then inserted and linked, per-machine points are created, and the affected machine
 * models are renumbered before the single commit. GetResult hands back m_Result, which is cleared
 * if any step throws.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using Zenledor.VDEConnectivity;
using Zenledor.VDECommon;
using Zenledor.VDFObjects;
using Zenledor.VDEFacade;
using System.Data;

namespace Zenledor.VDESrv
{
    internal sealed class AddElementModelPointOperation : BaseOperation
    {
        /// <summary>
        /// Filled in during DoExecute: the id and name before the insert, the order number after
        /// it. It is set to null when execution fails.
        /// </summary>
        private VDEFacade.ModelPointDO m_Result;

        /// <summary>
        /// Created at the start of DoExecute and disposed when it ends, so the helper methods can
        /// only run from inside DoExecute.
        /// </summary>
        private SQLTransactConnection m_TrsConnection;

        /// <summary>
        /// Created on the transaction connection so the per-machine inserts belong to the same
        /// transaction as the point setting.
        /// </summary>
        private AttachMPToMachine m_AttachPointToMachine;        

        private readonly Guid m_ElementModelID = Guid.Empty;


        public AddElementModelPointOperation(BaseOperation parentOperation,
            IDCObject_MainProperties contextObject,
            Guid elementModelId)
            : base(parentOperation, contextObject)
        {
            m_ElementModelID = elementModelId;

            m_OperationName = ResourceLoaderStr.GetString("AddElementModelPointOperation");
            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            m_UseSQL = true;
        }

        public override bool GetResult(out Object Result)
        {
            // Always reports success. Result is null if DoExecute has not run or has failed.
            Result = m_Result;
            return true;
        }

        public override void DoExecute()
        {
            try
            {
                // Every later command goes through this connection, so the setting insert, the
                // per-machine points and the renumbering are all committed by the single Commit
                // below.
                m_TrsConnection = new SQLTransactConnection(m_SQLConnection);
                m_TrsConnection.BeginTransaction();

                m_Result = new VDEFacade.ModelPointDO();
                // The id is generated here, not by the database, because the same value is needed
                // as the insert parameter and as the key passed to Attach.
                m_Result.Properties.Identifier = Guid.NewGuid();
                // The name must be chosen before CreateElementModelPoint, which inserts it.
                m_Result.Properties.Name = GetDefaultPointName();
                
                
                CreateElementModelPoint();

                m_AttachPointToMachine = new AttachMPToMachine(m_TrsConnection);
                // Must follow CreateElementModelPoint. The attach SQL finds the element model
                // through the TPOINT_EM_SETTINGS_LINKS row that the insert created; without that
                // row the cursor matches no machines and nothing is added.
                m_AttachPointToMachine.Attach(m_Result.Properties.Identifier);

                // Points added by Attach carry POINT_NUMBER -1. Each machine model that contains
                // this element model is passed to RenumberMachineModelPointNumbers on the same
                // transaction.
                List<Guid> machineModels = SetOperationsBase.GetMachineModelsByElementModel(m_ElementModelID, m_TrsConnection);
                foreach (Guid mmID in machineModels)
                {
                    SetOperationsBase.RenumberMachineModelPointNumbers(mmID, m_TrsConnection);
                }

                // Reached only when every step above succeeded; an exception skips it.
                m_TrsConnection.Commit();
            }
            catch (Exception rEx)
            {
                if (m_TrsConnection != null)
                {
                    // The connection is disposed without Commit, and the field is nulled so the
                    // finally block does not dispose it again.
                    m_TrsConnection.Dispose();
                    m_TrsConnection = null;
                }

                VDException.Report(rEx,
                    m_CurrentHandler.CurrentClientHandler.ClientName,
                    m_ContextObject.DBName);

                m_Result = null;
                throw;
            }
            finally
            {
                if (m_TrsConnection != null)
                {
                    m_TrsConnection.Dispose();
                    m_TrsConnection = null;
                }
            }
        }

        /// <summary>
        /// Collects the names of all points already linked to the element model. It then returns
        /// the first resource-formatted name, counting i from 1, that is not among them. For
        /// example, if the names formatted with 1 and 2 exist but 3 does not, the result uses 3,
        /// even if higher numbers are taken. Matching is exact and case-sensitive.
        /// </summary>
        private string GetDefaultPointName()
        {
            List<string> existingNames = new List<string>();

            string result = string.Empty;

            SqlCommand comm = null;
            SqlDataReader dr = null;

            try
            {
                comm = m_TrsConnection.CreateCommand(
                @"
                SELECT PS.NAME
                FROM TPOINT_EM_SETTINGS_LINKS PEMSL
                INNER JOIN TPOINT_SETTINGS PS ON PS.POINT_SETTING_ID = PEMSL.POINT_SETTING_ID
                WHERE PEMSL.ELEMENT_MODEL_SETTING_ID = @ELEMENT_ID");

                // A timeout of 0 lets the command wait without limit.
                comm.CommandTimeout = 0;
                comm.Parameters.AddWithValue("@ELEMENT_ID", m_ElementModelID);

                dr = comm.ExecuteReader();
                while (dr.Read())
                {
                    // A NULL name from the database is stored as an empty string.
                    existingNames.Add(dr[0].ToString());
                }

                int i = 1;
                while (string.IsNullOrEmpty(result))
                {
                    string newName = string.Format(
                        ResourceLoaderStr.GetString("AddElementModelPointOperationDefaultPointName"), i);

                    if (!existingNames.Contains(newName))
                    {
                        result = newName;
                    }

                    i++;
                }
            }
            finally
            {
                if (comm != null)
                {
                    comm.Dispose();
                }
                if (dr != null)
                {
                    dr.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Runs one batch that sets ORDER_ID to the highest existing order among the element
        /// model's points plus one, or 1 when there are none. For example, orders 1, 2 and 5 give
        /// 6. The batch then inserts the setting with an empty suffix and comment, links it to the
        /// element model, and returns ORDER_ID through the final SELECT, which ExecuteScalar reads.
        /// </summary>
        private void CreateElementModelPoint()
        {
            SqlCommand comm = null;

            try
            {
                comm = m_TrsConnection.CreateCommand(
                            @"
                            declare @ORDER_ID INT
                            SELECT @ORDER_ID = ISNULL(MAX(PS.ORDER_ID), 0) + 1

                            FROM TPOINT_EM_SETTINGS_LINKS PEMSL
                            INNER JOIN TPOINT_SETTINGS PS ON PS.POINT_SETTING_ID = PEMSL.POINT_SETTING_ID
                            WHERE PEMSL.ELEMENT_MODEL_SETTING_ID = @ELEMENT_ID

                            -- ДОБАВЛЕНИЕ НАСТРОЕК ТОЧКИ                
                            INSERT INTO TPOINT_SETTINGS(POINT_SETTING_ID, NAME, SUFFIX, COMMENT, ORDER_ID)
                            VALUES (@POINT_SETTING_ID, @NAME, '', '', @ORDER_ID)

                            --ПРИВЯЗКА ТОЧКИ К МОДЕЛИ ЭЛЕМЕНТА
                            INSERT INTO TPOINT_EM_SETTINGS_LINKS(ELEMENT_MODEL_SETTING_ID, POINT_SETTING_ID)
                            VALUES(@ELEMENT_ID, @POINT_SETTING_ID)

                            SELECT @ORDER_ID AS ORDER_ID
                            ");

                comm.CommandTimeout = 0;
                comm.Parameters.AddWithValue("@ELEMENT_ID", m_ElementModelID);
                comm.Parameters.AddWithValue("@POINT_SETTING_ID", m_Result.Properties.Identifier);
                comm.Parameters.AddWithValue("@NAME", m_Result.Properties.Name);

                int orderNumber = Convert.ToInt32(comm.ExecuteScalar());

                m_Result.Properties.PointOrderNumber = orderNumber;
            }
            finally
            {
                if (comm != null)
                {
                    comm.Dispose();
                }
            }
        }
    }
    /// <summary>
    /// For one point setting, adds a TPOINT row with POINT_NUMBER -1 for each
    /// element-model-in-machine-model entry of the linked element model, plus a link row to that
    /// entry. SHORT_POINT_ID values continue from the maximum over all of TPOINT: with a maximum of
    /// 40 and two entries, the new points get 41 and 42. The command is built and prepared on the
    /// first Attach and reused afterwards.
    /// </summary>
    internal class AttachMPToMachine : IDisposable
    {
        private SQLTransactConnection m_TrConnection;
        private SqlCommand m_AttachCommand;        

        public AttachMPToMachine(SQLTransactConnection trConnection)
        {
            m_TrConnection=trConnection;
        }

        public void Attach(Guid modelPointID)
        {
            if (m_AttachCommand == null)
            {
                m_AttachCommand = m_TrConnection.CreateCommand(
                                @"
                DECLARE @SHORT_POINT_ID INT
                SELECT @SHORT_POINT_ID = ISNULL(MAX(PNT.SHORT_POINT_ID), 0) + 1 FROM TPOINT PNT
                
                DECLARE @ELEMENT_ID UNIQUEIDENTIFIER
                SELECT @ELEMENT_ID = ELEMENT_MODEL_SETTING_ID 
                        FROM TPOINT_EM_SETTINGS_LINKS WHERE POINT_SETTING_ID = @POINT_SETTING_ID
                
                DECLARE @ELEENT_MODEL_ID UNIQUEIDENTIFIER
                
                DECLARE @ELEMENT_MACHINE_ID UNIQUEIDENTIFIER
                DECLARE @POINT_ID UNIQUEIDENTIFIER
                
                DECLARE MACHINE_CURSOR CURSOR FOR
                    SELECT ELEMENT_MODEL_IN_MM_SETTING_ID FROM TELEMENT_MODEL_IN_MM_SETTINGS
                    WHERE ELEMENT_MODEL_SETTING_ID = @ELEMENT_ID
                OPEN MACHINE_CURSOR
                
                FETCH NEXT FROM MACHINE_CURSOR INTO @ELEMENT_MACHINE_ID
                WHILE @@FETCH_STATUS = 0
                BEGIN
                    SET @POINT_ID = NEWID()
                    --ДОБАВЛЕНИЕ ТОЧКИ В АГРЕГАТ
                    INSERT INTO TPOINT(POINT_ID,SHORT_POINT_ID, POINT_SETTING_ID, POINT_NUMBER)
                    VALUES(@POINT_ID, @SHORT_POINT_ID, @POINT_SETTING_ID, -1)
                    SET @SHORT_POINT_ID = @SHORT_POINT_ID + 1
                
                    --ПРИВЯЗКА ТОЧКИ К МОДЕЛИ ЭЛЕМЕНТА В МОДЕЛИ АГРЕГАТА
                    INSERT INTO TPOINT_ELEMENT_MM_LINKS(POINT_ID, ELEMENT_MODEL_IN_MM_SETTING_ID)
                    VALUES(@POINT_ID, @ELEMENT_MACHINE_ID)
                    FETCH NEXT FROM MACHINE_CURSOR INTO @ELEMENT_MACHINE_ID
                END
                
                CLOSE MACHINE_CURSOR
                DEALLOCATE MACHINE_CURSOR"
                    );
                m_AttachCommand.CommandTimeout = 0;
                // The parameter is declared with an explicit type so the prepared command can be
                // reused with only its value changing.
                m_AttachCommand.Parameters.Add(
                    new SqlParameter("POINT_SETTING_ID", SqlDbType.UniqueIdentifier));

                m_AttachCommand.Prepare();
            }
            
            m_AttachCommand.Parameters["POINT_SETTING_ID"].Value = modelPointID;

            m_AttachCommand.ExecuteNonQuery();
        }

        public void Dispose()
        {
            if (m_AttachCommand != null)
            {
                m_AttachCommand.Dispose();
                m_AttachCommand = null;
            }
        }
    }
}
