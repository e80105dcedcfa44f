/*
 * Reads the database-wide mail settings, the mail tasks, the machines excluded from mail and the
 * write-data flag into a DbSettingsDO, which GetResult hands back. One SQL batch returns five
 * result sets, which DoExecute names by position and converts row by row, mapping NULL columns to
 * defaults. Excluded machines are added to the inspection task as path strings built with
 * GetDivision. The operation holds a structural-read block and needs S rights.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    internal sealed class GetDatabaseSettingsOperation : BaseOperation
    {
        #region ~
        public GetDatabaseSettingsOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject)
            : base(parentOperation, contextObject)
        {
            m_OperationName = ResourceLoaderStr.GetString("OpGetDatabaseSettingsOperation");

            m_OperationAction = OperationActionType.StructRead;

            m_CurrentHandler.RequestedBlockState = BlockState.BlockForStructRead;
            m_CurrentHandler.Rights = ReqRights.S;
            m_UseSQL = true;
        }
        #endregion ~

        #region Operation members

        /// <summary>
        /// The batch yields five result sets in this order: mail settings, mail tasks, distinct
        /// excluded machines, divisions of their plants, and write settings. SELECT INTO and DROP
        /// yield none. The temp table holds machines with IS_SEND_MAIL = 0, so that both the
        /// machine list and the division list come from it.
        /// </summary>
        const string SqlText = @"
            SELECT 
                ENABLE, HOST, PORT, LOGIN , PASSWORD, HOST_POP3, PORT_POP3, SENDER
            FROM TMAIL_SETTINGS

            SELECT RECIPIENT, SUBJECT, TYPE_ID, FLAGS FROM TMAIL_TASKS

            SELECT m.NAME mname, s.NAME sname, s.DIVISION_ID divID, p.NAME pname, p.PLANT_ID, o.NAME oname
            INTO #data_tmp
            FROM TMACHINES m
            INNER JOIN TSHOPS s on s.SHOP_ID = m.SHOP_ID
            INNER JOIN TPLANTS p on p.PLANT_ID = s.PLANT_ID
            INNER JOIN TORGANIZATIONS o on o.ORGANIZATION_ID = p.ORGANIZATION_ID
            WHERE m.IS_SEND_MAIL = 0

            SELECT DISTINCT mname, sname, pname, oname, divID
            FROM #data_tmp

            SELECT DISTINCT d.DIVISION_ID, d.SUBDIVISION_ID, d.NAME 
            FROM TDIVISIONS d
            INNER JOIN #data_tmp t on t.PLANT_ID = d.PLANT_ID

            drop table #data_tmp;

            SELECT WRITE_STOP_MACHINE_INSP FROM TDB_WRITE_DATA_SETTINGS";

        DbSettingsDO m_Settings;

        public override void DoExecute()
        {
            SqlCommand sqlCommand = null;
            SqlDataAdapter dataAdapter = null;
            DataSet dataSet = null;
            try
            {
                m_Settings = new DbSettingsDO();
                sqlCommand = new SqlCommand(SqlText, m_SQLConnection);
                sqlCommand.CommandTimeout = 0;

                dataSet = new DataSet();

                dataAdapter = new SqlDataAdapter(sqlCommand);
                dataAdapter.Fill(dataSet);
                // Names are assigned by position, so the order of the SELECTs in SqlText must stay
                // in step with these five lines.
                dataSet.Tables[0].TableName = "TMAIL_SETTINGS";
                dataSet.Tables[1].TableName = "TMAIL_TASKS";
                dataSet.Tables[2].TableName = "TMACHINES";
                dataSet.Tables[3].TableName = "TDIVISIONS";
                dataSet.Tables[4].TableName = "TDB_WRITE_DATA_SETTINGS";

                // Only a single settings row is read; with no row or with several, the mail
                // settings keep the defaults of a new DbSettingsDO.
                if (dataSet.Tables["TMAIL_SETTINGS"].Rows.Count == 1)
                {
                    DataRow r = dataSet.Tables["TMAIL_SETTINGS"].Rows[0];
                    // A NULL ENABLE counts as enabled, NULL ports become int.MinValue, and NULL
                    // strings become empty. SetDatabaseSettingsOperation turns int.MinValue in
                    // PORT_POP3 back into NULL.
                    m_Settings.MailSettings.Enable = r["ENABLE"] == DBNull.Value || Convert.ToBoolean(r["ENABLE"]);
                    m_Settings.MailSettings.HostName = r["HOST"] == DBNull.Value ? string.Empty : r["HOST"].ToString();
                    m_Settings.MailSettings.HostPort = r["PORT"] == DBNull.Value ? int.MinValue : Convert.ToInt32(r["PORT"]);
                    m_Settings.MailSettings.UserName = r["LOGIN"] == DBNull.Value ? string.Empty : r["LOGIN"].ToString();
                    m_Settings.MailSettings.Password = r["PASSWORD"] == DBNull.Value ? string.Empty : r["PASSWORD"].ToString();
                    m_Settings.MailSettings.HostNamePop3 = r["HOST_POP3"] == DBNull.Value ? string.Empty : r["HOST_POP3"].ToString();
                    m_Settings.MailSettings.HostPortPop3 = r["PORT_POP3"] == DBNull.Value ? int.MinValue : Convert.ToInt32(r["PORT_POP3"]);
                    m_Settings.MailSettings.Sender = r["SENDER"] == DBNull.Value ? string.Empty : r["SENDER"].ToString();
                }

                if (dataSet.Tables["TMAIL_TASKS"].Rows.Count > 0)
                    foreach (DataRow r in dataSet.Tables["TMAIL_TASKS"].Rows)
                    {
                        // TYPE_ID picks the concrete task class through MailTaskDO.CreateInstance
                        // and is also the key in Tasks.
                        MailTaskType typeId = (MailTaskType)Convert.ToInt32(r["TYPE_ID"]);
                        MailTaskDO task = MailTaskDO.CreateInstance(typeId);
                        task.Recipient = r["RECIPIENT"] == DBNull.Value ? string.Empty : r["RECIPIENT"].ToString();
                        task.Subject = r["SUBJECT"] == DBNull.Value ? string.Empty : r["SUBJECT"].ToString();
                        task.Flags = r["FLAGS"] == DBNull.Value ? 0 : Convert.ToInt32(r["FLAGS"]);
                        m_Settings.MailSettings.Tasks.Add(typeId, task);
                    }

                if (dataSet.Tables["TMACHINES"].Rows.Count > 0)
                {
                    MailTaskInspection task;
                    // An existing inspection task is reused, so its recipient and subject stay as
                    // read. Otherwise a bare task is created to carry the exclusions.
                    if (m_Settings.MailSettings.Tasks.ContainsKey(MailTaskType.Inspection))
                        task = (MailTaskInspection)m_Settings.MailSettings.Tasks[MailTaskType.Inspection];
                    else
                    {
                        task = new MailTaskInspection();
                        m_Settings.MailSettings.Tasks.Add(MailTaskType.Inspection, task);
                    }

                    // Each entry reads organization, plant, the division chain, shop, then
                    // machine. For example, O, P, divisions D1 and D2, S and M give "O \ P \ D1 \
                    // D2 \ S \ M".
                    foreach (DataRow r in dataSet.Tables["TMACHINES"].Rows)
                        task.ExcludedMachines.Add(String.Format("{0} \\ {1}{2} \\ {3} \\ {4}", 
                            r["oname"], r["pname"], GetDivision(dataSet.Tables["TDIVISIONS"], new Guid(r["divID"].ToString())), r["sname"], r["mname"]));
                }

                // Only a single row is read; otherwise WriteStopMachineInsp keeps its default.
                if (dataSet.Tables["TDB_WRITE_DATA_SETTINGS"].Rows.Count == 1)
                    m_Settings.DbWriteDataSettings.WriteStopMachineInsp = Convert.ToBoolean(
                        dataSet.Tables["TDB_WRITE_DATA_SETTINGS"].Rows[0]["WRITE_STOP_MACHINE_INSP"]);
            }
            catch (Exception x)
            {
                VDException.Report(x, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
            finally
            {
                if (dataSet != null) dataSet.Dispose();
                if (dataAdapter != null) dataAdapter.Dispose();
                if (sqlCommand != null) sqlCommand.Dispose();
            }
        }

        /// <summary>
        /// Returns the object DoExecute built; before DoExecute runs, the result is null.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Settings;
            return true;
        }
        
        #endregion Operation members

        #region Support methods
        /// <summary>
        /// Finds the row for divId, appends " \ " and its name, then recurses into its
        /// SUBDIVISION_ID until that is Guid.Empty. If A has SUBDIVISION_ID B and B has Guid.Empty,
        /// the result is " \ A \ B". An id with no row gives an empty string.
        /// </summary>
        static string GetDivision(DataTable divTable, Guid divId)
        {
            string retVal = String.Empty;
            foreach (DataRow r in divTable.Rows)
            {
                Guid id = new Guid(r["DIVISION_ID"].ToString());
                Guid sub = new Guid(r["SUBDIVISION_ID"].ToString());
                if (id != divId)
                    continue;

                retVal += " \\ " + r["NAME"];

                if (sub != Guid.Empty)
                    retVal += GetDivision(divTable, sub);
            }

            return retVal;
        }
        #endregion Support methods
    }
}
