/*
 * Updates one online device model in dbo.TONLINE_DEVICE_MODELS inside an explicit transaction on
 * m_SQLConnection. The constructor keeps the properties object and sets the structural-write
 * action, block state and rights. DoExecute begins the transaction, runs one UPDATE and commits.
 * On any error it rolls back, reports and rethrows, and it disposes the command in every case.
 */
using System;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
	/// <summary>
	/// UpdateOnLineDeviceModelOperation
	/// </summary>
	internal class UpdateOnLineDeviceModelOperation : BaseOperation
	{
		#region fields

		/// <summary>
		/// Holds the properties directly rather than a domain object, so the parameters read
		/// Identifier, DeviceType and the rest without a Properties step.
		/// </summary>
		private readonly OnlineDeviceProperties m_DeviceModel;

		#endregion

		#region constructors

		/// <summary>
		/// UpdateOnLineDeviceModelOperation
		/// </summary>
		/// <param name="parentOperation">Parent operation</param>
		/// <param name="contextObject">Context Object (MainObject)</param>
		/// <param name="deviceModel">OnlineDeviceProperties</param>
		public UpdateOnLineDeviceModelOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, OnlineDeviceProperties deviceModel)
			: base(parentOperation, contextObject)
		{
			m_OperationName = ResourceLoaderStr.GetString("UpdateOnLineDeviceOperation");
			m_DeviceModel = deviceModel;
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
			SqlTransaction transaction = null;
			SqlCommand command = null;
			try
			{
				transaction = m_SQLConnection.BeginTransaction();
				// The command is created with the transaction because SqlClient refuses to execute
				// a command on a connection with a pending local transaction unless the command is
				// enlisted in it.
				command = new SqlCommand(@"UPDATE dbo.TONLINE_DEVICE_MODELS
                        SET DEVICE_TYPE_ID = @DeviceType, NAME = @Name, COMMENT = @Comment, VERSION = @Version,
                            MANUFACTURER = @Manufacturer, ORDER_NUMBER = @OrderNumber
                        WHERE ONLINE_DEVICE_MODEL_ID = @Id", m_SQLConnection, transaction);
				command.Parameters.AddWithValue("@Id", m_DeviceModel.Identifier);
				command.Parameters.AddWithValue("@DeviceType", m_DeviceModel.DeviceType);
				command.Parameters.AddWithValue("@Name", m_DeviceModel.Name);
				command.Parameters.AddWithValue("@Comment", m_DeviceModel.Comments);
				command.Parameters.AddWithValue("@Version", m_DeviceModel.Version);
				command.Parameters.AddWithValue("@Manufacturer", m_DeviceModel.Manufacturer);
				command.Parameters.AddWithValue("@OrderNumber", m_DeviceModel.OrderNumer);

				command.ExecuteNonQuery();
				// Commit is reached only after ExecuteNonQuery returns, so a failed update never
				// commits.
				transaction.Commit();
			}
			catch (Exception exc)
			{
				// The null check covers a failure inside BeginTransaction itself, where there is
				// nothing to roll back.
				if (transaction != null)
					transaction.Rollback();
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
			Result = null;
			return true;
		}

		#endregion

		#endregion
	}
}
