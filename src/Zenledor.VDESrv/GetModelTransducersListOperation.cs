/*
 * Reads every transducer model, in ORDER_ID order, through one struct-read query. Each column is
 * mapped onto a ModelTransducerDO, and NULLs become fixed defaults. The array built from the rows
 * is what GetResult hands out once DoExecute has run.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Zenledor.DomainObjects;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Reads the transducer models (TTRANSDUCER_MODELS) in their order, as
    /// AddModelTransducerOperation writes them.
    /// </summary>
    internal class GetModelTransducersListOperation : BaseOperation
    {
        /// <summary>
        /// Starts empty, so GetResult never returns null.
        /// </summary>
        private ModelTransducerDO[] m_Result = new ModelTransducerDO[0];

        public GetModelTransducersListOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetModelTransducersListOperation");
            m_OperationAction = OperationActionType.StructRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            m_CurrentHandler.Rights = ReqRights.S;
            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            try
            {
                List<ModelTransducerDO> models = new List<ModelTransducerDO>();
                // Both using blocks share one scope; the reader is disposed before the command.
                using (SqlCommand cmd = new SqlCommand(
                    @"SELECT TRANSDUCER_MODEL_ID, TRANSDUCERMODEL_NAME, UNIT_TYPE_ID, SENSITIVITY_UNIT_TYPE_ID,
                            TRANSDUCER_TYPE_ID, SENSITIVITYDEF, OFFSETDEF, IS_PLUGANDPLAY, ORDER_ID
                        FROM TTRANSDUCER_MODELS(NOLOCK)
                        ORDER BY ORDER_ID", m_SQLConnection))
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ModelTransducerDO model = new ModelTransducerDO();
                        TransducerModel properties = model.Properties;
                        // The id is read without a NULL check, so a NULL id makes GetGuid throw.
                        properties.Identifier = reader.GetGuid(0);
                        properties.Name = reader.IsDBNull(1) ? string.Empty : reader.GetString(1);
                        // The integer is cast to UnitTypes without any range check, so a value not
                        // defined in the enum is kept as it is; NULL becomes UnitTypes.Undefined.
                        properties.SensorUnitType = reader.IsDBNull(2) ? UnitTypes.Undefined : (UnitTypes)Convert.ToInt32(reader.GetValue(2));
                        properties.SensitivityUnitType = reader.IsDBNull(3) ? UnitTypes.Undefined : (UnitTypes)Convert.ToInt32(reader.GetValue(3));
                        // A NULL transducer type becomes the shared undefined integer cast to
                        // TransducerTypes.
                        properties.TransducerType = (TransducerTypes)(reader.IsDBNull(4) ? VDFBaseDTO.UndefinedValueINT : Convert.ToInt32(reader.GetValue(4)));
                        properties.SensitivityDef = reader.IsDBNull(5) ? 0f : Convert.ToSingle(reader.GetValue(5));
                        properties.OffsetDef = reader.IsDBNull(6) ? 0f : Convert.ToSingle(reader.GetValue(6));
                        // Only a stored 1 counts as plug-and-play; 0, any other number and NULL
                        // give false.
                        properties.IsPlugAndPlay = !reader.IsDBNull(7) && Convert.ToInt32(reader.GetValue(7)) == 1;
                        properties.OrderNumer = reader.IsDBNull(8) ? 0 : Convert.ToInt32(reader.GetValue(8));
                        // Both reset calls follow the assignments, so the model starts unchanged.
                        properties.ResetChangeFlag();
                        model.ResetChanges();
                        models.Add(model);
                    }
                }
                // The array is replaced only after all rows are read; a failure keeps the previous
                // one.
                m_Result = models.ToArray();
            }
            catch (Exception ex)
            {
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
        }

        /// <summary>
        /// The array is always returned; false means there are no transducer models.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Result;
            return m_Result.Length != 0;
        }
    }
}
