/*
 * Inserts one element model row into dbo.TELEMENT_MODEL_SETTINGS with a newly generated GUID and
 * hands that GUID back through GetResult. DoExecute chooses one of two INSERT statements depending
 * on whether the model has a picture. It binds the model's fields and, when a picture exists,
 * reads the whole stream into a byte array bound as an Image parameter. On failure the result id
 * is reset to Guid.Empty, and the exception is reported and rethrown.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Represents AddElementModels operation
    /// </summary>
    class AddElementModelOperation : BaseOperation
    {
        #region private

        private readonly ElementModel m_ElementModel;

        /// <summary>
        /// Stays Guid.Empty until DoExecute generates an id, and is set back to Guid.Empty if the
        /// insert fails, so GetResult returns true only after a successful insert.
        /// </summary>
        private Guid                  m_ResultGuid = Guid.Empty;

        #endregion

        #region constructor/destructor

        /// <summary>
        /// AddElementModelOperation constructor
        /// </summary>
        /// <param name="parentOperation">Parent - (can not be null) *should be CreateSessionOperation*</param>
        /// <param name="contextObject">context object - DatabaseObject</param>
        /// <param name="elementModel">add ElementModel</param>
        public AddElementModelOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, ElementModel elementModel ) : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("AddElementModelsOperation");
            m_ElementModel = elementModel;

            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;
            m_UseSQL = true;
        }
        #endregion


        #region DoExecute
        /// <summary>
        /// Operation code
        /// </summary>
        public override void DoExecute()
        {
            SqlCommand sqlCommand = null;
            try
            {
                // Only the first statement has the PICTURE column and @Picture. With no picture,
                // the column is left out of the insert and no @Picture parameter is added below,
                // so the statement text and its parameters stay in step.
                sqlCommand = m_ElementModel.Picture != null ?
                            new SqlCommand(@"INSERT INTO 
                        dbo.TELEMENT_MODEL_SETTINGS(ELEMENT_MODEL_SETTING_ID, NAME, PICTURE, COMMENT, ORDER_ID,
                        DEVICE_TYPE_ID, IS_SAME_MEASURES, IS_SAME_BANDS,MANUFACTURER)
                        VALUES(@Id, @Name, @Picture, @Comment, @OrderId, @DevTypeId, @IsSameMeasures, @IsSameBands, @Manufacturer)",
                            m_SQLConnection) : new SqlCommand(@"INSERT INTO 
                        dbo.TELEMENT_MODEL_SETTINGS(ELEMENT_MODEL_SETTING_ID, NAME,  COMMENT, ORDER_ID,
                        DEVICE_TYPE_ID, IS_SAME_MEASURES, IS_SAME_BANDS,MANUFACTURER)
                        VALUES(@Id, @Name, @Comment, @OrderId, @DevTypeId, @IsSameMeasures, @IsSameBands, @Manufacturer)", m_SQLConnection);

                // The new id is kept only in this operation and is not written back into
                // m_ElementModel.
                m_ResultGuid = System.Guid.NewGuid();

                sqlCommand.Parameters.AddWithValue("@Id", m_ResultGuid);
                sqlCommand.Parameters.AddWithValue("@Name", m_ElementModel.Name);
                sqlCommand.Parameters.AddWithValue("@Comment", m_ElementModel.Comments);
                sqlCommand.Parameters.AddWithValue("@OrderId", m_ElementModel.OrderNumer);
                sqlCommand.Parameters.AddWithValue("@DevTypeId", m_ElementModel.DeviceType);
                sqlCommand.Parameters.AddWithValue("@IsSameMeasures", m_ElementModel.IsSameMeasures);
                sqlCommand.Parameters.AddWithValue("@IsSameBands", m_ElementModel.IsSameBands);
                sqlCommand.Parameters.AddWithValue("@Manufacturer", m_ElementModel.Manufacturer);
                
                // Uses the same test as the statement choice above, so @Picture is added exactly
                // when the statement refers to it.
                if (m_ElementModel.Picture != null)
                {
                    SqlParameter sqlParametr = new SqlParameter("@Picture", SqlDbType.Image);
                    sqlParametr.IsNullable = true;
                    sqlParametr.Direction = ParameterDirection.Input;
                    // The buffer is sized from the stream's Length. Position is reset to 0 so that
                    // a stream that was already read is copied from its start. The bytes are taken
                    // with a single Read call of that length.
                    Byte[] aPhoto = new Byte[m_ElementModel.Picture.Length];
                    m_ElementModel.Picture.Position = 0;
                    m_ElementModel.Picture.Read(aPhoto, 0, aPhoto.Length);
                    sqlParametr.Value = aPhoto;
                    sqlCommand.Parameters.Add(sqlParametr);
                }
                sqlCommand.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                VDEFacade.VDException.Report(e, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                m_ResultGuid = Guid.Empty;
                throw;
            }
            finally
            {
                if (sqlCommand != null) 
                {
                    sqlCommand.Dispose();
                }
            }
        }
        #endregion

        #region GetResult

        /// <summary>
        /// ElementModelId - if not "Empty-Guid" - Ok
        /// </summary>
        /// <param name="Result">Out ElementModelId</param>
        /// <returns>Ok?</returns>
        public override bool GetResult(out object Result)
        {
            Result = m_ResultGuid;
            return (m_ResultGuid != Guid.Empty);
        }

        #endregion
    }
}
