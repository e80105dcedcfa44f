/*
 * Helpers that feed and finish the main export: progress reporting, sync-data byte conversion,
 * building export tasks, and zipping the single-inspection file. Multi-machine tasks are built in
 * two steps: GetMachinesListForExportInspections groups the requested machines by location into
 * WorkshopInfo items, then MakeExportParams runs the inspections query once per group and sorts
 * each returned inspection into tasks by the chosen storage option. Single-inspection mode builds
 * its one task from the inspection info query, and CompressOneInspectionFile later zips that
 * task's file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
	partial class StoreInspection2FileOperation : BaseOperation
	{
		#region Вспомогательные функции

		/// <summary>
		/// Forwards only strictly increasing values and truncates them to whole percent. After
		/// 11.67 (sent as 11), a call with 11.9 is still sent as 11, while a repeated 11.67 is
		/// dropped.
		/// </summary>
		private void ReportProgress(float progress)
		{
			if(m_PreviousProgress < progress)
			{
				SendProgress((int)progress, m_AsyncOperation, m_ActivityName);
				m_PreviousProgress = progress;
			}
		}

		/// <summary>
		/// Every four bytes become one value in the platform byte order used by BitConverter, so
		/// eight bytes give two values taken from bytes 0-3 and 4-7. A length that is not a
		/// multiple of four throws ArgumentException.
		/// </summary>
		private static uint[] ConvertByteArrayToUInt32Array(byte[] src)
		{
			if(src.Length % 4 != 0)
				throw new ArgumentException();

			int count = src.Length / 4;
			uint[] result = new uint[count];
			for(int index = 0; index < count; index++)
				result[index] = BitConverter.ToUInt32(src, index * 4);
			return result;
		}

		/// <summary>
		/// Формирует задачи экспорта инспекций в разбивке по организациям и цехам
		/// </summary>
		/// <param name="machinesWhereAbout">Список машин, сгруппированных по организациям и цехам</param>
		/// <returns>Задачи экспорта</returns>
		private Dictionary<Guid, SQL2FileTransferTaskDO> MakeExportParams(IEnumerable<WorkshopInfo> machinesWhereAbout)
		{
			// Reset to null after every row, so a machine from an earlier row is never reused by
			// mistake.
			MachineTag curTaskMachine = null;
			SQL2FileTransferTaskDO curExportTask;
			var exportParams = new Dictionary<Guid, SQL2FileTransferTaskDO>();

			// Это перепись машин по инспекциям
			SqlDataReader inspectionMetaReader = null;
			// One query per workshop group, bound with that group's id list.
			foreach(var machines in machinesWhereAbout)
			{
				try
				{
					m_sqlGetInspectionsMeta.Parameters[_MachineIDs].Value = machines.MachinesIDList;

					switch(m_TakeRange)
					{
						// AllRange uses the whole time span with the latest-only flag, so each
						// machine gets only its newest inspection. AllFileRange uses the whole
						// span and keeps every inspection. SelectedRange uses the operation's own
						// bounds.
						case ExportRange.AllRange:
							m_sqlGetInspectionsMeta.Parameters[_TimeFrom].Value = new DateTime(1800, 1, 1, 0, 0, 1);
							m_sqlGetInspectionsMeta.Parameters[_TimeTo].Value = DateTime.MaxValue;
							m_sqlGetInspectionsMeta.Parameters[_IsLatest].Value = 1;
							break;
						case ExportRange.AllFileRange:
							m_sqlGetInspectionsMeta.Parameters[_TimeFrom].Value = new DateTime(1800, 1, 1, 0, 0, 1);
							m_sqlGetInspectionsMeta.Parameters[_TimeTo].Value = DateTime.MaxValue;
							m_sqlGetInspectionsMeta.Parameters[_IsLatest].Value = 0;
							break;
						case ExportRange.SelectedRange:
							m_sqlGetInspectionsMeta.Parameters[_TimeFrom].Value = m_RangeBegin;
							m_sqlGetInspectionsMeta.Parameters[_TimeTo].Value = m_RangeEnd;
							m_sqlGetInspectionsMeta.Parameters[_IsLatest].Value = 0;
							break;
					}

					inspectionMetaReader = m_sqlGetInspectionsMeta.ExecuteReader();
					// Reset per workshop group, so InOneFile produces one task per group: two
					// shops give two files.
					Guid curOrgID = Guid.Empty;
					while(inspectionMetaReader.Read())
					{
						// Begin and end time are both the event time of the inspection.
						var curInspInTask = new InspectionTag(
							inspectionMetaReader.GetGuid((int)InspectionsMetaIndexes.InspectionId),
							(MachineRegimeTypes)inspectionMetaReader.GetInt32((int)InspectionsMetaIndexes.MachineRegime),
							inspectionMetaReader.GetDateTime((int)InspectionsMetaIndexes.InspectionTime),
							inspectionMetaReader.GetDateTime((int)InspectionsMetaIndexes.InspectionTime));

						// Мы создаём задание для каждой организации. 
						// Каждому заданию присваивается очередной (наибольший на данный момент) uid
						switch(m_StoreAs)
						{
							// Все инспекции в одном файле
							case ExportStorageOption.InOneFile:
								// The first row of a group creates the task. Later rows of the
								// same group find it again through curOrgID.
								if(curOrgID == Guid.Empty)
								{
									curExportTask = new SQL2FileTransferTaskDO(
										machines.SystemCode, 
										machines.SystemName, 
										machines.CompanyCode, 
										machines.CompanyName, 
										machines.DivisionCode, 
										machines.DivisionName, 
										machines.PlantCode, 
										machines.PlantName, 
										machines.WorkShopCode, 
										machines.WorkShopName, 
										m_FormatAs, 
										m_TakeRange, 
										m_StoreAs, 
										m_GenerateMonthlyFolders, 
										m_Destination);
									exportParams.Add(curOrgID = curExportTask.UID, curExportTask);
								}
								else
									exportParams.TryGetValue(curOrgID, out curExportTask);

								// The machine is added to the task on first sight. Each inspection
								// is then added under its id, and a repeated id for the same
								// machine would make Add throw.
								if(curExportTask != null)
									if(!curExportTask.Machines.TryGetValue(inspectionMetaReader.GetGuid((int)InspectionsMetaIndexes.MachineId), out curTaskMachine))
										curExportTask.Machines.Add(inspectionMetaReader.GetGuid((int)InspectionsMetaIndexes.MachineId), curTaskMachine = new MachineTag(
											inspectionMetaReader.GetGuid((int)InspectionsMetaIndexes.MachineId),
											inspectionMetaReader.GetInt32((int)InspectionsMetaIndexes.MachineNumber)));
								if(curTaskMachine != null)
									curTaskMachine.Inspections.Add(inspectionMetaReader.GetGuid((int)InspectionsMetaIndexes.InspectionId), curInspInTask);
								curTaskMachine = null;

								break;

							// Каждая инспекция в отдельном файле
							case ExportStorageOption.InAllFiles:
								// A new task for every row, so every inspection ends up in its own
								// file under its own task UID.
								curExportTask = new SQL2FileTransferTaskDO(
									machines.SystemCode,
									machines.SystemName,
									machines.CompanyCode,
									machines.CompanyName,
									machines.DivisionCode,
									machines.DivisionName,
									machines.PlantCode,
									machines.PlantName,
									machines.WorkShopCode,
									machines.WorkShopName,
									m_FormatAs,
									m_TakeRange,
									m_StoreAs,
									m_GenerateMonthlyFolders,
									m_Destination);
								exportParams.Add(curExportTask.UID, curExportTask);
								curExportTask.Machines.Add(inspectionMetaReader.GetGuid((int)InspectionsMetaIndexes.MachineId), curTaskMachine = new MachineTag(
									inspectionMetaReader.GetGuid((int)InspectionsMetaIndexes.MachineId),
									inspectionMetaReader.GetInt32((int)InspectionsMetaIndexes.MachineNumber)));
								curTaskMachine.Inspections.Add(inspectionMetaReader.GetGuid((int)InspectionsMetaIndexes.InspectionId), curInspInTask);
								curTaskMachine = null;
								break;

							// Каждая машина в отдельном файле, т.о на одну организацию должно быть столько файлов сколько различных машин
							case ExportStorageOption.InFilesPerMachine:
								// Иницилаизируем заново для каждой новой машины
								if(exportParams.TryGetValue(inspectionMetaReader.GetGuid((int)InspectionsMetaIndexes.MachineId), out curExportTask) == false)
								{
									curExportTask = new SQL2FileTransferTaskDO(
										machines.SystemCode,
										machines.SystemName,
										machines.CompanyCode,
										machines.CompanyName,
										machines.DivisionCode,
										machines.DivisionName,
										machines.PlantCode,
										machines.PlantName,
										machines.WorkShopCode,
										machines.WorkShopName,
										m_FormatAs,
										m_TakeRange,
										m_StoreAs,
										m_GenerateMonthlyFolders,
										m_Destination);
									exportParams.Add(inspectionMetaReader.GetGuid((int)InspectionsMetaIndexes.MachineId), curExportTask);
									curExportTask.Machines.Add(inspectionMetaReader.GetGuid((int)InspectionsMetaIndexes.MachineId), curTaskMachine = new MachineTag(
										inspectionMetaReader.GetGuid((int)InspectionsMetaIndexes.MachineId),
										inspectionMetaReader.GetInt32((int)InspectionsMetaIndexes.MachineNumber)));
								}

								if(curExportTask != null)
									if(!curExportTask.Machines.TryGetValue(inspectionMetaReader.GetGuid((int)InspectionsMetaIndexes.MachineId), out curTaskMachine))
										curExportTask.Machines.Add(inspectionMetaReader.GetGuid((int)InspectionsMetaIndexes.MachineId), curTaskMachine = new MachineTag(
											inspectionMetaReader.GetGuid((int)InspectionsMetaIndexes.MachineId),
											inspectionMetaReader.GetInt32((int)InspectionsMetaIndexes.MachineNumber)));
								if(curTaskMachine != null)
									curTaskMachine.Inspections.Add(inspectionMetaReader.GetGuid((int)InspectionsMetaIndexes.InspectionId), curInspInTask);
								curTaskMachine = null;
								break;
						} // switch (m_StoreAs)
					} // while(inspectionMetaReader.Read())
				}
				finally
				{
					if(inspectionMetaReader != null)
					{
						inspectionMetaReader.Close();
						inspectionMetaReader.Dispose();
					} // if(inspectionMetaReader != null)
				} // finally
			} // foreach(var machines in machinesWhereAbout)
			// Empty when no inspection matched. StoreInspectionsData then writes no files.
			return exportParams;
		} // private Dictionary<Guid, SQL2FileTransferTaskDO> MakeExportParams(...)

		/// <summary>
		/// Reads the location of every machine and keeps only machines in m_Machines, grouping them
		/// into one WorkshopInfo per combination of company, division, plant and shop codes. Groups
		/// keep the order in which the query first returns them.
		/// </summary>
		private void GetMachinesListForExportInspections(List<WorkshopInfo> machinesListForExport)
		{
			m_ActivityName = ResourceLoaderStr.GetString("StoreInspectionsSQLDataToFileOperation_Activity_ShapingExportTasks");

			// Создаём список файлов для экспорта
			// Любой дополнительный набор организаций с цехами - новый файл
			SqlDataReader machinesLocationInfoReader = null;
			try
			{
				machinesLocationInfoReader = m_sqlGetMachinesLocationInfo.ExecuteReader();
				while(machinesLocationInfoReader.Read())
				{
					var dbWorkshopInfo = new WorkshopInfo(
						0,
						string.Empty,
						machinesLocationInfoReader.GetInt32((int)MachinesLocationInfoIndexes.CompanyCode),
		                machinesLocationInfoReader.GetString((int)MachinesLocationInfoIndexes.CompanyName),
		                machinesLocationInfoReader.GetInt32((int)MachinesLocationInfoIndexes.DivisionOrderNum),
		                machinesLocationInfoReader.GetString((int)MachinesLocationInfoIndexes.DivisionName),
		                machinesLocationInfoReader.GetInt32((int)MachinesLocationInfoIndexes.PlantCode),
		                machinesLocationInfoReader.GetString((int)MachinesLocationInfoIndexes.PlantName),
		                machinesLocationInfoReader.GetInt32((int)MachinesLocationInfoIndexes.ShopCode),
		                machinesLocationInfoReader.GetString((int)MachinesLocationInfoIndexes.ShopName));
					Guid curTaskMachineID = machinesLocationInfoReader.GetGuid((int)MachinesLocationInfoIndexes.MachineId);
					if(m_Machines.Contains(curTaskMachineID))
					{
						// Groups are matched by codes only, not names. SystemCode is always zero
						// from the constructor above, so in practice the four location codes
						// decide.
						Predicate<WorkshopInfo> match = storedElement =>
							storedElement.CompanyCode == dbWorkshopInfo.CompanyCode &&
							storedElement.DivisionCode == dbWorkshopInfo.DivisionCode &&
							storedElement.PlantCode == dbWorkshopInfo.PlantCode &&
							storedElement.SystemCode == dbWorkshopInfo.SystemCode &&
							storedElement.WorkShopCode == dbWorkshopInfo.WorkShopCode;

						WorkshopInfo workshopInfo = machinesListForExport.Find(match);
						if(workshopInfo != null)
						{
							workshopInfo.Machines.Add(curTaskMachineID);
						}
						else
						{
							dbWorkshopInfo.Machines.Add(curTaskMachineID);
							machinesListForExport.Add(dbWorkshopInfo);
						}
					}
				}
			}
			finally
			{
				if(machinesLocationInfoReader != null)
				{
					machinesLocationInfoReader.Close();
					machinesLocationInfoReader.Dispose();
				} // if (machinesLocationInfoReader != null)
			} // finally
		}

		/// <summary>
		/// Создаёт выгрузку для единичной инспекции.
		/// </summary>
		/// <returns>Задача экспорта единственной инспекции, ключ - идентификатор инспекции</returns>
		private Dictionary<Guid, SQL2FileTransferTaskDO> MakeExportParamsForSingleInspection()
		{
			// The task's destination is the cache path of this FileCache, the same cache that
			// CompressOneInspectionFile later uses for the zip.
			var fc = new FileCache(CacheMode.CacheRemovableDisk);
			var exportParams = new Dictionary<Guid, SQL2FileTransferTaskDO>(1);

			SqlDataReader inspectionMetaReader = null;
            try
            {
                // At most one row is read. If the inspection id matches no inspection event, the
                // ArgumentException aborts the export.
                inspectionMetaReader = m_sqlGetInspectionInfo.ExecuteReader(CommandBehavior.SingleRow);
                if (!inspectionMetaReader.Read())
                    throw new ArgumentException("Can't exists machine_event_id = " + m_InspectionToExport);

                var machineID = (Guid)inspectionMetaReader["MACHINE_ID"];
                var machineNumber = (int)inspectionMetaReader["MACHINE_NUMBER"];

                // Format, range and storage are fixed for this mode. The system code and name are
                // zero and empty, as in the multi-machine path.
                var exportTask = new SQL2FileTransferTaskDO(
                    0,
                    string.Empty,
                    (int)inspectionMetaReader["ORGANIZATION_NUMBER"],
                    (string)inspectionMetaReader["ORGANIZATION_NAME"],
                    (int)inspectionMetaReader["DIVISION_NUMBER"],
                    (string)inspectionMetaReader["DIVISION_NAME"],
                    (int)inspectionMetaReader["PLANT_NUMBER"],
                    (string)inspectionMetaReader["PLANT_NAME"],
                    (int)inspectionMetaReader["SHOP_NUMBER"],
                    (string)inspectionMetaReader["SHOP_NAME"],
                    ExportDataFormat.Astd3File,
                    ExportRange.AllFileRange,
                    ExportStorageOption.InAllFiles,
                    false,
                    fc.CachePath);

                var curTaskMachine = new MachineTag(machineID, machineNumber);
                var curInspInTask = new InspectionTag(
                    m_InspectionToExport,
                    (MachineRegimeTypes)inspectionMetaReader["REGIME"],
                    (DateTime)inspectionMetaReader["EVENT_TIME"],
                    (DateTime)inspectionMetaReader["EVENT_TIME"]);

                curTaskMachine.Inspections.Add(m_InspectionToExport, curInspInTask);
                exportTask.Machines.Add(machineID, curTaskMachine);
                // Keyed by the inspection id. With a single entry, StoreInspectionsData runs its
                // task loop once and then zips this task.
                exportParams.Add(m_InspectionToExport, exportTask);
            }
            finally
            {
                if(inspectionMetaReader != null)
                    inspectionMetaReader.Close();
            }
            return exportParams;
		}



		/// <summary>
		/// Moves the temporary file to the zipped item name, writes it as a single deflated entry
		/// into the zip at m_ResultFileName, and removes the moved file in every case. File.Delete
		/// does nothing for missing files, so the first two deletes only clear leftovers.
		/// </summary>
		private void CompressOneInspectionFile(SQL2FileTransferTaskDO task)
		{
			var fc = new FileCache(CacheMode.CacheRemovableDisk);
			m_ResultFileName = fc.CachePath + task.GenerateDestFileName;

			System.IO.File.Delete(m_ResultFileName);

			string zippedItemName = fc + task.GenerateZippedItemName;
			System.IO.File.Delete(zippedItemName);

			// The rename gives the zip entry its name, because the entry is named after this
			// file's name.
			System.IO.File.Move(task.TmpFileName, zippedItemName);


			try
			{
				using (var fsOut = System.IO.File.Create(m_ResultFileName))
				{
					using (var zipStream = new ZipOutputStream(fsOut))
					{
						// Zip64 is switched on, and size, time and attributes are taken from the
						// file before the entry is written.
						zipStream.UseZip64 = UseZip64.On;
						var entry = new ZipEntry(System.IO.Path.GetFileName(zippedItemName));
						var i = new System.IO.FileInfo(zippedItemName);
						entry.DateTime = i.LastWriteTime;
						entry.ExternalFileAttributes = (int) i.Attributes;
						entry.Size = i.Length;
						entry.CompressionMethod = CompressionMethod.Deflated;

						using (System.IO.FileStream stream = System.IO.File.OpenRead(zippedItemName))
						{
							zipStream.PutNextEntry(entry);
							StreamUtils.Copy(stream, zipStream, new byte[64536]);
						} // using (System.IO.FileStream stream = File.OpenRead(zippedItemName))
					} // using (ZipOutputStream zipStream = new ZipOutputStream(fsOut))
				} // using (System.IO.FileStream fsOut = System.IO.File.Create(m_ResultFileName))
			} // try
			catch
			{
				// A half-written zip is removed before the exception goes on.
				System.IO.File.Delete(m_ResultFileName);
				throw;
			}
			finally
			{
				System.IO.File.Delete(zippedItemName);
			}
		}
		#endregion Вспомогательные функции

		/// <summary>
		/// A set of machine ids that share one location. Equality is decided by the five codes, and
		/// the names are only carried into the tasks.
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
			/// Filled by GetMachinesListForExportInspections after construction. Its ids are joined
			/// by MachinesIDList for the inspections query.
			/// </summary>
			public readonly List<Guid> Machines = new List<Guid>();

			internal WorkshopInfo(
				int systemCode,
				string systemName,
				int companyCode,
				string companyName,
				int divisionCode,
				string divisionName,
				int plantCode,
				string plantName,
				int workShopCode,
				string workShopName)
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
			}

			/// <summary>
			/// Joins the ids with commas and no spaces, which is the format the inspections query
			/// splits. Two ids give 73 characters (36 + 1 + 36). The capacity is sized for one
			/// spare id of 42 characters.
			/// </summary>
			public string MachinesIDList
			{
				get
				{
					var machinesIDList = new System.Text.StringBuilder((Machines.Count + 1)*42);
					foreach(Guid machineID in Machines)
					{
						if(machinesIDList.Length != 0)
							machinesIDList.Append(",");
						machinesIDList.Append(machineID);
					}
					return machinesIDList.ToString();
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

			#region IEquatable<WorkshopInfo> Members

			/// <summary>
			/// Compares the five codes only. A null argument throws, because other is dereferenced
			/// without a check.
			/// </summary>
			public bool Equals(WorkshopInfo other)
			{
				return m_SystemCode == other.m_SystemCode &&
				       m_CompanyCode == other.m_CompanyCode &&
				       m_DivisionCode == other.m_DivisionCode &&
				       m_PlantCode == other.m_PlantCode &&
				       m_WorkShopCode == other.m_WorkShopCode;
			}

			#endregion
		}
	}
}
