/*
 * Inserts one new division row into TDIVISIONS under a plant, a subdivision or both, giving it a
 * freshly generated GUID. The constructor rejects a division with neither parent id set and
 * records the operation settings. DoExecute stamps the new id onto the supplied DivisionDO and
 * runs the insert, and GetResult reports that id. If the insert fails, the id is reset to
 * Guid.Empty before the exception is rethrown, so GetResult then returns false.
 */
using System;
using System.Data.SqlClient;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Represents AddDivision operation
    /// </summary>
    class AddDivisionOperation: BaseOperation 
    {
        #region private

        /// <summary>
        /// Parent subdivision id. It may be Guid.Empty as long as m_PlantId is not, because the
        /// constructor rejects only the case where both are empty.
        /// </summary>
        private readonly Guid           m_SubDivisionId;
        private readonly Guid           m_PlantId;
        /// <summary>
        /// Division being added. DoExecute overwrites its Properties.Identifier, so after a
        /// successful run the caller's object carries the new id.
        /// </summary>
        private readonly VDEFacade.DivisionDO m_Division;

        #endregion
         
        #region constructor/destructor

        /// <summary>
        /// AddDivision constructor
        /// </summary>
        /// <param name="parentOperation">Parent - (can not be null) *should be CreateSessionOperation*</param>
        /// <param name="contextObject">Contextual DatabaseObject - must be Database</param>
        public AddDivisionOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid PlantId, Guid SubDivisionId, VDEFacade.DivisionDO division) : base(parentOperation, contextObject)
        {
            // Only the case where both parents are empty is rejected. For example, PlantId set and
            // SubDivisionId empty passes, and Guid.Empty is then written to SUBDIVISION_ID.
            if ((PlantId == Guid.Empty) && (SubDivisionId == Guid.Empty))
            {
                throw new VDEFacade.VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName
                                                      , m_ContextObject.DBName
                                                      , "AddDivisionOperation"
                                                      , Zenledor.VDEFacade.MessageType.mtException
                                                      , -1
                                                      , "AddDivisionOperation"
                                                      , ResourceLoaderStr.GetString("DivisionMustHaveParent")
                                                      , Zenledor.VDEFacade.ReportType.rtInformation);              
            }

            m_OperationName = ResourceLoaderStr.GetString("AddDivisionOperation");
            m_SubDivisionId = SubDivisionId;
            m_PlantId = PlantId;
            this.m_Division = division;
            // Sets the action type, block state and rights that this write requests on the current
            // handler. m_UseSQL is set because DoExecute works through m_SQLConnection.
            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            m_UseSQL = true;
        }
        #endregion
        
        #region DoExecute
        /// <summary>
        /// Operation code
        /// </summary>
        public override void DoExecute()
        {
            SqlCommand sqlCommand = null;
            try
            {
                sqlCommand = m_SQLConnection.CreateCommand();
                sqlCommand.CommandText =
                    @"INSERT INTO TDIVISIONS (DIVISION_ID, NAME, ORDER_NUMBER, SUBDIVISION_ID, PLANT_ID, COMMENT)
                                    VALUES (@ID, @NAME, @ORDERNUM, @SUBDIVISIONID, @PLANTID, @COMMENT)";

                // The id is generated here rather than by the database. It is written into the
                // division before the insert, so GetResult can return it without reading the row
                // back.
                m_Division.Properties.Identifier = System.Guid.NewGuid();

                sqlCommand.Parameters.AddWithValue("@Id", m_Division.Properties.Identifier);
                sqlCommand.Parameters.AddWithValue("@Name", m_Division.Properties.Name);
                sqlCommand.Parameters.AddWithValue("@OrderNum", m_Division.Properties.OrderNumer);
                sqlCommand.Parameters.AddWithValue("@SubDivisionId", m_SubDivisionId);
                sqlCommand.Parameters.AddWithValue("@PlantId", m_PlantId);
                sqlCommand.Parameters.AddWithValue("@comment", m_Division.Properties.Comments);

                sqlCommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                VDEFacade.VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                // Clearing the id makes GetResult return false; the exception is still reported
                // and rethrown.
                m_Division.Properties.Identifier = Guid.Empty;
                throw;
            }
            finally
            {
                if (sqlCommand != null)
                {
                    sqlCommand.Dispose();
                }
            }
        }
        #endregion

        #region GetResult

        /// <summary>
        /// DivisionId - if not "Empty-Guid" - Ok
        /// </summary>
        /// <param name="Result">Out DivisionId</param>
        /// <returns>Ok?</returns>
        public override bool GetResult(out object Result)
        {
            // If DoExecute has not run, this returns whatever identifier the division already
            // carried.
            Result = m_Division.Properties.Identifier;
            return (m_Division.Properties.Identifier != Guid.Empty);
        }

        #endregion
        
    }
}
