/*
 * Reads the full list of recommendations and returns it as a RecomendationDO array, showing for
 * each one whether it is a system entry and whether any machine event refers to it. DoExecute runs
 * one grouped query, resolves column positions through GetColIndex and builds the array. GetResult
 * returns the array and reports no result when the array is empty.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    /// <summary> 
    /// Operation GetRecomendationsOperation.
    /// </summary>	
    internal class GetRecomendationsOperation : BaseOperation
    {
        #region Private fields

        /// <summary>
        /// Starts as an empty array, so GetResult reports false if DoExecute never runs or fails
        /// before the array is replaced.
        /// </summary>
        private RecomendationDO[] m_Recomendations = new RecomendationDO[0];   //Результат операции

        #endregion

        #region Constructor

        public GetRecomendationsOperation(BaseOperation parentOperation, //Parent operation
            IDCObject_MainProperties contextObject                       //Connection information
            )
            : base(parentOperation, contextObject)
        {
			m_OperationName = ResourceLoaderStr.GetString("GetRecomendationsOperation");

			m_OperationAction = OperationActionType.StructRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            m_CurrentHandler.Rights = ReqRights.S;
			m_UseSQL = true;
		}

        #endregion

        #region BaseOperation Members

        /// <summary>
        /// Основная функциональность операции (метод не должен содержать UserCall-ов)
        /// </summary>
        public override void DoExecute()
        {
            SqlCommand commandGetRecomendations = null;

            try
            {
				// The LEFT OUTER JOIN keeps recommendations that no event refers to. COUNT ignores
				// NULLs, so these rows get a count of 0, and that count drives IsUsed.
				commandGetRecomendations = new SqlCommand(@"SELECT
                    R.RECOMENDATION_ID, R.RECOMENDATION_NAME, IS_SYSTEMRECOM, COUNT(MER.MACHINE_EVENT_RECOMMENDATION_ID) CNT
                    FROM
                    TRECOMENDATIONS(NOLOCK) R
                    LEFT OUTER JOIN TMACHINE_EVENT_RECOMMENDATIONS(NOLOCK) MER
                    ON MER.RECOMMENDATION_ID = R.RECOMENDATION_ID
                    GROUP BY
                    R.RECOMENDATION_ID, R.RECOMENDATION_NAME, IS_SYSTEMRECOM
                    ORDER BY R.RECOMENDATION_ID", m_SQLConnection);

                DataSet rsltSet = new DataSet();
                SqlDataAdapter adptr = new SqlDataAdapter(commandGetRecomendations);
                adptr.Fill(rsltSet);
                // "Table" is the name SqlDataAdapter.Fill gives to the first result table.
                DataTable dt = rsltSet.Tables["Table"];
                // Column positions are looked up by name once, so the row loop does not depend on
                // the SELECT order; a missing column throws VDSrvException.
                int indxRECOMENDATION_ID = GetColIndex(dt, "RECOMENDATION_ID");
                int indxRECOMENDATION_NAME = GetColIndex(dt, "RECOMENDATION_NAME");
                int indxIS_SYSTEMRECOM = GetColIndex(dt, "IS_SYSTEMRECOM");
                int indxCNT = GetColIndex(dt, "CNT");

                m_Recomendations = new RecomendationDO[dt.Rows.Count];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow rw = dt.Rows[i];
                    if (rw != null)
                    {
                        m_Recomendations[i] = new RecomendationDO();
                        // The casts unbox directly, so the columns must hold int, string, short
                        // and int. Example: IS_SYSTEMRECOM of 1 gives IsSystem true and any other
                        // value gives false, while a CNT of 3 gives IsUsed true.
                        m_Recomendations[i].Code = (int)rw.ItemArray[indxRECOMENDATION_ID];
                        m_Recomendations[i].Name = (string)rw.ItemArray[indxRECOMENDATION_NAME];
                        m_Recomendations[i].IsSystem = ((short)rw.ItemArray[indxIS_SYSTEMRECOM] == 1);
                        m_Recomendations[i].IsUsed = ((int)rw.ItemArray[indxCNT] != 0);
                    }
                }
            }
            catch (Exception excp)
            {
                VDException.Report(excp, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
            finally
            {
                if (commandGetRecomendations != null) commandGetRecomendations.Dispose();
            }
        }

        /// <summary>
        /// Здесь из своей ветки наследования по возможности получается Result для this (для отдачи при завершении операции Finish);
        /// </summary>
        /// <param name="Result">полученый в результате work результат</param>
        /// <returns>
        /// в случае если есть result возвращается true, иначе возвращается false
        /// это позволяет не посылать пустой результат на верхние уровни
        /// вообще эта особенность позволит делать более интелектуальную проверку целостности
        /// полученных от сервера пакетов
        /// </returns>
        public override bool GetResult(out Object Result)
        {
            Result = m_Recomendations;
            return m_Recomendations.Length != 0;
        }

        #endregion

        #region Internal functions

        /// <summary>
        /// Returns the zero-based position of ColName in tbl. When DataColumnCollection.IndexOf
        /// returns -1 for an absent column, it throws a UI-reported VDSrvException with code -1.
        /// </summary>
        private int GetColIndex(DataTable tbl, string ColName)
        {
            int res = tbl.Columns.IndexOf(ColName);
            if (res == -1) throw new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName,
                                                m_ContextObject.DBName,
                                                m_OperationName,
                                                MessageType.Error,
                                                -1, "GetColIndex",
                                                ResourceLoaderStr.GetString("InvalidColumn"),
                                                ReportType.UIReport);
            return res;
        }

        #endregion

    }
}
