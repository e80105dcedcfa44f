/*
 * Inserts one new machine model row into TMACHINE_MODEL_SETTINGS and exposes its generated
 * identifier as the result. DoExecute picks an INSERT with or without the PICTURE column depending
 * on whether a picture stream is present. It writes the new Guid into the caller's MachineModel.
 * On failure it reports the error, resets the identifier to Guid.Empty and rethrows, so GetResult
 * returns false.
 */
using System;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    internal class AddMachineModelOperation : BaseOperation
    {
        private readonly MachineModel m_MachineModel;

        public AddMachineModelOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, MachineModel machineModel)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("AddMachineModelOperation");
            m_MachineModel = machineModel;

            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;

            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            using (SqlCommand cmd = new SqlCommand())
            {
                try
                {
                    string str;

                    if (m_MachineModel.Picture == null)
                    {
                        str = @"INSERT INTO dbo.TMACHINE_MODEL_SETTINGS(MACHINE_MODEL_SETTING_ID, NAME, COMMENT, ORDER_NUMBER, MANUFACTURER)
                                                        VALUES(@Id, @Name, @Comment, @OrderId, @Manufacturer)";
                    }
                    else
                    {
                        str = @"INSERT INTO dbo.TMACHINE_MODEL_SETTINGS(MACHINE_MODEL_SETTING_ID, NAME, COMMENT, ORDER_NUMBER, MANUFACTURER, PICTURE)
                                                        VALUES(@Id, @Name, @Comment, @OrderId, @Manufacturer, @Picture)";
                    }

                    cmd.Connection = m_SQLConnection;
                    cmd.CommandText = str;

                    // The identifier is assigned before the insert so that the same value goes to
                    // @Id and to the result.
                    m_MachineModel.Identifier = Guid.NewGuid();
                    cmd.Parameters.AddWithValue("@Id", m_MachineModel.Identifier);
                    cmd.Parameters.AddWithValue("@Name", m_MachineModel.Name);
                    cmd.Parameters.AddWithValue("@Comment", m_MachineModel.Comments);
                    cmd.Parameters.AddWithValue("@OrderId", m_MachineModel.OrderNumer);
                    cmd.Parameters.AddWithValue("@Manufacturer", m_MachineModel.Manufacturer);

                    if (m_MachineModel.Picture != null)
                    {
                        // The picture is passed as a typed Image parameter. The stream is rewound
                        // to 0, and a buffer of its full Length is filled from it.
                        SqlParameter parameter = new SqlParameter("@Picture", System.Data.SqlDbType.Image);
                        parameter.IsNullable = true;
                        parameter.Direction = System.Data.ParameterDirection.Input;

                        byte[] byteImage = new byte[m_MachineModel.Picture.Length];
                        m_MachineModel.Picture.Position = 0; 
                        m_MachineModel.Picture.Read(byteImage, 0, byteImage.Length);

                        parameter.Value = byteImage;

                            cmd.Parameters.Add(parameter);
                    }             


                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                    m_MachineModel.Identifier = Guid.Empty;
                    throw;
                }
            }
        }

        /// <summary>
        /// Success is judged against Guid.Empty, the value the catch block sets on failure.
        /// </summary>
        public override bool GetResult(out object Result)
            {
                Result = m_MachineModel.Identifier;
                return m_MachineModel.Identifier != Guid.Empty;
            }
    }
}
