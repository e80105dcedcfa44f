/*
 * Inserts one organization row into dbo.TORGANIZATIONS under a newly generated identifier and
 * reports that identifier back. The constructor marks the operation as a structure write and sets
 * the handler's block state and rights. DoExecute runs the INSERT on m_SQLConnection, which it
 * uses but does not create. The new Guid is written into the organization object passed in, so the
 * caller's object carries the id afterwards. GetResult reads the id from that object and treats
 * Guid.Empty as failure.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv
{
    #region Operations

    #region Add organization operation
    internal class AddOrganizationOperation : BaseOperation
    {
        /// <summary>
        /// Shared with the caller: DoExecute writes the generated identifier into this object's
        /// properties, and GetResult reads it back from there.
        /// </summary>
        private readonly OrganizationDO m_Organization;

        public AddOrganizationOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, OrganizationDO organization)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("AddOrganizationOperation");
            m_Organization = organization;
            m_OperationAction = OperationActionType.StructWrite;

            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            SqlCommand cmd = null;
            try
            {
                cmd = m_SQLConnection.CreateCommand();
                cmd.CommandText = @"INSERT INTO 
                        dbo.TORGANIZATIONS(ORGANIZATION_ID, NAME, CODE, COMMENT, ORDER_NUMBER)
                        VALUES(@Id, @Name, @Code, @Comment, @OrderNum)";

                // The id is created before binding so the same value goes into the row and into
                // the object; each run of DoExecute makes a new one.
                m_Organization.Properties.Identifier = Guid.NewGuid();

                // Parameters bind by name, so the order in which they are added need not match the
                // column list.
                cmd.Parameters.AddWithValue("@Id", m_Organization.Properties.Identifier);
                cmd.Parameters.AddWithValue("@Name", m_Organization.Properties.Name);
                cmd.Parameters.AddWithValue("@Comment", m_Organization.Properties.Comments);
                cmd.Parameters.AddWithValue("@Code", m_Organization.Properties.Code);
                cmd.Parameters.AddWithValue("@OrderNum", m_Organization.Properties.OrderNumer);

                cmd.ExecuteNonQuery();
            }
            catch (Exception exc)
            {
                VDException.Report(exc, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                // Clearing the id on failure makes GetResult return false, while the exception
                // itself is still rethrown after reporting.
                m_Organization.Properties.Identifier = Guid.Empty;
                throw;
            }
            finally
            {
                if (cmd != null) cmd.Dispose();
            }
        }

        public override bool GetResult(out object Result)
        {
            Result = m_Organization.Properties.Identifier;
            // Success is judged only by whether an id is set: Guid.Empty, before execution or
            // after a failed insert, gives false.
            return m_Organization.Properties.Identifier != Guid.Empty;
        }
    }
    #endregion

    #endregion
}
