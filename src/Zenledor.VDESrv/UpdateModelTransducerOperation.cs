/*
 * Overwrites one transducer model row in TTRANSDUCER_MODELS from a ModelTransducerDO: name, unit
 * types, transducer type, default sensitivity and offset, plug-and-play flag and order number. The
 * constructor stores the object and sets the structural-write action, block state and rights.
 * DoExecute runs a single parameterized UPDATE on m_SQLConnection, reports and rethrows any
 * exception, and disposes the command in finally.
 */
using System;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
	/// <summary>
	/// UpdateModelTransducerOperation
	/// </summary>
	internal class UpdateModelTransducerOperation : BaseOperation
	{
		#region fields

		/// <summary>
		/// The initializer's empty instance is replaced by the constructor's mtrsDO, so DoExecute
		/// reads the caller's object.
		/// </summary>
		private readonly ModelTransducerDO m_ModelTransducer = new ModelTransducerDO();

		#endregion

		#region constructors

		/// <summary>
		/// UpdateModelTransducerOperation
		/// </summary>
		/// <param name="parentOperation">ParentOperation</param>
		/// <param name="contextObject">Context Object (MainObject)</param>
		/// <param name="mtrsDO">ModelTransducerDO</param>
		public UpdateModelTransducerOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, ModelTransducerDO mtrsDO)
			: base(parentOperation, contextObject)
		{
			m_OperationName = ResourceLoaderStr.GetString("UpdateModelTransducerOperation");
			m_ModelTransducer = mtrsDO;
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
				// Parameters are bound by name, so their order in the SQL text need not match the
				// AddWithValue calls below; if TRANSDUCER_MODEL_ID matches no row the update
				// changes nothing and raises no error.
				command = new SqlCommand(@"UPDATE TTRANSDUCER_MODELS SET
                                            TRANSDUCERMODEL_NAME = @TrsModelName, UNIT_TYPE_ID = @UnitTypeId, 
                                            SENSITIVITY_UNIT_TYPE_ID = @SensitivityUnitTypeId, 
                                            TRANSDUCER_TYPE_ID = @TrsTypeId, SENSITIVITYDEF = @SensitivityDef,
                                            OFFSETDEF = @OffsetDef, IS_PLUGANDPLAY = @IsPlugAndPlay,ORDER_ID = @OrderId
                                    WHERE TRANSDUCER_MODEL_ID = @TrsModelId", m_SQLConnection);

				command.Parameters.AddWithValue("@TrsModelId", m_ModelTransducer.Properties.Identifier);
				command.Parameters.AddWithValue("@TrsModelName", m_ModelTransducer.Properties.Name);
				command.Parameters.AddWithValue("@TrsTypeId", m_ModelTransducer.Properties.TransducerType);
				command.Parameters.AddWithValue("@UnitTypeId", m_ModelTransducer.Properties.SensorUnitType);
				command.Parameters.AddWithValue("@SensitivityUnitTypeId", m_ModelTransducer.Properties.SensitivityUnitType);
				command.Parameters.AddWithValue("@SensitivityDef", m_ModelTransducer.Properties.SensitivityDef);
				command.Parameters.AddWithValue("@OffsetDef", m_ModelTransducer.Properties.OffsetDef);
				command.Parameters.AddWithValue("@OrderId", m_ModelTransducer.Properties.OrderNumer);
                // Convert.ToInt16 stores the plug-and-play flag as a small integer, a true flag
                // giving 1 and false 0.
                command.Parameters.AddWithValue("@IsPlugAndPlay", Convert.ToInt16(m_ModelTransducer.Properties.IsPlugAndPlay));

				command.ExecuteNonQuery();
			}
			catch (Exception exc)
			{
				// The exception is reported with the client and database names and rethrown with
				// throw;, which keeps its original stack trace.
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
