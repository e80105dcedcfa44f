/*
 * Defines the operations that add a plant and a workshop to the database. Each constructor marks
 * the operation as a structural write, requests the structural-write block state, requires rights
 * E and asks for an SQL connection, which DoExecute then uses to run one parameterized INSERT.
 * DoExecute assigns a fresh GUID to the domain object before the insert and resets it to
 * Guid.Empty if anything fails. So GetResult, called after DoExecute, reports the new identifier
 * and returns true exactly when the insert succeeded.
 */
using System;
 using System.Data.SqlClient;
 using System.Security.Cryptography;

 using Zenledor.VDEFacade;
 using Zenledor.DomainObjects;
 using Zenledor.AstdFilesCommon;


namespace Zenledor.VDESrv
{
    /// <summary>
    /// Specifies the class for handling "Add Plant" operations.
    /// </summary>
    internal class AddPlantOperation : BaseOperation
    {
        /// <summary>
        /// Parent organization, written into the ORGANIZATION_ID column of the new row.
        /// </summary>
        private readonly Guid m_OrganizationId;
        private readonly PlantDO m_Plant;

        /// <summary>
        /// Stores the parent and the plant object without touching the database; the plant's
        /// identifier is only replaced when DoExecute runs.
        /// </summary>
        public AddPlantOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid organizationId, PlantDO plant)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("AddPlantOperation");
            m_OrganizationId = organizationId;
            m_Plant = plant;
            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            using (SqlCommand myCommand = m_SQLConnection.CreateCommand ())
            {
                try
                {
                    myCommand.CommandText = @"INSERT INTO 
                        dbo.TPLANTS(PLANT_ID, NAME, CODE, COMMENT, ORDER_NUMBER, ORGANIZATION_ID)
                        VALUES(@Id, @Name, @Code, @Comment, @OrderNum, @OrganizationId)";

                    // The identifier is generated here and written onto the plant object itself,
                    // so the caller's PlantDO carries the new key once the insert succeeds.
                    m_Plant.Properties.Identifier = Guid.NewGuid();
                    myCommand.Parameters.AddWithValue("@Id", m_Plant.Properties.Identifier);
                    myCommand.Parameters.AddWithValue("@Name", m_Plant.Properties.Name);
                    myCommand.Parameters.AddWithValue("@Comment", m_Plant.Properties.Comments);
                    myCommand.Parameters.AddWithValue("@Code", m_Plant.Properties.Code);
                    myCommand.Parameters.AddWithValue("@OrderNum", m_Plant.Properties.OrderNumer);
                    myCommand.Parameters.AddWithValue("@OrganizationId", m_OrganizationId);

                    myCommand.ExecuteNonQuery();
                 }
                catch (Exception e)
                {
                    // The failure is reported with the client and database names, and the
                    // identifier is cleared so GetResult returns false. The exception is then
                    // rethrown to the caller.
                    VDException.Report ( e, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName );
                    m_Plant.Properties.Identifier = Guid.Empty;
                    throw;
                }
            }
        }

        /// <summary>
        /// Result is set even on failure, in which case it holds Guid.Empty and the return value is
        /// false.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Plant.Properties.Identifier;
            if (m_Plant.Properties.Identifier == Guid.Empty)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Specifies the class for handling "Add Workshop" operations.
    /// </summary>
    internal class AddWorkshopOperation : BaseOperation
    {
        /// <summary>
        /// The constructor refuses the case where both this and m_DivisionId are Guid.Empty, so at
        /// least one parent is always set.
        /// </summary>
        private readonly Guid m_PlantId;
        private readonly Guid m_DivisionId;
        private readonly WorkShopDO m_Workshop;

        public AddWorkshopOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid plantId, Guid divisionId, WorkShopDO workshop)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("AddWorkshopOperation");
            // Rejects a workshop with neither a plant nor a division as parent, throwing before
            // any field is assigned; having just one of them is accepted.
            if (divisionId == Guid.Empty && plantId == Guid.Empty)
            {
                throw new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName,
                                          m_ContextObject.DBName,
                                          "AddWorkshopOperation",       
                                          MessageType.ErrorType,        
                                          -1,                       
                                          "AddWorkshopOperation",       
                                          ResourceLoaderStr.GetString("ShopMustHaveParent"),
                                          ReportType.ReportTypeCommon);
            }
            m_PlantId = plantId;
            m_DivisionId = divisionId;
            m_Workshop = workshop;
            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            using (SqlCommand myCommand = m_SQLConnection.CreateCommand ())
            {
                try
                {
                    myCommand.CommandText = @"INSERT INTO 
                        dbo.TSHOPS(SHOP_ID, NAME, CODE, COMMENT, ORDER_NUMBER, PLANT_ID, DIVISION_ID)
                        VALUES(@Id, @Name, @Code, @Comment, @OrderNum, @PlantId, @DivisionId)";

                    // Same pattern as the plant insert: the new GUID goes onto the workshop object
                    // before the INSERT, so it is both the row key and the later result.
                    m_Workshop.Properties.Identifier = Guid.NewGuid();
                    myCommand.Parameters.AddWithValue("@Id", m_Workshop.Properties.Identifier);
                    myCommand.Parameters.AddWithValue("@Name", m_Workshop.Properties.Name);
                    myCommand.Parameters.AddWithValue("@Code", m_Workshop.Properties.Code);
                    myCommand.Parameters.AddWithValue("@Comment", m_Workshop.Properties.Comments);
                    myCommand.Parameters.AddWithValue("@OrderNum", m_Workshop.Properties.OrderNumer);
                    // Both parent identifiers are written as given, whether or not one of them is
                    // empty.
                    myCommand.Parameters.AddWithValue("@PlantId", m_PlantId);
                    myCommand.Parameters.AddWithValue("@DivisionId", m_DivisionId);

                    myCommand.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    // Clears the identifier on failure so GetResult reports false, then rethrows.
                    VDException.Report ( e, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName );
                    m_Workshop.Properties.Identifier = Guid.Empty;
                    throw;
                }
            }
        }

        /// <summary>
        /// Same contract as AddPlantOperation.GetResult: Result receives the identifier, and the
        /// method returns true only when it is not Guid.Empty.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Workshop.Properties.Identifier;
            return m_Workshop.Properties.Identifier != Guid.Empty;
        }
    }
}
