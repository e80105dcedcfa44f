/*
 * Builds a map from every machine ID in TMACHINES to the IDs of the points linked to it in
 * TLSPOINT_MACHINE_LINKS, and GetResult returns that map. DoExecute first fills the map's keys
 * with one query, then runs a second query once per machine to fill that machine's list. The
 * operation holds a read block and needs R rights.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    internal sealed class GetLongSignalsToDisplayOperation : BaseOperation
    {
        #region ~
        public GetLongSignalsToDisplayOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, DateTime timeFrom, DateTime timeTo)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("GetLongSignalsToDisplayOperation");

            m_OperationAction = OperationActionType.DataRead;

            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;

            m_TimeFrom = timeFrom;
            m_TimeTo = timeTo;
        }
        #endregion ~

        #region Operation members

        const string SqlMachine = @"SELECT MACHINE_ID FROM TMACHINES";

        readonly DateTime m_TimeFrom;
        readonly DateTime m_TimeTo;
        /// <summary>
        /// DoExecute fills this map in place. A machine with no linked points keeps an empty list
        /// instead of being left out.
        /// </summary>
        readonly Dictionary<Guid, List<Guid>> m_Result = new Dictionary<Guid,List<Guid>>();

        public override void DoExecute()
        {
            try
            {
                SqlCommand command1 = null;
                SqlCommand command2 = null;
                SqlDataAdapter dataAdapter = null;
                DataSet dataSet = null;
                try
                {
                    command1 = new SqlCommand(SqlMachine, m_SQLConnection);
                    command1.CommandTimeout = 0;
                    // The using block closes the reader before the per-machine query starts. An
                    // ADO.NET connection without multiple active result sets allows only one open
                    // reader.
                    using (SqlDataReader reader = command1.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            Guid machineID = new Guid(reader[0].ToString());
                            // Dictionary.Add throws on a repeated key, so this relies on
                            // MACHINE_ID values being unique. It also relies on DoExecute running
                            // once per instance, since m_Result is never cleared.
                            m_Result.Add(machineID, new List<Guid>(0)); 
                        }
                    }

                    // Only the first statement runs; the block comment after it is SQL comment
                    // text and does not affect the result.
                    command2 = new SqlCommand(
@"
                                            select POINT_ID  from TLSPOINT_MACHINE_LINKS WHERE MACHINE_ID = @MACHINE_ID 
/*
Посколкьу сейчас скрывать точки без данных не надо и не надо их красить в другой цвет
выбираем все точки. Вызов метода оставлен на будущее, все равно рано или поздно подсвечивать данные
+ чтоб не менять структуру клиентского кода
                                            SELECT DISTINCT M.POINT_ID 
                                            FROM TMACHINE_EVENTS(NOLOCK) ME,
	                                             TMEASUREMENTS(NOLOCK) M
                                            WHERE 
	                                                ME.MACHINE_ID = @MACHINE_ID 
                                                AND ME.TYPE_EVENT_ID = @EVENT_TYPE
                                                AND ME.MACHINE_EVENT_ID = M.MACHINE_EVENT_ID 
                                                AND (ME.EVENT_TIME>=@TIME_FROM OR @TIME_FROM IS NULL)
                                                AND (ME.EVENT_TIME<=@TIME_TO OR @TIME_TO IS NULL)
*/
", m_SQLConnection);
                    // Only the lists held as values change inside the loop, never the dictionary's
                    // keys, so enumerating m_Result stays valid.
                    foreach (KeyValuePair<Guid, List<Guid>> kvp in m_Result)
                    {
                        // The same command is reused for each machine, so its @MACHINE_ID
                        // parameter is cleared and added again each time.
                        command2.Parameters.Clear();
                        command2.Parameters.AddWithValue("@MACHINE_ID", kvp.Key);

                        // A fresh adapter and DataSet for each machine keep earlier machines' rows
                        // out of this machine's list.
                        dataAdapter = new SqlDataAdapter(command2);
                        dataSet = new DataSet();
                        dataAdapter.Fill(dataSet);
                        DataTable data = dataSet.Tables[0];
                        foreach (DataRow r in data.Rows)
                        {
                            Guid id = new Guid(r["POINT_ID"].ToString());
                            kvp.Value.Add(id);
                        }
                    }
                }
                finally
                {
                    if (command1 != null) command1.Dispose();
                    if (command2 != null) command2.Dispose();
                }
            }
            catch (Exception x)
            {
                VDException.Report(x, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
        }

        public override bool GetResult(out object Result)
        {
            Result = m_Result;
            return true;
        }
        #endregion Operation members
    }
}
