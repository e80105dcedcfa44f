/*
 * Finds the earliest and latest EVENT_TIME in the machine events, optionally filtered by machine
 * IDs and event types. The filters are loaded into two temporary tables, one per non-empty list,
 * and a WHERE clause is assembled only for those lists. The result is a two-element DateTime array
 * of min and max, each DateTime.MinValue when nothing matches. Temporary tables are dropped in a
 * finally block whether or not the query succeeds.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv
{
    internal sealed class GetMinMaxDatesForMeasurementDataOperation : BaseOperation
    {
        private readonly Guid[] m_MachineIDs;
        private readonly MachineEventTypes[] m_EventTypes;

        private string m_machinesTempTableName;
        private string m_machinesTmpIdentifier;
        private string m_eventsTempTableName;

        /// <summary>
        /// Index 0 holds the minimum and index 1 the maximum. Both start at DateTime.MinValue,
        /// which is also what the caller gets when no event matches.
        /// </summary>
        private DateTime[] m_Result = new DateTime[2];

        public GetMinMaxDatesForMeasurementDataOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid[] machineIDs, MachineEventTypes[] eventTypes)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("OpGetMinMaxDatesForMeasurementDataOperation");
            
            // обработка массива m_MachineIDs
            m_MachineIDs = machineIDs;
            // A null array is turned into an empty one, so later Length checks work and an empty
            // list means that filter is not applied.
            if (m_MachineIDs == null)
            {
                m_MachineIDs = new Guid[0];
            }

            // обработка массива m_EventTypes
            m_EventTypes = eventTypes;
            if (m_EventTypes == null)
            {
                m_EventTypes = new MachineEventTypes[0];
            }

            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;
            m_Result[0] = DateTime.MinValue;
            m_Result[1] = DateTime.MinValue;
        }

        public override void DoExecute()
        {
            SqlCommand command = null;
            SqlDataReader dr = null;
            try
            {
                //
                // Обновление временных таблиц
                //
                InsertMachineIDsToTempTable();
                // Both temporary tables must exist before the query below is run, because it
                // refers to them by name.
                InsertEventIDsToTempTable(); 


                //
                // Основной запрос
                //
                string str = @"SELECT MIN(EVENT_TIME), MAX(EVENT_TIME) FROM TMACHINE_EVENTS";
                // Example: two machine IDs and no event types give "... FROM TMACHINE_EVENTS WHERE
                // MACHINE_ID = ANY (SELECT tmpIdentifier FROM <machines table>)". With both lists
                // empty, no WHERE clause is added and the whole table is scanned.
                if ((m_MachineIDs.Length > 0) || (m_EventTypes.Length > 0))
                {
                    str += " WHERE ";
                }

                // Ограничения на машины
                if (m_MachineIDs.Length > 0)
                {
                    str += "MACHINE_ID = ANY (SELECT tmpIdentifier FROM " + m_machinesTempTableName + ")";
                    if (m_EventTypes.Length > 0)
                    {
                        str += " AND ";
                    }
                }
                //
                // Ограничения на типы событий
                if (m_EventTypes.Length > 0)
                {
                    str += "TYPE_EVENT_ID = ANY (SELECT tmpEventID FROM " + m_eventsTempTableName + ")";
                }

                command = new SqlCommand(str, m_SQLConnection);

                dr = command.ExecuteReader();
                // MIN and MAX always return one row, with NULLs when no event matches. Those NULLs
                // leave the DateTime.MinValue defaults in place.
                if (dr.Read())
                {
                    if (!(dr.IsDBNull(0)))
                    {
                        m_Result[0] = dr.GetDateTime(0);
                    }
                    if (!(dr.IsDBNull(1)))
                    {
                        m_Result[1] = dr.GetDateTime(1);
                    }
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
            finally
            {
                if (dr != null)
                {
                    dr.Close();
                    dr.Dispose();
                }
                if (command != null)
                {
                    command.Dispose();
                }

                // Runs after success or failure, so the temporary tables do not outlive the
                // operation.
                DropTempTables();
            }
        }

        /// <summary>
        ///     Добавление идентификаторов машин во временную таблицу, если таковые предоставлены
        /// </summary>
        private void InsertMachineIDsToTempTable()
        {
            if (m_MachineIDs.Length > 0)
            {
                // Генерим имя для временной таблицы с идентификаторами машин
                m_machinesTmpIdentifier = Guid.NewGuid().ToString();
                // Hyphens are replaced because the GUID text becomes part of a table name.
                m_machinesTmpIdentifier = m_machinesTmpIdentifier.Replace(@"-", @"_");

                // Формируем имя временной таблицы с идентификаторами машин
                // Она может уже существовать так как имя таблице генерится GUIDом
                GetOperationBase.DropTemporaryGuidTable(m_CurrentHandler, m_SQLConnection, m_machinesTmpIdentifier, "MachineIDs");
                GetOperationBase.CreateTemporaryGuidTable(m_CurrentHandler, m_SQLConnection, m_machinesTmpIdentifier, "MachineIDs");
                m_machinesTempTableName = GetOperationBase.GenerateTempTableName(m_CurrentHandler, m_machinesTmpIdentifier, "MachineIDs");

                //
                // Вталкиваем идентификаторы машин во временную таблицу
                //
                string cmdStrForTmpTable = @"INSERT INTO " + m_machinesTempTableName +
                                            @" (tmpIdentifier) VALUES (@MachineID)";
                SqlCommand command = new SqlCommand(cmdStrForTmpTable, m_SQLConnection);
                command.CommandTimeout = 0;

                try
                {
                    for (int i = 0; i < m_MachineIDs.Length; i++)
                    {
                        command.Parameters.Clear();
                        // The command is reused; parameters are cleared and re-added so each
                        // insert binds a single machine ID.
                        command.Parameters.Add(new SqlParameter(@"MachineID", m_MachineIDs[i]));
                        command.ExecuteNonQuery();
                    }
                }
                finally
                {
                    command.Dispose();
                }
            }
        }

        /// <summary>
        ///     Добавление идентификаторов событий во временную таблицу, если таковые предоставлены
        /// </summary>
        private void InsertEventIDsToTempTable()
        {
            if (m_EventTypes.Length > 0)
            {
                string m_eventsTmpIdentifier = Guid.NewGuid().ToString();
                m_eventsTmpIdentifier = m_eventsTmpIdentifier.Replace(@"-", @"_");

                // The name is generated before the table exists, so DropEventTypesTempTable can
                // use it both here and during cleanup.
                m_eventsTempTableName = GetOperationBase.GenerateTempTableName(m_CurrentHandler, m_eventsTmpIdentifier, "EventIDs");

                DropEventTypesTempTable();

                SqlCommand command = null;
                try
                {
                    command = m_SQLConnection.CreateCommand();
                    // The primary key on tmpEventID means each event type may appear only once in
                    // m_EventTypes; a repeated value makes its insert fail.
                    command.CommandText = @"
                    CREATE TABLE " + m_eventsTempTableName + @" 
                    (
                        tmpEventID INT
                        CONSTRAINT PK" + m_eventsTempTableName + @" 
                        PRIMARY KEY (tmpEventID)
                    )";
                    command.ExecuteNonQuery();
                }
                finally
                {
                    if (command != null)
                    {
                        command.Dispose();
                    }
                }

                //
                // Вталкиваем идентификаторы типов событий во временную таблицу
                //
                string cmdStrForTmpTable = @"INSERT INTO " + m_eventsTempTableName +
                                            @" (tmpEventID) VALUES (@EventTypeID)";
                SqlCommand command2 = new SqlCommand(cmdStrForTmpTable, m_SQLConnection);
                command2.CommandTimeout = 0;

                try
                {
                    for (int i = 0; i < m_EventTypes.Length; i++)
                    {
                        command2.Parameters.Clear();
                        command2.Parameters.Add(new SqlParameter(@"EventTypeID", m_EventTypes[i]));
                        command2.ExecuteNonQuery();
                    }
                }
                finally
                {
                    command2.Dispose();
                }
            }
        }

        /// <summary>
        ///     Удаление временных талиц
        /// </summary>
        private void DropTempTables()
        {
            // The machine table exists only when machine IDs were given, so it is dropped only in
            // that case.
            if (m_MachineIDs.Length > 0)
            {
                GetOperationBase.DropTemporaryGuidTable(m_CurrentHandler, m_SQLConnection, m_machinesTmpIdentifier,
                            "MachineIDs");
            }
            DropEventTypesTempTable();
        }

        /// <summary>
        ///     Удаление временных талиц
        /// </summary>
        private void DropEventTypesTempTable()
        {
            if (m_EventTypes.Length > 0)
            {
                SqlCommand command = null;
                try
                {
                    // The OBJECT_ID check makes the drop do nothing when the table is absent, such
                    // as on the pre-create call above.
                    string sqlCmdStr = @"IF OBJECT_ID('tempdb.." + m_eventsTempTableName + @"') IS NOT NULL DROP TABLE " +
                                       m_eventsTempTableName;
                    command = new SqlCommand(sqlCmdStr, m_SQLConnection);
                    command.CommandTimeout = 0;
                    command.ExecuteNonQuery();
                }
                finally
                {
                    if (command != null)
                    {
                        command.Dispose();
                    }
                }
            }
        }

        public override bool GetResult(out object Result)
        {
            Result = m_Result;

            // m_Result is assigned in the field initializer and never reset, so this returns true.
            return (m_Result != null);
        }
    }
}
