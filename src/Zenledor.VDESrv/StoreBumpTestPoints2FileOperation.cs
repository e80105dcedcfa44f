/*
 * Turns a caller's list of machines and their impact-test files into export transfer tasks.
 * DoOperation prepares one location query. StoreBumpTestPointsData then uses
 * GetMachinesListForExportInspections to read every machine row, group the requested machines by
 * location codes and write the database machine number back into the caller's entries. Each listed
 * file is copied to its task's temporary path, reopened and stamped with the location codes and
 * machine number. Progress moves from 0 through 5 toward 75 by way of ReportProgress. A failure
 * while tasks are being made deletes the copies, empties the result list and reaches Complete as
 * the exception.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.IO;
using Zenledor.VDEFacade;
using Zenledor.VDEDataArrayFilesManager;
using Zenledor.VDEConnectivity;
using Zenledor.VDFObjects;
using Zenledor.Astd3DataFiles;

namespace Zenledor.VDESrv
{
	/// <summary>
	/// Builds one export transfer task per impact-test file of each chosen machine, stamps each
	/// copy with the database location, and deletes the copies if anything fails.
	/// </summary>
	internal sealed class StoreBumpTestPoints2FileOperation : BaseOperation
	{
        /// <summary>
        /// Progress reaches this start value once the location query has been read, and it is sent
        /// even when no requested machine is found.
        /// </summary>
        const float STORE_INSP_PROGRESS_BEGIN = 5;
        /// <summary>
        /// Copying files moves progress from the start value toward this end value, which is sent
        /// only after every task has been made. The per-file steps add up to at most 70, so this
        /// step never sends more than 75.
        /// </summary>
        const float STORE_INSP_PROGRESS_END = 75;

		/// <summary>
		/// These ordinals must match the SELECT column order in CreateSQLs, because columns are
		/// read by index.
		/// </summary>
		private enum MachinesLocationInfoIndexes
		{
			CompanyCode = 0,
			CompanyName,
			PlantCode,
			PlantName,
			DivisionOrderNum,
			DivisionName,
			ShopCode,
			ShopName,
			MachineId,
            /// <summary>
            /// The location columns are read with GetInt32 and GetString, which throw on NULL, so
            /// each column read by ordinal must be non-NULL in every returned row.
            /// </summary>
            MachineNumber
		}

		private enum MeasurementIndexes
		{
			EventTime = 0,
			MachineEventID,
			ChannelSettingID,
			MeasurementID,
			Comment
		}

		#region Variables

		private AsyncOperation m_AsyncOperation;
		private readonly string m_Destination;
		/// <summary>
		/// This starts below 0, so the first ReportProgress(0) call is sent.
		/// </summary>
		private float m_PreviousProgress = -1;
		/// <summary>
		/// A task is added here only after its file has been copied, and the list is cleared on
		/// failure, so it holds either every task made or none.
		/// </summary>
		private readonly List<SQL2FileTransferTaskDO> m_Result = new List<SQL2FileTransferTaskDO>();
		/// <summary>
		/// This is the same list object the caller passed, and GetMachinesListForExportInspections
		/// writes MachineNumber into its items.
		/// </summary>
		private List<MachineBumpTestIDs> m_machines;
		/// <summary>
		/// CreateSQLs creates this on m_SQLConnection and DisposeSQLs releases it at the end of
		/// DoOperation. It stays null if CreateSQLs fails before assigning it.
		/// </summary>
		private SqlCommand m_sqlGetMachinesLocationInfo;
		private ExportStorageOption  m_StorageOptions;
		private string m_ResultFileName = string.Empty;
		private readonly IFloatDataArrayFileManager m_WaveDataManager;

        #endregion

		#region Construction

		/// <summary>
		/// The machine list is kept by reference, so MachineNumber changes made while the operation
		/// runs are visible to the caller. The operation asks for read blocking and read rights,
		/// and it sets m_UseSQL because CreateSQLs works on m_SQLConnection.
		/// </summary>
		public StoreBumpTestPoints2FileOperation(
            BaseOperation parentOperation, 
            IDCObject_MainProperties contextObject, 
            string destination, 
            List<MachineBumpTestIDs> machines,
            ExportStorageOption StorageOptions)
			: base(parentOperation, contextObject)
		{
			m_Destination = destination;
			m_machines = machines;
			m_StorageOptions = StorageOptions;
			m_WaveDataManager = m_ContextDataManage.WavesDataManager;
			m_ActivityName = ResourceLoaderStr.GetString("StoreORTPointsSQLDataToFileOperation_Activity_Init");
			m_OperationName = ResourceLoaderStr.GetString("StoreORTPointsSQLDataToFileOperation_Name");
			m_OperationAction = OperationActionType.DataRead;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
			m_UseSQL = true;
		}

		#endregion

		#region BaseOperation methods
		
		/// <summary>
		/// Failures are reported and passed to Complete instead of being thrown. The SQL command is
		/// disposed in every case.
		/// </summary>
		protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp)
		{
			Exception exception = null;
			m_AsyncOperation = asyncOp;
			try
			{
				// This is reset before any work, so a failure anywhere leaves it false. It becomes
				// true once StoreBumpTestPointsData returns, including its early returns that make
				// no tasks.
				m_IsHaveResults = false;

				CreateSQLs();

                // This must follow CreateSQLs, because GetMachinesListForExportInspections
                // executes the command that CreateSQLs prepares.
                StoreBumpTestPointsData();

				Trace.WriteLine("");

				m_IsHaveResults = true;
			}
			catch (Exception ex)
			{
                exception = ex;
				VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
			}
			finally
			{
				// The command is released before Complete tells the caller that the operation has
				// ended.
				DisposeSQLs();
				Complete(exception, asyncOp);
			}
		}

		/// <summary>
		/// This always returns true. After a failure the returned list is empty.
		/// </summary>
		public override bool GetResult(out object Result)
		{
			// The caller receives the live m_Result list, not a copy.
			Result = m_Result;
			return (Result != null);
		}

		#endregion

		#region Store Data

        private void StoreBumpTestPointsData()
        {
            List<WorkshopInfo> machinesLocationInfo = new List<WorkshopInfo>();
            try
            {
				// This first call is sent as 0, since m_PreviousProgress starts at -1.
				ReportProgress(0);
                // With no machines, only 0 is reported and no tasks are made.
                if (m_machines.Count < 1)
                    return;

                // This fills machinesLocationInfo and rewrites MachineNumber on matching entries
                // of m_machines before any task reads them.
                GetMachinesListForExportInspections(machinesLocationInfo);

                float progressPosition = STORE_INSP_PROGRESS_BEGIN;
                // This spreads 70 points over the machines and each machine's files. For example,
                // 2 machines with 7 files each add 5 points per file.
                float shopGroupProgressStep = ((STORE_INSP_PROGRESS_END - STORE_INSP_PROGRESS_BEGIN) / m_machines.Count);
                
                // This is sent whether or not any machine matched, so progress reaches 5 before
                // the empty check below.
                ReportProgress(progressPosition);
                
                // Nothing is exported when no chosen machine exists in the database.
                if (machinesLocationInfo.Count < 1)
                {
                    return;
                }
               
                try
                {
                    foreach (var machine in m_machines)
                    {
                        // Each machine takes the location of the group that holds it.
                        WorkshopInfo workshopInfo = machinesLocationInfo.Find(delegate(WorkshopInfo storedElement)
                        {
                            // A machine that is in no group takes the location of the first group
                            // in query order. Its MachineNumber keeps the caller's value, because
                            // no database row updated it.
                            return storedElement.Machines.Contains(machine.MachineID);
                        }) ?? machinesLocationInfo[0];
                        // task for each measurement for copying binary after extracting from sf-device data
                        foreach (var m_filename in machine.FileNames)
                        {
                            // The export range given here is the run-up/coast-down value, the same
                            // as in the other export step.
                            SQL2FileTransferTaskDO task = new SQL2FileTransferTaskDO(
                                                                        workshopInfo.SystemCode,                  
                                                                        workshopInfo.SystemName,
                                                                        workshopInfo.CompanyCode,              
                                                                        workshopInfo.CompanyName,             
                                                                        workshopInfo.DivisionCode,                 
                                                                        workshopInfo.DivisionName,               
                                                                        workshopInfo.PlantCode,                   
                                                                        workshopInfo.PlantName,              
                                                                        workshopInfo.WorkShopCode,              
                                                                        workshopInfo.WorkShopName,               
                                                                        ExportDataFormat.BinaryFormat, 
                                                                        ExportRange.AllMachineDeviceAPFMeasurements,                      
                                                                        m_StorageOptions,                           
                                                                        false,
                                                                        m_Destination);

                            // This uses the machine number refreshed from the database when a row
                            // matched the machine.
                            MachineTag machineTag = new MachineTag(machine.MachineID, machine.MachineNumber);
                            // Each task carries only this one machine.
                            task.Machines.Add(machine.MachineID, machineTag);
                            // The task is recorded only after the copy, so the rollback deletes
                            // only files that were created.
                            File.Copy(m_filename, task.TmpFileName, true);
                            m_Result.Add(task);
                            // The temporary copy is opened and stamped, not the source path in
                            // FileNames.
                            Astd3BumpDeviceDataFile tempBumpTestFileObj = new Astd3BumpDeviceDataFile();
                            // This opens in a no-errors mode, so a damaged file aborts the export
                            // and triggers the rollback.
                            tempBumpTestFileObj.Open(task.TmpFileName, Astd3DataFileLib.E_ASTD3_FILE_OPEN_MODE.OM_VDEBB_DONT_ALLOW_ERRS_MODE);
                            // Negative codes wrap when cast to uint. SystemCode is always 0 here.
                            Astd3DataFileLib.ASTD3_SYSTEM_ID systemID = new Astd3DataFileLib.ASTD3_SYSTEM_ID()
                            { 
                                SystemCode = (uint)workshopInfo.SystemCode,
                                OrganizationCode = (uint)workshopInfo.CompanyCode,
                                PlantCode = (uint)workshopInfo.PlantCode,
                                DivisionCode = (uint)workshopInfo.DivisionCode,
                                WorkShopCode = (uint)workshopInfo.WorkShopCode,
                            };
                            // These two assignments stamp the copy. For example, a machine whose
                            // database number is 12 is written as 12, whatever number the caller
                            // first passed.
                            tempBumpTestFileObj.SystemID = systemID;
                            tempBumpTestFileObj.MachineID = (uint)machine.MachineNumber;
                            // Close runs only on the success path. An exception from Open or from
                            // the setters goes straight to the catch below.
                            if (tempBumpTestFileObj != null)
                            {
                                tempBumpTestFileObj.Close();
                                tempBumpTestFileObj = null;
                            }

                            // The accumulated value is reported once, in the finally block below.
                            progressPosition += shopGroupProgressStep / machine.FileNames.Length;
                        } // for file name in machine.FileNames
                    } 
                }
                catch (Exception exc)
                {
                    // Every failure in the loop, even one that is already a VDException, is
                    // wrapped in a new VDException, and the outer catch rethrows that wrapper.
                    throw new VDException(exc);
                }
                finally
                {
                    // This runs on success and on failure, so the last activity text sent is the
                    // store-task text.
                    m_ActivityName = ResourceLoaderStr.GetString("StoreInspectionsSQLDataToFileOperation_Activity_StoreExportTaskToFile");
                    ReportProgress(progressPosition);
                }
            }
            catch (Exception)
            {
                // This deletes every temporary copy made so far, then empties the results before
                // rethrowing.
                foreach (var info in m_Result)
                {
                    File.Delete(info.TmpFileName);
                }
                m_Result.Clear();
                // The rethrow keeps the wrapper from the inner catch, which DoOperation then
                // reports and passes to Complete.
                throw;
            }

            // This is reached only when the loop finishes, and it sends 75 even when
            // progressPosition is lower. For example, with 2 machines where one has no files, the
            // loop stops at 40 and this line then sends 75.
            ReportProgress(STORE_INSP_PROGRESS_END);
        }

		#endregion

		#region SQLs
		/// <summary>
		/// This builds a single parameterless query over all machines. The inner joins drop any
		/// machine without a matching shop, plant or organization row, so such a machine is never
		/// found.
		/// </summary>
		private void CreateSQLs()
		{
			
			// The query returns all machines, and filtering is done in code. A missing division
			// becomes order 0 with an empty name.
			string sqlText = "SELECT " +
				"ORG.CODE AS CompanyCode, " +
				"ORG.NAME AS CompanyName, " +
				"TP.CODE AS PlantCode, " +
				"TP.NAME AS PlantName, " +
				"ISNULL(TD.ORDER_NUMBER, 0) AS DivisionOrderNum, " +
				"ISNULL(TD.NAME, \'\') AS DivisionName, " +
				"TS.CODE AS ShopCode, " +
				"TS.NAME AS ShopName, " +
				"TM.MACHINE_ID AS MachineId, " +
				"TM.NUMBER AS MachineNumber " +
				
				"FROM TMACHINES TM " +
				"JOIN TSHOPS TS ON TM.SHOP_ID=TS.SHOP_ID " +
				"JOIN TPLANTS TP ON TS.PLANT_ID=TP.PLANT_ID " +
				"JOIN TORGANIZATIONS ORG ON TP.ORGANIZATION_ID=ORG.ORGANIZATION_ID " +
				"LEFT OUTER JOIN TDIVISIONS TD ON TS.DIVISION_ID=TD.DIVISION_ID " +
				
				"ORDER BY " +
				"CompanyCode, " +
				"PlantCode, " +
				"DivisionOrderNum, " +
				"ShopCode";

			m_sqlGetMachinesLocationInfo = new SqlCommand(sqlText, m_SQLConnection);
			// Prepare needs m_SQLConnection to be open already. If it throws, the failure reaches
			// DoOperation's catch before any task has been made.
			m_sqlGetMachinesLocationInfo.Prepare();
		}

		private void DisposeSQLs()
		{
			// The null check covers a failure in CreateSQLs before the command was assigned.
			if (m_sqlGetMachinesLocationInfo != null)
				m_sqlGetMachinesLocationInfo.Dispose();
		}
	
		#endregion

		#region Helper methods

        /// <summary>
        /// This holds one location group and the IDs of the requested machines in it. The names and
        /// machine number kept are those of the first matching row for that location.
        /// </summary>
        private sealed class WorkshopInfo : IEquatable<WorkshopInfo>
        {
            private readonly int m_SystemCode;
            private readonly string m_SystemName;
            private readonly int m_CompanyCode;
            private readonly string m_CompanyName;
            private readonly int m_DivisionCode;
            private readonly string m_DivisionName;
            private readonly int m_PlantCode;
            private readonly string m_PlantName;
            private readonly int m_WorkShopCode;
            private readonly string m_WorkShopName;
            private readonly int m_MachineNumber;
            /// <summary>
            /// GetMachinesListForExportInspections fills this list, and StoreBumpTestPointsData
            /// finds each machine's group by searching it.
            /// </summary>
            public readonly List<Guid> Machines = new List<Guid>();

            internal WorkshopInfo(int systemCode, string systemName, int companyCode, string companyName, int divisionCode,
            string divisionName, int plantCode, string plantName, int workShopCode, string workShopName, int machineNumber)
            {
                m_SystemCode = systemCode;
                m_SystemName = systemName;
                m_CompanyCode = companyCode;
                m_CompanyName = companyName;
                m_DivisionCode = divisionCode;
                m_DivisionName = divisionName;
                m_PlantCode = plantCode;
                m_PlantName = plantName;
                m_WorkShopCode = workShopCode;
                m_WorkShopName = workShopName;
                m_MachineNumber = machineNumber;
            }

            /// <summary>
            /// The GUIDs are joined with commas. For example, two IDs give 73 characters (36 + 1 +
            /// 36), which fits well inside the reserved 3 × 42.
            /// </summary>
            public string MachinesIDList
            {
                get
                {
                    StringBuilder sb = new StringBuilder((Machines.Count + 1) * 42);
                    foreach (Guid machine in Machines)
                    {
                        if (sb.Length != 0)
                            sb.Append(",");
                        sb.Append(machine);
                    }

                    return sb.ToString();
                }
            }

            public int SystemCode
            {
                get { return m_SystemCode; }
            }

            public string SystemName
            {
                get { return m_SystemName; }
            }

            public int CompanyCode
            {
                get { return m_CompanyCode; }
            }

            public string CompanyName
            {
                get { return m_CompanyName; }
            }

            public int DivisionCode
            {
                get { return m_DivisionCode; }
            }

            public string DivisionName
            {
                get { return m_DivisionName; }
            }

            public int PlantCode
            {
                get { return m_PlantCode; }
            }

            public string PlantName
            {
                get { return m_PlantName; }
            }

            public int WorkShopCode
            {
                get { return m_WorkShopCode; }
            }

            public string WorkShopName
            {
                get { return m_WorkShopName; }
            }

            public int MachineNumber
            {
                get { return m_MachineNumber; }
            }
            /// <summary>
            /// Only the five codes are compared, so two groups with the same codes but different
            /// names count as equal.
            /// </summary>
            public bool Equals(WorkshopInfo other)
            {
                return this.m_SystemCode == other.m_SystemCode &&
                this.m_CompanyCode == other.m_CompanyCode &&
                this.m_DivisionCode == other.m_DivisionCode &&
                this.m_PlantCode == other.m_PlantCode &&
                this.m_WorkShopCode == other.m_WorkShopCode;
            }
        }

		/// <summary>
		/// This runs the prepared query once and walks every row. Only rows whose MachineId appears
		/// in m_machines are kept, grouped by their location codes in query order.
		/// </summary>
		private void GetMachinesListForExportInspections(List<WorkshopInfo> machinesListForExport)
		{
			m_ActivityName = ResourceLoaderStr.GetString("StoreInspectionsSQLDataToFileOperation_Activity_ShapingExportTasks");

			using (SqlDataReader reader = m_sqlGetMachinesLocationInfo.ExecuteReader())
			{
                // The division columns come through ISNULL in the query, so a shop with no
                // division reads as order 0 with an empty name, and the read by ordinal does not
                // fail.
                while (reader.Read())
                {
                    // The division order number goes into the division-code slot, and system code
                    // 0 with an empty name is fixed for every row.
                    WorkshopInfo dbWorkshopInfo = new WorkshopInfo(
                        0,
                        string.Empty,
                        reader.GetInt32((int)MachinesLocationInfoIndexes.CompanyCode),
                        reader.GetString((int)MachinesLocationInfoIndexes.CompanyName),
                        reader.GetInt32((int)MachinesLocationInfoIndexes.DivisionOrderNum),
                        reader.GetString((int)MachinesLocationInfoIndexes.DivisionName),
                        reader.GetInt32((int)MachinesLocationInfoIndexes.PlantCode),
                        reader.GetString((int)MachinesLocationInfoIndexes.PlantName),
                        reader.GetInt32((int)MachinesLocationInfoIndexes.ShopCode),
                        reader.GetString((int)MachinesLocationInfoIndexes.ShopName),
                        reader.GetInt32((int)MachinesLocationInfoIndexes.MachineNumber));

                    Guid machineID = reader.GetGuid((int)MachinesLocationInfoIndexes.MachineId);
                    // If the same machine ID is listed twice in m_machines, only the first entry
                    // gets the database number, because of the break below.
                    bool isFind = false;
                    foreach (var machine in m_machines)
                    {
                        if (machine.MachineID == machineID)
                        {
                            isFind = true;
                            // This overwrites the caller's machine number with the value from the
                            // database.
                            machine.MachineNumber = dbWorkshopInfo.MachineNumber;
                            break;
                        }
                    }

                    // Rows for machines that were not requested are read and then discarded.
                    if (isFind)
                    {
                        // Groups are keyed by the location codes only. The first row seen for a
                        // location creates its group.
                        WorkshopInfo infoFound = machinesListForExport.Find(delegate(WorkshopInfo storedElement)
                        {
                            // This is the group key. For example, two machines in shop 3 of plant
                            // 1, company 2 and division order 0 share one group, and the second
                            // machine only appends its ID.
                            return storedElement.CompanyCode == dbWorkshopInfo.CompanyCode &&
                                storedElement.DivisionCode == dbWorkshopInfo.DivisionCode &&
                                storedElement.PlantCode == dbWorkshopInfo.PlantCode &&
                                storedElement.SystemCode == dbWorkshopInfo.SystemCode &&
                                storedElement.WorkShopCode == dbWorkshopInfo.WorkShopCode;
                        }
                            );

                        if (infoFound != null)
                            infoFound.Machines.Add(machineID);
                        else
                        {
                            // A new group keeps this row's names and machine number.
                            dbWorkshopInfo.Machines.Add(machineID);
                            machinesListForExport.Add(dbWorkshopInfo);
                        }
                    }
                
                }
			} // using reader
		}

		/// <summary>
		/// A value is sent only when it is higher than the last one sent, and it is truncated to an
		/// int.
		/// </summary>
		private void ReportProgress(float progress)
		{
			// The float is compared and only the sent value is truncated. For example, the values
			// 5, 40.7 and 40.9 send 5, 40 and 40.
			if (m_PreviousProgress < progress)
			{
				SendProgress((int)progress, m_AsyncOperation, m_ActivityName);
				m_PreviousProgress = progress;
			}
		}
		#endregion

        /// <summary>
        /// This is the caller's input for one machine. The caller fills MachineID and FileNames,
        /// and MachineNumber is overwritten from the database when a row matches.
        /// </summary>
        public class MachineBumpTestIDs
        {
            public Guid MachineID;
            public int MachineNumber;
            public Guid[] BumpTestPointIDs;
            /// <summary>
            /// Each path is copied as given. An empty array gives the machine no tasks and adds no
            /// progress.
            /// </summary>
            public string[] FileNames;
        }
	}
}
