/*
 * Reads every row of TORGANIZATIONS into an array of OrganizationDO, with no filter and no
 * parameters. The constructor only sets the operation's read and blocking settings. DoExecute runs
 * the query, resolves column indices by name and fills one object per row, clearing its change
 * flag. GetResult returns the array and reports true only when it is non-empty.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Structure read that takes no input apart from its context object.
    /// </summary>
    internal class GetOrganizationsOperation : BaseOperation
    {
        #region Constructor

        public GetOrganizationsOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject)
            : base(parentOperation, contextObject)
        {

            // The operation name comes from the resource strings and later appears in any
            // VDSrvException this operation throws.
            m_OperationName = ResourceLoaderStr.GetString("GetOrganizationsOperation");

            m_OperationAction = OperationActionType.StructRead;
            // Set blocking parameters
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            m_CurrentHandler.Rights = ReqRights.S;
            m_UseSQL = true;
        }
        #endregion

        public override void DoExecute()
        {
            SqlCommand selectCommand = null;
            try
            {
                // There is no ORDER BY, so the array follows the server's row order; ORDER_NUMBER
                // is loaded but not used for sorting here.
                string selStr = "SELECT * FROM TORGANIZATIONS(NOLOCK)";
                selectCommand = new SqlCommand(selStr, m_SQLConnection);

                DataSet dataSet = new DataSet();
                SqlDataAdapter adapter = new SqlDataAdapter(selectCommand);
                adapter.Fill(dataSet);

                // With default table mapping, the first result set is named "Table".
                DataTable dataTable = dataSet.Tables[@"Table"];

                // A missing column stops the load with VDSrvException before any object is
                // created.
                int iORGANIZATION_ID = GetColIndex(dataTable, @"ORGANIZATION_ID");
                int iNAME = GetColIndex(dataTable, @"NAME");
                int iCODE = GetColIndex(dataTable, @"CODE");
                int iCOMMENT = GetColIndex(dataTable, @"COMMENT");
                int iORDER_NUMBER = GetColIndex(dataTable, @"ORDER_NUMBER");

                // An empty table yields a zero-length array, so GetResult returns false.
                m_Organizations = new OrganizationDO[dataTable.Rows.Count];
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    DataRow dataRow = dataTable.Rows[i];
                    if (dataRow != null)
                    {
                        m_Organizations[i] = new OrganizationDO();
                        m_Organizations[i].Properties.Identifier = (Guid)dataRow.ItemArray[iORGANIZATION_ID];
                        m_Organizations[i].Properties.Name = (string)dataRow.ItemArray[iNAME];
                        // CODE is unboxed as int, so the column must come back as an int.
                        m_Organizations[i].Properties.Code = (int)dataRow.ItemArray[iCODE];
                        m_Organizations[i].Properties.Comments = (string)dataRow.ItemArray[iCOMMENT];
                        m_Organizations[i].Properties.OrderNumer = (int)dataRow.ItemArray[iORDER_NUMBER];
                        // Cleared after all assignments, so the loaded values are not reported as
                        // changes.
                        m_Organizations[i].Properties.ResetChangeFlag();
                    }
                }
            }
            catch (Exception excp)
            {
                // Logs the error with the client and database names, then rethrows the same
                // exception unchanged.
                VDEFacade.VDException.Report(excp, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
            finally
            {
                if (selectCommand != null)
                    selectCommand.Dispose();
            }
        }

        #region Private Methods
        /// <summary>
        /// Maps IndexOf's -1 result to a VDSrvException of type CheckffparameterFailed.
        /// </summary>
        private int GetColIndex(DataTable tbl, string ColName)
        {
            int i = tbl.Columns.IndexOf(ColName);

            if (i == -1)
            {
                throw new VDEFacade.VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName,
                                          m_ContextObject.DBName,
                                          m_OperationName,
                                          MessageType.CheckffparameterFailed,
                                          -1, @"GetColIndex", ResourceLoaderStr.GetString(@"InvalidColumn"), ReportType.Error);
            }
            return i;
        }

        #endregion

        #region Implementation of BaseOperation
        /// <summary>
        /// Result is always set, even when the array is empty; the return value is true only when
        /// at least one organization was read.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Organizations;
            if (m_Organizations.Length == 0)
                return false;
            else
                return true;
        }

        #endregion

        #region Members
        /// <summary>
        /// Empty rather than null, so GetResult is safe to call before DoExecute.
        /// </summary>
        private OrganizationDO[] m_Organizations = new OrganizationDO[0];
        #endregion
    }
}
