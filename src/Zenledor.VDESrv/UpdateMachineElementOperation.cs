using System;
using System.Data.SqlClient;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
	/// <summary>
	/// Saves a machine element's serial number and comment to its TELEMENTS row; other columns are
	/// left as they are.
	/// </summary>
	internal class UpdateMachineElementOperation : BaseOperation
	{
		private readonly ElementDO m_Element;

		/// <summary>
		/// Initializes a new instance of the <see cref="UpdateMachineElementOperation"/> class.
		/// </summary>
		/// <param name="parentOperation">The parent operation.</param>
		/// <param name="contextObject">The context object.</param>
		/// <param name="element">The element.</param>
		public UpdateMachineElementOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, ElementDO element)
			: base(parentOperation, contextObject)
		{
			m_OperationName = ResourceLoaderStr.GetString("UpdateMachineElementOperation");
			m_Element = element;

			m_OperationAction = OperationActionType.StructWrite;

			// The structure-write block and E rights must be set here for this edit to be allowed.
			m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
			m_CurrentHandler.Rights = ReqRights.E;

			m_UseSQL = true;
		}

		/// <summary>
		/// Does the execute.
		/// </summary>
		/// <seealso cref="BaseOperation.DoExecute"/>
		public override void DoExecute()
		{
			using (SqlCommand command = new SqlCommand(@"UPDATE TELEMENTS
                SET SERIAL_NUMBER = @SerialNumber, COMMENT = @Comment WHERE ELEMENT_ID = @ElementId", m_SQLConnection))
			{
				try
				{
					command.Parameters.AddWithValue("@ElementId", m_Element.Properties.Identifier);
					command.Parameters.AddWithValue("@SerialNumber", m_Element.Properties.SerialNumber);
					command.Parameters.AddWithValue("@Comment", m_Element.Properties.Comments);

					// If no row matches ElementId the update changes nothing and no error is
					// raised.
					command.ExecuteNonQuery();
				}
				catch (Exception ex)
				{
					VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);

					// The failure is logged with client and database names, then rethrown so the
					// caller learns the update failed.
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
