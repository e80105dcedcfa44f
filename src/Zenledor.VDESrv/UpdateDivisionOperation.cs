using System;
using System.Data.SqlClient;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
	/// <summary>
	/// Saves a division's name, order number and comment to its TDIVISIONS row, found by the
	/// division's identifier.
	/// </summary>
	internal class UpdateDivisionOperation : BaseOperation
	{
		private readonly DivisionDO m_Division;

		/// <summary>
		/// Initializes a new instance of the <see cref="UpdateDivisionOperation"/> class.
		/// </summary>
		/// <param name="parentOperation">The parent operation.</param>
		/// <param name="contextObject">The context object.</param>
		/// <param name="division">The division.</param>
		public UpdateDivisionOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, DivisionDO division)
			: base(parentOperation, contextObject)
		{
			m_OperationName = ResourceLoaderStr.GetString("UpdateDivisionOperation");

			m_Division = division;

			m_OperationAction = OperationActionType.StructWrite;

			// Asks for the structure-write block and E rights before the update runs, so the edit
			// does not overlap other structure writes.
			m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
			m_CurrentHandler.Rights = ReqRights.E;

			// DoExecute uses m_SQLConnection, so the operation must be marked as needing SQL.
			m_UseSQL = true;
		}

		/// <summary>
		/// Does the execute.
		/// </summary>
		/// <seealso cref="BaseOperation.DoExecute"/>
		public override void DoExecute()
		{
			using (SqlCommand command = new SqlCommand(@"
                    UPDATE TDIVISIONS
                    SET
                        NAME = @NAME,
                        ORDER_NUMBER = @ORDERNUMBER,
                        COMMENT = @COMMENT
                    WHERE DIVISION_ID = @ID", m_SQLConnection))
			{
				try
				{
					command.Parameters.AddWithValue("@ID", m_Division.Properties.Identifier);
					command.Parameters.AddWithValue("@NAME", m_Division.Properties.Name);
					command.Parameters.AddWithValue("@ORDERNUMBER", m_Division.Properties.OrderNumer);
					command.Parameters.AddWithValue("@COMMENT", m_Division.Properties.Comments);

					// If no row has this identifier the update changes nothing and no error is
					// raised.
					command.ExecuteNonQuery();
				}
				catch (Exception ex)
				{
					VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);

					// The error is reported with client and database names, then rethrown so the
					// caller still sees the failure.
					throw;
				}
			}
		}

		/// <summary>
		/// Gets the result.
		/// </summary>
		/// <param name="Result">The result.</param>
		/// <returns>
		/// 	<c>true</c> if [has result]; otherwise, <c>false</c>.
		/// </returns>
		/// <seealso cref="BaseOperation.GetResult"/>
		public override bool GetResult(out object Result)
		{
			Result = null;

			return true;
		}
	}
}
