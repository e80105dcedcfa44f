/*
 * Stores a workshop's name, code, comment and order number in its TSHOPS row, identified by
 * SHOP_ID. The constructor keeps the WorkShopDO and sets the structural-write action, block state
 * and rights. DoExecute issues a single parameterized UPDATE on m_SQLConnection, reports any
 * exception with the client and database names, rethrows it, and disposes the command in finally.
 */
using System;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
	/// <summary>
	/// UpdateWorkshopOperation
	/// </summary>
	internal class UpdateWorkshopOperation : BaseOperation
	{
		#region fields

		/// <summary>
		/// Workshop supplying the parameter values from its Properties; it is read, not changed.
		/// </summary>
		private readonly WorkShopDO m_Workshop;

		#endregion

		#region constructors

		/// <summary>
		/// UpdateWorkshopOperation
		/// </summary>
		/// <param name="parentOperation">Parent operation</param>
		/// <param name="contextObject">Context Object (MainObject)</param>
		/// <param name="workshop">WorkShopDO</param>
		public UpdateWorkshopOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject,
		                               WorkShopDO workshop)
			: base(parentOperation, contextObject)
		{
			m_OperationName = ResourceLoaderStr.GetString("UpdateWorkshopOperation");
			m_Workshop = workshop;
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
				// The parameters are bound by name, so adding @Comment before @Code does not
				// matter; an identifier with no matching row leaves TSHOPS unchanged without an
				// error.
				command = new SqlCommand(@"UPDATE TSHOPS
                    SET NAME = @Name, CODE = @Code, COMMENT = @Comment, ORDER_NUMBER = @OrderNumber
                    WHERE SHOP_ID = @Id", m_SQLConnection);

				command.Parameters.AddWithValue("@Id", m_Workshop.Properties.Identifier);
				command.Parameters.AddWithValue("@Name", m_Workshop.Properties.Name);
				command.Parameters.AddWithValue("@Comment", m_Workshop.Properties.Comments);
				command.Parameters.AddWithValue("@Code", m_Workshop.Properties.Code);
				command.Parameters.AddWithValue("@OrderNumber", m_Workshop.Properties.OrderNumer);

				command.ExecuteNonQuery();
			}
			catch (Exception exc)
			{
				VDException.Report(exc, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
				throw;
			}
			finally
			{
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
			// No data comes back from the update, so Result is null and true is returned.
			Result = null;
			return true;
		}

		#endregion

		#endregion
	}
}
