/*
 * Deletes one recommendation row, chosen by the id passed to the constructor, as an operation run
 * by the BaseOperation framework. The constructor marks the operation as a structure write that
 * asks for a structural-write block and rights E, and sets m_UseSQL; DoExecute then runs one
 * parameterized DELETE on m_SQLConnection, and GetResult reports success with no payload.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    class DeleteRecomendationOperation: BaseOperation
    {
        #region private fields

        private readonly int m_RecomendationId;

        #endregion

        #region c-or

        public DeleteRecomendationOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, int recomendationId)
            : base(parentOperation, contextObject)
        {
            this.m_OperationName = ResourceLoaderStr.GetString("DeleteRecomendationOperation");

            this.m_RecomendationId = recomendationId;

            this.m_OperationAction = OperationActionType.StructWrite;
            this.m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            this.m_CurrentHandler.Rights = ReqRights.E;
            this.m_UseSQL = true;
        }
        #endregion

        #region Overrides of BaseOperation


        public override void DoExecute()
        {
            SqlCommand cmd = null;
            try 
            {
                // The id is bound as a parameter, not pasted into the SQL text; if no row matches,
                // the DELETE affects zero rows and raises no error.
                cmd = new SqlCommand("DELETE FROM dbo.TRECOMENDATIONS WHERE RECOMENDATION_ID = @Id", this.m_SQLConnection) ;
                cmd.Parameters.AddWithValue("@Id", this.m_RecomendationId);
                cmd.ExecuteNonQuery();
            }
            catch (Exception vde)
            {
                // Failures are reported with the client and database names, then rethrown
                // unchanged so the caller still sees them.
                VDException.Report(vde, this.m_CurrentHandler.CurrentClientHandler.ClientName, this.m_ContextObject.DBName);
                throw;
            }
            finally
            {
                // cmd is still null here if the SqlCommand constructor itself threw.
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Always succeeds with a null result, because a delete has nothing to hand back.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = null;
            return true;
        }
        #endregion
    }
}
