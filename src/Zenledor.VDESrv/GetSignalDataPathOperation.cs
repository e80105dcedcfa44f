/*
 * Resolves each requested measurement identifier to its location path: channel, point, element,
 * machine, workshop, plant and organization. The constructor stores the identifiers and declares a
 * read-only data access over SQL. DoExecute runs one joined query for all identifiers together and
 * turns every result row into a DataPathDO in m_DataPaths. GetResult then hands that list out as
 * an array. Columns are located by name through GetColIndex, so a missing column stops the
 * operation with a VDSrvException instead of reading the wrong field.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Класс, предоставляющий операцию получения TPath
    /// по идентификаторам данных.
    /// </summary>
    internal class GetSignalDataPathOperation : BaseOperation
    {
        // входной список идентификаторов данных
        private readonly Guid[] m_DatasId;

        // выходной список TPath
        private readonly List<DataPathDO> m_DataPaths = new List<DataPathDO>();

        #region Конструкторы / Деструкторы

        /// <summary>
        /// Конструктор класса операции "Получение TPath"
        /// </summary>
        /// <param name="parentOperation">Ссылка на вызывающую (родительскую) операцию.</param>
        /// <param name="contextObject">объект операции.</param>
        /// <param name="datasId">входной список идентификаторов данных</param>
        public GetSignalDataPathOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid[] datasId)
            : base(parentOperation, contextObject)
        {
            // имя операции
            m_OperationName = ResourceLoaderStr.GetString("GetSignalDataPathOperation");

            // идентификаторы данных
            m_DatasId = datasId;

			
			// доступ к структуре
			m_OperationAction = OperationActionType.DataRead;
			// требуемый доступ
			m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
			m_CurrentHandler.Rights = ReqRights.R;
		   
            // SQL операция !!!
            m_UseSQL = true;
        }
        #endregion

        #region Методы DoExecute
        /// <summary>
        /// Метод - реализация действий выполняемой операции
        /// </summary>
        public override void DoExecute()
        {
            // Declared outside the try so the finally block can dispose it; it stays null if an
            // exception occurs before the command is created.
            SqlCommand cmd = null;

            try
            {
                // Builds the IN list as quoted GUID literals. The comma separator is added only
                // before the second and later items, so for identifiers a and b the loop yields "
                // 'a' ,  'b' ".
                string ms_ids = " ";
                for (int i = 0; i < m_DatasId.Length; i++)
                {
                    if (i != 0)
                        ms_ids += ", ";
                    ms_ids += " '" + m_DatasId[i] + "' ";
                }
                // The inner joins drop any measurement whose event, machine, shop, plant or
                // point-element link row is missing. The element join must match both the link's
                // model setting and the same machine, so the output can hold fewer or more rows
                // than identifiers. NOLOCK reads without shared locks, so uncommitted rows may be
                // seen. Without ORDER BY, row order is whatever the server returns.
                string cmdText = @" SELECT
                    ms.MEASUREMENT_ID,ms.CHANNEL_SETTING_ID,ms.POINT_ID,mch.MACHINE_ID,
                    mch.SHOP_ID,sh.PLANT_ID,pl.ORGANIZATION_ID,el.ELEMENT_ID
                        FROM 
                            TMEASUREMENTS(NOLOCK) ms 
                            INNER JOIN TMACHINE_EVENTS(NOLOCK) me ON ms.MACHINE_EVENT_ID = me.MACHINE_EVENT_ID
                            INNER JOIN TMACHINES(NOLOCK) mch ON me.MACHINE_ID = mch.MACHINE_ID
                            INNER JOIN TSHOPS(NOLOCK) sh ON mch.SHOP_ID = sh.SHOP_ID
                            INNER JOIN TPLANTS(NOLOCK) pl ON sh.PLANT_ID =  pl.PLANT_ID
                            INNER JOIN TPOINT_ELEMENT_MM_LINKS(NOLOCK) pel ON  pel.POINT_ID = ms.POINT_ID
                            INNER JOIN TELEMENTS(NOLOCK) el ON pel.ELEMENT_MODEL_IN_MM_SETTING_ID =  el.ELEMENT_MODEL_IN_MM_SETTING_ID
                                AND el.MACHINE_ID = mch.MACHINE_ID 
                        WHERE ms.MEASUREMENT_ID IN( " + ms_ids + "  )";
                cmd = new SqlCommand(cmdText, m_SQLConnection);
                // Zero disables the command timeout, so a long identifier list can run as long as
                // the server needs.
                cmd.CommandTimeout = 0;

                DataSet ds = new DataSet();
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                adapter.Fill(ds);

                // A DataAdapter names the first result table "Table" by default.
                DataTable tbl = ds.Tables["Table"];
                int iMEASUREMENT_ID = GetColIndex(tbl, "MEASUREMENT_ID");
                int iCHANNEL_SETTING_ID = GetColIndex(tbl, "CHANNEL_SETTING_ID");
                int iPOINT_ID = GetColIndex(tbl, "POINT_ID");
                int iMACHINE_ID = GetColIndex(tbl, "MACHINE_ID");
                int iSHOP_ID = GetColIndex(tbl, "SHOP_ID");
                int iPLANT_ID = GetColIndex(tbl, "PLANT_ID");
                int iORGANIZATION_ID = GetColIndex(tbl, "ORGANIZATION_ID");
                int iELEMENT_ID = GetColIndex(tbl, "ELEMENT_ID");

                for (int i = 0; i < tbl.Rows.Count; i++)
                {
                    DataRow dr = tbl.Rows[i];
                    if (dr != null)
                    {
                        DataPathDO dataPah = new DataPathDO();

                        dataPah.ChannelId = (Guid)dr.ItemArray[iCHANNEL_SETTING_ID];

                        // ELEMENT_ID is the only column checked for DBNull and becomes Guid.Empty.
                        // A DBNull in any other cast column raises an InvalidCastException, which
                        // the catch reports and rethrows.
                        if (dr.ItemArray[iELEMENT_ID] is DBNull)
                            dataPah.ElementId = Guid.Empty;
                        else
                            dataPah.ElementId = (Guid)dr.ItemArray[iELEMENT_ID];

                        dataPah.MachineId = (Guid)dr.ItemArray[iMACHINE_ID];
                        dataPah.OrganizationId = (Guid)dr.ItemArray[iORGANIZATION_ID];
                        dataPah.PlantId = (Guid)dr.ItemArray[iPLANT_ID];
                        dataPah.PointId = (Guid)dr.ItemArray[iPOINT_ID];
                        dataPah.WorkShopId = (Guid)dr.ItemArray[iSHOP_ID];
                        dataPah.DataId = (Guid)dr.ItemArray[iMEASUREMENT_ID];

                        // One entry is added per row, so a measurement matched by several elements
                        // of its machine appears several times with the same DataId.
                        m_DataPaths.Add(dataPah);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the failure with client and database names, then rethrows the original
                // exception with its stack trace kept.
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw; // оборачивать в VDSrvException не требуется
            }
            finally
            {
                if (cmd != null)
                    cmd.Dispose();
            }

        }



        public override bool GetResult(out object Result)
        {
            // Returns the collected paths as an array and reports success even when no rows were
            // found.
            Result = m_DataPaths.ToArray();
            return true;
        }
        #endregion
        #region вспомогательные методы

        /// <summary>
        /// Returns the position of colName in tbl and throws a logged VDSrvException when the query
        /// result lacks that column.
        /// </summary>
        private int GetColIndex(DataTable tbl, string colName)
        {
            int i = tbl.Columns.IndexOf(colName);
            if (i == -1)
                throw new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName, m_OperationName,
                    MessageType.ERROR, -1, "GetColIndex",  ResourceLoaderStr.GetString("InvalidColumn"), ReportType.LOG);

            return i;
        }

        #endregion
    }

}
