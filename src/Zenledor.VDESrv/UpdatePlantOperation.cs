/*
 * Saves a plant's name, code, comment and order number to its dbo.TPLANTS row, found by
 * identifier. The constructor stores the PlantDO and sets the structural-write action, block state
 * and rights. DoExecute issues one parameterized UPDATE on m_SQLConnection, reports and rethrows
 * any failure, and always disposes the command.
 */
using System;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
	/// <summary>
	/// UpdatePlantOperation
	/// </summary>
	internal class UpdatePlantOperation : BaseOperation
	{
		#region fields

		private readonly PlantDO m_Plant;

		#endregion

		#region constructors

		/// <summary>
		/// UpdatePlantOperation
		/// </summary>
		/// <param name="parentOperation">Parent operation</param>
		/// <param name="contextObject">Context Object (MainObject)</param>
		/// <param name="plant">PlantDO</param>
		public UpdatePlantOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, PlantDO plant)
			: base(parentOperation, contextObject)
		{
			m_OperationName = ResourceLoaderStr.GetString("UpdatePlantOperation");
			m_Plant = plant;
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
				// A single UPDATE statement; an unmatched identifier updates zero rows without
				// error, since the count ExecuteNonQuery returns is ignored.
				command = new SqlCommand(@"UPDATE dbo.TPLANTS SET
                    NAME = @Name, CODE = @Code, COMMENT = @Comment, ORDER_NUMBER = @OrderNumber
                    WHERE PLANT_ID = @Id", m_SQLConnection);

				command.Parameters.AddWithValue("@Id", m_Plant.Properties.Identifier);
				command.Parameters.AddWithValue("@Name", m_Plant.Properties.Name);
				command.Parameters.AddWithValue("@Comment", m_Plant.Properties.Comments);
				command.Parameters.AddWithValue("@Code", m_Plant.Properties.Code);
				command.Parameters.AddWithValue("@OrderNumber", m_Plant.Properties.OrderNumer);

				command.ExecuteNonQuery();
			}
			catch (Exception exc)
			{
				// Report logs with the client name and database name; throw; then passes the same
				// exception on to the caller.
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
			// The update yields no data, so Result is null and the method reports success with
			// true.
			Result = null;
			return true;
		}

		#endregion

		#endregion
	}
}
