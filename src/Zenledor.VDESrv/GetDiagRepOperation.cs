/*
 * Loads diagnostic shop reports for one organization, plant or shop, or for all of them, over a
 * date window and returns them as a DiagRepDOBase. DoOperation calls GetData, which runs one SQL
 * batch that returns four result sets: reports, report machines, machine regimes and machine
 * states. GetData then folds those rows into report and machine objects and stores them in
 * m_Result. After sending 100% progress, DoOperation blocks until GetResult signals
 * m_SendDoneEvent or the operation is stopped, and Complete runs last on every path.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Threading;

using Zenledor.VDESrv;

using Zenledor.VDEConnectivity;
using Zenledor.VDECommonSrv;
using Zenledor.VDEFacade;
using Zenledor.VDFObjects;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv
{
    /// <summary>
    /// The constructor marks this as a DataRead operation with a read block and R rights. It also
    /// sets m_UseSQL, because GetData runs its query through the inherited m_SQLConnection.
    /// </summary>
    class GetDiagRepOperation : BaseOperation
    {
        /// <summary>
        /// Starts unsignaled, and GetResult sets it to release the wait loop in DoOperation. It is
        /// a manual-reset event, so once set it stays set.
        /// </summary>
        private readonly ManualResetEvent m_SendDoneEvent;

        /// <summary>
        /// Supplies the node type and id, the date range and the alarm-only flag, which GetData
        /// turns into SQL parameters.
        /// </summary>
        private readonly DiagRepFilterDO m_Filter;

        public GetDiagRepOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, DiagRepFilterDO filter)
            : base(parentOperation, contextObject)
        {
            m_Filter = filter;
            m_SendDoneEvent = new ManualResetEvent(false);
            // The operation name and the activity name share one localized string, and the
            // activity name is what DoOperation sends with each progress message.
            m_OperationName = m_ActivityName = ResourceLoaderStr.GetString("GetDiagRep");
            m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
            m_UseSQL = true;
        }

        /// <summary>
        /// Kept so that the progress messages sent from DoOperation go to the same async operation
        /// that Complete later finishes.
        /// </summary>
        AsyncOperation m_Operation;

        protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp)
        {
            m_Operation = asyncOp;
            Exception error = null;
            try
            {
                // Progress jumps from 0 straight to 100 because the whole query and mapping happen
                // in one GetData call, with no intermediate reports.
                SendProgress(0, m_Operation, m_ActivityName);
                GetData();
                // Results are flagged as available only after GetData has built m_Result and
                // before the 100% message is sent.
                m_IsHaveResults = true;
                SendProgress(100, m_Operation, m_ActivityName);
                // Waits in 300 ms slices so a stop request is noticed within about that time even
                // if GetResult is never called. When the event is set, the loop ends normally.
                while (!m_SendDoneEvent.WaitOne(300, true))
                {
                    if (IsStopped())
                    {
                        break;
                    }
                }
                m_IsHaveResults = false;
            }
            catch (Exception ex)
            {
                // The error is reported with the client and database names and then passed to
                // Complete instead of being rethrown. If GetData threw, m_Result stays null and
                // GetResult returns false.
                error = ex;
                VDException.Report(error, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
            }
            finally
            {
                // Cleared again here so the flag is also false on the error path.
                m_IsHaveResults = false;
                Complete(error, asyncOp);
            }
        }

        private const string SelectDiagRepCmdText = @"
            --удалить таблицу, если вдруг она существует
            set dateformat dmy

            begin try drop table #temp_ids end try begin catch end catch

            SELECT distinct r.REPORT_ID into #temp_ids 
            FROM TSHOP_REPORT r 
            INNER JOIN TSHOPS s on s.SHOP_ID = r.SHOP_ID AND (s.SHOP_ID = @SHOP_ID OR @SHOP_ID IS NULL)
            INNER JOIN TPLANTS p on p.PLANT_ID = s.PLANT_ID AND (p.PLANT_ID = @PLANT_ID OR @PLANT_ID IS NULL)
            INNER JOIN TORGANIZATIONS o on o.ORGANIZATION_ID = p.ORGANIZATION_ID AND (o.ORGANIZATION_ID = @ORGANIZATION_ID OR @ORGANIZATION_ID IS NULL)
            WHERE  r.DATETIME_TO >= @DATE_FROM AND r.DATETIME_FROM <= @DATE_TO

            SELECT --TSHOP_REPORT
	              r.REPORT_ID, r.DATETIME_FROM, r.DATETIME_TO, r.DATETIME_UPDATE
	            , s.SHOP_ID, s.NAME SHOP_NAME, s.CODE SHOP_CODE
	            , p.PLANT_ID, p.NAME PLANT_NAME, p.CODE PLANT_CODE
	            , o.ORGANIZATION_ID,  o.NAME ORGANIZATION_NAME, o.CODE ORGANIZATION_CODE
            FROM  #temp_ids rep_IDs
            INNER JOIN TSHOP_REPORT r on r.REPORT_ID = rep_IDs.REPORT_ID 
            INNER JOIN TSHOPS s on s.SHOP_ID = r.SHOP_ID
            INNER JOIN TPLANTS p on p.PLANT_ID = s.PLANT_ID
            INNER JOIN TORGANIZATIONS o on o.ORGANIZATION_ID = p.ORGANIZATION_ID

            SELECT --TSHOP_REPORT_MACHINE
	                 rm.REPORT_ID, rm.ALARM, rm.WARNING, rm.RUNHOURS
		            ,r.RECOMENDATION_ID, r.RECOMENDATION_NAME RECOMENDATION
		            ,m.MACHINE_ID, m.NAME MACHINE_NAME, m.NUMBER MACHINE_NUMBER
                    ,mms.NAME MACHINE_MODEL_NAME
            FROM #temp_ids rep_IDs
            INNER JOIN TSHOP_REPORT_MACHINE rm on rm.REPORT_ID = rep_IDs.REPORT_ID
    			                AND ( (@actualSetpoint is NULL OR @actualSetpoint = 0) OR (rm.ALARM > 0 OR rm.WARNING > 0))
            INNER JOIN TMACHINES m on m.MACHINE_ID = rm.MACHINE_ID
            INNER JOIN TMACHINE_MODEL_SETTINGS mms on mms.MACHINE_MODEL_SETTING_ID = m.MACHINE_MODEL_SETTING_ID
            LEFT OUTER JOIN TRECOMENDATIONS r on r.RECOMENDATION_ID = rm.RECOMENDATION_ID 
            ORDER BY m.ORDER_ID

            SELECT --TSHOP_REPORT_MACHINE_REGIME
		              rmd.REPORT_ID, rmd.MACHINE_ID, rmd.DATETIME
		            , rmd.REGIME_ID, r.MACHINE_REGIME_TYPE_NAME REGIME_NAME
            FROM #temp_ids rep_IDs
            INNER JOIN TSHOP_REPORT_MACHINE_REGIME rmd ON rmd.REPORT_ID = rep_IDs.REPORT_ID
            INNER JOIN TSHOP_REPORT_MACHINE rm on rm.REPORT_ID = rmd.REPORT_ID AND rm.MACHINE_ID = rmd.MACHINE_ID 
  								                --AND ( (@actualSetpoint is NULL OR @actualSetpoint = 0) OR (rm.ALARM > 0 OR rm.WARNING > 0))
            INNER JOIN TMACHINE_REGIME_TYPES r on r.MACHINE_REGIME_TYPE_ID = rmd.REGIME_ID
            ORDER BY rmd.DATETIME

            SELECT --TSHOP_REPORT_MACHINE_STATE
		              rmd.REPORT_ID, rmd.MACHINE_ID, rmd.DATETIME
		            , rmd.STATE_ID, s.MACHINE_STATE_TYPE_NAME STATE_NAME
            FROM #temp_ids rep_IDs
            INNER JOIN TSHOP_REPORT_MACHINE_STATE rmd ON rmd.REPORT_ID = rep_IDs.REPORT_ID
            INNER JOIN TSHOP_REPORT_MACHINE rm on rm.REPORT_ID = rmd.REPORT_ID AND rm.MACHINE_ID = rmd.MACHINE_ID 
  								                --AND ( (@actualSetpoint is NULL OR @actualSetpoint = 0) OR (rm.ALARM > 0 OR rm.WARNING > 0))
            INNER JOIN TMACHINE_STATE_TYPES s on s.MACHINE_STATE_TYPE_ID = rmd.STATE_ID
            ORDER BY rmd.DATETIME
            drop table #temp_ids";

        /// <summary>
        /// Stays null until GetData finishes, and GetResult hands out whatever this field holds.
        /// </summary>
        private DiagRepDOBase m_Result;

        private void GetData()
        {
            SqlCommand cmd = null;
            try
            {
                // The command is disposed in finally whether the fill succeeds or throws.
                cmd = m_SQLConnection.CreateCommand();

                // A value of zero means no command timeout, so a long date range waits on the
                // server indefinitely.
                cmd.CommandTimeout = 0;
                cmd.CommandText = SelectDiagRepCmdText;

                // All three node ids start as DBNull so the batch's IS NULL branches keep every
                // level open. The switch then narrows exactly one level, and Unknown or any other
                // value leaves all organizations in scope.
                cmd.Parameters.AddWithValue("@SHOP_ID", DBNull.Value);
                cmd.Parameters.AddWithValue("@PLANT_ID", DBNull.Value);
                cmd.Parameters.AddWithValue("@ORGANIZATION_ID", DBNull.Value);
                switch (m_Filter.NodeType)
                {
                    case InspRepNodeType.Organization:
                        cmd.Parameters["@ORGANIZATION_ID"].Value = m_Filter.NodeId;
                        break;
                    case InspRepNodeType.Plant:
                        cmd.Parameters["@PLANT_ID"].Value = m_Filter.NodeId;
                        break;
                    case InspRepNodeType.Shop:
                        cmd.Parameters["@SHOP_ID"].Value = m_Filter.NodeId;
                        break;
                    case InspRepNodeType.Unknown:
                    default:
                        break;
                }
                cmd.Parameters.AddWithValue("@DATE_FROM", m_Filter.DateTimeFrom);
                cmd.Parameters.AddWithValue("@DATE_TO", m_Filter.DateTimeTo);
                // The boolean is sent as 1 or 0, and the batch treats 0 or null as meaning all
                // machines.
                cmd.Parameters.AddWithValue("@actualSetpoint", m_Filter.OnlyActualSetpoint ? 1 : 0);

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                // Fill names the result sets Table, Table1, Table2 and Table3 in batch order.
                // These mappings give them the names used below, so the order of the SELECTs in
                // the batch must match this list.
                da.TableMappings.Add("Table", "TSHOP_REPORT");
                da.TableMappings.Add("Table1", "TSHOP_REPORT_MACHINE");
                da.TableMappings.Add("Table2", "TSHOP_REPORT_MACHINE_REGIME");
                da.TableMappings.Add("Table3", "TSHOP_REPORT_MACHINE_STATE");
                DataSet ds = new DataSet();
                da.Fill(ds);

                // diagReps is keyed by report id, but diagRepMachines is keyed by machine id alone
                // across all reports. A machine already seen under an earlier report is therefore
                // merged into that first object instead of appearing again.
                Dictionary<Guid, DiagRepDO> diagReps = new Dictionary<Guid, DiagRepDO>();
                Dictionary<Guid, DiagRepMachineDO> diagRepMachines = new Dictionary<Guid, DiagRepMachineDO>();
                for (int i = 0; i < ds.Tables["TSHOP_REPORT"].Rows.Count; i++)
                {
                    DataRow rr = ds.Tables["TSHOP_REPORT"].Rows[i];
                    // The view now lists only this report's machine rows, still in the ORDER_ID
                    // order from the query.
                    ds.Tables["TSHOP_REPORT_MACHINE"].DefaultView.RowFilter = string.Format("REPORT_ID = '{0}'", rr["REPORT_ID"]);
                    List<DiagRepMachineDO> diagRepMachineDO = new List<DiagRepMachineDO>();

                    DiagRepDO diagRepDO;
                    // A repeated report id only widens the stored period: an earlier DATETIME_FROM
                    // or a later DATETIME_TO replaces the stored value. For example, a stored 5–9
                    // merged with 3–7 becomes 3–9.
                    if (!diagReps.TryGetValue(new Guid(Convert.ToString(rr["REPORT_ID"])), out diagRepDO))
                    {
                        diagRepDO = new DiagRepDO();
                        diagRepDO.DateFrom = Convert.ToDateTime(rr["DATETIME_FROM"]);
                        diagRepDO.DateTo = Convert.ToDateTime(rr["DATETIME_TO"]);
                        diagRepDO.UpdateDate = Convert.ToDateTime(rr["DATETIME_UPDATE"]);
                        // The CODE columns go through Convert.ToInt32, so a null code throws and
                        // sends the whole operation to the error path.
                        diagRepDO.OrganizationCode = Convert.ToInt32(rr["ORGANIZATION_CODE"]);
                        diagRepDO.OrganizationName = Convert.ToString(rr["ORGANIZATION_NAME"]);
                        diagRepDO.OrganizationId = new Guid(Convert.ToString(rr["ORGANIZATION_ID"]));
                        diagRepDO.PlantCode = Convert.ToInt32(rr["PLANT_CODE"]);
                        diagRepDO.PlantName = Convert.ToString(rr["PLANT_NAME"]);
                        diagRepDO.PlantId = new Guid(Convert.ToString(rr["PLANT_ID"]));
                        diagRepDO.ReportId = new Guid(Convert.ToString(rr["REPORT_ID"]));
                        diagRepDO.WorkShopCode = Convert.ToInt32(rr["SHOP_CODE"]);
                        diagRepDO.WorkShopName = Convert.ToString(rr["SHOP_NAME"]);
                        diagRepDO.WorkShopId = new Guid(Convert.ToString(rr["SHOP_ID"]));
                        diagReps.Add(diagRepDO.ReportId, diagRepDO);
                    }
                    else
                    {
                        DateTime dtFrom = Convert.ToDateTime(rr["DATETIME_FROM"]);
                        DateTime dtTo = Convert.ToDateTime(rr["DATETIME_TO"]);

                        if (diagRepDO.DateFrom > dtFrom)
                        {
                            diagRepDO.DateFrom = dtFrom;
                        }

                        if (diagRepDO.DateTo < dtTo)
                        {
                            diagRepDO.DateTo = dtTo;
                        }
                    }

                    for (int j = 0; j < ds.Tables["TSHOP_REPORT_MACHINE"].DefaultView.Count; j++)
                    {
                        DataRow ms = ds.Tables["TSHOP_REPORT_MACHINE"].DefaultView[j].Row;
                        // The regime and state views share one filter on machine id only, so they
                        // include that machine's rows from every selected report. Both arrays are
                        // sized from these filtered counts.
                        ds.Tables["TSHOP_REPORT_MACHINE_REGIME"].DefaultView.RowFilter = ds.Tables["TSHOP_REPORT_MACHINE_STATE"].DefaultView.RowFilter = string.Format("MACHINE_ID = '{0}'", ms["MACHINE_ID"]);

                        DiagRepMachineRegimeDO[] diagRepMachineRegime =
                            new DiagRepMachineRegimeDO[ds.Tables["TSHOP_REPORT_MACHINE_REGIME"].DefaultView.Count];
                        DiagRepMachineStateDO[] diagRepMachineState =
                            new DiagRepMachineStateDO[ds.Tables["TSHOP_REPORT_MACHINE_STATE"].DefaultView.Count];

                        DiagRepMachineDO diagRepMachine;
                        // Only the first occurrence of a machine gets regime and state arrays and
                        // is added to the current report's list.
                        if (!diagRepMachines.TryGetValue(new Guid(ms["MACHINE_ID"].ToString()), out diagRepMachine))
                        {
                            diagRepMachine = new DiagRepMachineDO();
                            diagRepMachine.Alarm = Convert.ToBoolean(ms["ALARM"]);
                            diagRepMachine.MachineCode = Convert.ToInt32(ms["MACHINE_NUMBER"]);
                            diagRepMachine.MachineId = new Guid(Convert.ToString(ms["MACHINE_ID"]));
                            diagRepMachine.MachineName = Convert.ToString(ms["MACHINE_NAME"]);
                            // A missing recommendation becomes an empty string through
                            // Convert.ToString, and its id becomes -1.
                            diagRepMachine.Recomendation = Convert.ToString(ms["RECOMENDATION"]);
                            diagRepMachine.RecomendationId = Convert.ToInt32(ms.IsNull("RECOMENDATION_ID") ? -1 : Convert.ToInt32(ms["RECOMENDATION_ID"]));
                            diagRepMachine.RunHours = Convert.ToInt32(ms["RUNHOURS"]);
                            diagRepMachine.Warning = Convert.ToBoolean(ms["WARNING"]);
                            diagRepMachine.MachineModel = Convert.ToString(ms["MACHINE_MODEL_NAME"]);

                            diagRepMachineDO.Add(diagRepMachine);
                        }
                        else
                        {
                            // Later rows for the same machine merge into the existing object:
                            // Alarm and Warning are ORed, RunHours keeps the maximum and the
                            // recommendation text is appended. The separator is added only when
                            // this row has a recommendation id and text already exists, so 'A'
                            // followed by 'B' gives 'A\n\rB'. The continue skips building arrays
                            // and re-adding the machine.
                            diagRepMachine.Alarm |= Convert.ToBoolean(ms["ALARM"]);
                            diagRepMachine.Recomendation +=
                                ((!ms.IsNull("RECOMENDATION_ID")) && diagRepMachine.Recomendation.Length > 0 ? "\n\r" : "") + ms["RECOMENDATION"];
                            diagRepMachine.RunHours = Math.Max(Convert.ToInt32(ms["RUNHOURS"]), diagRepMachine.RunHours);
                            diagRepMachine.Warning |= Convert.ToBoolean(ms["WARNING"]);
                            continue;
                        }

                        // Rows are copied in view order, which follows the query's ORDER BY
                        // DATETIME.
                        for (int k = 0; k < diagRepMachineRegime.Length; k++)
                        {
                            DiagRepMachineRegimeDO diagRepMachineRegimeDO = new DiagRepMachineRegimeDO();
                            DataRow r = ds.Tables["TSHOP_REPORT_MACHINE_REGIME"].DefaultView[k].Row;
                            diagRepMachineRegimeDO.DateTime = Convert.ToDateTime(r["DATETIME"]);
                            diagRepMachineRegimeDO.RegimeId = Convert.ToInt32(r["REGIME_ID"]);
                            diagRepMachineRegimeDO.RegimeName = Convert.ToString(r["REGIME_NAME"]);
                            diagRepMachineRegime[k] = diagRepMachineRegimeDO;
                        }

                        for (int k = 0; k < diagRepMachineState.Length; k++)
                        {
                            DiagRepMachineStateDO diagRepMachineStateDO = new DiagRepMachineStateDO();
                            DataRow r = ds.Tables["TSHOP_REPORT_MACHINE_STATE"].DefaultView[k].Row;
                            diagRepMachineStateDO.DateTime = Convert.ToDateTime(r["DATETIME"]);
                            diagRepMachineStateDO.StateId = Convert.ToInt32(r["STATE_ID"]);
                            diagRepMachineStateDO.StateName = Convert.ToString(r["STATE_NAME"]);
                            // State ids are remapped before they are stored: -1 and 3 become 0, 0
                            // becomes 1, 1 becomes 2 and 2 becomes 3, while any other id is kept.
                            // StateName still comes unchanged from the database row.
                            switch (diagRepMachineStateDO.StateId)
                            {
                                case -1:
                                case 3:
                                    diagRepMachineStateDO.StateId = 0;
                                    break;
                                case 0:
                                    diagRepMachineStateDO.StateId = 1;
                                    break;
                                case 1:
                                    diagRepMachineStateDO.StateId = 2;
                                    break;
                                case 2:
                                    diagRepMachineStateDO.StateId = 3;
                                    break;
                                default:
                                    break;
                            }
                            diagRepMachineState[k] = diagRepMachineStateDO;
                        }

                        diagRepMachine.DiagRepMachineRegime = diagRepMachineRegime;
                        diagRepMachine.DiagRepMachineState = diagRepMachineState;
                        diagRepMachines.Add(diagRepMachine.MachineId, diagRepMachine);
                    }

                    // A report that gained no newly created machines is dropped, including one
                    // whose machines were all merged into earlier reports. Otherwise its list
                    // becomes the report's machine array.
                    if (diagRepMachineDO.Count > 0)
                    {
                        diagRepDO.DiagRepMachine = diagRepMachineDO.ToArray();
                    }
                    else
                    {
                        diagReps.Remove(diagRepDO.ReportId);
                    }
                }

                // Copies the surviving reports into an array sized to diagReps.Count. If nothing
                // matched, the result is an empty array rather than null.
                int index = 0;
                m_Result = new DiagRepDOBase();
                m_Result.DiagRepDO = new DiagRepDO[diagReps.Count];
                foreach (var item in diagReps.Values)
                {
                    m_Result.DiagRepDO[index] = item;
                    index++;
                }
            }
            finally
            {
                // cmd is still null if CreateCommand threw, hence the check.
                if (cmd != null)
                {
                    cmd.Dispose();
                }
            }
        }

        /// <summary>
        /// Called by the consumer once results are flagged. It returns m_Result and reports false
        /// when that is null. It also sets m_SendDoneEvent so DoOperation can finish, and clears
        /// the results flag.
        /// </summary>
        public override bool GetResult(out Object result)
        {
            result = m_Result;
            m_SendDoneEvent.Set();
            m_IsHaveResults = false;
            return result != null;
        }
    }
}
