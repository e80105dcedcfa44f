/*
 * Changes a recommendation row in TRECOMENDATIONS, including its code, which is also the column
 * the row is looked up by. The constructor takes the current code separately from the
 * RecomendationDO holding the new values, and sets the structural-write action, block state and
 * rights. DoExecute runs one UPDATE, reports and rethrows failures, and disposes the command.
 */
using System;
using System.Data.SqlClient;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
	/// <summary>
	/// UpdateRecomendationOperation
	/// </summary>
	internal class UpdateRecomendationOperation : BaseOperation
	{
		#region fields

		private readonly RecomendationDO m_Recomendation;
	    /// <summary>
	    /// Code the row has before the update, used only in the WHERE clause.
	    /// </summary>
	    private readonly int m_currentCode;

		#endregion

		#region constructors

		/// <summary>
		/// UpdateRecomendationOperation
		/// </summary>
		/// <param name="parentOperation">Parent operation</param>
		/// <param name="contextObject">Context Object (MainObject)</param>
		/// <param name="curCode">Current code</param>
		/// <param name="recomendation">RecomendationDO</param>
		public UpdateRecomendationOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject,
		                                    int curCode, RecomendationDO recomendation)
			: base(parentOperation, contextObject)
		{
			m_OperationName = ResourceLoaderStr.GetString("UpdateRecomendationOperation");
		    m_currentCode = curCode;
			m_Recomendation = recomendation;
			m_OperationAction = OperationActionType.StructWrite;
			m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
			m_CurrentHandler.Rights = ReqRights.E;

			m_UseSQL = true;
		}

		#endregion

		#region methods

		/// <summary>
		/// DoExecute
		/// </summary>
		public override void DoExecute()
		{
			SqlCommand command = null;
			try
			{
				// Setting RECOMENDATION_ID while matching on @CurCode renames the key: with a
				// current code of 5 and a new Code of 7, row 5 becomes row 7; when both are equal
				// only the name and system flag change. A current code with no row updates nothing
				// and raises no error.
				command = new SqlCommand(@"UPDATE TRECOMENDATIONS
                SET RECOMENDATION_ID = @Code, RECOMENDATION_NAME = @Name, IS_SYSTEMRECOM = @Is_system
                WHERE RECOMENDATION_ID = @CurCode", m_SQLConnection);
				command.Parameters.AddWithValue("@Code", m_Recomendation.Code);
				command.Parameters.AddWithValue("@Name", m_Recomendation.Name);
				command.Parameters.AddWithValue("@Is_system", m_Recomendation.IsSystem);
                command.Parameters.AddWithValue("@CurCode", m_currentCode);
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

		/// <summary>
		/// GetResult
		/// </summary>
		/// <returns>true</returns>
		public override bool GetResult(out object Result)
		{
			Result = null;
			return true;
		}

		#endregion
	}
}
