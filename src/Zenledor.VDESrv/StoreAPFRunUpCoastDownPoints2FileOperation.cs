/*
 * Turns a list of requested machines and their data files into binary file-transfer tasks, one
 * task per file, each labelled with the company, plant, division and workshop the database holds
 * for that machine. DoOperation creates the location query, runs StoreDeviceAPFPointsData and
 * disposes the query in its finally block. The store step first calls
 * GetMachinesListForExportInspections, which groups the requested machines by workshop and writes
 * each machine's database number back into m_machines. It then copies every file to the task's
 * temporary file and stamps the system ID and machine number into that copy. If any step fails,
 * the temporary files made so far are deleted and the task list is emptied.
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
	internal sealed class StoreAPFRunUpCoastDownPoints2FileOperation : BaseOperation
	{
        /// <summary>
        /// Progress bounds for the store step, in percent: 0 is sent first, 5 after the location
        /// query, and the span from 5 to 75 is shared across the requested machines.
        /// </summary>
        const float STORE_INSP_PROGRESS_BEGIN = 5;
        const float STORE_INSP_PROGRESS_END = 75;

		/// <summary>
		/// Column ordinals of the location query; the order must match the SELECT list in
		/// CreateSQLs, because rows are read by position.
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
		/// Starts below zero so that the first ReportProgress(0) is sent.
		/// </summary>
		private float m_PreviousProgress = -1;
		/// <summary>
		/// Built tasks, returned by GetResult; on failure their temporary files are deleted and the
		/// list is cleared.
		/// </summary>
		private readonly List<SQL2FileTransferTaskDO> m_Result = new List<SQL2FileTransferTaskDO>();
		/// <summary>
		/// Caller's machine list; GetMachinesListForExportInspections overwrites each found
		/// machine's MachineNumber with the database value.
		/// </summary>
		private List<MachineDeviceAPFIDs> m_machines;
		private SqlCommand m_sqlGetMachinesLocationInfo;
		private ExportStorageOption  m_StorageOptions;
		private string m_ResultFileName = string.Empty;
		private readonly IFloatDataArrayFileManager m_WaveDataManager;

        #endregion

		#region Construction

		public StoreAPFRunUpCoastDownPoints2FileOperation(
            BaseOperation parentOperation, 
            IDCObject_MainProperties contextObject, 
            string destination, 
            List<MachineDeviceAPFIDs> machines,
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
            // The operation only reads, so it asks for a read block and read rights.
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
            m_CurrentHandler.Rights = ReqRights.R;
			m_UseSQL = true;
		}

		#endregion

		#region BaseOperation methods
		
		/// <summary>
		/// Runs the whole export; m_IsHaveResults becomes true only if storing finishes without an
		/// exception, and Complete always runs, with the caught exception or null.
		/// </summary>
		protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp)
		{
			Exception exception = null;
			m_AsyncOperation = asyncOp;
			try
			{
				m_IsHaveResults = false;

				// The command must exist before StoreDeviceAPFPointsData, which executes it.
				CreateSQLs();

                StoreDeviceAPFPointsData();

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
				// Disposed even when storing throws.
				DisposeSQLs();
				Complete(exception, asyncOp);
			}
		}

		/// <summary>
		/// m_Result is readonly and set when the object is created, so this returns the list
		/// (possibly empty) and true.
		/// </summary>
		public override bool GetResult(out object Result)
		{
			Result = m_Result;
			return (Result != null);
		}

		#endregion

		#region Store Data

        /// <summary>
        /// If either the machine list or the matching location rows are empty, the method returns
        /// early with no tasks and does not report the 75 percent end value.
        /// </summary>
        private void StoreDeviceAPFPointsData()
        {
            List<WorkshopInfo> machinesLocationInfo = new List<WorkshopInfo>();
            try
            {
				ReportProgress(0);
                if (m_machines.Count < 1)
                    return;

                GetMachinesListForExportInspections(machinesLocationInfo);

                float progressPosition = STORE_INSP_PROGRESS_BEGIN;
                // Each machine gets an equal share of the 70-point span; for example 4 machines
                // give 70 / 4 = 17.5 each.
                float shopGroupProgressStep = ((STORE_INSP_PROGRESS_END - STORE_INSP_PROGRESS_BEGIN) / m_machines.Count);
                
                ReportProgress(progressPosition);
                
                // No requested machine was found in the database, so no task can be labelled.
                if (machinesLocationInfo.Count < 1)
                {
                    return;
                }
               
                // Every task gets the location of the workshop group that holds its machine.
                // Machines not found in the database get no tasks.
                try
                {
                    foreach (var machine in m_machines)
                    {
                        // Linear search over the groups built from the query; a machine ID sits in
                        // at most one group.
                        WorkshopInfo workshopInfo = machinesLocationInfo.Find(delegate(WorkshopInfo storedElement)
                        {
                            return storedElement.Machines.Contains(machine.MachineID);
                        });
                        if (workshopInfo == null)
                            continue;
                        // task for each measurement for copying binary after extracting from sf-device data
                        foreach (var m_filename in machine.FileNames)
                        {
                            // The division fields come from the division order number and name,
                            // which are 0 and empty for shops without a division; system code and
                            // name are 0 and empty for every group built here.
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

                            MachineTag machineTag = new MachineTag(machine.MachineID, machine.MachineNumber);
                            task.Machines.Add(machine.MachineID, machineTag);
                            // Overwrites any existing file at the task's temporary path.
                            File.Copy(m_filename, task.TmpFileName, true);
                            // Added before the copy is opened, so a failure while stamping still
                            // gets this temporary file deleted by the outer catch.
                            m_Result.Add(task);
                            Astd3APFDeviceDataFile2 tempAPFFileObj = new Astd3APFDeviceDataFile2();
                            // Opens the copy, not the source file, so the stamping below changes
                            // only the exported data.
                            tempAPFFileObj.Open(task.TmpFileName, Astd3DataFileLib.E_ASTD3_FILE_OPEN_MODE.OM_VDEAPF_DONT_ALLOW_ERRS_MODE);
                            Astd3DataFileLib.ASTD3_SYSTEM_ID systemID = new Astd3DataFileLib.ASTD3_SYSTEM_ID()
                            { 
                                SystemCode = (uint)workshopInfo.SystemCode,
                                OrganizationCode = (uint)workshopInfo.CompanyCode,
                                PlantCode = (uint)workshopInfo.PlantCode,
                                DivisionCode = (uint)workshopInfo.DivisionCode,
                                WorkShopCode = (uint)workshopInfo.WorkShopCode,
                            };
                            tempAPFFileObj.SystemID = systemID;
                            // MachineNumber here is the database value written by
                            // GetMachinesListForExportInspections.
                            tempAPFFileObj.MachineID = (uint)machine.MachineNumber;
                            if (tempAPFFileObj != null)
                            {
                                tempAPFFileObj.Close();
                                tempAPFFileObj = null;
                            }

                            // Splits the machine's share across its files; with a step of 17.5 and
                            // 2 files each file adds 8.75, so every machine that gets tasks adds
                            // its full share.
                            progressPosition += shopGroupProgressStep / machine.FileNames.Length;
                        } // for file name in machine.FileNames
                    } 
                }
                catch (Exception exc)
                {
                    // Any failure is rethrown as a VDException; the outer catch then removes the
                    // temporary files.
                    throw new VDException(exc);
                }
                finally
                {
                    m_ActivityName = ResourceLoaderStr.GetString("StoreInspectionsSQLDataToFileOperation_Activity_StoreExportTaskToFile");
                    // Runs on success and failure, reporting the accumulated position once after
                    // the loop; ReportProgress truncates it, so 22.5 is sent as 22.
                    ReportProgress(progressPosition);
                }
            }
            catch (Exception)
            {
                // Removes every temporary file created so far so a failed run leaves none behind,
                // then empties the result before rethrowing.
                foreach (var info in m_Result)
                {
                    File.Delete(info.TmpFileName);
                }
                m_Result.Clear();
                throw;
            }

            ReportProgress(STORE_INSP_PROGRESS_END);
        }

		#endregion

		#region SQLs
		private void CreateSQLs()
		{
			
			// Lists every machine with its organization, plant, optional division and shop; ISNULL
			// turns a missing division into order number 0 and an empty name, so the reader's
			// GetInt32 and GetString calls do not meet NULL.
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
			// Prepared once on the operation's connection; the command is executed by
			// GetMachinesListForExportInspections and disposed by DisposeSQLs.
			m_sqlGetMachinesLocationInfo.Prepare();
		}

		private void DisposeSQLs()
		{
			if (m_sqlGetMachinesLocationInfo != null)
				m_sqlGetMachinesLocationInfo.Dispose();
		}
	
		#endregion

		#region Helper methods

        /// <summary>
        /// One workshop group: its location codes and names plus the IDs of the requested machines
        /// that belong to it.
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
            /// <summary>
            /// Number of the first machine that created this group; later machines added to the
            /// group do not change it.
            /// </summary>
            private readonly int m_MachineNumber;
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

            public string MachinesIDList
            {
                get
                {
                    // Capacity is a size estimate of 42 characters per GUID plus one spare entry;
                    // the result is the IDs joined by commas with no trailing comma.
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
            /// Two groups are equal when their five codes match; names, machine number and machine
            /// lists are not compared.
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
		/// Reads every machine row, keeps only rows whose machine ID is in m_machines, and merges
		/// kept rows into groups with the same company, division, plant, system and workshop codes.
		/// </summary>
		private void GetMachinesListForExportInspections(List<WorkshopInfo> machinesListForExport)
		{
			m_ActivityName = ResourceLoaderStr.GetString("StoreInspectionsSQLDataToFileOperation_Activity_ShapingExportTasks");

			using (SqlDataReader reader = m_sqlGetMachinesLocationInfo.ExecuteReader())
			{
                while (reader.Read())
                {
                    // DivisionCode receives the division order number, and system code and name
                    // are left as 0 and empty.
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
                    bool isFind = false;
                    foreach (var machine in m_machines)
                    {
                        if (machine.MachineID == machineID)
                        {
                            isFind = true;
                            // Side effect on the caller's list: the store step later uses this
                            // number for the machine tag and the file's machine ID.
                            machine.MachineNumber = dbWorkshopInfo.MachineNumber;
                            break;
                        }
                    }

                    if (isFind)
                    {
                        // The first row of a workshop creates its group; later rows with the same
                        // codes only append their machine ID, so a group keeps the first row's
                        // names.
                        WorkshopInfo infoFound = machinesListForExport.Find(delegate(WorkshopInfo storedElement)
                        {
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
                            dbWorkshopInfo.Machines.Add(machineID);
                            machinesListForExport.Add(dbWorkshopInfo);
                        }
                    }
                
                }
			} // using reader
		}

		/// <summary>
		/// Sends progress only when it grows, so repeated or smaller values are dropped and the bar
		/// never moves back.
		/// </summary>
		private void ReportProgress(float progress)
		{
			if (m_PreviousProgress < progress)
			{
				SendProgress((int)progress, m_AsyncOperation, m_ActivityName);
				m_PreviousProgress = progress;
			}
		}
		#endregion

        /// <summary>
        /// One requested machine: its ID, the number filled in from the database, and the files to
        /// export, each of which becomes one task.
        /// </summary>
        public class MachineDeviceAPFIDs
        {
            public Guid MachineID;
            public int MachineNumber;
            public Guid[] DeviceAPFPointIDs;
            public string[] FileNames;
        }
	}
}
