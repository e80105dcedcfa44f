/*
 * Answers a read of attributes for one structure node with a single lookup. One SQL row supplies
 * the name and unit type, from the parameter table when ID4 is set and the machine table
 * otherwise. DoExecute then builds one attribute entry and one error code for each requested
 * identifier, in request order. GetResult packs the arrays with the unchanged range. Before
 * DoExecute runs, GetResult returns empty arrays.
 */
using System;
using System.Data.SqlClient;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Reads OPC HDA attributes of a structure node (ID1 machine, ID2 point, ID3 channel, ID4
    /// parameter): the data type (4, single float), the description (the name of the parameter, or
    /// of the machine for a machine node), the engineering units (the unit type of the parameter)
    /// and the item identifier (the four identifiers joined by '\'). Each attribute has one value,
    /// stamped with the start of the requested range; any other attribute gives
    /// OPC_E_INVALIDATTRID and a node that is not found OPC_E_UNKNOWNITEMID. The range comes back
    /// unchanged.
    /// </summary>
    internal sealed class ReadAttributeOperation : BaseOperation
    {
        private const uint OPCHDA_DATA_TYPE = 1;
        private const uint OPCHDA_DESCRIPTION = 2;
        private const uint OPCHDA_ENG_UNITS = 3;
        private const uint OPCHDA_ITEMID = 13;
        /// <summary>
        /// The data type value is boxed as a short, not as an int.
        /// </summary>
        private const short VT_R4 = 4;

        /// <summary>
        /// The start and end times do not filter the query. They only stamp the values and come
        /// back in the result.
        /// </summary>
        private readonly long m_StartTime;
        private readonly long m_EndTime;
        private readonly StructNodeID m_NodeID;
        private readonly uint[] m_AttributeIDs;
        /// <summary>
        /// Both arrays start empty, so the result never holds nulls.
        /// </summary>
        private OPCHDA_ATTRIBUTE[] m_Attributes = new OPCHDA_ATTRIBUTE[0];
        private uint[] m_Errors = new uint[0];

        public ReadAttributeOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject,
            ref long startTime, ref long endTime, StructNodeID nodeID, uint[] attributeIDs)
            : base(parentOperation, contextObject)
        {
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;
            m_OperationName = ResourceLoaderStr.GetString("ReadAttribute");

            m_StartTime = startTime;
            m_EndTime = endTime;
            m_NodeID = nodeID;
            // A null attribute list is treated as empty and gives zero-length result arrays.
            m_AttributeIDs = attributeIDs ?? new uint[0];
        }

        public override void DoExecute()
        {
            try
            {
                string name = null;
                object units = null;
                // ID2 and ID3 play no part in the lookup and appear only in the item identifier.
                // The machine query selects NULL as its second column, so a machine node gets
                // empty engineering units.
                using (SqlCommand cmd = new SqlCommand(m_NodeID.ID4 != Guid.Empty
                    ? "SELECT NAME, UNIT_TYPE_ID FROM TPARAMETER_SETTINGS(NOLOCK) WHERE PARAMETER_SETTING_ID = @ID"
                    : "SELECT NAME, NULL FROM TMACHINES(NOLOCK) WHERE MACHINE_ID = @ID", m_SQLConnection))
                {
                    cmd.Parameters.AddWithValue("@ID", m_NodeID.ID4 != Guid.Empty ? m_NodeID.ID4 : m_NodeID.ID1);
                    using (SqlDataReader reader = cmd.ExecuteReader())
                    {
                        // Only the first row is read. With no row, name stays null and every
                        // attribute of the request is reported as an unknown item. A row whose
                        // NAME is NULL still counts as found, with an empty description.
                        if (reader.Read())
                        {
                            name = reader.IsDBNull(0) ? string.Empty : reader.GetString(0);
                            // GetValue returns the column's own type. ToString below gives its
                            // text, which becomes the engineering units.
                            units = reader.IsDBNull(1) ? null : reader.GetValue(1);
                        }
                    }
                }

                // Entry i answers m_AttributeIDs[i], and a repeated identifier is answered each
                // time it appears.
                m_Attributes = new OPCHDA_ATTRIBUTE[m_AttributeIDs.Length];
                m_Errors = new uint[m_AttributeIDs.Length];
                for (int i = 0; i < m_AttributeIDs.Length; i++)
                {
                    // The attribute identifier is set even when the entry ends in an error.
                    m_Attributes[i].attributeID = m_AttributeIDs[i];
                    object value = null;
                    if (name == null)
                    {
                        m_Errors[i] = OpcHDA_Error.OPC_E_UNKNOWNITEMID;
                    }
                    else
                    {
                        switch (m_AttributeIDs[i])
                        {
                            case OPCHDA_DATA_TYPE:
                                value = VT_R4;
                                break;
                            case OPCHDA_DESCRIPTION:
                                value = name;
                                break;
                            case OPCHDA_ENG_UNITS:
                                value = units == null ? string.Empty : units.ToString();
                                break;
                            case OPCHDA_ITEMID:
                                // The "D" format writes each identifier with hyphens. For a
                                // machine node ID2 to ID4 are empty, so those three parts read
                                // 00000000-0000-0000-0000-000000000000.
                                value = string.Join("\\", new string[] { m_NodeID.ID1.ToString("D"), m_NodeID.ID2.ToString("D"),
                                    m_NodeID.ID3.ToString("D"), m_NodeID.ID4.ToString("D") });
                                break;
                            default:
                                m_Errors[i] = OpcHDA_Error.OPC_E_INVALIDATTRID;
                                break;
                        }
                    }
                    // A non-null value marks the entry OPC_S_OK. The error branches leave value
                    // null, so their entries get empty value and time stamp arrays. An empty
                    // description is still non-null and succeeds.
                    if (value != null)
                    {
                        m_Errors[i] = OpcHDA_Error.OPC_S_OK;
                        m_Attributes[i].atttributeValues = new object[] { value };
                        m_Attributes[i].timeStamps = new long[] { m_StartTime };
                    }
                    else
                    {
                        m_Attributes[i].atttributeValues = new object[0];
                        m_Attributes[i].timeStamps = new long[0];
                    }
                }
            }
            catch (Exception e)
            {
                // The fault is reported with the client and database names before it is rethrown
                // as a VDSrvException. The arrays may be left partly filled.
                VDException.Report(e, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw new VDSrvException(e);
            }
        }

        /// <summary>
        /// [0] attribute values, [1] error codes, [2] start time, [3] end time.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            // The time range is passed back exactly as it was received.
            Result = new object[] { m_Attributes, m_Errors, m_StartTime, m_EndTime };
            return true;
        }
    }
}
