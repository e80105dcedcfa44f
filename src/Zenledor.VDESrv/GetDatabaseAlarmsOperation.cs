/*
 * Computes an alarm status map keyed by ID for one client request. Each machine gets a status
 * object with the worst alarm value of its points, the alarm value of each point, and flags saying
 * whether its points have any measurements and whether they have full measurements in the latest
 * inspection. Each shop, division, plant, organization and database above a machine gets the worst
 * value of its children. DoExecute reads the user's time settings, builds four SQL commands bound
 * to those times, fills the machine entries in three passes that must run in order, then walks up
 * the hierarchy from each machine. Machine entries are shared between m_Machines and m_Result, and
 * hierarchy nodes are added only to m_Result.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;
using Zenledor.VDEScripting;
using Zenledor.DomainObjects;
using System.Data.SqlClient;
using System.Data;
using Zenledor.VDFObjects;
using Zenledor.VDECommon;
using Zenledor.VDEOldDatabaseImport;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// Операция получения альтернативного вида тревог с базы
    /// </summary>
    internal sealed class GetDatabaseAlarmsOperation : BaseOperation
    {
        /// <summary>
        /// Конструктор операции
        /// </summary>
        public GetDatabaseAlarmsOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject)
            : base(parentOperation, contextObject)
        {
            // Marks the operation as a data read that asks for a read block and R rights, and sets
            // m_UseSQL to true; every step below runs its commands on m_SQLConnection.
            m_OperationName = ResourceLoaderStr.GetString("OpGetDatabaseAlarmsName");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;
        }

        /// <summary>
        /// Holds every status object the result exposes, all keyed by their IDs in one map: the
        /// machines added by CalcPointsRegionForMachines and the shop, division, plant,
        /// organization and database nodes added by UpdateNode.
        /// </summary>
        private readonly Dictionary<Guid, SubEntitiesDO> m_Result = new Dictionary<Guid, SubEntitiesDO>();
        /// <summary>
        /// Holds only the machine entries, which are the same instances as in m_Result.
        /// BuildHierarchy iterates these keys because UpdateNode adds to m_Result during the walk,
        /// and enumerating a Dictionary while it changes throws InvalidOperationException.
        /// </summary>
        private readonly Dictionary<Guid, SubEntitiesDO> m_Machines = new Dictionary<Guid, SubEntitiesDO>();

        /// <summary>
        /// Time settings must be read before PrepareSQL, because SetTimeParameters binds m_TimeFrom
        /// and m_TimeTo into the commands when they are created. The point passes must finish
        /// before BuildHierarchy, which copies machine AlarmType values upward.
        /// </summary>
        public override void DoExecute()
        {                       
            try
            {
                m_TimeFrom = m_CurrentHandler.CurrentClientHandler.UserSettings.TimeInterval.Begin;
                m_TimeTo = m_CurrentHandler.CurrentClientHandler.UserSettings.TimeInterval.End;
                m_TimeIntervalUseForAlarms = m_CurrentHandler.CurrentClientHandler.UserSettings.UseTimeIntervalForAlarmsDisplay;
                PrepareSQL();
                int tickCount = Environment.TickCount;
                CalcMachinePointsRegion();
                int tickCount1 = Environment.TickCount;
                BuildHierarchy();
            }
            catch(Exception pEx)
            {
                // The failure is reported with the client and database names and then rethrown
                // unchanged, so the caller still receives the original exception.
                VDException.Report(pEx, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                throw;
            }
            finally
            {
                // Runs even when PrepareSQL failed partway, which is why DisposeSQL checks each
                // command for null before disposing it.
                DisposeSQL();
            }            
        }

        /// <summary>
        /// Result is the live dictionary, not a copy. The method returns false only when the
        /// subentity query returned no rows, because hierarchy nodes are added only above existing
        /// machines.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_Result;
            return m_Result.Count != 0;
        }

        private void PrepareSQL()
        {
            // A CommandTimeout of 0 lets each query run without a time limit. Only the region
            // command follows the user's choice about limiting alarms to the interval. The
            // data-presence and last-inspection commands pass true, so they always get the
            // interval bounds, and m_CommandGetPoint takes no parameters.
            m_CommandGetRegions = new SqlCommand(m_Query.GetMachineRegions, m_SQLConnection);
            m_CommandGetRegions.CommandTimeout = 0;
            SetTimeParameters(m_CommandGetRegions, false);           
            m_CommandGetRegions.Prepare();
            m_CommandGetPoint = new SqlCommand(m_Query.GetMachineSubentities, m_SQLConnection);           
            m_CommandGetPoint.CommandTimeout = 0;
            m_CommandGetPoint.Prepare();
            m_CommandFindDataPoint = new SqlCommand(m_Query.FindDataPoint,m_SQLConnection);
            m_CommandFindDataPoint.CommandTimeout = 0;            
            SetTimeParameters(m_CommandFindDataPoint, true);
            m_CommandFindDataPoint.Prepare();
            m_CommandGetPoints = new SqlCommand(m_Query.FindFullDataLastInspForPoint, m_SQLConnection);
            m_CommandGetPoints.CommandTimeout = 0;
            SetTimeParameters(m_CommandGetPoints, true);
            m_CommandGetPoints.Prepare();            
        }

        private void DisposeSQL()
        {
            if(m_CommandGetRegions != null)
            {
                m_CommandGetRegions.Dispose();
            }
            if(m_CommandGetPoint != null)
            {
                m_CommandGetPoint.Dispose();
            }
            if(m_CommandFindDataPoint != null)
            {
                m_CommandFindDataPoint.Dispose();
            }
            if(m_CommandGetPoints != null)
            {
                m_CommandGetPoints.Dispose();
            }
        }

        /// <summary>
        /// Вычисление региона аварийности точек/агрегатов/цехов/подразделений/предприятий
        /// </summary>
        private void CalcMachinePointsRegion()
        {           
            // The order matters. The first pass creates every machine entry and point key, the
            // second gives each point key a false flag and then marks the points that have
            // measurements, and the third reads the IsData value set by the second to decide
            // IsFullData.
            CalcPointsRegionForMachines();
            CheckExistAnyDataForMachine();
            CheckExistFullLastDataForMachines();
        }

        /// <summary>
        /// Определение регионов 
        /// </summary>
        private void CalcPointsRegionForMachines()
        {
            //0 - регион 2/без действий, определяется отсутствием регионов алармности в соответствующих значениях
            SqlDataAdapter lADataAdapter = null;
            DataSet lDataSet = null;
            DataTable lDataTable = null;           
            try
            {
                // Phase one seeds the maps from the subentity query, whose GROUP BY makes each
                // (machine, point) pair unique, so the Point.Add below never meets a duplicate key
                // within one machine.
                lADataAdapter = new SqlDataAdapter(m_CommandGetPoint);
                lDataSet = new DataSet();
                lADataAdapter.Fill(lDataSet);
                lDataTable = lDataSet.Tables[0];
                for (int i = 0; i < lDataTable.Rows.Count; i++)
                {
                    Guid lMachineID = new Guid(lDataTable.Rows[i]["Machine_ID"].ToString());
                    SubEntitiesDO lMachineStatus;
                    // A machine appears once per point in the rows; its status object is created
                    // on its first row, and the same instance goes into both maps.
                    if (!m_Machines.TryGetValue(lMachineID, out lMachineStatus))
                    {
                        m_Machines.Add(lMachineID, lMachineStatus = new SubEntitiesDO());
                        m_Result.Add(lMachineID, lMachineStatus);
                    }
                    Guid lPointID = new Guid(lDataTable.Rows[i]["Point_ID"].ToString());

                    //Assign zero state to all points by default
                    lMachineStatus.Point.Add(lPointID, EventStatusTypes.Zero);
                }
            }
            finally
            {
                if (lDataTable != null)
                {
                    lDataTable.Dispose();
                }
                if (lDataSet != null)
                {
                    lDataSet.Dispose();
                }
                if (lADataAdapter != null)
                {
                    lADataAdapter.Dispose();
                }
            }

            //1 - регион 1, аварийный, 2 - регион 2, предупреждение
            SqlDataAdapter lADataAdapter2 = null;
            DataSet lDataSet2 = null;
            DataTable lDataTable2 = null;
            try
            {
                // Phase two applies region values from each machine's latest inspection. Several
                // rows can hit one point, and only the highest value is kept.
                lADataAdapter2 = new SqlDataAdapter(m_CommandGetRegions);
                lDataSet2 = new DataSet();
                lADataAdapter2.Fill(lDataSet2);
                lDataTable2 = lDataSet2.Tables[0];
                // Columns are located by name once before the loop. GetColIndex throws a fatal
                // VDSrvException if the query stops returning one of them.
                int lMachineIDIndex = GetColIndex(lDataTable2, "MACHINE_ID");
                int lPointIDIndex = GetColIndex(lDataTable2, "POINT_ID");
                int lChannelSettingIDIndex = GetColIndex(lDataTable2, "CHANNEL_SETTING_ID");
                int lParameterSettingIDIndex = GetColIndex(lDataTable2, "PARAMETER_SETTING_ID");
                int lAlarmIDIndex = GetColIndex(lDataTable2, "ALARM_ID");
                int lFormulaIDIndex = GetColIndex(lDataTable2, "FORMULA_ID");

                foreach (DataRow lDataRow in lDataTable2.Rows)
                {
                    Guid lMachineID = new Guid(lDataRow[lMachineIDIndex].ToString());
                    // POINT_ID and CHANNEL_SETTING_ID may be NULL in a row and are then read as
                    // Guid.Empty; PARAMETER_SETTING_ID and FORMULA_ID are parsed directly.
                    Guid lPointID = lDataRow.IsNull(lPointIDIndex) ? Guid.Empty : new Guid(lDataRow[lPointIDIndex].ToString());
                    Guid lChannelSettingID = lDataRow.IsNull(lChannelSettingIDIndex) ? Guid.Empty : new Guid(lDataRow[lChannelSettingIDIndex].ToString());
                    Guid lParameterSettingID = new Guid(lDataRow[lParameterSettingIDIndex].ToString());
                    Guid lFormulaID = new Guid(lDataRow[lFormulaIDIndex].ToString());
                    // ALARM_ID is read straight into the enum, so the comparisons below order
                    // statuses by their numeric values.
                    EventStatusTypes lPointEventType = (EventStatusTypes)lDataRow[lAlarmIDIndex];

                    Guid lDataPointID;
                    // A row from the formula branch carries an empty point ID and a row from the
                    // set-point branch carries a null one (read back as Guid.Empty),
                    // so the key falls back to the formula ID and then to the parameter setting
                    // ID. For set-point rows this parameter setting ID is the same value the
                    // subentity query returned as POINT_ID, which is why the key matches an entry
                    // already seeded in the point map.
                    lDataPointID = lPointID != Guid.Empty ? lPointID : lFormulaID != Guid.Empty ? lFormulaID : lParameterSettingID;


                    // The indexer throws KeyNotFoundException if a region row names a machine that
                    // the subentity query did not return.
                    SubEntitiesDO lMachineStatusID = m_Result[lMachineID];
                    EventStatusTypes lPointStatus;
                    // When the key was not seeded, TryGetValue leaves the enum's default value and
                    // the assignment below adds the key. Example: rows for one point with ALARM_ID
                    // 1, 2 and then 1 leave the point at 2, provided its starting value was lower,
                    // because the final 1 is not greater than 2.
                    lMachineStatusID.Point.TryGetValue(lDataPointID, out lPointStatus);
                    if (lPointStatus < lPointEventType)
                    {
                        lMachineStatusID.Point[lDataPointID] = lPointEventType;
                    }
                    // The machine's AlarmType becomes the highest value seen over all its rows,
                    // whichever point they belong to.
                    if (m_Result[lMachineID].AlarmType < lPointEventType)
                    {
                        m_Result[lMachineID].AlarmType = lPointEventType;
                    }
                }
            }
            finally
            {
                if (lDataTable2 != null)
                {
                    lDataTable2.Dispose();
                }
                if (lDataSet2 != null)
                {
                    lDataSet2.Dispose();
                }
                if (lADataAdapter2 != null)
                {
                    lADataAdapter2.Dispose();
                }
            }
        }

        /// <summary>
        /// Определение наличия хоть каких-либо данных в точках
        /// </summary>
        private void CheckExistAnyDataForMachine()
        {
            // Every known point, including keys added by region rows, starts with no data; only
            // the points returned by the query below are switched to true.
            foreach(var lMachineSubEntity in m_Result.Values)
            {
                foreach(var lPoint in lMachineSubEntity.Point.Keys)
                {
                    lMachineSubEntity.PointData.Add(lPoint,false);
                }
            }
            //Запрос выдает данные по тем точкам, у которых точки есть точки хоть какие-то замеры
            SqlDataAdapter lAdapter = null;
            DataSet lDataSet = null;
            try
            {
                // This command always carries the interval bounds, even when alarms ignore the
                // interval, because PrepareSQL forces them for it.
                lAdapter = new SqlDataAdapter(m_CommandFindDataPoint);
                lDataSet = new DataSet();
                lAdapter.Fill(lDataSet);
            
                foreach (DataRow lRow in lDataSet.Tables[0].Rows)
                {
                    Guid lMachineID = new Guid(lRow["MACHINE_ID"].ToString());
                    Guid lPoint = new Guid(lRow["POINT_ID"].ToString());
                    // The point indexer adds a key if the query returns a point not yet in the
                    // map, and the machine indexer throws if the machine is unknown.
                    m_Result[lMachineID].PointData[lPoint] = true;
                    // IsData becomes 1 as soon as any one point of the machine has a measurement,
                    // and nothing here resets it.
                    m_Result[lMachineID].IsData = 1;
                }
            }
            finally
            {
                if(lDataSet!=null)
                {
                    lDataSet.Dispose();    
                }
                if(lAdapter!=null)
                {
                    lAdapter.Dispose();
                }
            }
        }

        /// <summary>
        /// Определение наличия полных последних данных для точек, соответственно для узлов
        /// </summary>
        private void CheckExistFullLastDataForMachines()
        {
            // Starts by assuming that every point and every machine has full data; the query below
            // then lists only the gaps.
            foreach (KeyValuePair<Guid, SubEntitiesDO> lMachine in m_Result)
            {
                foreach(Guid lPoint in lMachine.Value.Point.Keys)
                {
                    lMachine.Value.PointFullData.Add(lPoint, true);
                }
                lMachine.Value.IsFullData = 1;
            }

            //Запрос выдает точки, для которых нет данных в последнем замере
            SqlDataAdapter lAdapter = null;
            DataSet lDataSet = null;
            try
            {
                lAdapter = new SqlDataAdapter(m_CommandGetPoints);
                lDataSet = new DataSet();
                lAdapter.Fill(lDataSet);

                foreach (DataRow lRow in lDataSet.Tables[0].Rows)
                {
                    Guid lMachineID = new Guid(lRow["MACHINE_ID"].ToString());
                    Guid lPoint = new Guid(lRow["POINT_ID"].ToString());  
                    // The point flag is cleared whatever IsData holds, and the indexer adds the
                    // key if the point was not seeded.
                    m_Result[lMachineID].PointFullData[lPoint] = false;
                    // Only a machine whose IsData is 1 loses IsFullData, so a machine with no
                    // measurements at all keeps IsFullData at 1 even though its PointFullData
                    // entries can be false. Example: a missing point with IsData 1 gives
                    // IsFullData 0, while the same row with IsData not 1 leaves IsFullData at 1.
                    if(m_Result[lMachineID].IsData == 1)
                    {
                        m_Result[lMachineID].IsFullData = 0;    
                    }                    
                }
            }
            finally
            {
                if (lDataSet != null)
                {
                    lDataSet.Dispose();
                }
                if (lAdapter != null)
                {
                    lAdapter.Dispose();
                }
            }
        }

        /// <summary>
        /// Формирование иерархии вышестоящих
        /// </summary>
        private void BuildHierarchy()
        {
            SqlCommand lCommandGetHierarchy = null;
            try
            {
                // One command is reused for every lookup, so Parameters is cleared and CommandText
                // replaced before each query.
                lCommandGetHierarchy = new SqlCommand("", m_SQLConnection);
                lCommandGetHierarchy.CommandTimeout = 0;

                Dictionary<Guid, SubEntitiesDO>.KeyCollection lMachines = m_Machines.Keys;

                foreach (Guid lMachine in lMachines)
                {
                    lCommandGetHierarchy.Parameters.Clear();
                    lCommandGetHierarchy.CommandText = m_Query.GetMachineShop;
                    lCommandGetHierarchy.Parameters.AddWithValue("@Machine_ID", lMachine);
                    // ExecuteScalar returns the first column of the first row. Its text is parsed
                    // into a Guid, and the machine's status is then merged into its shop.
                    Guid lShop = new Guid(lCommandGetHierarchy.ExecuteScalar().ToString());
                    UpdateNode(lShop, lMachine);

                    //После того как цех получен: 
                    lCommandGetHierarchy.Parameters.Clear();
                    lCommandGetHierarchy.CommandText = m_Query.GetShopDivision;
                    lCommandGetHierarchy.Parameters.AddWithValue("@Shop_ID",lShop);
                    Guid lDivision = new Guid(lCommandGetHierarchy.ExecuteScalar().ToString());
                    Guid lPlant;

                    // If the shop has a division, the chain of parent divisions is climbed, and
                    // each level merges the status of the level below it. A shop whose division is
                    // Guid.Empty goes straight to its plant.
                    if (lDivision != Guid.Empty)
                    {
                        Guid lPreviousDivision = lShop;
                        while (lDivision != Guid.Empty)
                        {
                            UpdateNode(lDivision, lPreviousDivision);
                            lPreviousDivision = lDivision;

                            //Ищем родительский Division, чтобы вывести стрелочки выше
                            lCommandGetHierarchy.Parameters.Clear();
                            lCommandGetHierarchy.CommandText = m_Query.GetParentDivision;
                            lCommandGetHierarchy.Parameters.AddWithValue("@Subdivision_ID", lDivision);

                            SqlDataAdapter lADataAdapter = null;
                            DataSet lDataSet = null;
                            try
                            {
                                lADataAdapter = new SqlDataAdapter(lCommandGetHierarchy);
                                lDataSet = new DataSet();
                                lADataAdapter.Fill(lDataSet);
                                DataTable lDataTable = lDataSet.Tables[0];
                                // lDivision is reset before each read and stays Guid.Empty when no
                                // parent row comes back, which ends the loop; without the reset,
                                // the same division would be looked up again indefinitely.
                                lDivision = Guid.Empty;
                                if (lDataTable.Rows.Count != 0)
                                {
                                    lDivision = new Guid(lDataTable.Rows[0][0].ToString());
                                }
                            }
                            finally
                            {
                                if (lDataSet != null)
                                {
                                    lDataSet.Dispose();
                                }
                                if (lADataAdapter != null)
                                {
                                    lADataAdapter.Dispose();
                                }
                            }
                        }
                        // After the loop, lPreviousDivision holds the topmost division, and its
                        // plant receives the merged status. Example: shop S with division D1,
                        // where D1 has parent D2 and D2 has no parent, gives the updates S to D1,
                        // D1 to D2, and then D2 to D2's plant.
                        lDivision = lPreviousDivision;

                        lCommandGetHierarchy.Parameters.Clear();
                        lCommandGetHierarchy.CommandText = m_Query.GetDivisionPlant;
                        lCommandGetHierarchy.Parameters.AddWithValue("@Division_ID",lDivision);
                        lPlant = new Guid(lCommandGetHierarchy.ExecuteScalar().ToString());
                        UpdateNode(lPlant, lDivision);
                    }

                    //Высчитываем план предприятием
                    lCommandGetHierarchy.Parameters.Clear();
                    // The shop's own plant is also looked up and merged, whether or not a division
                    // chain exists. This value of lPlant, not the division's plant, is the one
                    // passed on to the organization lookup.
                    lCommandGetHierarchy.CommandText = m_Query.GetShopPlant;
                    lCommandGetHierarchy.Parameters.AddWithValue("@Shop_ID", lShop);
                    lPlant = new Guid(lCommandGetHierarchy.ExecuteScalar().ToString());
                    UpdateNode(lPlant, lShop);
                    
                    lCommandGetHierarchy.Parameters.Clear();
                    lCommandGetHierarchy.CommandText = m_Query.GetPlantOrganization;
                    lCommandGetHierarchy.Parameters.AddWithValue("@Plant_ID",lPlant);
                    Guid lOrganization = new Guid(lCommandGetHierarchy.ExecuteScalar().ToString());
                    UpdateNode(lOrganization, lPlant);

                    lCommandGetHierarchy.Parameters.Clear();
                    // The database query takes no parameter, and ExecuteScalar returns the first
                    // row's value, so each machine's organization is merged into the node with
                    // that ID.
                    lCommandGetHierarchy.CommandText = m_Query.GetDatabaseID;                    
                    Guid lDataBase = new Guid(lCommandGetHierarchy.ExecuteScalar().ToString());
                    UpdateNode(lDataBase, lOrganization);
                }
            }
            finally
            {
                if (lCommandGetHierarchy != null)
                {
                    lCommandGetHierarchy.Dispose();
                }
            }
        }

        /// <summary>
        /// Обновляет Statustype у узла
        /// </summary>
        private void UpdateNode(Guid NodeID, Guid childNodeID)
        {
            // Merges a child's status into its parent, which ends with the larger of its own
            // AlarmType and the child's, so a parent reached from many machines holds the worst
            // value among them. The child must already be in m_Result; every caller passes a
            // machine or a node added by an earlier call. Example: a parent at 1 with a child at 2
            // becomes 2, and a second child at 1 leaves it at 2.
            EventStatusTypes lCurrentAlarmType = EventStatusTypes.Zero;
            EventStatusTypes lChildAlarmType = m_Result[childNodeID].AlarmType;
            if (m_Result.ContainsKey(NodeID))
            {
                lCurrentAlarmType = m_Result[NodeID].AlarmType;
            }
            else
            {
                // A parent seen for the first time is created here, and the comparison starts from
                // Zero.
                m_Result.Add(NodeID, new SubEntitiesDO());
            }
            m_Result[NodeID].AlarmType = lChildAlarmType > lCurrentAlarmType ? lChildAlarmType : lCurrentAlarmType;
        }

        private void SetTimeParameters(SqlCommand commandGetEvents, bool forceUseTimeInterval)
        {
            DateTime lTimeInterval;
            DateTime lTimetTo;
            // When alarms are not limited to the interval and the caller does not force the
            // interval, the bounds become DateTime.MinValue and DateTime.MaxValue. The checks
            // below turn these into NULL parameters, and the queries treat a NULL bound as no
            // limit through ISNULL or IS NULL tests.
            if (!m_TimeIntervalUseForAlarms && !forceUseTimeInterval)
            {
                //Заглушки для NULL в запросе
                lTimeInterval = DateTime.MinValue;
                lTimetTo = DateTime.MaxValue;
            }
            else
            {
                lTimeInterval = m_TimeFrom;
                lTimetTo = m_TimeTo;
            }

            // A bound is also sent as NULL when the user's own interval starts at
            // DateTime.MinValue or ends at DateTime.MaxValue. Example: with the flag false and
            // forceUseTimeInterval false, both @TIME_FROM and @TIME_TO are NULL, so the region
            // query uses each machine's latest inspection of any date.
            if (lTimeInterval != DateTime.MinValue)
            {
                commandGetEvents.Parameters.Add("@TIME_FROM", SqlDbType.DateTime);
                commandGetEvents.Parameters["@TIME_FROM"].Value = m_TimeFrom;
            }
            else
            {
                commandGetEvents.Parameters.Add("@TIME_FROM", SqlDbType.DateTime);
                commandGetEvents.Parameters["@TIME_FROM"].Value = DBNull.Value;
            }
            if (lTimetTo != DateTime.MaxValue)
            {
                commandGetEvents.Parameters.Add("@TIME_TO", SqlDbType.DateTime);
                commandGetEvents.Parameters["@TIME_TO"].Value = m_TimeTo;
            }
            else
            {
                commandGetEvents.Parameters.Add("@TIME_TO", SqlDbType.DateTime);
                commandGetEvents.Parameters["@TIME_TO"].Value = DBNull.Value;
            }
        }

        /// <summary>
        /// Получить индекс колонке
        /// </summary> 
        private int GetColIndex(DataTable tbl, string ColName)
        {
            // DataColumnCollection.IndexOf returns -1 for an unknown name, and that case is turned
            // into a fatal error reported as a message box.
            int lIndex = tbl.Columns.IndexOf(ColName);
            if (lIndex == -1)
                throw new VDSrvException(m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName, m_OperationName, Zenledor.VDEFacade.MessageType.Fatal, -1, "GetColIndex", ResourceLoaderStr.GetString("InvalidColumn"), ReportType.MessageBox); //Невозможно определить номер колонки
            return lIndex;
        }

        /// <summary>
        /// Дата времени для выборки из БД
        /// </summary>
        private DateTime m_TimeFrom;

        /// <summary>
        /// Дата времени для выборки из БД
        /// </summary>
        private DateTime m_TimeTo;

        /// <summary>
        /// Флаг определяет, используется ли выборка по времени 
        /// для дальнейшего воспроизведения регионов аварийности
        /// </summary>
        private bool m_TimeIntervalUseForAlarms;

        /// <summary>
        /// Команда для получения регионов аварийности параметров цеха
        /// </summary>
        private SqlCommand m_CommandGetRegions;

        /// <summary>
        /// Команда получения точек машин
        /// </summary>
        private SqlCommand m_CommandGetPoint;

        /// <summary>
        /// Команда получения данных для точки 
        /// (параметры то факт наличия данных, а не состояния аварийности)
        /// </summary>
        private SqlCommand m_CommandFindDataPoint;
        /// <summary>
        /// Команда получения точек для определения полных данных последних замеров
        /// </summary>
        private SqlCommand m_CommandGetPoints;
        /// <summary>
        /// Запросы связанные с данной операцией
        /// </summary>
        private struct m_Query
        {
            /// <summary>
            /// Lists each machine's points from its machine model and from its element models, plus
            /// set-point parameters whose parameter setting ID is returned as POINT_ID. The GROUP
            /// BY keeps one row per machine and point.
            /// </summary>
            public const string GetMachineSubentities =
                @"--DECLARE @MACHINE_ID UNIQUEIDENTIFIER
                DECLARE @ELEMENTS_ID UNIQUEIDENTIFIER
                DECLARE @POINT_ID UNIQUEIDENTIFIER
                DECLARE @EVENT_ID UNIQUEIDENTIFIER
                DECLARE @ALARMS_FIND INT
                DECLARE @TYPE_EVENT_ID INT
                
                SET @TYPE_EVENT_ID = 3
                --SET @MACHINE_ID  = 'A310DAF2-D1D2-44F5-81D3-B2307D8CB458'

                SELECT MACHINE_POINTS.*
                FROM
                (
                	--ПОДКЛЮЧАЕМ ТОЧКИ (С ИХ ПАРАМЕТРАМИ) МОДЕЛИ АГРЕГАТА
                	SELECT
						MACHINE.MACHINE_ID AS MACHINE_ID,
                		POINT_MM_SL.POINT_ID AS POINT_ID
                	FROM TMACHINES(NOLOCK) MACHINE
                	INNER JOIN TPOINT_MM_SETTINGS_LINKS(NOLOCK) POINT_MM_SL ON POINT_MM_SL.MACHINE_MODEL_SETTING_ID = MACHINE.MACHINE_MODEL_SETTING_ID
                	INNER JOIN TPOINT(NOLOCK) POINT ON POINT.POINT_ID = POINT_MM_SL.POINT_ID
                	INNER JOIN TPOINT_SETTINGS(NOLOCK) POINT_SETTING ON POINT_SETTING.POINT_SETTING_ID = POINT.POINT_SETTING_ID
                	INNER JOIN TCHANNEL_SETTINGS(NOLOCK) CHANNEL_SETTING ON CHANNEL_SETTING.POINT_SETTING_ID = POINT_SETTING.POINT_SETTING_ID
                	INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS(NOLOCK) C_P_L ON C_P_L.CHANNEL_SETTING_ID = CHANNEL_SETTING.CHANNEL_SETTING_ID
                	INNER JOIN TPARAMETER_SETTINGS(NOLOCK) PARAMETER_SETTING ON PARAMETER_SETTING.PARAMETER_SETTING_ID = C_P_L.PARAMETER_SETTING_ID
                	UNION ALL
                	--ПОДКЛЮЧАЕМ ТОЧКИ (С ИХ ПАРАМЕТРАМИ) МОДЕЛЕЙ ЭЛЕМЕНТОВ
                	SELECT
						MACHINE.MACHINE_ID AS MACHINE_ID,
                		POINT.POINT_ID AS POINT_ID--, CS.CHANNEL_SETTING_ID, PS.PARAMETER_SETTING_ID
                	FROM TMACHINES(NOLOCK) MACHINE
	                INNER JOIN TELEMENT_MODEL_IN_MM_SETTINGS(NOLOCK) EM ON EM.MACHINE_MODEL_SETTING_ID = MACHINE.MACHINE_MODEL_SETTING_ID
	                INNER JOIN TPOINT_ELEMENT_MM_LINKS(NOLOCK) PE_MM_LINK ON PE_MM_LINK.ELEMENT_MODEL_IN_MM_SETTING_ID = EM.ELEMENT_MODEL_IN_MM_SETTING_ID
	                INNER JOIN TPOINT(NOLOCK) POINT ON POINT.POINT_ID = PE_MM_LINK.POINT_ID
	                INNER JOIN TPOINT_SETTINGS(NOLOCK) PNTS ON PNTS.POINT_SETTING_ID = POINT.POINT_SETTING_ID
	                INNER JOIN TCHANNEL_SETTINGS(NOLOCK) CS ON CS.POINT_SETTING_ID = PNTS.POINT_SETTING_ID
	                INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS(NOLOCK) C_P_L ON C_P_L.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
	                INNER JOIN TPARAMETER_SETTINGS(NOLOCK) PS ON PS.PARAMETER_SETTING_ID = C_P_L.PARAMETER_SETTING_ID
                	UNION ALL
                	--ПОДКЛЮЧАЕМ ПАРМЕТРЫ С VALUETYPE = <УСТАВКА>
                	SELECT
						MACHINE.MACHINE_ID AS MACHINE_ID,
               		    PARAMETER_SETTING.PARAMETER_SETTING_ID AS POINT_ID
                	FROM TMACHINES(NOLOCK) MACHINE
                	INNER JOIN TPARAMETER_MM_SETTINGS_LINKS(NOLOCK) PARAMETER_MM_SL ON PARAMETER_MM_SL.MACHINE_MODEL_SETTING_ID = MACHINE.MACHINE_MODEL_SETTING_ID
                	INNER JOIN TPARAMS_IN_MM_LINKS(NOLOCK) PARAMS_IN_MM_LINKS ON PARAMS_IN_MM_LINKS.SRC_PARAMETER_SETTING_ID = PARAMETER_MM_SL.PARAMETER_SETTING_ID
                	INNER JOIN TPARAMETER_SETTINGS(NOLOCK) PARAMETER_SETTING ON PARAMETER_SETTING.PARAMETER_SETTING_ID = PARAMS_IN_MM_LINKS.SRC_PARAMETER_SETTING_ID
                	WHERE PARAMETER_SETTING.VALUE_TYPE_ID = 11
                ) AS MACHINE_POINTS
                GROUP BY MACHINE_ID, POINT_ID";

            /// <summary>
            /// Returns the machine and point pairs that have at least one measurement in an event
            /// of type 3 inside the interval; the code does not read the count column. When a bound
            /// is NULL, ISNULL compares EVENT_TIME with itself, so that side never filters.
            /// </summary>
            public const string FindDataPoint = @"
                SELECT ME.MACHINE_ID, MEAS.POINT_ID, COUNT(*) AS MEASUREMENTS_COUNT
                    FROM TMACHINE_EVENTS ME
                    INNER JOIN TMEASUREMENTS MEAS ON MEAS.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID
                WHERE 
	                ME.EVENT_TIME BETWEEN ISNULL(@TIME_FROM, ME.EVENT_TIME) AND ISNULL(@TIME_TO, ME.EVENT_TIME)
	                AND ME.TYPE_EVENT_ID = 3 
                    AND MEAS.POINT_ID IS NOT NULL
                GROUP BY ME.MACHINE_ID, MEAS.POINT_ID";

            /// <summary>
            /// Builds the expected (machine, point, channel setting, parameter setting)
            /// combinations from both point sources, filtered by signal type. It then left-joins
            /// the measurements of each machine's latest type 3 event inside the interval and keeps
            /// the combinations with no matching measurement, grouped to one row per machine and
            /// point.
            /// </summary>
            public const string FindFullDataLastInspForPoint = @"
                --ТОЧКИ ЭЛЕМЕНТА
                SELECT PNTS.MACHINE_ID, PNTS.POINT_ID FROM
                    (SELECT M.MACHINE_ID, P.POINT_ID, CS.CHANNEL_SETTING_ID, PS.PARAMETER_SETTING_ID
                    FROM TMACHINES M
                    INNER JOIN TELEMENT_MODEL_IN_MM_SETTINGS EMMS ON EMMS.MACHINE_MODEL_SETTING_ID = M.MACHINE_MODEL_SETTING_ID
                    INNER JOIN TPOINT_ELEMENT_MM_LINKS PEMSL ON PEMSL.ELEMENT_MODEL_IN_MM_SETTING_ID = EMMS.ELEMENT_MODEL_IN_MM_SETTING_ID
                    INNER JOIN TPOINT P ON P.POINT_ID = PEMSL.POINT_ID
                    INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = P.POINT_SETTING_ID
                    INNER JOIN TCHANNEL_PARAMETER_LINKS PCPL ON PCPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                    INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = PCPL.PARAMETER_SETTING_ID
                    WHERE
						PS.SIGNAL_TYPE_ID IN (1, 8)
                    UNION ALL
                    --ТОЧКИ ЭЛЕМЕНТА
                    SELECT M.MACHINE_ID, P.POINT_ID, CS.CHANNEL_SETTING_ID, PS.PARAMETER_SETTING_ID
                    FROM TMACHINES M
                    INNER JOIN TPOINT_MM_SETTINGS_LINKS PMMSL ON PMMSL.MACHINE_MODEL_SETTING_ID = M.MACHINE_MODEL_SETTING_ID
                    INNER JOIN TPOINT P ON P.POINT_ID = PMMSL.POINT_ID
                    INNER JOIN TCHANNEL_SETTINGS CS ON CS.POINT_SETTING_ID = P.POINT_SETTING_ID
                    INNER JOIN TCHANNEL_PARAMETER_LINKS PCPL ON PCPL.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                    INNER JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = PCPL.PARAMETER_SETTING_ID
					WHERE
						PS.SIGNAL_TYPE_ID IN (5,6))
                AS PNTS
                LEFT JOIN
				(
					TMEASUREMENTS MEAS
					INNER JOIN TMACHINE_EVENTS ME ON
						MEAS.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID
					INNER JOIN
					(
						SELECT ME.MACHINE_ID, MAX(ME.EVENT_TIME) as MAX_EVENT_TIME
						FROM TMACHINE_EVENTS ME
						WHERE
							ME.EVENT_TIME >= ISNULL(@TIME_FROM, ME.EVENT_TIME)
							AND ME.EVENT_TIME <= ISNULL(@TIME_TO, ME.EVENT_TIME)
							AND (ME.TYPE_EVENT_ID = 3)
						GROUP BY ME.MACHINE_ID
					)
					AS MAX_EVENT_TIMES ON
						ME.MACHINE_ID = MAX_EVENT_TIMES.MACHINE_ID
						AND	ME.EVENT_TIME = MAX_EVENT_TIMES.MAX_EVENT_TIME
						AND ME.EVENT_TIME >= ISNULL(@TIME_FROM, ME.EVENT_TIME)
						AND ME.EVENT_TIME <= ISNULL(@TIME_TO, ME.EVENT_TIME)
						AND (ME.TYPE_EVENT_ID = 3)
				) ON
					ME.MACHINE_ID = PNTS.MACHINE_ID
					AND	MEAS.POINT_ID = PNTS.POINT_ID
					AND MEAS.CHANNEL_SETTING_ID = PNTS.CHANNEL_SETTING_ID
					AND MEAS.PARAMETER_SETTING_ID = PNTS.PARAMETER_SETTING_ID
				WHERE MEAS.MEASUREMENT_ID IS NULL
				GROUP BY PNTS.MACHINE_ID, PNTS.POINT_ID";

            /// <summary>
            /// Fills one table with every expected source of region values per machine: model
            /// points, element points, formulas and set-point parameters. It fills another table
            /// with the region values of each machine's latest type 3 event inside the interval and
            /// joins the two. A NULL POINT_ID or CHANNEL_SETTING_ID on the expected side matches
            /// any value, and each region value produces its own row.
            /// </summary>
            public const string GetMachineRegions = 
                @"
                DECLARE @ELEMENTS_ID UNIQUEIDENTIFIER
                DECLARE @POINT_ID UNIQUEIDENTIFIER
                DECLARE @EVENT_ID UNIQUEIDENTIFIER
                DECLARE @ALARMS_FIND INT
                DECLARE @TYPE_EVENT_ID INT
                DECLARE @GUID_EMPTY UNIQUEIDENTIFIER  

                SET @TYPE_EVENT_ID = 3
                SET @GUID_EMPTY = '00000000-0000-0000-0000-000000000000'

                --ЗАПРОС СДЕЛАН ЧЕРЕЗ ПОЛУЧЕНИЕ НЕСКОЛЬКИХ ТАБЛИЦ, ДЛЯ УСКОРЕНИЯ. ИНАЧЕ ВОЗНИКАЛИ ВИДИМО ПЕРЕКСРЕСТНЫЕ ССЫЛКИ И БОЛЬШИЕ ТОРМОЗА
                DECLARE @MACHINE_POINTS_TABLE TABLE
                (
                    MACHINE_ID UNIQUEIDENTIFIER,
            		POINT_ID UNIQUEIDENTIFIER,
                    CHANNEL_SETTING_ID UNIQUEIDENTIFIER,
                    PARAMETER_SETTING_ID UNIQUEIDENTIFIER,
                    FORMULA_ID UNIQUEIDENTIFIER
                )

                DECLARE @EXISTS_REGIONS_TABLE TABLE
                (   
                    MACHINE_ID UNIQUEIDENTIFIER,
                    EVENT_TIME DATETIME,
                    ALARM_ID int,
                    POINT_ID UNIQUEIDENTIFIER,
                    CHANNEL_SETTING_ID UNIQUEIDENTIFIER,
                    PARAMETER_SETTING_ID UNIQUEIDENTIFIER
                )

                INSERT INTO @MACHINE_POINTS_TABLE
                (
                    MACHINE_ID,
            		POINT_ID,
                    CHANNEL_SETTING_ID,
                    PARAMETER_SETTING_ID,
                    FORMULA_ID
                )
                (
                    --ПОДКЛЮЧАЕМ ТОЧКИ (С ИХ ПАРАМЕТРАМИ) МОДЕЛИ АГРЕГАТА
                	SELECT
						MACHINE.MACHINE_ID AS MACHINE_ID,
                		POINT_MM_SL.POINT_ID AS POINT_ID,
                        CHANNEL_SETTING.CHANNEL_SETTING_ID,
                        PARAMETER_SETTING.PARAMETER_SETTING_ID,
                        @GUID_EMPTY AS FORMULA_ID
                	FROM TMACHINES(NOLOCK) MACHINE
                	INNER JOIN TPOINT_MM_SETTINGS_LINKS(NOLOCK) POINT_MM_SL ON POINT_MM_SL.MACHINE_MODEL_SETTING_ID = MACHINE.MACHINE_MODEL_SETTING_ID
                	INNER JOIN TPOINT(NOLOCK) POINT ON POINT.POINT_ID = POINT_MM_SL.POINT_ID
                	INNER JOIN TPOINT_SETTINGS(NOLOCK) POINT_SETTING ON POINT_SETTING.POINT_SETTING_ID = POINT.POINT_SETTING_ID
                	INNER JOIN TCHANNEL_SETTINGS(NOLOCK) CHANNEL_SETTING ON CHANNEL_SETTING.POINT_SETTING_ID = POINT_SETTING.POINT_SETTING_ID
                	INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS(NOLOCK) C_P_L ON C_P_L.CHANNEL_SETTING_ID = CHANNEL_SETTING.CHANNEL_SETTING_ID
                	INNER JOIN TPARAMETER_SETTINGS(NOLOCK) PARAMETER_SETTING ON PARAMETER_SETTING.PARAMETER_SETTING_ID = C_P_L.PARAMETER_SETTING_ID
                	UNION ALL
                	--ПОДКЛЮЧАЕМ ТОЧКИ (С ИХ ПАРАМЕТРАМИ) МОДЕЛЕЙ ЭЛЕМЕНТОВ
                	SELECT
						MACHINE.MACHINE_ID AS MACHINE_ID,
                		POINT.POINT_ID AS POINT_ID,
                        CS.CHANNEL_SETTING_ID,
                        PS.PARAMETER_SETTING_ID,
                        @GUID_EMPTY AS FORMULA_ID
                	FROM TMACHINES(NOLOCK) MACHINE
                	INNER JOIN TELEMENT_MODEL_IN_MM_SETTINGS(NOLOCK) EM ON EM.MACHINE_MODEL_SETTING_ID = MACHINE.MACHINE_MODEL_SETTING_ID
                	INNER JOIN TPOINT_ELEMENT_MM_LINKS(NOLOCK) PE_MM_LINK ON PE_MM_LINK.ELEMENT_MODEL_IN_MM_SETTING_ID = EM.ELEMENT_MODEL_IN_MM_SETTING_ID
                	INNER JOIN TPOINT(NOLOCK) POINT ON POINT.POINT_ID = PE_MM_LINK.POINT_ID
                	INNER JOIN TPOINT_SETTINGS(NOLOCK) PNTS ON PNTS.POINT_SETTING_ID = POINT.POINT_SETTING_ID
                	INNER JOIN TCHANNEL_SETTINGS(NOLOCK) CS ON CS.POINT_SETTING_ID = PNTS.POINT_SETTING_ID
                	INNER JOIN TPARENT_CHANNEL_PARAMETER_LINKS(NOLOCK) C_P_L ON C_P_L.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
                	INNER JOIN TPARAMETER_SETTINGS(NOLOCK) PS ON PS.PARAMETER_SETTING_ID = C_P_L.PARAMETER_SETTING_ID
                	UNION ALL
                    -- ПОДКЛЮЧАЕМ ФОРМУЛЫ ПОД АГРЕГАТОМ
                    SELECT
						MACHINE.MACHINE_ID AS MACHINE_ID,
                        @GUID_EMPTY AS POINT_ID,
                        @GUID_EMPTY AS CHANNEL_SETTING_ID,
                        PMML.DST_PARAMETER_SETTING_ID AS PARAMETER_SETTING_ID,
                        PARAMS_LINKS.PARAMETER_SETTING_ID AS FORMULA_ID
	                FROM TMACHINES(NOLOCK) MACHINE
                    INNER JOIN TPARAMETER_MM_SETTINGS_LINKS PARAMS_LINKS ON PARAMS_LINKS.MACHINE_MODEL_SETTING_ID = MACHINE.MACHINE_MODEL_SETTING_ID
	                INNER JOIN TPARAMS_IN_MM_LINKS PMML ON PMML.SRC_PARAMETER_SETTING_ID = PARAMS_LINKS.PARAMETER_SETTING_ID
                	UNION ALL
                	--ПОДКЛЮЧАЕМ ПАРМЕТРЫ С VALUETYPE = <УСТАВКА>
                	SELECT
						MACHINE.MACHINE_ID AS MACHINE_ID,
                		NULL AS POINT_ID,
                        NULL AS CHANNEL_SETTING_ID,
                        PARAMETER_SETTING.PARAMETER_SETTING_ID AS ELEMENT_ID,
                        @GUID_EMPTY AS FORMULA_ID
                	FROM TMACHINES(NOLOCK) MACHINE
                	INNER JOIN TPARAMETER_MM_SETTINGS_LINKS(NOLOCK) PARAMETER_MM_SL ON PARAMETER_MM_SL.MACHINE_MODEL_SETTING_ID = MACHINE.MACHINE_MODEL_SETTING_ID
                	INNER JOIN TPARAMS_IN_MM_LINKS(NOLOCK) PARAMS_IN_MM_LINKS ON PARAMS_IN_MM_LINKS.SRC_PARAMETER_SETTING_ID = PARAMETER_MM_SL.PARAMETER_SETTING_ID
                	INNER JOIN TPARAMETER_SETTINGS(NOLOCK) PARAMETER_SETTING ON PARAMETER_SETTING.PARAMETER_SETTING_ID = PARAMS_IN_MM_LINKS.SRC_PARAMETER_SETTING_ID
                	WHERE
                		PARAMETER_SETTING.VALUE_TYPE_ID = 11
                )

                INSERT INTO @EXISTS_REGIONS_TABLE
                (
                    MACHINE_ID,
                    EVENT_TIME,
                    ALARM_ID,
                    POINT_ID,
                    CHANNEL_SETTING_ID,
                    PARAMETER_SETTING_ID
                )
                (
                    SELECT
						ME.MACHINE_ID,
                        ME.EVENT_TIME, PRV.ALARM_ID,
                        ISNULL(M.POINT_ID, @GUID_EMPTY) AS POINT_ID,
                        ISNULL(M.CHANNEL_SETTING_ID, @GUID_EMPTY) AS CHANNEL_SETTING_ID,
                        M.PARAMETER_SETTING_ID
                	FROM TMACHINE_EVENTS(NOLOCK) ME
                	INNER JOIN TMEASUREMENTS(NOLOCK) M ON M.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID
                	INNER JOIN TPARAM_REGION_VALUES(NOLOCK) PRV ON PRV.MEASUREMENT_ID = M.MEASUREMENT_ID
					INNER JOIN
					(
						SELECT ME.MACHINE_ID, MAX(ME.EVENT_TIME) as MAX_EVENT_TIME
						FROM TMACHINE_EVENTS ME
						WHERE
							(ME.EVENT_TIME >= @TIME_FROM OR @TIME_FROM IS NULL)
							AND (ME.EVENT_TIME <= @TIME_TO OR @TIME_TO IS NULL)
							AND (ME.TYPE_EVENT_ID = @TYPE_EVENT_ID)
						GROUP BY ME.MACHINE_ID
					)
					AS MAX_EVENT_TIMES ON
						ME.MACHINE_ID = MAX_EVENT_TIMES.MACHINE_ID
						AND	ME.EVENT_TIME = MAX_EVENT_TIMES.MAX_EVENT_TIME
						AND (ME.EVENT_TIME >= @TIME_FROM OR @TIME_FROM IS NULL)
						AND (ME.EVENT_TIME <= @TIME_TO OR @TIME_TO IS NULL)
						AND (ME.TYPE_EVENT_ID = @TYPE_EVENT_ID)
                )

                SELECT MPT.*, 
                    ERT.ALARM_ID, 
                    ERT.CHANNEL_SETTING_ID, 
                    ERT.PARAMETER_SETTING_ID, 
                    ERT.EVENT_TIME
                FROM @MACHINE_POINTS_TABLE AS MPT
                INNER JOIN @EXISTS_REGIONS_TABLE AS ERT ON
	                ERT.MACHINE_ID = MPT.MACHINE_ID
	                AND (ERT.POINT_ID = MPT.POINT_ID OR MPT.POINT_ID IS NULL )
	                AND (ERT.CHANNEL_SETTING_ID = MPT.CHANNEL_SETTING_ID OR MPT.CHANNEL_SETTING_ID IS NULL )
	                AND	ERT.PARAMETER_SETTING_ID = MPT.PARAMETER_SETTING_ID
                ORDER BY MPT.POINT_ID, MPT.CHANNEL_SETTING_ID, MPT.PARAMETER_SETTING_ID, ERT.EVENT_TIME DESC";

            /// <summary>
            /// Each hierarchy lookup returns one ID for the given key, and BuildHierarchy runs them
            /// through ExecuteScalar.
            /// </summary>
            public const string GetMachineShop = "SELECT SHOP_ID FROM TMACHINES(NOLOCK) WHERE MACHINE_ID = @MACHINE_ID";

            public const string GetShopDivision = "SELECT DIVISION_ID FROM TSHOPS(NOLOCK) WHERE SHOP_ID = @SHOP_ID";

            /// <summary>
            /// Returns the division that lists the given division as its SUBDIVISION_ID, that is,
            /// the parent. No row means the top of the chain has been reached.
            /// </summary>
            public const string GetParentDivision = "SELECT DIVISION_ID FROM TDIVISIONS(NOLOCK) WHERE SUBDIVISION_ID = @SUBDIVISION_ID";

            public const string GetDivisionPlant = "SELECT PLANT_ID FROM TDIVISIONS(NOLOCK) WHERE DIVISION_ID = @DIVISION_ID";

            public const string GetShopPlant = "SELECT PLANT_ID FROM TSHOPS(NOLOCK) WHERE SHOP_ID = @SHOP_ID";

            public const string GetPlantOrganization = "SELECT ORGANIZATION_ID FROM TPLANTS(NOLOCK) WHERE PLANT_ID = @PLANT_ID";

            public const string GetDatabaseID = "SELECT DBASE_ID FROM TDBINFO(NOLOCK)";
        }       
    }
   
}
