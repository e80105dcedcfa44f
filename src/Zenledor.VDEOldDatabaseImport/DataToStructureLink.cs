/*
 * Collects pairs of old integer ids and new Guid ids for shops, machines, point settings,
 * parameters, wave settings and tacho points in six in-memory DataTables. It then copies each one
 * into a SQL Server local temporary table of the same name. Callers fill the tables through the
 * Add methods, call WriteTablesToDB once on an open connection, and later call DropTablesFromDB on
 * that same connection. The '#' prefix ties the tables to that session, so other connections
 * cannot see them.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Zenledor.VDEOldDatabaseImport
{
    /// <summary>
    /// Таблицы связей для восстановления структур структур вида Станок = Точки, ПараметрМодели = Параметрымодели
    /// </summary>
    internal class DataToStructureLink
    {
        /// <summary>
        /// Each table's column order is fixed in the constructor. The Add methods pass values by
        /// position, so their arguments must follow the same order.
        /// </summary>
        private readonly DataTable m_dtShopsLink;
        private readonly DataTable m_dtMachinesLink;
        private readonly DataTable m_dtOldPointSettingToPointLink;
        private readonly DataTable m_dtOldParamToParamLink;
        private readonly DataTable m_dtOldWaveSettingsToParamLink;
        private readonly DataTable m_dtOldPointNumberToTachoPointID; 

        public DataTable DtShopsLink
        {
            get { return m_dtShopsLink; }
        }
        public DataTable DtMachinesLink
        {
            get { return m_dtMachinesLink; }
        }
        public DataTable DtOldPointSettingToPointLink
        {
            get { return m_dtOldPointSettingToPointLink; }
        }
        public DataTable DtOldParamToParamLink
        {
            get { return m_dtOldParamToParamLink; }
        }
        public DataTable DtOldWaveSettingsToParamLink
        {
            get { return m_dtOldWaveSettingsToParamLink; }
        }
        public DataTable DtOldPointNumberToTachoPointNumber
        {
            get { return m_dtOldPointNumberToTachoPointID; }
        }
        
        /// <summary>
        /// The DataTable names double as the SQL table names in WriteTablesToDB and
        /// DropTablesFromDB. The Int32 and Guid columns match the INT and uniqueidentifier columns
        /// created there.
        /// </summary>
        public DataToStructureLink()
        {
            m_dtShopsLink = new DataTable("#ShopsLink");
            m_dtShopsLink.Columns.Add("OLD_SHOP_ID", typeof(Int32));
            m_dtShopsLink.Columns.Add("SHOP_ID", typeof(Guid));

            m_dtMachinesLink = new DataTable("#MachinesLink");
            m_dtMachinesLink.Columns.Add("OLD_MACHINE_ID", typeof(Int32));
            m_dtMachinesLink.Columns.Add("MACHINE_ID", typeof(Guid));

            // A point link is keyed by the old point setting id together with the old model id. It
            // gives both the new point id and the new machine model setting id.
            m_dtOldPointSettingToPointLink = new DataTable("#OldPointSettingToPointLink");
            m_dtOldPointSettingToPointLink.Columns.Add("OLD_POINT_SETTING_ID", typeof(Int32));
            m_dtOldPointSettingToPointLink.Columns.Add("OLD_MODEL_ID", typeof(Int32));
            m_dtOldPointSettingToPointLink.Columns.Add("POINT_ID", typeof(Guid));
            m_dtOldPointSettingToPointLink.Columns.Add("MACHINE_MODEL_SETTING_ID", typeof (Guid));

            m_dtOldParamToParamLink = new DataTable("#OldParamToParamLink");
            m_dtOldParamToParamLink.Columns.Add("OLD_PARAM_SETTING_ID", typeof(Int32));
            m_dtOldParamToParamLink.Columns.Add("CHANNEL_SETTING_ID", typeof(Guid));
            m_dtOldParamToParamLink.Columns.Add("PARAMETER_SETTING_ID", typeof(Guid));

            m_dtOldWaveSettingsToParamLink = new DataTable("#OldWaveSettingsToParamLink");
            m_dtOldWaveSettingsToParamLink.Columns.Add("OLD_WAVE_SETTING_ID", typeof(Int32));
            m_dtOldWaveSettingsToParamLink.Columns.Add("CHANNEL_SETTING_ID", typeof(Guid));
            m_dtOldWaveSettingsToParamLink.Columns.Add("PARAMETER_SETTING_ID", typeof(Guid));

            m_dtOldPointNumberToTachoPointID = new DataTable("#OldPointNumberToTachoPointNumber");
            m_dtOldPointNumberToTachoPointID.Columns.Add("OLD_POINT_NUMBER", typeof(Int32));
            m_dtOldPointNumberToTachoPointID.Columns.Add("OLD_MODEL_ID",typeof(Int32));
            m_dtOldPointNumberToTachoPointID.Columns.Add("TACHO_POINT_ID",typeof(Guid));
        }
        /// <summary>
        /// Добавить запись связи для станка
        /// </summary>
        /// <param name="oldMachineID"></param>
        /// <param name="machineId"></param>
        public void AddMachinesLink(int oldMachineID, Guid machineId)
        {
            // No key or uniqueness constraint is set on these tables, so adding the same old id
            // twice stores two rows and both are inserted later.
            m_dtMachinesLink.Rows.Add(oldMachineID, machineId);
        }
        /// <summary>
        /// Добавить запись связи для цеха
        /// </summary>
        /// <param name="oldShopID"></param>
        /// <param name="shopId"></param>
        public void AddShopsLink(int oldShopID, Guid shopId)
        {
            m_dtShopsLink.Rows.Add(oldShopID, shopId);
        }
        /// <summary>
        /// Добавить запись связи для пары PointSetting = point (только запись со старым ид)
        /// </summary>
        /// <param name="oldPointSettingId">старый ид PointSetting</param>
        /// <param name="oldMachineModelId"></param>
        /// <param name="pointId">новый TPointID</param>
        /// <param name="machineModelID"></param>
        public void AddOldPointSettingToPointLink(int oldPointSettingId, int oldMachineModelId, Guid pointId, Guid machineModelID)
        {
            // Arguments go in column order: old point setting id, old model id, new point id, new
            // machine model setting id.
            m_dtOldPointSettingToPointLink.Rows.Add(oldPointSettingId, oldMachineModelId, pointId, machineModelID);
        }
        /// <summary>
        /// Добавить запись связи для пары ParamSetting = MachineModelParameter (только запись со старым ид)
        /// </summary>
        /// <param name="oldParamSettingId">старый paramSetting</param>
        /// <param name="channelId"></param>
        /// <param name="parameterSettingId">Новый MachineModelParameterID</param>
        public void AddOldParamToParamLink(int oldParamSettingId, Guid channelId, Guid parameterSettingId)
        {
            m_dtOldParamToParamLink.Rows.Add(oldParamSettingId, channelId, parameterSettingId);
        }
        /// <summary>
        /// Добавить запись связи для пары WaveSetting = MachineModelParameter (только запись со старым ид)
        /// </summary>
        /// <param name="oldWaveSettingId">пара waveSetting прочитана из старой БД</param>
        /// <param name="channelId"></param>
        /// <param name="parameterSettingId">Новый MachineModelParameterID</param>
        public void AddOldWaveSettingsToParamLink(int oldWaveSettingId, Guid channelId, Guid parameterSettingId)
        {
            m_dtOldWaveSettingsToParamLink.Rows.Add(oldWaveSettingId, channelId, parameterSettingId);
        }

        /// <summary>
        /// Maps an old point number within an old machine model to a tacho point Guid; the two ints
        /// together identify the row.
        /// </summary>
        public void AddOldPointNumberToTachoPointID(int oldPointNumber, int oldMachineModelId, Guid tachoPointID)
        {
            m_dtOldPointNumberToTachoPointID.Rows.Add(oldPointNumber, oldMachineModelId, tachoPointID);
        }

        /// <summary>
        /// For each table in turn, this creates the temporary table and then has a SqlDataAdapter
        /// insert the DataTable's rows into it. The connection must already be open, because the
        /// CREATE TABLE commands run directly through ExecuteNonQuery. A second call in the same
        /// session fails at the first CREATE TABLE, since the tables still exist.
        /// </summary>
        public void WriteTablesToDB(SqlConnection connection)
        {
            //Запись таблицы машин
            string commandString = string.Format("CREATE TABLE {0} (OLD_MACHINE_ID INT not null, MACHINE_ID uniqueidentifier not null)", m_dtMachinesLink.TableName);
            // One command object serves every CREATE TABLE, and only its CommandText changes. A
            // timeout of 0 means no time limit.
            SqlCommand command = new SqlCommand("",connection);
            command.CommandTimeout = 0;
            command.CommandText = commandString;
            command.ExecuteNonQuery();
            // The SELECT gives the adapter the target table and its column names. These match the
            // DataTable's column names, which the generated INSERT relies on.
            SqlDataAdapter adapter = new SqlDataAdapter("SELECT OLD_MACHINE_ID, MACHINE_ID FROM " + m_dtMachinesLink.TableName, connection);
            // The builder is not kept in a variable, because constructing it attaches it to the
            // adapter. It then produces the INSERT command when Update runs.
            new SqlCommandBuilder(adapter);
            // Update sends one INSERT for each row in the Added state, which covers every row
            // added through the Add methods. The rows are then marked unchanged, so a second
            // Update would insert nothing.
            adapter.Update(m_dtMachinesLink);
            //Запись таблицы цехов
            commandString = string.Format("CREATE TABLE {0} (OLD_SHOP_ID INT not null, SHOP_ID uniqueidentifier not null)", m_dtShopsLink.TableName);
            command.CommandText = commandString;
            command.ExecuteNonQuery();
            adapter = new SqlDataAdapter("SELECT OLD_SHOP_ID, SHOP_ID FROM " + m_dtShopsLink.TableName, connection);
            new SqlCommandBuilder(adapter);
            adapter.Update(m_dtShopsLink);
            //Запись связной таблицы точек
            commandString = string.Format(@"CREATE TABLE {0}
                    (OLD_POINT_SETTING_ID INT not null, OLD_MODEL_ID INT not null,
                    POINT_ID uniqueidentifier not null, MACHINE_MODEL_SETTING_ID uniqueidentifier not null)", m_dtOldPointSettingToPointLink.TableName);
            // Every column is NOT NULL. The Add methods only take int and Guid values, so rows
            // added through them always satisfy this.
            command.CommandText = commandString;
            command.ExecuteNonQuery();
            commandString = string.Format("SELECT OLD_POINT_SETTING_ID, OLD_MODEL_ID, POINT_ID, MACHINE_MODEL_SETTING_ID FROM {0}", m_dtOldPointSettingToPointLink.TableName);
            adapter = new SqlDataAdapter(commandString, connection);
            new SqlCommandBuilder(adapter);
            adapter.Update(m_dtOldPointSettingToPointLink);
            //Запись волновой таблицы
            commandString = string.Format(@"CREATE TABLE {0} (OLD_WAVE_SETTING_ID INT not null, CHANNEL_SETTING_ID uniqueidentifier not null,
                PARAMETER_SETTING_ID uniqueidentifier not null)", m_dtOldWaveSettingsToParamLink.TableName);
            // The wave settings, parameter and tacho point tables below follow the same
            // create-then-insert sequence.
            command.CommandText = commandString;
            command.ExecuteNonQuery();
            commandString = string.Format("SELECT OLD_WAVE_SETTING_ID, CHANNEL_SETTING_ID, PARAMETER_SETTING_ID FROM {0}", m_dtOldWaveSettingsToParamLink.TableName);
            adapter = new SqlDataAdapter(commandString, connection);
            new SqlCommandBuilder(adapter);
            adapter.Update(m_dtOldWaveSettingsToParamLink);
            //Запись аттрибутной таблицы
            commandString = string.Format(@"CREATE TABLE {0} (OLD_PARAM_SETTING_ID INT not null, CHANNEL_SETTING_ID uniqueidentifier not null,
                    PARAMETER_SETTING_ID uniqueidentifier not null)", m_dtOldParamToParamLink.TableName);
            command.CommandText = commandString;
            command.ExecuteNonQuery();
            commandString = string.Format("SELECT OLD_PARAM_SETTING_ID, CHANNEL_SETTING_ID, PARAMETER_SETTING_ID FROM {0}", m_dtOldParamToParamLink.TableName);
            adapter = new SqlDataAdapter(commandString, connection);
            new SqlCommandBuilder(adapter);
            adapter.Update(m_dtOldParamToParamLink);

            //Запись таблицы соотнесения номеров точек тахометра и тахометрических точек ModelSetting
            commandString = string.Format("CREATE TABLE {0} (OLD_POINT_NUMBER INT not null, OLD_MODEL_ID INT not null, TACHO_POINT_ID uniqueidentifier not null)", m_dtOldPointNumberToTachoPointID.TableName);
            command.CommandText = commandString;
            command.ExecuteNonQuery();
            commandString = string.Format("SELECT OLD_POINT_NUMBER, OLD_MODEL_ID, TACHO_POINT_ID FROM {0}", m_dtOldPointNumberToTachoPointID.TableName);
            adapter = new SqlDataAdapter(commandString, connection);
            new SqlCommandBuilder(adapter);
            adapter.Update(m_dtOldPointNumberToTachoPointID);
        }

        /// <summary>
        /// Drops all six temporary tables in one batch, in the reverse of their creation order.
        /// This needs the same session that WriteTablesToDB used; on another connection, or before
        /// that call, the tables are not found and ExecuteNonQuery throws a SqlException.
        /// </summary>
        public void DropTablesFromDB(SqlConnection connection)
        {
            const string dropTablesCommand =
                @"
                DROP TABLE {0}
                DROP TABLE {1}
                DROP TABLE {2}
                DROP TABLE {3}
                DROP TABLE {4}
                DROP TABLE {5}";

            // Placeholders {0} to {5} take the table names, with the tacho point link first and
            // the shops link last.
            string commandString = string.Format(dropTablesCommand,
                m_dtOldPointNumberToTachoPointID.TableName, m_dtOldParamToParamLink.TableName, m_dtOldWaveSettingsToParamLink.TableName,
                m_dtOldPointSettingToPointLink.TableName, m_dtMachinesLink.TableName, m_dtShopsLink.TableName);

            SqlCommand command = new SqlCommand(commandString, connection);
            command.CommandTimeout = 0;
            command.ExecuteNonQuery();
        }
    }
}
