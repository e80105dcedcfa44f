/*
 * Writes an organization's name, code, comment and order number to its TORGANIZATIONS row, matched
 * by identifier. The constructor stores the OrganizationDO and sets the structural-write action,
 * block state and rights. DoExecute runs one parameterized UPDATE, reports any exception with
 * client and database names before rethrowing, and disposes the command in finally. GetResult
 * returns true with a null result, since the update produces no value.
 */
using System;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
	/// <summary>
	/// UpdateOrganizationOperation
	/// </summary>
	internal class UpdateOrganizationOperation : BaseOperation
	{
		#region fields

		/// <summary>
		/// Organization read for the parameters; DoExecute does not modify it.
		/// </summary>
		private readonly OrganizationDO m_Organization;

		#endregion

		#region constructors

		/// <summary>
		/// UpdateOrganizationOperation
		/// </summary>
		/// <param name="parentOperation">Parent operation</param>
		/// <param name="contextObject">Context Object (MainObject)</param>
		/// <param name="organization">OrganizationDO</param>
		public UpdateOrganizationOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject,
		                                   OrganizationDO organization)
			: base(parentOperation, contextObject)
		{
			m_OperationName = ResourceLoaderStr.GetString("UpdateOrganizationOperation");
			m_Organization = organization;
			m_OperationAction = OperationActionType.StructWrite;
			m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
			m_CurrentHandler.Rights = ReqRights.E;

			m_UseSQL = true;
		}

		#endregion

		#region methods

		#region DoExecute

		/// <summary>
		/// DoExecute
		/// </summary>
		public override void DoExecute()
		{
			SqlCommand command = null;
			try
			{
				// All four columns are replaced at once; an identifier with no row leaves the
				// table unchanged and raises no error, as the affected-row count is not checked.
				command = new SqlCommand(@"UPDATE TORGANIZATIONS
                SET NAME = @Name, CODE = @Code, COMMENT = @Comment, ORDER_NUMBER = @OrderNumber
                WHERE ORGANIZATION_ID = @Id", m_SQLConnection);

				command.Parameters.AddWithValue("@Id", m_Organization.Properties.Identifier);
				command.Parameters.AddWithValue("@Name", m_Organization.Properties.Name);
				command.Parameters.AddWithValue("@Comment", m_Organization.Properties.Comments);
				command.Parameters.AddWithValue("@Code", m_Organization.Properties.Code);
				command.Parameters.AddWithValue("@OrderNumber", m_Organization.Properties.OrderNumer);

				command.ExecuteNonQuery();
			}
			catch (Exception exc)
			{
				VDException.Report(exc, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
				throw;
			}
			finally
			{
				// Disposal runs on success and failure alike; the null check covers a failure
				// before the command was created.
				if (command != null)
					command.Dispose();
			}
		}

		#endregion

		#region GetResult

		/// <summary>
		/// GetResult
		/// </summary>
		public override bool GetResult(out object Result)
		{
			Result = null;
			return true;
		}

		#endregion

		#endregion
	}
}
