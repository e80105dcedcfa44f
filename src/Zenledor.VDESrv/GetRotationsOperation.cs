/*
 * Loads the rotation settings that belong to one element model setting ID and turns each row into
 * a RotationDO. The constructor fixes the ID and declares a structure read. DoExecute runs one
 * parameterized query, resolves the three column positions once through GetColIndex, and then
 * converts the rows by position. GetResult returns a shallow clone of the resulting array. On any
 * failure the array is set back to null, and the exception is reported and rethrown.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv
{
    internal class GetRotationsOperation : BaseOperation
    {
        /// <summary>
        /// Matched against ELEMENT_MODEL_SETTING_ID in the query and fixed at construction.
        /// </summary>
        readonly Guid m_ElementModelId;
        /// <summary>
        /// Null until DoExecute fills it, and reset to null when DoExecute fails.
        /// </summary>
        private RotationDO[] m_arrRotations;
        public GetRotationsOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid ElementModelId)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetRotationsOperation");
            m_ElementModelId = ElementModelId;
            m_OperationAction = OperationActionType.StructRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            m_CurrentHandler.Rights = ReqRights.S;
            m_UseSQL = true;
        }

        public override bool GetResult(out object Result)
        {
            // Clone makes a new array holding the same RotationDO objects, so callers can replace
            // entries but share each object. The array must already have been set by a successful
            // DoExecute.
            Result = m_arrRotations.Clone();
            return true;
        }

        public override void DoExecute()
        {
            SqlCommand cmd = null;
            try
            {
                cmd = new SqlCommand("SELECT * FROM TROTATION_SETTINGS(NOLOCK) WHERE ELEMENT_MODEL_SETTING_ID = @Id",
                                     m_SQLConnection);

                cmd.Parameters.AddWithValue("@Id", m_ElementModelId);

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                DataSet ds = new DataSet();
                da.Fill(ds);
                DataTable Tbl = ds.Tables["Table"];

                m_arrRotations = new RotationDO[Tbl.Rows.Count];
                // The -1 initial values are always overwritten, because GetColIndex either returns
                // a real index or throws.
                int i, iRotationSettingId = -1, iDescription = -1, iRotationNumber= -1;

                // The columns are resolved once before the loop. A missing column throws
                // VDSrvException before any row is converted, and the catch block then nulls the
                // array.
                iRotationSettingId = GetColIndex(Tbl, "ROTATION_SETTING_ID");
                iDescription = GetColIndex(Tbl, "COMMENT");
                iRotationNumber = GetColIndex(Tbl, "ROTATION_NUMBER");

                for (i = 0; i < Tbl.Rows.Count; i++)
                {
                    DataRow row = Tbl.Rows[i];
                    if (row != null)
                    {
                        RotationDO r = new RotationDO();
                        r.Properties.Identifier = (Guid)row.ItemArray[iRotationSettingId];
                        // Only COMMENT is checked for NULL, and it maps to an empty string. The ID
                        // and number columns are cast directly and throw on NULL.
                        if (!(row.ItemArray[iDescription] is DBNull))
                        {
                            r.Properties.Comments = (string) row.ItemArray[iDescription];
                        }
                        else
                        {
                            r.Properties.Comments = "";
                        }
                        r.Properties.Number = (int) row.ItemArray[iRotationNumber];
                        r.Properties.ResetChangeFlag();

                        // Slot i matches row i, so the array length equals the row count.
                        m_arrRotations[i] = r;
                    }
                }
            }
            catch (Exception ex)
            {
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                m_arrRotations = null;
                throw;
            }
            finally
            {
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns the zero-based position of ColName in tbl. A missing column, which IndexOf
        /// reports as -1, is turned into a VDSrvException carrying the code -1 and the
        /// InvalidColumn message.
        /// </summary>
        private int GetColIndex(DataTable tbl, string ColName)
        {
            // Passed to the exception so the report names this method.
            const string method_name = "GetColIndex";

            int iColIndex = tbl.Columns.IndexOf(ColName);
            if (iColIndex == -1)
            {
                throw new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName,
                                         m_ContextObject.DBName,
                                         m_OperationName,
                                         MessageType.ErrorMessage,
                                         -1,
                                         method_name,
                                         ResourceLoaderStr.GetString("InvalidColumn"),
                                         ReportType.Exception);
            }
            return iColIndex;
        }
    }
}
