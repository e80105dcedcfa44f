/*
 * Saves the name and order number of an element model placed in machine models. It then renumbers
 * the point numbers of each machine model that SetOperationsBase returns for that element. The
 * update and all renumbering run on one SQLTransactConnection, and Commit is called only after
 * every step has succeeded. Any exception is reported with the client and database names and
 * rethrown. The finally block disposes the command and the transaction connection on every path.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
	internal sealed class UpdateMachineModelElementOperation : BaseOperation
	{
		private readonly MachineModelElement m_MachineModelElement;

		/// <summary>
		/// Initializes a new instance of the <see cref="UpdateMachineModelElementOperation"/> class.
		/// </summary>
		/// <param name="parentOperation">The parent operation.</param>
		/// <param name="contextObject">The context object.</param>
		/// <param name="machineModelElement">The machine-model element.</param>
		public UpdateMachineModelElementOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, MachineModelElement machineModelElement)
			: base(parentOperation, contextObject)
		{
			m_OperationName = ResourceLoaderStr.GetString("UpdateMachineModelElementOperation");
			m_MachineModelElement = machineModelElement;

			m_OperationAction = OperationActionType.StructWrite;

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
			SQLTransactConnection SQLTransactionConnection = new SQLTransactConnection(m_SQLConnection);
			SqlCommand command = null;

			try
			{
				// The transaction begins before the command is created, so the UPDATE and the
				// later renumbering run inside it. An exception anywhere before Commit skips the
				// commit.
				SQLTransactionConnection.BeginTransaction();

				command = SQLTransactionConnection.CreateCommand(@"UPDATE dbo.TELEMENT_MODEL_IN_MM_SETTINGS
                SET NAME = @Name, ORDER_NUMBER = @OrderId
                WHERE ELEMENT_MODEL_IN_MM_SETTING_ID = @ElementId");

				command.Parameters.AddWithValue("@ElementId", m_MachineModelElement.Identifier);
				command.Parameters.AddWithValue("@Name", m_MachineModelElement.Name);
				command.Parameters.AddWithValue("@OrderId", m_MachineModelElement.OrderNumer);

				command.ExecuteNonQuery();

				// The lookup uses the same transactional connection as the UPDATE above, so it
				// runs inside the same transaction.
				List<Guid> machineModelsByElementInMachineModel =
					SetOperationsBase.GetMachineModelsByElementInMachineModel(m_MachineModelElement.Identifier, SQLTransactionConnection);

				// An empty list means no renumbering, and the transaction commits only the UPDATE.
				if (machineModelsByElementInMachineModel.Count > 0)
				{
					foreach (Guid machineGuid in machineModelsByElementInMachineModel)
					{
						SetOperationsBase.RenumberMachineModelPointNumbers(machineGuid, SQLTransactionConnection);
					}
				}

				SQLTransactionConnection.Commit();
			}
			catch (Exception ex)
			{
				VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);

				throw;
			}
			finally
			{
				// command stays null if BeginTransaction or CreateCommand throws, and this check
				// keeps the finally block from failing in that case.
				if (command != null)
				{
					command.Dispose();
				}

				SQLTransactionConnection.Dispose();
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
			// Nothing is handed back to the caller; true is reported with a null result.
			Result = null;
			return true;
		}
	}
}
