/*
 * Writes an edited element model back to the TELEMENT_MODEL_SETTINGS row that matches its
 * identifier. The constructor stores the model and marks the operation as a structural write,
 * setting a block request and rights on the current handler. DoExecute then runs a single UPDATE
 * on m_SQLConnection, and GetResult reports success with no result object. The picture column is
 * written only when the model carries a picture stream. The model's change flag is cleared only
 * after the update succeeds.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
	internal class UpdateElementModelOperation : BaseOperation
	{
		/// <summary>
		/// The model to store. Its IsChanged flag decides whether DoExecute touches the database at
		/// all, and DoExecute clears that flag after a successful write.
		/// </summary>
		private readonly ElementModel m_ElementModel;

		/// <summary>
		/// Initializes a new instance of the <see cref="UpdateElementModelOperation"/> class.
		/// </summary>
		/// <param name="parentOperation">The parent operation.</param>
		/// <param name="contextObject">The context object.</param>
		/// <param name="elementModel">The element model.</param>
		public UpdateElementModelOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, ElementModel elementModel)
			: base(parentOperation, contextObject)
		{
			m_OperationName = ResourceLoaderStr.GetString("UpdateElementModelsOperation");
			m_ElementModel = elementModel;

			m_OperationAction = OperationActionType.StructWrite;

			m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
			m_CurrentHandler.Rights = ReqRights.E;

			m_UseSQL = true;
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

		/// <summary>
		/// Does the execute.
		/// </summary>
		/// <seealso cref="BaseOperation.DoExecute"/>
		public override void DoExecute()
		{
			// An unchanged model causes no SQL command to be built or run. The operation just
			// returns, and GetResult still reports true.
			if (!m_ElementModel.IsChanged)
			{
				return;
			}

			// The two statements differ only in the PICTURE column. With a null Picture the column
			// is left out of the SET list, so the stored image keeps its current value instead of
			// being overwritten with null.
			using (SqlCommand updateCommand = 
				m_ElementModel.Picture != null 
				? new SqlCommand(
                    @"UPDATE TELEMENT_MODEL_SETTINGS SET
                                                    NAME = @Name,
                                                    PICTURE = @Picture,
                                                    COMMENT = @Comment,
                                                    ORDER_ID = @OrderId,
                                                    DEVICE_TYPE_ID = @DeviceTypeId,
                                                    IS_SAME_MEASURES = @IsSameMeasures,
                                                    IS_SAME_BANDS = @IsSameBands,
                                                    MANUFACTURER  = @Manufacturer
                                                    WHERE ELEMENT_MODEL_SETTING_ID = @Id", m_SQLConnection)
				: new SqlCommand(
                    @"UPDATE TELEMENT_MODEL_SETTINGS SET
                                                    NAME = @Name,
                                                    COMMENT = @Comment,
                                                    ORDER_ID = @OrderId,
                                                    DEVICE_TYPE_ID = @DeviceTypeId,
                                                    IS_SAME_MEASURES = @IsSameMeasures,
                                                    IS_SAME_BANDS = @IsSameBands,
                                                    MANUFACTURER  = @Manufacturer
                                                    WHERE ELEMENT_MODEL_SETTING_ID = @Id", m_SQLConnection))
			{

				try
				{

					updateCommand.Parameters.AddWithValue("@Id", m_ElementModel.Identifier);
					updateCommand.Parameters.AddWithValue("@Name", m_ElementModel.Name);
					updateCommand.Parameters.AddWithValue("@Comment", m_ElementModel.Comments);
					updateCommand.Parameters.AddWithValue("@OrderId", m_ElementModel.OrderNumer);
					updateCommand.Parameters.AddWithValue("@DeviceTypeId", m_ElementModel.DeviceType);
					updateCommand.Parameters.AddWithValue("@IsSameMeasures", m_ElementModel.IsSameMeasures);
					updateCommand.Parameters.AddWithValue("@IsSameBands", m_ElementModel.IsSameBands);
					updateCommand.Parameters.AddWithValue("@Manufacturer", m_ElementModel.Manufacturer);

					// The @Picture parameter is added only here, matching the first statement; the
					// second statement has no @Picture placeholder.
					if (m_ElementModel.Picture != null)
					{
						SqlParameter picture = new SqlParameter("@Picture", SqlDbType.Image)
						{
							IsNullable = true,
							Direction = ParameterDirection.Input
						};

						byte[] pictureBinary = new byte[m_ElementModel.Picture.Length];

						m_ElementModel.Picture.Flush();

						// Position is reset to 0 so the read starts at the beginning of the
						// stream, wherever earlier reads or writes left it. The buffer is sized
						// from Length, so a 2048-byte stream gives a 2048-element array.
						m_ElementModel.Picture.Position = 0;
						m_ElementModel.Picture.Read(pictureBinary, 0, pictureBinary.Length);

						picture.Value = pictureBinary;

						updateCommand.Parameters.Add(picture);
					}

					updateCommand.ExecuteNonQuery();

					// This line is reached only if ExecuteNonQuery did not throw. A failed update
					// leaves the model still marked as changed, so a later DoExecute would issue
					// the update again.
					m_ElementModel.ResetChangeFlag();

				}
				catch (Exception ex)
				{
					// The failure is reported with the client and database names and then rethrown
					// unchanged, so the caller still sees it.
					VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);

					throw;
				}
			}

		}

	}
}
