/*
 * Writes an edited machine model back to its row in dbo.TMACHINE_MODEL_SETTINGS, matched by
 * identifier. The constructor stores the model and sets the operation name, structural-write
 * action, block state and rights. DoExecute then runs one parameterized UPDATE on the inherited
 * m_SQLConnection, replacing the picture with the stream's bytes or with NULL. A failure is
 * reported, clears the model's identifier and is rethrown; GetResult has nothing to return.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
	/// <summary>
	/// UpdateMachineModelOperation
	/// </summary>
	internal class UpdateMachineModelOperation : BaseOperation
	{
		#region fields

		/// <summary>
		/// Model whose Properties supply every column value; it is the caller's object, so the
		/// identifier reset on failure is visible to the caller.
		/// </summary>
		private readonly MachineModelDO m_MachineModel;

		#endregion

		#region constructors

		/// <summary>
		/// UpdateMachineModelOperation
		/// </summary>
		/// <param name="parentOperation">Parent operation</param>
		/// <param name="contextObject">Context Object (MainObject)</param>
		/// <param name="machineModel">MachineModelDO</param>
		public UpdateMachineModelOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject,
										   MachineModelDO machineModel)
			: base(parentOperation, contextObject)
		{
			m_OperationName = ResourceLoaderStr.GetString("UpdateMachineModelOperation");
			m_MachineModel = machineModel;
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
				// All five columns are written together; if no row has the identifier, nothing
				// changes and no error is raised, since the affected-row count is ignored.
				command = new SqlCommand(@"UPDATE dbo.TMACHINE_MODEL_SETTINGS SET  
                            NAME = @Name, 
                            ORDER_NUMBER = @OrderId, 
                            COMMENT = @Comment, 
                            MANUFACTURER = @Manufacturer, 
                            PICTURE = @Picture  
                        WHERE MACHINE_MODEL_SETTING_ID = @Id", m_SQLConnection);

				command.Parameters.AddWithValue("@Id", m_MachineModel.Properties.Identifier);
				command.Parameters.AddWithValue("@Name", m_MachineModel.Properties.Name);
				command.Parameters.AddWithValue("@OrderId", m_MachineModel.Properties.OrderNumer);
				command.Parameters.AddWithValue("@Comment", m_MachineModel.Properties.Comments);
				command.Parameters.AddWithValue("@Manufacturer", m_MachineModel.Properties.Manufacturer);

				if (m_MachineModel.Properties.Picture != null)
				{
					SqlParameter pictureParameter = new SqlParameter("@Picture", SqlDbType.Image);
					pictureParameter.IsNullable = true;
					pictureParameter.Direction = ParameterDirection.Input;

					byte[] imageData = new byte[m_MachineModel.Properties.Picture.Length];
					// Flush and the rewind to position 0 make the read start at the first byte
					// wherever the stream was left; the buffer is sized from Length, so a
					// 2,048-byte stream gives a 2,048-byte array.
					m_MachineModel.Properties.Picture.Flush();
					m_MachineModel.Properties.Picture.Position = 0;
					m_MachineModel.Properties.Picture.Read(imageData, 0, imageData.Length);
					pictureParameter.Value = imageData;

					command.Parameters.Add(pictureParameter);
				}
				else
				{
					// With no picture the column is set to DBNull, so saving a model without a
					// picture clears any stored image.
					SqlParameter pictureParameter = new SqlParameter("@Picture", SqlDbType.Image);
					pictureParameter.IsNullable = true;
					pictureParameter.Value = DBNull.Value;
					command.Parameters.Add(pictureParameter);
				}

				command.ExecuteNonQuery();
			}
			catch (Exception exc)
			{
				VDException.Report(exc, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
				// The identifier is emptied before rethrowing, leaving the caller's model holding
				// Guid.Empty after a failed update.
				m_MachineModel.Properties.Identifier = Guid.Empty;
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
