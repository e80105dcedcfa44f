/*
 * Saves a machine's editable fields to TMACHINES. In the same SQL batch, for one device type, it
 * keeps the logical number of the machine's attached online devices in step with the machine
 * number. The constructor records the machine and sets the structural-write action, block state
 * and rights. DoExecute builds and runs the batch with no command timeout, reports and rethrows
 * any failure, and always disposes the command.
 */
using System;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
	/// <summary>
	/// UpdateMachineOperation
	/// </summary>
	internal sealed class UpdateMachineOperation : BaseOperation
	{
		#region fields

		/// <summary>
		/// Machine whose Properties and IsSendMail flag supply the parameters; it is only read.
		/// </summary>
		private readonly MachineDO m_Machine;

		#endregion

		#region constructors

		/// <summary>
		/// UpdateMachineOperation
		/// </summary>
		/// <param name="parentOperation">Parent operation</param>
		/// <param name="contextObject">Context Object (MainObject)</param>
		/// <param name="machine">MachineDO</param>
		public UpdateMachineOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, MachineDO machine)
			: base(parentOperation, contextObject)
		{
			m_OperationName = ResourceLoaderStr.GetString("UpdateMachineOperation");
			m_Machine = machine;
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
				// The batch first updates the machine row, then reads the highest DEVICE_TYPE_ID
				// among the device models linked through TONLINE_DEVICES; ISNULL turns the NULL
				// from a machine with no devices into 0, so no device row is touched. Only when
				// that maximum is 13 are all of the machine's online devices given LOGICAL_NUMBER
				// = @NUMBER, e.g. machine number 42 sets logical number 42 on each. The same
				// @NUMBER parameter serves both updates.
				command = new SqlCommand(@"
                    UPDATE
                        TMACHINES
                    SET
                        NAME = @NAME, 
                        SERIAL_NUMBER = @SERIAL_NUMBER, 
                        NUMBER = @NUMBER, 
                        ORDER_ID = @ORDER_ID, 
                        COMMENT = @COMMENT,
                        IS_SEND_MAIL = @IS_SEND_MAIL
                    WHERE
                        MACHINE_ID = @MACHINE_ID

                    -- Если в агрегате прибор цеховой системы - то его логический номер равен номеру агрегата
                    DECLARE @DEVICE_TYPE_ID INT
                    
                    SELECT @DEVICE_TYPE_ID = ISNULL(MAX(DM.DEVICE_TYPE_ID), 0)
                    FROM TONLINE_DEVICE_MODELS DM
                    JOIN TONLINE_DEVICES OD ON OD.ONLINE_DEVICE_MODEL_ID = DM.ONLINE_DEVICE_MODEL_ID
                    JOIN TMACHINES M ON M.MACHINE_ID = OD.MACHINE_ID
                    WHERE M.MACHINE_ID = @MACHINE_ID

                    IF @DEVICE_TYPE_ID = 13
                        UPDATE TONLINE_DEVICES
                        SET LOGICAL_NUMBER = @NUMBER
                        WHERE MACHINE_ID = @MACHINE_ID", m_SQLConnection);
				// A timeout of 0 lets the batch run without a time limit instead of SqlCommand's
				// default.
				command.CommandTimeout = 0;

				command.Parameters.AddWithValue("@MACHINE_ID", m_Machine.Properties.Identifier);
				command.Parameters.AddWithValue("@NAME", m_Machine.Properties.Name);
				command.Parameters.AddWithValue("@SERIAL_NUMBER", m_Machine.Properties.SerialNumber);
				command.Parameters.AddWithValue("@NUMBER", m_Machine.Properties.Number);
				command.Parameters.AddWithValue("@ORDER_ID", m_Machine.Properties.OrderNumer);
				command.Parameters.AddWithValue("@COMMENT", m_Machine.Properties.Comments);
				command.Parameters.AddWithValue("@IS_SEND_MAIL", m_Machine.IsSendMail);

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
