/*
 * Loads all workshops of one division within one plant from TSHOPS and returns them as WorkShopDO
 * objects. DoExecute fills a DataSet, locates the needed columns by name through GetColIndex and
 * copies each row into a new array that replaces m_Workshops. GetResult returns that array and
 * reports success only when it is not empty.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Класс, представляющий операцию получения списка участков из определённого цеха
    /// </summary>
    internal class GetWorkshopsOperation : BaseOperation
    {
        private readonly Guid m_PlantId;
        private readonly Guid m_DivisionId;
        /// <summary>
        /// Starts empty, so GetResult returns an empty array and false until DoExecute has filled
        /// it.
        /// </summary>
        private WorkShopDO[] m_Workshops = new WorkShopDO[0];

        #region Конструкторы / Деструкторы
        /// <summary>
        /// Конструктор класса операции "Получение списка участков цеха"
        /// </summary>
        /// <param name="parentOperation">Ссылка на вызывающую (родительскую) операцию.</param>
        /// <param name="contextObject">объект типа Plant.</param>
        /// <param name="plantId">идентификатор завода.</param>
        /// <param name="divisionId">идентификатор цеха.</param>
        public GetWorkshopsOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid plantId, Guid divisionId)
            : base(parentOperation, contextObject)
        {
			// доступ к структуре
			m_OperationAction = OperationActionType.StructRead;
			// требуемый доступ
			m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
			m_CurrentHandler.Rights = ReqRights.S;
		   
            // SQL операция !!!
            m_UseSQL = true;

	        m_OperationName = ResourceLoaderStr.GetString("GetWorkshopsOperation");
            m_PlantId = plantId;
            m_DivisionId = divisionId;
        }
        #endregion
        #region Methods DoExecute
        /// <summary>
        /// Метод - реализация действий выполняемой операции
        /// </summary>
        public override void DoExecute()
        {
            SqlCommand cmd = null;

            try
            {
                // Both plant and division must match; a workshop matching only one of them is not
                // returned.
                cmd = new SqlCommand("SELECT * FROM TSHOPS(NOLOCK) WHERE PLANT_ID = @PlantId AND DIVISION_ID = @DivisionId", m_SQLConnection);
                cmd.Parameters.AddWithValue("PlantId", m_PlantId);
                cmd.Parameters.AddWithValue("DivisionId", m_DivisionId);

                DataSet ds = new DataSet();
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                adapter.Fill(ds);

                DataTable tbl = ds.Tables["Table"];
                int iID = GetColIndex(tbl, "SHOP_ID");
                int iNAME = GetColIndex(tbl, "NAME");
                int iCODE = GetColIndex(tbl, "CODE");
                int iCOMMENT = GetColIndex(tbl, "COMMENT");
                int iORDER_NUMBER = GetColIndex(tbl, "ORDER_NUMBER");

                // Sized to the row count so that array index i lines up with row i.
                m_Workshops = new WorkShopDO[tbl.Rows.Count];

                for (int i = 0; i < tbl.Rows.Count; i++)
                {
                    DataRow dr = tbl.Rows[i];
                    if (dr != null)
                    {
                        m_Workshops[i] = new WorkShopDO();
                        m_Workshops[i].Properties.Identifier = (Guid)dr.ItemArray[iID];
                        // The direct casts require NAME and COMMENT to be non-NULL strings and
                        // CODE and ORDER_NUMBER to be non-NULL ints. A DBNull or other type throws
                        // InvalidCastException, which the catch reports and rethrows.
                        m_Workshops[i].Properties.Name = (string)dr.ItemArray[iNAME];
                        m_Workshops[i].Properties.Code = (int)dr.ItemArray[iCODE];
                        m_Workshops[i].Properties.Comments = (string)dr.ItemArray[iCOMMENT];
                        m_Workshops[i].Properties.OrderNumer = (int)dr.ItemArray[iORDER_NUMBER];

                        // Placed after all property assignments from the row, so every loaded
                        // value has been set before the flag is reset.
                        m_Workshops[i].Properties.ResetChangeFlag();
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the error with client and database names and rethrows the original
                // exception.
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw; // оборачивать в VDSrvException не требуется 
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }

        }
        #endregion
        public override bool GetResult(out object Result)
        {
            Result = m_Workshops;

            // Returns false when no workshop matched, although Result is still set to the empty
            // array.
            return m_Workshops.Length > 0;
        }
        #region вспомогательные методы

        /// <summary>
        /// Returns the ordinal of colName, or throws a logged VDSrvException when the query result
        /// lacks that column.
        /// </summary>
        private int GetColIndex(DataTable tbl, string colName)
        {
            int i = tbl.Columns.IndexOf(colName);
            if (i == -1)
                throw new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName, m_OperationName,
                    MessageType.ERROR, -1, "GetColIndex", ResourceLoaderStr.GetString("InvalidColumn"), ReportType.LOG);

            return i;
        }

        #endregion

    }


}
