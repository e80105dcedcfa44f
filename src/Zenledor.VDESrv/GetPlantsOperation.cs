/*
 * Loads the plants of one organization from TPLANTS into an array of PlantDO. The constructor
 * stores the organization id and sets the read and blocking settings. DoExecute runs a query
 * filtered by that id, maps columns by name, builds one object per row and clears each object's
 * change flag. GetResult returns the array and true only when it holds at least one plant.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    internal class GetPlantsOperation : BaseOperation
    {
        #region Constructor

        /// <summary>
        /// The organization id is stored here and used only as the query filter in DoExecute.
        /// </summary>
        public GetPlantsOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid organizationId)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetPlantsOperation");
            m_organizationId = organizationId;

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
                // Plants of other organizations are filtered out on the server. No ORDER BY is
                // given, so the array follows the server's row order.
                string selStr = "SELECT * FROM TPLANTS(NOLOCK) WHERE ORGANIZATION_ID = @OrganizationId";
                selectCommand = new SqlCommand(selStr, m_SQLConnection);
                // The Guid value makes the parameter a uniqueidentifier, matched against
                // ORGANIZATION_ID.
                selectCommand.Parameters.AddWithValue(@"OrganizationId", m_organizationId);

                DataSet dataSet = new DataSet();
                SqlDataAdapter adapter = new SqlDataAdapter(selectCommand);
                adapter.Fill(dataSet);

                // With default table mapping, the first result set is named "Table".
                DataTable dataTable = dataSet.Tables[@"Table"];

                // Column positions are looked up by name once; an absent column throws
                // VDSrvException before any row is read.
                int iPLANT_ID = GetColIndex(dataTable, @"PLANT_ID");
                int iNAME = GetColIndex(dataTable, @"NAME");
                int iCODE = GetColIndex(dataTable, @"CODE");
                int iCOMMENT = GetColIndex(dataTable, @"COMMENT");
                int iORDER_NUMBER = GetColIndex(dataTable, @"ORDER_NUMBER");

                // An organization with no plants gives a zero-length array and a false result from
                // GetResult.
                m_Plants = new PlantDO[dataTable.Rows.Count];
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    DataRow dataRow = dataTable.Rows[i];
                    if (dataRow != null)
                    {
                        m_Plants[i] = new PlantDO();
                        // These are direct unboxing casts, so a NULL NAME or COMMENT arrives as
                        // DBNull and throws InvalidCastException.
                        m_Plants[i].Properties.Identifier = (Guid)dataRow.ItemArray[iPLANT_ID];
                        m_Plants[i].Properties.Name = (string)dataRow.ItemArray[iNAME];
                        m_Plants[i].Properties.Code = (int)dataRow.ItemArray[iCODE];
                        m_Plants[i].Properties.Comments = (string)dataRow.ItemArray[iCOMMENT];
                        m_Plants[i].Properties.OrderNumer = (int)dataRow.ItemArray[iORDER_NUMBER];
                        // Runs after every property is set, so the freshly loaded plant is not
                        // reported as changed.
                        m_Plants[i].Properties.ResetChangeFlag();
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
                // Disposes the command on both paths.
                if (selectCommand != null)
                    selectCommand.Dispose();
            }
        }

        #region Private Methods
        /// <summary>
        /// Converts IndexOf's -1 for an unknown column into a VDSrvException carrying the operation
        /// name.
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
        /// Always hands out the array, even when it is empty; true means at least one plant was
        /// found.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Plants;
            if (m_Plants.Length == 0)
                return false;
            else
                return true;
        }

        #endregion

        #region Members
        private readonly Guid m_organizationId;
        /// <summary>
        /// Starts empty so GetResult never dereferences null, even if DoExecute failed early.
        /// </summary>
        private PlantDO[] m_Plants = new PlantDO[0];
        #endregion
    }
}
