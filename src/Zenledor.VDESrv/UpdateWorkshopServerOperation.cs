/*
 * Updates the address of one workshop server in dbo.TSHOP_SERVERS, using the server's identifier
 * to find the row. The constructor stores the WorkShopServerDO and sets the structural-write
 * action, block state and rights. DoExecute runs the UPDATE, reports and rethrows any exception,
 * and disposes the command whether or not it succeeded.
 */
using System;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
	/// <summary>
	/// UpdateWorkshopServerOperation
	/// </summary>
	internal class UpdateWorkshopServerOperation : BaseOperation
	{
		#region fields

		/// <summary>
		/// Server object read for its identifier and address; any other properties it holds are not
		/// written.
		/// </summary>
		private readonly WorkShopServerDO m_WorkshopServer;

		#endregion

		#region constructors

		/// <summary>
		/// UpdateWorkshopServerOperation
		/// </summary>
		/// <param name="parentOperation">Parent operation</param>
		/// <param name="contextObject">Context Object (MainObject)</param>
		/// <param name="workshopServer">Workshop server</param>
		public UpdateWorkshopServerOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject,
		                                     WorkShopServerDO workshopServer)
			: base(parentOperation, contextObject)
		{
			m_OperationName = ResourceLoaderStr.GetString("UpdateWorkshopServerOperation");
			m_WorkshopServer = workshopServer;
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

				// Only ADDRESS changes; if SHOP_SERVER_ID matches nothing, zero rows are updated
				// and no error follows because the returned count is ignored.
				command = new SqlCommand(@"UPDATE dbo.TSHOP_SERVERS
                    SET ADDRESS = @ADDRESS
                    WHERE SHOP_SERVER_ID = @SHOP_SERVER_ID", m_SQLConnection);
				command.Parameters.AddWithValue("@SHOP_SERVER_ID", m_WorkshopServer.Properties.Identifier);
				command.Parameters.AddWithValue("@ADDRESS", m_WorkshopServer.Properties.Address);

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
			// The update produces nothing to hand back, so Result is null and success is signalled
			// with true.
			Result = null;
			return true;
		}

		#endregion

		#endregion
	}
}
