/*
 * Inserts a new transducer model row into TTRANSDUCER_MODELS from the given ModelTransducerDO and
 * returns its generated identifier. The new Guid is written into the caller's object before the
 * insert. Any database error is reported and rethrown without rollback or resetting that
 * identifier, because the work is a single INSERT with no explicit transaction.
 */
using System;
using System.Data.SqlClient;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    internal class AddModelTransducerOperation : BaseOperation
    {
        #region members

        private readonly ModelTransducerDO m_ModelTransducer = new ModelTransducerDO();
        #endregion members

        #region constructor
        public AddModelTransducerOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, ModelTransducerDO mtrsDO)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("AddModelTransducerOperation");
            // The caller's object is kept, so the identifier DoExecute assigns is visible through
            // it as well.
            m_ModelTransducer = mtrsDO;

            m_OperationAction = OperationActionType.StructWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructWrite;
            m_CurrentHandler.Rights = ReqRights.E;

            m_UseSQL = true;
        }
        #endregion constructor

        #region operations

        public override void DoExecute()
        {
            using (SqlCommand cmd = m_SQLConnection.CreateCommand())
            {
                try
                {
                    cmd.CommandText = @"INSERT INTO 
                                        TTRANSDUCER_MODELS(TRANSDUCER_MODEL_ID,TRANSDUCERMODEL_NAME,UNIT_TYPE_ID,
                                                            SENSITIVITY_UNIT_TYPE_ID,TRANSDUCER_TYPE_ID,SENSITIVITYDEF,OFFSETDEF,IS_PLUGANDPLAY,ORDER_ID)
                                        VALUES(@TrsModelId,@TrsModelName,@UnitTypeId,@SensitivityUnitTypeId,@TrsTypeId,@SensitivityDef,
                                        @OffsetDef,@IsPlugAndPlay, @OrderId)";
                    
                    // Generated before the insert so that the same value goes into the row and is
                    // what GetResult returns.
                    m_ModelTransducer.Properties.Identifier = Guid.NewGuid();
                    cmd.Parameters.AddWithValue("@TrsModelId", m_ModelTransducer.Properties.Identifier);

                    cmd.Parameters.AddWithValue("@TrsModelName", m_ModelTransducer.Properties.Name);
                    cmd.Parameters.AddWithValue("@UnitTypeId", m_ModelTransducer.Properties.SensorUnitType);
                    cmd.Parameters.AddWithValue("@SensitivityUnitTypeId", m_ModelTransducer.Properties.SensitivityUnitType);

                    cmd.Parameters.AddWithValue("@TrsTypeId", m_ModelTransducer.Properties.TransducerType);
                    cmd.Parameters.AddWithValue("@SensitivityDef", m_ModelTransducer.Properties.SensitivityDef);
                    cmd.Parameters.AddWithValue("@OffsetDef", m_ModelTransducer.Properties.OffsetDef);

                    cmd.Parameters.AddWithValue("@OrderId", m_ModelTransducer.Properties.OrderNumer);

                    // The flag is sent as a 16-bit integer, 1 for true and 0 for false.
                    if (m_ModelTransducer.Properties.IsPlugAndPlay)
                    {
                        cmd.Parameters.AddWithValue("@IsPlugAndPlay", (Int16)1);
                    }
                    else
                    {
                        cmd.Parameters.AddWithValue("@IsPlugAndPlay", (Int16)0);
                    }

                    cmd.ExecuteNonQuery();
                }

                catch (Exception ex)
                {
                    VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                    throw;
                }
            }
        }
        #endregion operations

        /// <summary>
        /// Always returns true with the identifier held in the caller's object. After a failed
        /// insert, that is still the Guid generated just before the failure.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_ModelTransducer.Properties.Identifier;
            return true;
        }
    }
}
