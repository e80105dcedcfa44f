/*
 * Renames one point setting. DoExecute sets NAME in TPOINT_SETTINGS for the row whose
 * POINT_SETTING_ID equals the identifier of the PointDO's ModelPoint. It does this inside a
 * transaction, under a write block that needs W rights.
 */
using System;
using System.Data.SqlClient;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    class UpdateORPointOperation : BaseOperation
    {
        #region ~
        public UpdateORPointOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, PointDO properties)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("OpORPointChange");
            m_PointProperties = properties;

            m_OperationAction = OperationActionType.DataWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForWrite;
            m_CurrentHandler.Rights = ReqRights.W;
            m_UseSQL = true;
        }
        #endregion ~

        PointDO m_PointProperties;

        public override void DoExecute()
        {
            SqlTransaction sqlTransaction = null;
            SqlCommand sqlCommand = null;

            try
            {
                // The transaction is begun on the operation's shared connection and passed to the
                // command, as ADO.NET requires while a transaction is pending. If no row has that
                // id, the update changes nothing and still commits.
                sqlTransaction = m_SQLConnection.BeginTransaction();
                sqlCommand = new SqlCommand("UPDATE dbo.TPOINT_SETTINGS SET NAME = @PointName WHERE POINT_SETTING_ID = @Id", m_SQLConnection, sqlTransaction);

                sqlCommand.Parameters.AddWithValue("@Id", m_PointProperties.ModelPoint.Properties.Identifier);
                sqlCommand.Parameters.AddWithValue("@PointName", m_PointProperties.ModelPoint.Properties.Name);

                sqlCommand.ExecuteNonQuery();
                sqlTransaction.Commit();
            }
            catch (Exception x)
            {
                // The rollback runs only if the transaction was begun; the error is then reported
                // and rethrown unchanged.
                if (sqlTransaction != null)
                    sqlTransaction.Rollback();
                VDException.Report(x, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
            finally
            {
                if (sqlCommand != null) sqlCommand.Dispose();
            }
        }

        public override bool GetResult(out object Result)
        {
            Result = null;
            return true;
        }
    }
}
