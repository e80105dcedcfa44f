/*
 * Reads the elements of one machine through a struct-read operation. The constructor sets the
 * required block state and rights. DoExecute runs one joined query and stores the elements as an
 * array. GetResult hands that array out, so it is meaningful only after DoExecute.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Reads the elements of a machine (TELEMENTS), each with its element of the machine model
    /// (ElementModelId), in the order of the elements of the machine model.
    /// </summary>
    internal class GetMachineElementsListOperation : BaseOperation
    {
        private readonly Guid m_MachineId;
        /// <summary>
        /// Starts as an empty array, so GetResult never returns null, even before DoExecute or
        /// after it fails.
        /// </summary>
        private ElementDO[] m_Elements = new ElementDO[0];

        public GetMachineElementsListOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid MachineId)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetMachineElementsListOperation");
            m_MachineId = MachineId;
            m_OperationAction = OperationActionType.StructRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            m_CurrentHandler.Rights = ReqRights.S;
            m_UseSQL = true;
        }

        public override void DoExecute()
        {
            try
            {
                List<ElementDO> elements = new List<ElementDO>();
                // The inner join drops any element with no matching TELEMENT_MODEL_IN_MM_SETTINGS
                // row.
                using (SqlCommand cmd = new SqlCommand(
                    @"SELECT E.ELEMENT_ID, E.ELEMENT_MODEL_IN_MM_SETTING_ID, E.SERIAL_NUMBER, E.COMMENT, EMIMS.NAME
                        FROM TELEMENTS(NOLOCK) E
                            JOIN TELEMENT_MODEL_IN_MM_SETTINGS(NOLOCK) EMIMS
                                ON EMIMS.ELEMENT_MODEL_IN_MM_SETTING_ID = E.ELEMENT_MODEL_IN_MM_SETTING_ID
                        WHERE E.MACHINE_ID = @MachineId
                        ORDER BY EMIMS.ORDER_NUMBER", m_SQLConnection))
                {
                    cmd.Parameters.AddWithValue("@MachineId", m_MachineId);
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            ElementDO element = new ElementDO();
                            // The id and model id columns are read without a NULL check; a NULL in
                            // either would make GetGuid throw.
                            element.Properties.Identifier = reader.GetGuid(0);
                            element.ElementModelId = reader.GetGuid(1);
                            // A NULL serial number, comment or name becomes string.Empty.
                            element.Properties.SerialNumber = reader.IsDBNull(2) ? string.Empty : reader.GetString(2);
                            element.Properties.Comments = reader.IsDBNull(3) ? string.Empty : reader.GetString(3);
                            element.Properties.Name = reader.IsDBNull(4) ? string.Empty : reader.GetString(4);
                            element.Properties.ResetChangeFlag();
                            elements.Add(element);
                        }
                    }
                }
                // m_Elements is replaced only after every row has been read, so an exception
                // leaves the earlier array in place.
                m_Elements = elements.ToArray();
            }
            catch (Exception ex)
            {
                // The error is reported with the client and database names, then rethrown
                // unchanged with throw, which keeps its stack trace.
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
        }

        /// <summary>
        /// The array is always returned; false means the machine has no elements.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Elements;
            return m_Elements.Length != 0;
        }
    }
}
