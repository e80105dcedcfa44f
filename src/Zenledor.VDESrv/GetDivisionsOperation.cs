/*
 * Runs one parameterized query on the operation's connection and loads the rows into a DataSet
 * through a SqlDataAdapter. It then maps four columns of each row onto a new DivisionDO, after
 * first checking that each column exists. The new array replaces the empty one set at
 * construction, so GetResult always has an array to return.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Reads the divisions of a plant that lie under one parent division (SUBDIVISION_ID), as an
    /// array of DivisionDO.
    /// </summary>
    internal class GetDivisionsOperation : BaseOperation
    {
        #region Constructor

        public GetDivisionsOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid plantId, Guid subDivisionId)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetDivisionsOperation");
            m_PlantId = plantId;
            m_SubDivisionId = subDivisionId;

            m_OperationAction = OperationActionType.StructRead;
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
                // Rows whose SUBDIVISION_ID is NULL never equal a parameter, so only divisions
                // stored with exactly this parent match. There is no ORDER BY, so the array keeps
                // the order in which SQL Server returns the rows.
                selectCommand = new SqlCommand(
                    "SELECT * FROM TDIVISIONS(NOLOCK) WHERE PLANT_ID = @PlantId AND SUBDIVISION_ID = @SubDivisionId", m_SQLConnection);
                selectCommand.Parameters.AddWithValue("@PlantId", m_PlantId);
                selectCommand.Parameters.AddWithValue("@SubDivisionId", m_SubDivisionId);

                DataSet dataSet = new DataSet();
                SqlDataAdapter adapter = new SqlDataAdapter(selectCommand);
                adapter.Fill(dataSet);

                // An adapter names the first table it fills Table.
                DataTable dataTable = dataSet.Tables["Table"];

                // Columns are located by name once, before the loop, so a renamed or dropped
                // column stops the operation with a VDSrvException instead of reading a wrong
                // field.
                int iDIVISION_ID = GetColIndex(dataTable, "DIVISION_ID");
                int iNAME = GetColIndex(dataTable, "NAME");
                int iCOMMENT = GetColIndex(dataTable, "COMMENT");
                int iORDER_NUMBER = GetColIndex(dataTable, "ORDER_NUMBER");

                m_Divisions = new DivisionDO[dataTable.Rows.Count];
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    DataRow dataRow = dataTable.Rows[i];
                    m_Divisions[i] = new DivisionDO();
                    // The direct casts expect non-null values of these types. A NULL NAME or
                    // COMMENT arrives as DBNull and makes the cast throw InvalidCastException,
                    // which the catch reports and rethrows.
                    m_Divisions[i].Properties.Identifier = (Guid)dataRow.ItemArray[iDIVISION_ID];
                    m_Divisions[i].Properties.Name = (string)dataRow.ItemArray[iNAME];
                    m_Divisions[i].Properties.Comments = (string)dataRow.ItemArray[iCOMMENT];
                    m_Divisions[i].Properties.OrderNumer = (int)dataRow.ItemArray[iORDER_NUMBER];
                    m_Divisions[i].Properties.ResetChangeFlag();
                }
            }
            catch (Exception excp)
            {
                VDException.Report(excp, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
            finally
            {
                // The command is disposed on every path, whether the query succeeded or threw.
                if (selectCommand != null)
                    selectCommand.Dispose();
            }
        }

        #region Private Methods
        private int GetColIndex(DataTable tbl, string ColName)
        {
            int i = tbl.Columns.IndexOf(ColName);

            if (i == -1)
            {
                throw new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName,
                                          m_ContextObject.DBName,
                                          m_OperationName,
                                          MessageType.CheckffparameterFailed,
                                          -1, "GetColIndex", ResourceLoaderStr.GetString("InvalidColumn"), ReportType.Error);
            }
            return i;
        }
        #endregion

        #region Implementation of BaseOperation
        /// <summary>
        /// The array is always returned. False means the plant has no such divisions.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Divisions;
            return m_Divisions.Length != 0;
        }
        #endregion

        #region Members
        private readonly Guid m_PlantId;
        private readonly Guid m_SubDivisionId;
        /// <summary>
        /// Starts as an empty array, so GetResult returns an array, not null, even when DoExecute
        /// threw before filling it.
        /// </summary>
        private DivisionDO[] m_Divisions = new DivisionDO[0];
        #endregion
    }
}
