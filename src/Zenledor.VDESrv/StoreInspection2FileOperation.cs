/*
 * Reads inspection records from SQL Server and writes them into inspection data files, either for
 * a chosen set of machines over a time range or for one inspection that is then zipped.
 * DoOperation creates prepared commands, runs StoreInspectionsData, and in its finally block
 * disposes the commands and calls Complete. StoreInspectionsData gets export tasks from the helper
 * methods, creates one file per task and lists its inspections. It then fills them in three passes
 * (tacho points, SAU points, vibro points) that share the SqlCommand fields and rebind their
 * parameters for each inspection. If anything fails, the temporary files of tasks already finished
 * are deleted and the result list is cleared.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Text;
using Astd3DataFileLib;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using Zenledor.AstdFilesCommon;
using Zenledor.Astd3DataFiles;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;
using Zenledor.VDEConnectivity;
using Zenledor.VDEDataArrayFilesManager;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv
{
	internal sealed partial class StoreInspection2FileOperation : BaseOperation
	{
		/// <summary>
		/// The file-writing phase reports progress between these two percentages.
		/// StoreInspectionsData splits the 70-point span evenly across tasks, so four tasks get
		/// 17.5 points each.
		/// </summary>
		private const float STORE_INSP_PROGRESS_BEGIN = 5f;
		private const float STORE_INSP_PROGRESS_END = 75f;
		/// <summary>
		/// Kept by DoOperation so ReportProgress can pass it to SendProgress without every method
		/// taking it as a parameter.
		/// </summary>
		private AsyncOperation m_AsyncOperation;

		/// <summary>
		/// Tasks whose files were written through all three passes. In multi-machine mode GetResult
		/// returns this list. On any failure the temporary files of these tasks are deleted and the
		/// list is cleared.
		/// </summary>
		private readonly List<SQL2FileTransferTaskDO> m_Result = new List<SQL2FileTransferTaskDO>();
		/// <summary>
		/// Path of the zip built by CompressOneInspectionFile in single-inspection mode. It stays
		/// empty in multi-machine mode, and in single mode GetResult treats an empty value as no
		/// result.
		/// </summary>
		private string m_ResultFileName = string.Empty;
		/// <summary>
		/// Starts below zero so that the first ReportProgress(0) is sent. ReportProgress forwards
		/// only values greater than this one, so reported progress never goes backwards.
		/// </summary>
		private float m_PreviousProgress = -1f;

		#region Параметры операции хранения данных инспекций в файл для обучения

		/// <summary>
		/// Used only when m_TakeRange is SelectedRange. MakeExportParams then passes both bounds to
		/// the inspections query, which includes both ends.
		/// </summary>
		private readonly DateTime m_RangeBegin;
		private readonly DateTime m_RangeEnd;
		private readonly string m_Destination;
		/// <summary>
		/// Own copy of the requested machine ids. GetMachinesListForExportInspections keeps only
		/// location rows whose machine is in this list.
		/// </summary>
		private readonly List<Guid> m_Machines;
		private readonly ExportDataFormat m_FormatAs;
		/// <summary>
		/// Chooses the time bounds and the latest-only flag that MakeExportParams binds to the
		/// inspections query.
		/// </summary>
		private readonly ExportRange m_TakeRange;
		/// <summary>
		/// Chooses how MakeExportParams groups inspections into tasks, and each task becomes one
		/// output file.
		/// </summary>
		private readonly ExportStorageOption m_StoreAs;
		private readonly bool m_GenerateMonthlyFolders;
		/// <summary>
		/// Guid.Empty selects multi-machine mode. Any other value selects single-inspection mode in
		/// StoreInspectionsData and GetResult, and CreateSQLs binds it as the parameter value of
		/// m_sqlGetInspectionInfo.
		/// </summary>
		private readonly Guid m_InspectionToExport = Guid.Empty;

		#endregion

		#region SQL команды

		/// <summary>
		/// All of these commands are created on m_SQLConnection in CreateSQLs and disposed in
		/// DisposeSQLs. Their parameter values are overwritten before each execution, and each
		/// method closes its reader in a finally block before another command runs on the same
		/// connection.
		/// </summary>
		private SqlCommand m_sqlGetCompanyInfo;
		private SqlCommand m_sqlGetMachinesLocationInfo;

		private SqlCommand m_sqlGetInspectionsMeta;
		private SqlCommand m_sqlGetLatestInspectionMeta; // Запрос последней инспекции для _всех_ машин
		/// <summary>
		/// Shared by the tacho and SAU passes, which differ only in the signal type parameter bound
		/// before execution.
		/// </summary>
		private SqlCommand m_sqlGetMachineData;
		private SqlCommand m_sqlGetSignalProperties;
		private SqlCommand m_sqlGetRemBandLinksToRelBands;
		/// <summary>
		/// Queried once per vibro measurement. It gives the four ids used to look up sample data
		/// and any sync-wave rows for that measurement.
		/// </summary>
		private SqlCommand m_sqlGetSignalData;
		private SqlCommand m_sqlGetVibroChannelControlParamters;
		private SqlCommand m_sqlGetVibroChannelBands;
		private SqlCommand m_sqlGetInspectionInfo;

		#endregion

		/// <summary>
		/// Source of the sample arrays for wave and envelope signals. They are fetched by a
		/// FileIdentifier of four GUIDs plus the measurement id.
		/// </summary>
		private readonly IFloatDataArrayFileManager m_WaveDataManager;

		#region Конструкторы и обязательные методы

		/// <summary>
		/// Multi-machine export. m_InspectionToExport keeps Guid.Empty, which selects this mode
		/// everywhere. machines is enumerated once here, and a null sequence makes the List
		/// constructor throw.
		/// </summary>
		public StoreInspection2FileOperation(
			BaseOperation parentOperation,
			IDCObject_MainProperties contextObject,
			string destination,
			IEnumerable<Guid> machines,
			ExportDataFormat formatAs,
			ExportRange range,
			DateTime rangeBegin,
			DateTime rangeEnd,
			ExportStorageOption storeAs,
			bool generateMonthlyFolders)
			: base(parentOperation, contextObject)
		{
			// Инициализируем параметры
			m_Destination = destination;
			m_RangeBegin = rangeBegin;
			m_RangeEnd = rangeEnd;
			// Copying the sequence means later changes to the caller's collection do not change
			// which machines are exported.
			m_Machines = new List<Guid>(machines);
			m_FormatAs = formatAs;
			m_TakeRange = range;
			m_StoreAs = storeAs;
			m_GenerateMonthlyFolders = generateMonthlyFolders;

			// Инициализируем доступы к менеджерам данных
			m_WaveDataManager = m_ContextDataManage.WavesDataManager;

			// только для посылки сообщений об окончании и начале операции
			m_ActivityName = ResourceLoaderStr.GetString("StoreInspectionsSQLDataToFileOperation_Activity_Init");
			m_OperationName = ResourceLoaderStr.GetString("StoreInspectionsSQLDataToFileOperation_Name");
			
			// так же только для для флагов при создании операции
			m_OperationAction = OperationActionType.DataRead;
			m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
			m_CurrentHandler.Rights = ReqRights.R;
				
			m_UseSQL = true;
		}

		/// <summary>
		/// Создает экземпляр класса StoreInspection2FileOperation для хранения единственной инсепекции.
		/// </summary>
		/// <param name="contextObject">База данных в которых искать инспекцию <c>inspectionID</c></param>
		/// <param name="inspectionID">Идентификатор экспортируемой инспекции</param>
		public StoreInspection2FileOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid inspectionID)
			: base(parentOperation, contextObject)
		{
			// Инициализируем параметры
			m_InspectionToExport = inspectionID;

			// Инициализируем доступы к менеджерам данных
			m_WaveDataManager = m_ContextDataManage.WavesDataManager;

			// только для посылки сообщений об окончании и начале операции
			m_ActivityName = ResourceLoaderStr.GetString("StoreInspectionsSQLDataToFileOperation_Activity_Init");
			m_OperationName = ResourceLoaderStr.GetString("StoreInspectionsSQLDataToFileOperation_Name");

			// так же только для для флагов при создании операции
			m_OperationAction = OperationActionType.DataRead;
			m_CurrentHandler.RequestedBlockState = BlockState.BlockForRead;
			m_CurrentHandler.Rights = ReqRights.R;

			m_UseSQL = true;
		}

		/// <summary>
		/// Runs the whole export. An exception is reported through VDException.Report and handed to
		/// Complete instead of being rethrown. The finally block disposes the commands and
		/// completes the operation whether or not the export succeeded.
		/// </summary>
		protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp)
		{
			Exception exp = null;
			m_AsyncOperation = asyncOp;

			#region try-catch-finally
			try
			{
				// Reset first, so a failed run leaves no claim of results.
				m_IsHaveResults = false;

				#region Операция
				// Must run before StoreInspectionsData, because every pass reads and executes
				// these command fields.
				CreateSQLs();

				StoreInspectionsData();
				Trace.WriteLine("");
				
				// Reached only when StoreInspectionsData returned without throwing.
				m_IsHaveResults = true;
				#endregion
				
				#region catch
			} // try
			catch (Exception exc) // Не удалось выполнить операцию в связи ошибкой
			{
				exp = exc;
				VDException.Report(exc, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
			} // catch
			#endregion catch
			#region finally
			finally
			{
				// dispose. Вызыается в любом случае
				DisposeSQLs();
				// exp is still null on success, so Complete can tell success from failure.
				Complete(exp, asyncOp);
			} // finally
			#endregion finally
			#endregion try-catch-finally
		}

		/// <summary>
		/// In multi-machine mode the result is the list of fully written tasks, which can be empty.
		/// In single-inspection mode it is the zip path, and success means that path is not empty.
		/// </summary>
		public override bool GetResult(out object Result)
		{
			if(m_InspectionToExport == Guid.Empty)
			{
				Result = m_Result;
				return !(Result == null);
			}
			else
			{
				Result = m_ResultFileName;
				return !string.IsNullOrEmpty(m_ResultFileName);
			}
		}
		#endregion Конструкторы и обязательные методы
		#region Основные функции
		
		/// <summary>
		/// Builds the export tasks, writes one file per task in three passes, and zips the file in
		/// single-inspection mode. Progress goes from 0 to 5 for task building, through 5..75 for
		/// writing, and ends at 75. Any exception inside deletes the files already completed and is
		/// rethrown.
		/// </summary>
		private void StoreInspectionsData()
		{
			List<WorkshopInfo> machinesListForExport = new List<WorkshopInfo>();

			try
			{
				// Репортуем о старте операции
				ReportProgress(0f);

				// The key is the task UID for InOneFile and InAllFiles, the machine GUID for
				// InFilesPerMachine, and the inspection id in single-inspection mode. Only the
				// values are used here.
				Dictionary<Guid, SQL2FileTransferTaskDO> exportParams;
				if (m_InspectionToExport == Guid.Empty)
				{
					GetMachinesListForExportInspections(machinesListForExport);
					exportParams = MakeExportParams(machinesListForExport);
				}
				else
				{
					exportParams = MakeExportParamsForSingleInspection();
				}

				// Предварительное распределение диапазона прогресса операции
				float progressCounter = STORE_INSP_PROGRESS_BEGIN;
				// Share of the 70-point span for one task. With zero tasks, float division gives
				// infinity instead of throwing, and the loop below never runs.
				float operationCounterRange = (STORE_INSP_PROGRESS_END - STORE_INSP_PROGRESS_BEGIN) / exportParams.Count;
				
				// Предварительное распределение диапазона прогресса операции задачи
				float taskOperationRange = operationCounterRange / 3;

				// Declared outside the loop so the per-task finally block can close whatever file
				// is open.
				Astd3VDInspectionFile outFile = null;
				Astd3DataFileLib.ASTD3_SYSTEM_ID sysID;
				IInspectionData inspectionFile;

				ReportProgress(progressCounter);
				foreach(SQL2FileTransferTaskDO task in exportParams.Values)
				{
					try
					{
						#region try

						// Создаем файл для данных
						outFile = new Astd3VDInspectionFile();
						// A new file is created at the task's temporary path. On failure, the
						// outer catch deletes only files of tasks already added to m_Result.
						outFile.Open(task.TmpFileName, Astd3DataFileLib.E_ASTD3_FILE_OPEN_MODE.ASTD3_FILE_CREATE_NEW);

						// Нами уже посчитан SYSTEM_ID мы лучше разбираемся где
						// находится датчик для которого выполняется инпекция. Передадим его
						// Файлу, а то он не знает что и куда писать.
						sysID = new Astd3DataFileLib.ASTD3_SYSTEM_ID();
						// The codes are stored as unsigned values, and the names are converted to
						// the character arrays the file structure expects. The system code and
						// name come from the task, which in both task builders is zero and an
						// empty string.
						sysID.SystemCode = (uint)task.SystemCode;
						sysID.SystemName = Astd3DataFilesBase.ConvertCSharpStringToCharArray(task.SystemName);
						sysID.OrganizationCode = (uint)task.CompanyCode;
						sysID.OrganizationName = Astd3DataFilesBase.ConvertCSharpStringToCharArray(task.CompanyName);
						sysID.PlantCode = (uint)task.PlantCode;
						sysID.PlantName = Astd3DataFilesBase.ConvertCSharpStringToCharArray(task.PlantName);
						sysID.DivisionCode = (uint)task.DivisionCode;
						sysID.DivisionName = Astd3DataFilesBase.ConvertCSharpStringToCharArray(task.DivisionName);
						sysID.WorkShopCode = (uint)task.WorkShopCode;
						sysID.WorkShopName = Astd3DataFilesBase.ConvertCSharpStringToCharArray(task.WorkShopName);
						outFile.SystemID = sysID;

						// Заполняем основной список инспекций. Остальные данные добавим позже, в других циклах.
						// Это сделано  потому, что могут быть проблемы с памятью (у нас много данных)
						// и память нужно освобождать.
						foreach(MachineTag machine in task.Machines.Values)
						{
							foreach(InspectionTag inspection in machine.Inspections.Values)
							{
								// The inspections created here define what the later passes fill,
								// because each pass iterates outFile.Inspections.
								inspectionFile = outFile.CreateNewInspection(inspection.InspectionId);
								// Both times come from the same event time in the task builders,
								// so begin and end are equal.
								inspectionFile.BeginInspectionTime = inspection.TimeBegin;
								inspectionFile.EndInspectionTime = inspection.TimeEnd;
								// The file's MachineID is later bound to @MACHINE_ID, which every
								// per-inspection query compares with the machine NUMBER column.
								inspectionFile.MachineID = (uint)machine.MachineId;
								inspectionFile.MachineRegimeType = inspection.MachineRegime;
							}
						}

						// Записываем тахо, т.к. они в каждой инспекции
						m_ActivityName = ResourceLoaderStr.GetString("StoreInspectionsSQLDataToFileOperation_Activity_ExecuteTachoPoints");
						ReportProgress(progressCounter);
						WriteTachoPointToInspectionFile(outFile);
						// The counter advances only after the pass finishes, so a long pass shows
						// its start value until it is done.
						progressCounter += taskOperationRange;

						ReportProgress(progressCounter);

						// Записываем SAU точки, т.к. они в одной инспекции
						m_ActivityName = ResourceLoaderStr.GetString("StoreInspectionsSQLDataToFileOperation_Activity_ExecuteSauPoints");
						ReportProgress(progressCounter);
						WriteSAUPointToInspectionFile(outFile);
						progressCounter += taskOperationRange;
						
						ReportProgress(progressCounter);

						// Записываем vibro точки точки

						m_ActivityName = ResourceLoaderStr.GetString("StoreInspectionsSQLDataToFileOperation_Activity_ExecuteVibroChannels");
						ReportProgress(progressCounter);
						WriteVibroPoints(outFile);
						progressCounter += taskOperationRange;

						ReportProgress(progressCounter);
						// Added only after all three passes succeed. From here on, a later failure
						// will delete this task's file too.
						m_Result.Add(task);
						#endregion try

					}
					catch(Exception exp)
					{
						// Wrapping keeps the original exception as the cause. The finally block
						// below closes the file, and then the outer catch deletes the finished
						// files.
						throw new VDException(exp);
					} // catch
					finally
					{
						// Closing happens in every case, including failure, so the file handle is
						// released before the outer catch deletes files.
						if(outFile != null)
						{
							// Сохраняем и закрываем файл
							m_ActivityName = ResourceLoaderStr.GetString("StoreInspectionsSQLDataToFileOperation_Activity_StoreExportTaskToFile");
							ReportProgress(progressCounter);

							// Closing writes the file to disk, so the activity text set just
							// before describes this step.
							outFile.Close();
							outFile = null;
						} // if(outFile != null)
					} // finally
				} // foreach(SQL2FileTransferTaskDO task in exportParams.Values)

				// In single-inspection mode the dictionary holds exactly one task, so the loop
				// with break just takes that task and zips its file.
				if(m_InspectionToExport != Guid.Empty)
				{
					foreach(SQL2FileTransferTaskDO export in exportParams.Values)
					{
						CompressOneInspectionFile(export);
						break;
					}
				}
			} // try
			// Так как мы не хотим чтоб файл был частично записан при исключениях, то зачищаем все результаты
			// повторимся: при любом исключении мы зачишаем все результаты
			catch(Exception)
			{
				// Only tasks already in m_Result are cleaned here, and File.Delete does nothing
				// for a missing file. The list is cleared before rethrowing, so GetResult returns
				// an empty list.
				foreach(SQL2FileTransferTaskDO task in m_Result)
				{
					File.Delete(task.TmpFileName);
				} // foreach(SQL2FileTransferTaskDO task in m_Result)
				m_Result.Clear();
				throw;
			} // catch
			// Puts the bar at the end of the writing span. The value is skipped if the counter
			// already reached 75, because ReportProgress sends only larger values.
			ReportProgress(75f);
		} // private void StoreInspectionsData()

		/// <summary>
		/// For each inspection in the file, runs the machine-data query with the tacho signal type
		/// and turns every returned row into one tacho point. The reader is closed per inspection
		/// because the same connection serves the next query.
		/// </summary>
		private void WriteTachoPointToInspectionFile(Astd3VDInspectionFile inspectionFile)
		{
			SqlDataReader tachoDataReader;
			foreach(IInspectionData inspectionFileUpdate in inspectionFile.Inspections)
			{
				tachoDataReader = null;
				try
				{
					// Parameters are looked up by the names in MachineDataParameters, which must
					// match the names they were added under in CreateSQLs.
					m_sqlGetMachineData.Parameters[MachineDataParameters.Inspection].Value = inspectionFileUpdate.InspectionID;
					m_sqlGetMachineData.Parameters[MachineDataParameters.MachineId].Value = inspectionFileUpdate.MachineID;
					m_sqlGetMachineData.Parameters[MachineDataParameters.SignalType].Value = SignalTypes.Tacho;
					tachoDataReader = m_sqlGetMachineData.ExecuteReader();

					while(tachoDataReader.Read())
					{
						IInspTachoPointData point = inspectionFileUpdate.CreateNewTachoPoint();
						// A new MachinePoint is attached before its fields are set, because the
						// fields are written through point.MachinePoint.
						point.MachinePoint = new MachinePoint();

						// Every ordinal comes from MachineParameterIndexes and must match the
						// SELECT order of m_sqlGetMachineData. Reordering that SELECT requires the
						// same change in the enum.
						point.MachinePoint.Identifier = tachoDataReader.GetGuid((int)MachineParameterIndexes.PointIdentifier);
						point.MachinePoint.Number = tachoDataReader.GetInt32((int)MachineParameterIndexes.PointNumber);
						// The order number comes from the SHORT_POINT_ID column, not from
						// POINT_NUMBER.
						point.MachinePoint.OrderNumer = tachoDataReader.GetInt32((int)MachineParameterIndexes.ShortPointID);
						point.MachinePoint.Name = string.Empty; 
						point.MachinePoint.Comments = string.Empty;
						point.ModelPoint = new ModelPointProperties(); 
						// The model point has no identifier of its own: it gets Guid.Empty and
						// order -1, and only name and comment come from the point settings row.
						point.ModelPoint.Identifier = Guid.Empty; 
						point.ModelPoint.OrderNumer = -1;
						point.ModelPoint.Name = tachoDataReader.GetString((int)MachineParameterIndexes.MPointName);
						point.ModelPoint.Comments = tachoDataReader.GetString((int)MachineParameterIndexes.MPointComments);
						point.ModelPoint.Suffix = string.Empty;
						// The same MEASURE_TIME is written to the point and to its channel data.
						point.MeasurementTime = tachoDataReader.GetDateTime((int)MachineParameterIndexes.ParameterMeasurementTime);
						point.TachoChannelData.ChannelNumber = (short)tachoDataReader.GetInt32((int)MachineParameterIndexes.ChannelNumber);
						point.TachoChannelData.MeasurementTime = tachoDataReader.GetDateTime((int)MachineParameterIndexes.ParameterMeasurementTime);
						// The value is read with GetFloat, so the VALUE column must be a SQL real.
						// A different column type makes the typed getter throw.
						point.TachoChannelData.FloatValue = tachoDataReader.GetFloat((int)MachineParameterIndexes.ParameterValue);
						point.TachoChannelData.IsFloatValue = true;

					    var tachoParameter = new ParameterProperties();
						tachoParameter.Identifier = tachoDataReader.GetGuid((int)MachineParameterIndexes.ChannelIdentifier);
						tachoParameter.OrderNumer = tachoDataReader.GetInt32((int)MachineParameterIndexes.ChannelNumber);
						tachoParameter.Name = tachoDataReader.GetString((int)MachineParameterIndexes.ChannelName);
						tachoParameter.DataSize = (DataSizes)tachoDataReader.GetInt32((int)MachineParameterIndexes.ParameterDataSize);
						tachoParameter.DataType = (DataTypes)tachoDataReader.GetInt32((int)MachineParameterIndexes.ParameterDataType);
						// GetInt16 requires the IS_CALCULATED column to be a smallint. Any nonzero
						// value means calculated.
						tachoParameter.IsCalculated = tachoDataReader.GetInt16((int)MachineParameterIndexes.ParameterIsCalculated) != 0;
						tachoParameter.ParameterValueType = (ValueTypes)tachoDataReader.GetInt32((int)MachineParameterIndexes.ParameterValueType);
						tachoParameter.UnitType = (UnitTypes)tachoDataReader.GetInt32((int)MachineParameterIndexes.ParameterUnitType);
						point.TachoChannelData.Properties = tachoParameter;
					}
				}
				finally
				{
					if(tachoDataReader != null)
					{
						tachoDataReader.Close();
						tachoDataReader.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Same shape as the tacho pass, but with the SAU signal type and writing to
		/// SAUChannelData. A change to one of the two methods usually needs the same change in the
		/// other.
		/// </summary>
		private void WriteSAUPointToInspectionFile(Astd3VDInspectionFile inspectionFile)
		{
			SqlDataReader resultReader;
			foreach(IInspectionData inspectionFileUpdate in inspectionFile.Inspections)
			{
				resultReader = null;
				try
				{
					// The command object is shared with the tacho pass. All three parameters are
					// rebound here, so no value is left over from that pass.
					m_sqlGetMachineData.Parameters[MachineDataParameters.Inspection].Value = inspectionFileUpdate.InspectionID;
					m_sqlGetMachineData.Parameters[MachineDataParameters.MachineId].Value = inspectionFileUpdate.MachineID;
					m_sqlGetMachineData.Parameters[MachineDataParameters.SignalType].Value = SignalTypes.SAU;
					resultReader = m_sqlGetMachineData.ExecuteReader();
					while(resultReader.Read())
					{
						IInspSAUPointData point = inspectionFileUpdate.CreateNewSAUPoint();
						MachinePoint machinePoint = new MachinePoint();
						machinePoint.Identifier = resultReader.GetGuid((int)MachineParameterIndexes.PointIdentifier);
						machinePoint.Number = resultReader.GetInt32((int)MachineParameterIndexes.PointNumber);
						machinePoint.OrderNumer = resultReader.GetInt32((int)MachineParameterIndexes.ShortPointID);
						machinePoint.Name = string.Empty;
						machinePoint.Comments = string.Empty;
						point.MachinePoint = machinePoint;
						ModelPointProperties modelPoint = new ModelPointProperties(); 
						modelPoint.Identifier = Guid.Empty; 
						modelPoint.OrderNumer = -1;
						modelPoint.Name = resultReader.GetString((int)MachineParameterIndexes.MPointName);
						modelPoint.Comments = resultReader.GetString((int)MachineParameterIndexes.MPointComments);
						modelPoint.Suffix = string.Empty;
						point.ModelPoint = modelPoint;
						// As in the tacho pass, MEASURE_TIME is used both as the point time and as
						// the channel data time.
						point.MeasurementTime = resultReader.GetDateTime((int)MachineParameterIndexes.ParameterMeasurementTime);
						point.SAUChannelData.ChannelNumber = (short)resultReader.GetInt32((int)MachineParameterIndexes.ChannelNumber);
						point.SAUChannelData.MeasurementTime = resultReader.GetDateTime((int)MachineParameterIndexes.ParameterMeasurementTime);
						point.SAUChannelData.FloatValue = resultReader.GetFloat((int)MachineParameterIndexes.ParameterValue);
						point.SAUChannelData.IsFloatValue = true;

					    var tachoParameter = new ParameterProperties();
						tachoParameter.Identifier = resultReader.GetGuid((int)MachineParameterIndexes.ChannelIdentifier);
						tachoParameter.OrderNumer = resultReader.GetInt32((int)MachineParameterIndexes.ChannelNumber);
						tachoParameter.Name = resultReader.GetString((int)MachineParameterIndexes.ChannelName);
						tachoParameter.DataSize = (DataSizes)resultReader.GetInt32((int)MachineParameterIndexes.ParameterDataSize);
						tachoParameter.DataType = (DataTypes)resultReader.GetInt32((int)MachineParameterIndexes.ParameterDataType);
						tachoParameter.IsCalculated = resultReader.GetInt16((int)MachineParameterIndexes.ParameterIsCalculated) != 0;
						tachoParameter.ParameterValueType = (ValueTypes)resultReader.GetInt32((int)MachineParameterIndexes.ParameterValueType);
						tachoParameter.UnitType = (UnitTypes)resultReader.GetInt32((int)MachineParameterIndexes.ParameterUnitType);
						point.SAUChannelData.Properties = tachoParameter;
					}
				}
				finally
				{
					if(resultReader != null)
					{
						resultReader.Close();
						resultReader.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Works in two stages per inspection. First it reads signal-property rows to create vibro
		/// points and one channel per measurement, recording where each channel sits in
		/// signalSourceDictionary. Then, for each recorded measurement, it loads sample data and
		/// sync waves, control parameters and bands into that channel.
		/// </summary>
		private void WriteVibroPoints(Astd3VDInspectionFile inspectionFile)
		{
			m_ActivityName = ResourceLoaderStr.GetString("StoreInspectionsSQLDataToFileOperation_Activity_ExecuteVibroChannels");

			IInspVibroPointData inspVibroPoint;
			IVibroChannelData vibroChannelData;
			// Keyed by MEASUREMENT_ID. It collects the measurements of the current inspection in
			// stage one and is emptied at the end of each inspection.
			Dictionary<Guid, SignalDataSourceInfo> signalSourceDictionary = new Dictionary<Guid, SignalDataSourceInfo>();
			SignalDataSourceInfo signalSourceData;
			// One reader variable is shared by every query in this method. Each finally block sets
			// it back to null, so a later finally never closes a reader twice.
			SqlDataReader resultReader = null;

			for(int inspectionIndex = 0; inspectionIndex < inspectionFile.Inspections.Length; inspectionIndex++)
			{
				// Соответствие номера точки её индексу в инспекции
				Dictionary<int, int> pointNumberToIndex = new Dictionary<int, int>();
				try
				{
					m_sqlGetSignalProperties.Parameters["@INSPECTION_ID"].Value = inspectionFile.Inspections[inspectionIndex].InspectionID;
					m_sqlGetSignalProperties.Parameters["@MACHINE_ID"].Value = inspectionFile.Inspections[inspectionIndex].MachineID;
					resultReader = m_sqlGetSignalProperties.ExecuteReader();

					while(resultReader.Read())
					{
						DateTime waveMeasurementTime = resultReader.GetDateTime((int)SignalMetaIndexes.WaveMeasurementTime);

						Guid curSourceID = resultReader.GetGuid((int)SignalMetaIndexes.WaveMeasureId);
						// The left joins to sync and tacho-link tables can return several rows for
						// one measurement. Only the first row per measurement is used, including
						// its rotation value.
						if(signalSourceDictionary.ContainsKey(curSourceID))
							continue;

						signalSourceData = new SignalDataSourceInfo();
						signalSourceData.InspectionIndex = inspectionIndex;
						signalSourceData.MeasurementID = curSourceID;

						// One is subtracted here and again in the stage-two lookup of PointNumber
						// - 1, so both places must change together.
						int point_mumber = resultReader.GetInt32((int)SignalMetaIndexes.PointNumber) - 1;
						int pointIndex;
						if(pointNumberToIndex.ContainsKey(point_mumber) == false)
						{
							pointIndex = pointNumberToIndex.Count;
							pointNumberToIndex.Add(point_mumber, pointIndex);
							inspVibroPoint = inspectionFile.Inspections[inspectionIndex].CreateNewVibroPoint();
							// A new point starts at the largest time so that the comparison below
							// takes the first real measurement time. The point ends up with the
							// earliest time of all its channels.
							inspVibroPoint.MeasurementTime = DateTime.MaxValue;
						}
						else
						{
							pointIndex = pointNumberToIndex[point_mumber];
							// Rows are ordered by point number, but the dictionary lookup works
							// regardless of order. A repeated point gets its MachinePoint and
							// ModelPoint replaced by the values from the newer row.
							inspVibroPoint = inspectionFile.Inspections[inspectionIndex].VibroPoints[pointIndex];
						}

						// Создаем описатель точки
						MachinePoint machinePoint = new MachinePoint();
						machinePoint.Identifier = resultReader.GetGuid((int)SignalMetaIndexes.PointIdentifier);
						machinePoint.Number = resultReader.GetInt32((int)SignalMetaIndexes.PointNumber);
						machinePoint.OrderNumer = resultReader.GetInt32((int)SignalMetaIndexes.PointOrderNumber);
						machinePoint.Name = string.Empty;
						machinePoint.Comments = string.Empty;
						inspVibroPoint.MachinePoint = machinePoint;

						// Stored unadjusted (as in the database), because stage two binds it to
						// @POINT_NUMBER, which compares with POINT_NUMBER directly.
						signalSourceData.PointNumber = machinePoint.Number;

						// Создаем описатель модели
						ModelPointProperties modelPoint = new ModelPointProperties(); 
						modelPoint.Identifier = Guid.Empty; 
						modelPoint.OrderNumer = -1;
						modelPoint.Name = resultReader.GetString((int)SignalMetaIndexes.MPointName);
						modelPoint.Comments = resultReader.GetString((int)SignalMetaIndexes.MPointComments);
						modelPoint.Suffix = string.Empty;
						inspVibroPoint.ModelPoint = modelPoint;

						// Keeps the earliest measurement time seen for this point.
						if(inspVibroPoint.MeasurementTime > waveMeasurementTime)
							inspVibroPoint.MeasurementTime = waveMeasurementTime;


						SignalTypes curSignalType = (SignalTypes)resultReader.GetInt32((int)SignalMetaIndexes.SignalType);
						signalSourceData.SignalType = curSignalType;
						// A channel is created here for every measurement. The recorded ChannelIndex
						// is the position of that channel, which the second stage uses to find the
						// channel again.
						signalSourceData.ChannelIndex = inspVibroPoint.VibroChannels.Length;
						vibroChannelData = inspVibroPoint.CreateNewVibroChannel(curSignalType);

						ChannelProperties channel = new ChannelProperties();
						channel.Identifier = resultReader.GetGuid((int)SignalMetaIndexes.ChannelIdentifier);
						channel.OrderNumer = resultReader.GetInt32((int)SignalMetaIndexes.ChannelNumber);
						channel.Direction = (DirectionTypes)resultReader.GetInt32((int)SignalMetaIndexes.ChannelDirection);
						channel.SyncroId = resultReader.GetInt32((int)SignalMetaIndexes.ChannelSyncroId);
						channel.Name = resultReader.GetString((int)SignalMetaIndexes.ChannelName);
						// The database channel number is kept for the stage-two queries, which
						// match it against CHANNEL_NUMBER.
						signalSourceData.ChannelNumber = channel.OrderNumer;
						vibroChannelData.Properties = channel;

						// Читаем информацию о тахо отсечке
						if(!resultReader.IsDBNull((int)SignalMetaIndexes.RotationValue) && !resultReader.IsDBNull((int)SignalMetaIndexes.RotationTachoPointNumber))
						{
							IRelativeBandData rotationInfo = vibroChannelData.Signal.CreateNewRelativeBand();
							// This copies the point's current earliest time, which can be earlier
							// than this measurement's own time if the point already had an earlier
							// channel.
							rotationInfo.MeasurementTime = inspVibroPoint.MeasurementTime;
							rotationInfo.TachoChannelNumber = (ushort)resultReader.GetInt32((int)SignalMetaIndexes.RotationTachoPointNumber);
							rotationInfo.Value = resultReader.GetFloat((int)SignalMetaIndexes.RotationValue);

							RelBandProperties rotationProperties = new RelBandProperties();
							// The rotation band has no database identity. Identifier, order and
							// band ranges are fixed, and only the unit comes from the query.
							rotationProperties.Identifier = Guid.Empty;
							rotationProperties.OrderNumer = -1;
							rotationProperties.BandType = BandTypes.RelativeBand;
							rotationProperties.DataSize = DataSizes.SingleByte;
							rotationProperties.DataType = DataTypes.Byte;
							rotationProperties.LowBandRange = 0;
							rotationProperties.HighBandRange = 0;
							// Built from the tacho channel number, so channel 2 gives the name
							// Rotation_2.
							rotationProperties.Name = "Rotation_" + rotationInfo.TachoChannelNumber.ToString();
							rotationProperties.Comments = @"The value for rotation number " + rotationInfo.TachoChannelNumber.ToString();
							rotationProperties.IsCalculated = false;
							rotationProperties.ParameterValueType = ValueTypes.Rotation;
							rotationProperties.UnitType = (UnitTypes)resultReader.GetInt32((int)SignalMetaIndexes.RotationUnitTypeID);
							rotationProperties.Multiplier = 0;

							rotationInfo.RelProperties = rotationProperties;
						}

						// Only wave and envelope signals get signal-specific properties here. A
						// channel of any other type is still created and recorded, and later gets
						// control parameters and bands but no sample data.
						switch(curSignalType)
						{
							case SignalTypes.Wave:
								IWave waveSignatureBuffer = vibroChannelData.Signal as IWave;
								// The signal object created by CreateNewVibroChannel must match
								// the requested type. If it does not, the exception aborts the
								// whole export through StoreInspectionsData.
								if(waveSignatureBuffer == null)
									throw new ArgumentException("Invalid cast");

								#region создаём волну
								waveSignatureBuffer.MeasurementTime = resultReader.GetDateTime((int)SignalMetaIndexes.WaveMeasurementTime);
								waveSignatureBuffer.MinValue = 0;
								// The value range is set to fixed numbers and is not read from the
								// query.
								waveSignatureBuffer.MaxValue = 65536f;

								WaveProperties waveProperties = new WaveProperties();
								// Wave properties and their spectrum settings come from the WS and
								// SS columns. The envelope case below reads the ES and ESS columns
								// instead.
								waveProperties.Identifier = resultReader.GetGuid((int)SignalMetaIndexes.WaveIdentifier);
								waveProperties.Comments = resultReader.GetString((int)SignalMetaIndexes.SignalComments);
								waveProperties.SignalType = (SignalTypes)resultReader.GetInt32((int)SignalMetaIndexes.SignalType);
								waveProperties.UnitType = (UnitTypes)resultReader.GetInt32((int)SignalMetaIndexes.SignalUnitType);
								waveProperties.DataSize = (DataSizes)resultReader.GetInt32((int)SignalMetaIndexes.SignalDataSize);
								waveProperties.DataType = (DataTypes)resultReader.GetInt32((int)SignalMetaIndexes.SignalDataType);
								waveProperties.ParameterValueType = (ValueTypes)resultReader.GetInt32((int)SignalMetaIndexes.SignalValueType);
								waveProperties.LowFrequency = resultReader.GetFloat((int)SignalMetaIndexes.WaveLowFrequency);
								waveProperties.HighFrequency = resultReader.GetFloat((int)SignalMetaIndexes.WaveHighFrequency);
								waveProperties.Samples = resultReader.GetInt32((int)SignalMetaIndexes.WaveSamples);
								waveProperties.AverageAttenuation = resultReader.GetFloat((int)SignalMetaIndexes.WaveAverageAttenuation);
								waveProperties.AverageNumber = resultReader.GetInt32((int)SignalMetaIndexes.WaveAverageNumber);
								waveProperties.AverageSyncType = (SyncTypes)resultReader.GetInt32((int)SignalMetaIndexes.WaveAverageSyncType);
								waveProperties.AverageType = (AverageTypes)resultReader.GetInt32((int)SignalMetaIndexes.WaveAverageType);
								waveProperties.Spectrum.Identifier = resultReader.GetGuid((int)SignalMetaIndexes.SpectrumIdentifier);
								waveProperties.Spectrum.Comments = resultReader.GetString((int)SignalMetaIndexes.SpectrumComments);
								waveProperties.Spectrum.DataType = (DataTypes)resultReader.GetInt32((int)SignalMetaIndexes.SpectrumDataType);

								waveProperties.Spectrum.LowFrequency = resultReader.GetFloat((int)SignalMetaIndexes.SpectrumLowFrequency);
								waveProperties.Spectrum.HighFrequency = resultReader.GetFloat((int)SignalMetaIndexes.SpectrumHighFrequency);
								waveProperties.Spectrum.Lines = resultReader.GetInt32((int)SignalMetaIndexes.SpectrumLines);
								waveProperties.Spectrum.AverageNumber = resultReader.GetInt32((int)SignalMetaIndexes.SpectrumAverageNumber);
								waveProperties.Spectrum.AverageSyncType = (SyncTypes)resultReader.GetInt32((int)SignalMetaIndexes.SpectrumAverageSyncType);
								waveProperties.Spectrum.AverageType = (AverageTypes)resultReader.GetInt32((int)SignalMetaIndexes.SpectrumAverageType);
								waveProperties.Spectrum.WindowType = (WindowTypes)resultReader.GetInt32((int)SignalMetaIndexes.SpectrumWindowType);
								waveProperties.Spectrum.OverlapValue = resultReader.GetFloat((int)SignalMetaIndexes.SpectrumOverlapValue);

								waveSignatureBuffer.Properties = waveProperties;
								#endregion
								break;

							case SignalTypes.Envelope:
								IEnvelope envelopeSignatureBuffer = vibroChannelData.Signal as IEnvelope;
								if(envelopeSignatureBuffer == null)
									throw new ArgumentException("Invalid cast");

								#region создаём огибающую
								envelopeSignatureBuffer.MeasurementTime = resultReader.GetDateTime((int)SignalMetaIndexes.WaveMeasurementTime);
								envelopeSignatureBuffer.MinValue = 0;
								envelopeSignatureBuffer.MaxValue = 65536f;

								EnvelopeProperties envelopeProperties = new EnvelopeProperties();
								envelopeProperties.Identifier = resultReader.GetGuid((int)SignalMetaIndexes.EnvelopeIdentifier);
								envelopeProperties.Comments = resultReader.GetString((int)SignalMetaIndexes.SignalComments);
								envelopeProperties.SignalType = (SignalTypes)resultReader.GetInt32((int)SignalMetaIndexes.SignalType);
								envelopeProperties.UnitType = (UnitTypes)resultReader.GetInt32((int)SignalMetaIndexes.SignalUnitType);
								envelopeProperties.DataSize = (DataSizes)resultReader.GetInt32((int)SignalMetaIndexes.SignalDataSize);
								envelopeProperties.DataType = (DataTypes)resultReader.GetInt32((int)SignalMetaIndexes.SignalDataType);
								envelopeProperties.ParameterValueType = (ValueTypes)resultReader.GetInt32((int)SignalMetaIndexes.SignalValueType);
								envelopeProperties.LowFrequency = resultReader.GetFloat((int)SignalMetaIndexes.EnvelopeLowFrequency);
								envelopeProperties.HighFrequency = resultReader.GetFloat((int)SignalMetaIndexes.EnvelopeHighFrequency);
								envelopeProperties.Samples = resultReader.GetInt32((int)SignalMetaIndexes.EnvelopeSamples);
								envelopeProperties.AverageAttenuation = resultReader.GetFloat((int)SignalMetaIndexes.EnvelopeAverageAttenuation);
								envelopeProperties.AverageNumber = resultReader.GetInt32((int)SignalMetaIndexes.EnvelopeAverageNumber);
								envelopeProperties.AverageSyncType = (SyncTypes)resultReader.GetInt32((int)SignalMetaIndexes.EnvelopeAverageSyncType);
								envelopeProperties.AverageType = (AverageTypes)resultReader.GetInt32((int)SignalMetaIndexes.EnvelopeAverageType);
								envelopeProperties.EnvelopeSpectrum.Identifier = resultReader.GetGuid((int)SignalMetaIndexes.EnvelopeSpectrumIdentifier);
								envelopeProperties.EnvelopeSpectrum.Comments = resultReader.GetString((int)SignalMetaIndexes.EnvelopeSpectrumComments);
								envelopeProperties.EnvelopeSpectrum.DataType = (DataTypes)resultReader.GetInt32((int)SignalMetaIndexes.EnvelopeSpectrumDataType);

								envelopeProperties.EnvelopeSpectrum.LowFrequency = resultReader.GetFloat((int)SignalMetaIndexes.EnvelopeSpectrumLowFrequency);
								envelopeProperties.EnvelopeSpectrum.HighFrequency = resultReader.GetFloat((int)SignalMetaIndexes.EnvelopeSpectrumHighFrequency);
								envelopeProperties.EnvelopeSpectrum.Lines = resultReader.GetInt32((int)SignalMetaIndexes.EnvelopeSpectrumLines);
								envelopeProperties.EnvelopeSpectrum.AverageNumber = resultReader.GetInt32((int)SignalMetaIndexes.EnvelopeSpectrumAverageNumber);
								envelopeProperties.EnvelopeSpectrum.AverageSyncType = (SyncTypes)resultReader.GetInt32((int)SignalMetaIndexes.EnvelopeSpectrumAverageSyncType);
								envelopeProperties.EnvelopeSpectrum.AverageType = (AverageTypes)resultReader.GetInt32((int)SignalMetaIndexes.EnvelopeSpectrumAverageType);
								envelopeProperties.EnvelopeSpectrum.WindowType = (WindowTypes)resultReader.GetInt32((int)SignalMetaIndexes.EnvelopeSpectrumWindowType);
								envelopeProperties.EnvelopeSpectrum.OverlapValue = resultReader.GetFloat((int)SignalMetaIndexes.EnvelopeSpectrumOverlapValue);

								envelopeSignatureBuffer.Properties = envelopeProperties;
								#endregion создаём огибающую
								break;
						} // switch(curSignalType)

						// Recorded only after the whole row has been read without error. Because
						// duplicates were skipped above, Add does not meet an existing key.
						signalSourceDictionary.Add(signalSourceData.MeasurementID, signalSourceData);
					}
				}
				finally
				{
					// Closing the reader before stage two is required, because stage two runs
					// other commands on the same connection.
					if(resultReader != null)
					{
						resultReader.Close();
						resultReader.Dispose();
						resultReader = null;
					}
				} // finally

				// читаем данные сигналов, контрольные параметры и полосы для каждого канала
				foreach(Guid measurementID in signalSourceDictionary.Keys)
				{
					try
					{
						IWave waveSignatureBuffer;
						IEnvelope envelopeSignatureBuffer;
						// One sample array per signal is loaded even though the query can return
						// several rows, one for each sync-data entry.
						bool waveSignatureHasSetData = false, envelopeSignatureHasSetData = false;
						signalSourceData = signalSourceDictionary[measurementID];

						// Finds the channel recorded in stage one: inspection by index, point
						// through pointNumberToIndex, and channel by the index it had when it was
						// created.
						vibroChannelData = inspectionFile.Inspections[signalSourceData.InspectionIndex]
										  .VibroPoints[pointNumberToIndex[signalSourceData.PointNumber - 1]]
										  .VibroChannels[(short)signalSourceData.ChannelIndex];

						switch(signalSourceData.SignalType)
						{
							case SignalTypes.Wave:
								waveSignatureBuffer = vibroChannelData.Signal as IWave;
								if(waveSignatureBuffer == null)
									throw new ArgumentException("Invalid cast");
								m_sqlGetSignalData.Parameters[MeasureIdParameter].Value = signalSourceData.MeasurementID;
								resultReader = m_sqlGetSignalData.ExecuteReader();

								while(resultReader.Read())
								{
									if(waveSignatureHasSetData == false)
									{
										FileIdentifier waveFileIdentifier = new FileIdentifier();
										// The four GUIDs (machine, point, channel setting,
										// parameter setting), together with the measurement id,
										// select the stored sample array in the wave data manager.
										waveFileIdentifier.id1 = resultReader.GetGuid((int)SignalDataIndexes.MachineID);
										waveFileIdentifier.id2 = resultReader.GetGuid((int)SignalDataIndexes.PointID);
										waveFileIdentifier.id3 = resultReader.GetGuid((int)SignalDataIndexes.ChannelSettingID);
										waveFileIdentifier.id4 = resultReader.GetGuid((int)SignalDataIndexes.ParameterSettingID);
										waveSignatureBuffer.Data.AsFloat = m_WaveDataManager.GetParameterData(waveFileIdentifier, signalSourceData.MeasurementID);
										waveSignatureHasSetData = true;
									}

									// Each row with sync data adds a synchro wave to the
									// inspection and links it to this signal. A row produced by
									// the left join without sync data adds nothing.
									if(!resultReader.IsDBNull((int)SignalDataIndexes.SyncWaveResolution) && !resultReader.IsDBNull((int)SignalDataIndexes.SyncWaveData))
									{
										ISynchroWave synchroWave = inspectionFile.Inspections[inspectionIndex].CreateNewSynchroWave();
										synchroWave.TachoChannelNumber = (ushort)resultReader.GetInt32((int)SignalDataIndexes.TachoChannelNumber);
										synchroWave.Data.Resolution = (uint)resultReader.GetInt32((int)SignalDataIndexes.SyncWaveResolution);
										// The binary column is turned into 32-bit values. A length
										// that is not a multiple of four throws and aborts the
										// export.
										synchroWave.Data.Values = ConvertByteArrayToUInt32Array((resultReader.GetSqlBinary((int)SignalDataIndexes.SyncWaveData)).Value);
										waveSignatureBuffer.AddReferenceToSynchroWave(synchroWave);
									}
								}
								break;

							case SignalTypes.Envelope:
								envelopeSignatureBuffer = vibroChannelData.Signal as IEnvelope;
								if(envelopeSignatureBuffer == null)
									throw new ArgumentException("Invalid cast");
								m_sqlGetSignalData.Parameters[MeasureIdParameter].Value = signalSourceData.MeasurementID;
								resultReader = m_sqlGetSignalData.ExecuteReader();

								while(resultReader.Read())
								{
									if(envelopeSignatureHasSetData == false)
									{
										FileIdentifier envelopeFileIdentifier = new FileIdentifier();
										envelopeFileIdentifier.id1 = resultReader.GetGuid((int)SignalDataIndexes.MachineID);
										envelopeFileIdentifier.id2 = resultReader.GetGuid((int)SignalDataIndexes.PointID);
										envelopeFileIdentifier.id3 = resultReader.GetGuid((int)SignalDataIndexes.ChannelSettingID);
										envelopeFileIdentifier.id4 = resultReader.GetGuid((int)SignalDataIndexes.ParameterSettingID);
										envelopeSignatureBuffer.Data.AsFloat = m_WaveDataManager.GetParameterData(envelopeFileIdentifier, signalSourceData.MeasurementID);
										envelopeSignatureHasSetData = true;
									}

									if(!resultReader.IsDBNull((int)SignalDataIndexes.SyncWaveResolution) && !resultReader.IsDBNull((int)SignalDataIndexes.SyncWaveData))
									{
										ISynchroWave synchroWave = inspectionFile.Inspections[inspectionIndex].CreateNewSynchroWave();
										synchroWave.TachoChannelNumber = (ushort)resultReader.GetInt32((int)SignalDataIndexes.TachoChannelNumber);
										synchroWave.Data.Resolution = (uint)resultReader.GetInt32((int)SignalDataIndexes.SyncWaveResolution);
										synchroWave.Data.Values = ConvertByteArrayToUInt32Array((resultReader.GetSqlBinary((int)SignalDataIndexes.SyncWaveData)).Value);
										envelopeSignatureBuffer.AddReferenceToSynchroWave(synchroWave);
									}
								}
								break;
						} // switch(signalSourceData.SignalType)
					}
					finally
					{
						if(resultReader != null)
						{
							resultReader.Close();
							resultReader.Dispose();
							resultReader = null;
						}
					} // finally

					// Control parameters of the channel: the query keeps only measurements that
					// have no band setting. Each row becomes a calculated parameter on the signal,
					// created by its value type.
					try
					{
						m_sqlGetVibroChannelControlParamters.Parameters["@INSPECTION_ID"].Value = inspectionFile.Inspections[inspectionIndex].InspectionID;
						m_sqlGetVibroChannelControlParamters.Parameters["@MACHINE_ID"].Value = inspectionFile.Inspections[inspectionIndex].MachineID;
						m_sqlGetVibroChannelControlParamters.Parameters["@POINT_NUMBER"].Value = signalSourceData.PointNumber;
						m_sqlGetVibroChannelControlParamters.Parameters["@CHANNEL_NUMBER"].Value = signalSourceData.ChannelNumber;
						resultReader = m_sqlGetVibroChannelControlParamters.ExecuteReader();

						while(resultReader.Read())
						{
							var calcChannelProperties = new ParameterProperties();
							calcChannelProperties.DataSize = (DataSizes)resultReader.GetInt32((int)VChannelParamDataIndexes.DataSize);
							calcChannelProperties.DataType = (DataTypes)resultReader.GetInt32((int)VChannelParamDataIndexes.DataType);
							calcChannelProperties.ParameterValueType = (ValueTypes)resultReader.GetInt32((int)VChannelParamDataIndexes.ParameterValueType);
							calcChannelProperties.UnitType = (UnitTypes)resultReader.GetInt32((int)VChannelParamDataIndexes.UnitType);
							calcChannelProperties.IsCalculated = resultReader.GetInt16((int)VChannelParamDataIndexes.IsCalculated) != 0;
							ICalcParameterData calcChParameter = vibroChannelData.Signal.CreateCalcParameter(calcChannelProperties.ParameterValueType);
							calcChParameter.MeasurementTime = resultReader.GetDateTime((int)VChannelParamDataIndexes.MeasurementTime);
							calcChParameter.Value = resultReader.GetFloat((int)VChannelParamDataIndexes.Value);
							calcChParameter.Properties = calcChannelProperties;
						}
					}
					finally
					{
						if(resultReader != null)
						{
							resultReader.Close();
							resultReader.Dispose();
							resultReader = null;
						}
					} // try-finally

					// Band rows are loaded fully into a DataSet so that no reader stays open. This
					// lets the remainder-band command execute inside the row loop on the same
					// connection.
					SqlDataAdapter vChBandDataAdapter = null;
					DataSet vChBandDataSet = null;
					try
					{
						m_sqlGetVibroChannelBands.Parameters["InspectionId"].Value = inspectionFile.Inspections[inspectionIndex].InspectionID;
						m_sqlGetVibroChannelBands.Parameters["MachineId"].Value = inspectionFile.Inspections[inspectionIndex].MachineID;
						m_sqlGetVibroChannelBands.Parameters["PointNumber"].Value = signalSourceData.PointNumber;
						m_sqlGetVibroChannelBands.Parameters["ChannelNumber"].Value = signalSourceData.ChannelNumber;

						vChBandDataAdapter = new SqlDataAdapter(m_sqlGetVibroChannelBands);
						vChBandDataSet = new DataSet();
						vChBandDataAdapter.Fill(vChBandDataSet);

						// The query orders by phase id descending, and SQL Server puts NULLs last
						// in descending order. So every phase row comes before the band rows, and
						// the buffer is complete before any band looks up its phase.
						Dictionary<Guid, PhaseInfo> phaseBuffer = new Dictionary<Guid, PhaseInfo>();
						PhaseInfo phaseBufBuf;
						foreach(DataRow dataRow in vChBandDataSet.Tables[0].Rows)
						{
							// Обработка фазы
							if(dataRow[(int)VChannelBandDataIndexes.PhaseId] != DBNull.Value)
							{
								phaseBufBuf = new PhaseInfo(
									measurementTime: (DateTime)dataRow[(int)VChannelBandDataIndexes.MeasurementTime],
									value: (float)dataRow[(int)VChannelBandDataIndexes.Value],
									identifier: (Guid)dataRow[(int)VChannelBandDataIndexes.PhaseId],
									dataSize: (DataSizes)dataRow[(int)VChannelBandDataIndexes.DataSize],
									dataType: (DataTypes)dataRow[(int)VChannelBandDataIndexes.DataType],
									isCalculated: Convert.ToUInt16(dataRow[(int)VChannelBandDataIndexes.IsCalculated]) != 0,
									parameterValueType: (ValueTypes)dataRow[(int)VChannelBandDataIndexes.ParameterValueType],
									unitType: (UnitTypes)dataRow[(int)VChannelBandDataIndexes.UnitType]);
								// The key is the source parameter that the phase belongs to. A
								// band later finds its phase by its own parameter setting id. Two
								// phase rows with the same source make Add throw.
								phaseBuffer.Add((Guid)dataRow[(int)VChannelBandDataIndexes.Phase2Band], phaseBufBuf);
								continue; // Фаза не может иметь паралельно атрибуты др.типа
							} // if(dataRow[VChannelBandDataIndexes.PhaseId] != DBNull.Value)

							// Rows that are neither a phase nor a band are skipped.
							if(dataRow[(int)VChannelBandDataIndexes.BandType] == DBNull.Value)
								continue;

							BandTypes curBandType = (BandTypes)dataRow[(int)VChannelBandDataIndexes.BandType];
							switch(curBandType)
							{
								case BandTypes.PlainBand:
									IBandData spectrumBand = vibroChannelData.Signal.CreateNewBand();

									BandProperties bandProperties = new BandProperties();
									bandProperties.Identifier = (Guid)dataRow[(int)VChannelBandDataIndexes.BandIndentifier];
									bandProperties.OrderNumer = -1;
									bandProperties.BandType = curBandType;
									bandProperties.DataSize = (DataSizes)dataRow[(int)VChannelBandDataIndexes.DataSize];
									bandProperties.DataType = (DataTypes)dataRow[(int)VChannelBandDataIndexes.DataType];
									bandProperties.LowBandRange = (float)dataRow[(int)VChannelBandDataIndexes.LowBandRange];
									bandProperties.HighBandRange = (float)dataRow[(int)VChannelBandDataIndexes.HighBandRange];
									bandProperties.Name = dataRow[(int)VChannelBandDataIndexes.MPointName].ToString();
									bandProperties.Comments = dataRow[(int)VChannelBandDataIndexes.MPointComments].ToString();
									// The unboxing cast needs IS_CALCULATED to come back as a
									// 16-bit integer. Any nonzero value means calculated.
									bandProperties.IsCalculated = (short)dataRow[(int)VChannelBandDataIndexes.IsCalculated] == 0 ? false : true;
									bandProperties.ParameterValueType = (ValueTypes)dataRow[(int)VChannelBandDataIndexes.ParameterValueType];
									bandProperties.UnitType = (UnitTypes)dataRow[(int)VChannelBandDataIndexes.UnitType];
									spectrumBand.Properties = bandProperties;

									spectrumBand.MeasurementTime = (DateTime)dataRow[(int)VChannelBandDataIndexes.MeasurementTime];
									spectrumBand.Value = (float)dataRow[(int)VChannelBandDataIndexes.Value];
									break;

								// Relative and float bands share one path. They are stored as
								// relative bands, and the band type keeps the difference.
								case BandTypes.RelativeBand:
								case BandTypes.FloatBand:
									IRelativeBandData relativeBandData = vibroChannelData.Signal.CreateNewRelativeBand();

									RelBandProperties relBandProperties = new RelBandProperties();
									relBandProperties.Identifier = (Guid)dataRow[(int)VChannelBandDataIndexes.BandIndentifier];
									relBandProperties.OrderNumer = -1;
									relBandProperties.BandType = curBandType;
									relBandProperties.DataSize = (DataSizes)dataRow[(int)VChannelBandDataIndexes.DataSize];
									relBandProperties.DataType = (DataTypes)dataRow[(int)VChannelBandDataIndexes.DataType];
									relBandProperties.LowBandRange = (float)dataRow[(int)VChannelBandDataIndexes.LowBandRange];
									relBandProperties.HighBandRange = (float)dataRow[(int)VChannelBandDataIndexes.HighBandRange];
									relBandProperties.Name = dataRow[(int)VChannelBandDataIndexes.MPointName].ToString();
									relBandProperties.Comments = dataRow[(int)VChannelBandDataIndexes.MPointComments].ToString();
									relBandProperties.IsCalculated = (short)dataRow[(int)VChannelBandDataIndexes.IsCalculated] == 0 ? false : true;
									relBandProperties.ParameterValueType = (ValueTypes)dataRow[(int)VChannelBandDataIndexes.ParameterValueType];
									relBandProperties.UnitType = (UnitTypes)dataRow[(int)VChannelBandDataIndexes.UnitType];
									// The multiplier comes from the relative-band settings. The
									// float cast requires a non-null real value in that column.
									relBandProperties.Multiplier = (float)dataRow[(int)VChannelBandDataIndexes.RelBandMultiplier];
									relativeBandData.RelProperties = relBandProperties;

									relativeBandData.MeasurementTime = (DateTime)dataRow[(int)VChannelBandDataIndexes.MeasurementTime];
									relativeBandData.Value = (float)dataRow[(int)VChannelBandDataIndexes.Value];

									// The tacho channel is optional. Without a rotation link the
									// column is NULL and the property is left unset.
									if(dataRow[(int)VChannelBandDataIndexes.TachoChannelNumber] != DBNull.Value)
										relativeBandData.TachoChannelNumber = Convert.ToUInt16(dataRow[(int)VChannelBandDataIndexes.TachoChannelNumber]);

									// Band2Phase is the band's own parameter setting id, which is
									// present whenever BandType is. A match in the buffer attaches
									// the stored phase to this band.
									if(phaseBuffer.TryGetValue((Guid)dataRow[(int)VChannelBandDataIndexes.Band2Phase], out phaseBufBuf) == true)
									{
										// The phase object must exist before its properties are
										// assigned.
										relativeBandData.CreatePhase();
										relativeBandData.Phase.MeasurementTime = phaseBufBuf.MeasurementTime;
										relativeBandData.Phase.Value = phaseBufBuf.Value;
										relativeBandData.Phase.Properties.Identifier = phaseBufBuf.Identifier;
										relativeBandData.Phase.Properties.DataSize = phaseBufBuf.DataSize;
										relativeBandData.Phase.Properties.DataType = phaseBufBuf.DataType;
										relativeBandData.Phase.Properties.IsCalculated = phaseBufBuf.IsCalculated;
										relativeBandData.Phase.Properties.OrderNumer = -1;
										relativeBandData.Phase.Properties.ParameterValueType = phaseBufBuf.ParameterValueType;
										relativeBandData.Phase.Properties.UnitType = phaseBufBuf.UnitType;
									}
									break;

								case BandTypes.GeneralRemainderBand:
									IRemainderBandData remBandData = vibroChannelData.Signal.CreateNewRemainderBand();

									BandProperties remBandProperties = new BandProperties();
									remBandProperties.Identifier = (Guid)dataRow[(int)VChannelBandDataIndexes.BandIndentifier];
									remBandProperties.OrderNumer = -1;
									remBandProperties.BandType = curBandType;
									remBandProperties.DataSize = (DataSizes)dataRow[(int)VChannelBandDataIndexes.DataSize];
									remBandProperties.DataType = (DataTypes)dataRow[(int)VChannelBandDataIndexes.DataType];
									remBandProperties.LowBandRange = (float)dataRow[(int)VChannelBandDataIndexes.LowBandRange];
									remBandProperties.HighBandRange = (float)dataRow[(int)VChannelBandDataIndexes.HighBandRange];
									remBandProperties.Name = dataRow[(int)VChannelBandDataIndexes.MPointName].ToString();
									remBandProperties.Comments = dataRow[(int)VChannelBandDataIndexes.MPointComments].ToString();
									remBandProperties.IsCalculated = (short)dataRow[(int)VChannelBandDataIndexes.IsCalculated] == 0 ? false : true;
									remBandProperties.ParameterValueType = (ValueTypes)dataRow[(int)VChannelBandDataIndexes.ParameterValueType];
									remBandProperties.UnitType = (UnitTypes)dataRow[(int)VChannelBandDataIndexes.UnitType];
									remBandData.Properties = remBandProperties;

									remBandData.MeasurementTime = (DateTime)dataRow[(int)VChannelBandDataIndexes.MeasurementTime];
									remBandData.Value = (float)dataRow[(int)VChannelBandDataIndexes.Value];

									// Затычка для обратной совместимости
									try
									{
										// The parameter is bound to the band's identifier
										// (BAND_SETTING_ID). Every linked row adds one set of
										// relative-band properties to the remainder band.
										m_sqlGetRemBandLinksToRelBands.Parameters["REMBAND_ID"].Value = remBandProperties.Identifier;
										resultReader = m_sqlGetRemBandLinksToRelBands.ExecuteReader();

										while(resultReader.Read())
										{
											IRelativeBandProperties bndProps = remBandData.AddNewRelBandProperties();
											// Column 0 is the POINT_NUMBER of the tacho point that
											// the rotation setting links to, and it is used as the
											// tacho channel number.
											bndProps.TachoChannelNumber = Convert.ToUInt16(resultReader[(int)RemBandLinksInfo.TachoChannelNumber]);
											bndProps.RelProperties.LowBandRange = (float)resultReader[(int)RemBandLinksInfo.LowBandRange];
											bndProps.RelProperties.HighBandRange = (float)resultReader[(int)RemBandLinksInfo.HighBandRange];
											bndProps.RelProperties.Multiplier = (float)resultReader[(int)RemBandLinksInfo.Multiplier];
											bndProps.RelProperties.BandType = (BandTypes)resultReader[(int)RemBandLinksInfo.BandType];
										}
									}
									finally
									{
										if(resultReader != null)
										{
											resultReader.Close();
											resultReader.Dispose();
											resultReader = null;
										}
									}
									break;
							} // switch(curBandType)
						} // foreach(DataRow dataRow in vChBandDataSet.Tables[0].Rows)
					}
					finally
					{
						// The adapter and DataSet are created once per measurement and released
						// here, even when reading a row fails.
						if(vChBandDataAdapter != null)
							vChBandDataAdapter.Dispose();
						if(vChBandDataSet != null)
							vChBandDataSet.Dispose();
					} // try-finally
				} // foreach(Guid measurementID in signalSourceDictionary.Keys)

				// Emptying the dictionary makes the next inspection's stage two see only its own
				// measurements. pointNumberToIndex is recreated for each inspection anyway.
				signalSourceDictionary.Clear();
			} // for(int inspectionIndex = 0; inspectionIndex < inspectionFile.Inspections.Length; inspectionIndex++)
		}

		#endregion Основные функции

		#region Инициализация SQL команд

		/// <summary>
		/// Creates every command on m_SQLConnection and prepares most of them with typed
		/// parameters, so later calls only assign values. A failure part way leaves the later
		/// fields null, which DisposeSQLs allows for.
		/// </summary>
		private void CreateSQLs()
		{
			#region GetCompanyInfo
			m_sqlGetCompanyInfo =
new SqlCommand(@"
                SELECT
	                ORG.CODE AS CompanyCode,
	                ORG.NAME AS CompanyName,
	                TP.CODE AS PlantCode,
	                TP.NAME AS PlantName,
	                TD.ORDER_NUMBER AS DivisionOrderNum,
	                TD.NAME AS DivisionName,
	                TS.CODE AS ShopCode,
	                TS.NAME AS ShopName                	
                FROM TSHOPS TS
	                JOIN TPLANTS TP ON TS.PLANT_ID = TP.PLANT_ID
	                JOIN TORGANIZATIONS ORG ON TP.ORGANIZATION_ID = ORG.ORGANIZATION_ID
	                LEFT OUTER JOIN TDIVISIONS TD ON TS.DIVISION_ID =T D.DIVISION_ID
                ORDER BY
	                CompanyCode,
	                PlantCode,
	                DivisionOrderNum,
	                ShopCode",
			m_SQLConnection);
			m_sqlGetCompanyInfo.Prepare();
			#endregion GetCompanyInfo
			#region GetMachinesLocationInfo
			// One row per machine with its organization, plant, division and shop. ISNULL gives
			// shops without a division a zero number and an empty name, so the typed getters never
			// meet DBNull. Column order must match MachinesLocationInfoIndexes.
			m_sqlGetMachinesLocationInfo =
				new SqlCommand(@"
                SELECT
	                ORG.CODE AS CompanyCode,
	                ORG.NAME AS CompanyName,
	                TP.CODE AS PlantCode,
	                TP.NAME AS PlantName,
	                ISNULL(TD.ORDER_NUMBER, 0) AS DivisionOrderNum,
	                ISNULL(TD.NAME, '') AS DivisionName,
	                TS.CODE AS ShopCode,
	                TS.NAME AS ShopName,
	                TM.MACHINE_ID AS MachineId                	
                FROM TMACHINES TM
	                JOIN TSHOPS TS ON TM.SHOP_ID=TS.SHOP_ID
	                JOIN TPLANTS TP ON TS.PLANT_ID=TP.PLANT_ID
	                JOIN TORGANIZATIONS ORG ON TP.ORGANIZATION_ID=ORG.ORGANIZATION_ID
	                LEFT OUTER JOIN TDIVISIONS TD ON TS.DIVISION_ID=TD.DIVISION_ID
                ORDER BY
	                CompanyCode,
	                PlantCode,
	                DivisionOrderNum,
	                ShopCode",
				m_SQLConnection);
			m_sqlGetMachinesLocationInfo.Prepare();
			#endregion GetMachinesLocationInfo

			#region GetInspectionsMeta
			// Splits the comma-separated @MachineIDs into a table variable, collects the distinct
			// inspection events of those machines between @TimeFrom and @TimeTo (both inclusive),
			// and returns all of them, or only the latest per machine when @IsLatest is 1. For
			// "A,B" the first id is cut at the comma, and B is inserted because the remainder has
			// no comma and is 36 characters long. A single id with no comma is taken whole.
			m_sqlGetInspectionsMeta =
				new SqlCommand(@"
                SET NOCOUNT ON

                DECLARE @EligibleMachines table
                (
                    MACHINE_ID uniqueidentifier
                );

                DECLARE @InspectionsRange table
                (
                    INSPECTION_TIME datetime,
                    MACHINE_EVENT_ID uniqueidentifier,
                    MACHINE_UID uniqueidentifier,
                    MACHINE_ID int,
                    REGIME int
                );

                DECLARE @S_MACHINE_ID char(40)
                DECLARE @PosShift int
                DECLARE @Pos int
                SET @Pos = CHARINDEX(',', @MachineIDs, 1)

                IF @Pos = 0
	                BEGIN 
		                SET @Pos = LEN(@MachineIDs)
		                SET @PosShift = 0
	                END
                ELSE
	                SET @PosShift = 1

                IF REPLACE(@MachineIDs, ',', '') <> ''
                BEGIN
                    WHILE @Pos > 0
                    BEGIN
                        SET @S_MACHINE_ID = LTRIM(RTRIM(LEFT(@MachineIDs, @Pos - @PosShift)))
                        IF @S_MACHINE_ID <> ''
                            INSERT INTO @EligibleMachines (MACHINE_ID) VALUES (CAST(@S_MACHINE_ID AS uniqueidentifier))
                       
		                SET @MachineIDs = SUBSTRING(@MachineIDs, @Pos+1, LEN(@MachineIDs))
		                SET @Pos = CHARINDEX(',', @MachineIDs, 1)

		                IF @Pos = 0 AND LEN(@MachineIDs) = 36
			                INSERT INTO @EligibleMachines (MACHINE_ID) VALUES (CAST(@MachineIDs AS uniqueidentifier))
                    END
                END

                INSERT @InspectionsRange
                SELECT DISTINCT
                    ME.EVENT_TIME AS InspectionTime,
                    ME.MACHINE_EVENT_ID AS InspectionId,
                    ME.MACHINE_ID,
                    M.NUMBER,
                    ISNULL(ME.REGIME, 0)
                FROM TMEASUREMENTS TM
                    JOIN TMACHINE_EVENTS ME ON TM.MACHINE_EVENT_ID=ME.MACHINE_EVENT_ID AND ME.TYPE_EVENT_ID = 3
                    JOIN @EligibleMachines TL ON ME.MACHINE_ID=TL.MACHINE_ID
                    JOIN TMACHINES M ON ME.MACHINE_ID=M.MACHINE_ID
                WHERE
                    EVENT_TIME >= @TimeFrom AND 
                    EVENT_TIME <= @TimeTo
                ORDER BY
                    ME.EVENT_TIME,
                    M.NUMBER

                -- BUG Пока такой дурной запрос временно.
                -- Надо переделывать логику операции экспорта и работу с запросами
                IF @ISLATEST=1
                    SELECT
                        TMP.INSPECTION_TIME , IR2.MACHINE_EVENT_ID ,TMP.MACHINE_UID, TMP.MACHINE_ID, ISNULL(ME.REGIME, 0) AS REGIME
                    FROM
                        (
                            SELECT MAX(IR1.INSPECTION_TIME) AS INSPECTION_TIME, IR1.MACHINE_UID, IR1.MACHINE_ID
                            FROM @INSPECTIONSRANGE AS IR1
                            GROUP BY IR1.MACHINE_UID, IR1.MACHINE_ID
                        ) AS TMP
                    INNER JOIN @INSPECTIONSRANGE AS IR2
                        ON IR2.INSPECTION_TIME = TMP.INSPECTION_TIME AND
                        IR2.MACHINE_UID = TMP.MACHINE_UID AND
                        IR2.MACHINE_ID = TMP.MACHINE_ID
	                INNER JOIN TMACHINE_EVENTS ME ON ME.MACHINE_EVENT_ID = IR2.MACHINE_EVENT_ID AND ME.TYPE_EVENT_ID = 3
                    ORDER BY TMP.INSPECTION_TIME, TMP.MACHINE_ID
                ELSE
                   SELECT * FROM @INSPECTIONSRANGE",
				m_SQLConnection);
			// The id list parameter holds 800 characters. At 37 characters per id (36 plus a
			// comma), that is room for 21 machine ids.
			m_sqlGetInspectionsMeta.Parameters.Add(new SqlParameter(_MachineIDs, SqlDbType.NVarChar, 800));
			m_sqlGetInspectionsMeta.Parameters.Add(new SqlParameter(_TimeFrom, SqlDbType.DateTime));
			m_sqlGetInspectionsMeta.Parameters.Add(new SqlParameter(_TimeTo, SqlDbType.DateTime));
			m_sqlGetInspectionsMeta.Parameters.Add(new SqlParameter(_IsLatest, SqlDbType.Int));
			m_sqlGetInspectionsMeta.Prepare();
			#endregion GetInspectionsMeta

			#region GetLatestInspectionMeta
			m_sqlGetLatestInspectionMeta =
				new SqlCommand(@"
                SET NOCOUNT ON

                DECLARE @TempList table
                (
	                MACHINE_ID uniqueidentifier
                )

                
                DECLARE @MACHINE_ID char(40)
                DECLARE @Pos int

                SET @MachineIDs = LTRIM(RTRIM(@MachineIDs))+ ','
                SET @Pos = CHARINDEX(',', @MachineIDs, 1)

                IF REPLACE(@MachineIDs, ',', '') <> ''
                BEGIN
	                WHILE @Pos > 0
	                BEGIN
		                SET @MACHINE_ID = LTRIM(RTRIM(LEFT(@MachineIDs, @Pos - 1)))
		                IF @MACHINE_ID <> ''
		                BEGIN
			                INSERT INTO @TempList (MACHINE_ID) VALUES (CAST(@MACHINE_ID AS uniqueidentifier))
		                END
		                SET @MachineIDs = RIGHT(@MachineIDs, LEN(@MachineIDs) - @Pos)
		                SET @Pos = CHARINDEX(',', @MachineIDs, 1)
	                END
                END

                SELECT DISTINCT
	                ME.EVENT_TIME AS InspectionTime,
	                ME.MACHINE_EVENT_ID AS InspectionId,
	                ME.MACHINE_ID,
	                M.NUMBER

                FROM TMEASUREMENTS TM
	                JOIN TMACHINE_EVENTS ME ON TM.MACHINE_EVENT_ID=ME.MACHINE_EVENT_ID  AND ME.TYPE_EVENT_ID = 3
	                JOIN @TempList TL ON ME.MACHINE_ID=TL.MACHINE_ID
                    JOIN TMACHINES M ON ME.MACHINE_ID=M.MACHINE_ID,

                     (SELECT max(TMACHINE_EVENTS.EVENT_TIME) AS MAX_TIME FROM TMACHINE_EVENTS WHERE TMACHINE_EVENTS.TYPE_EVENT_ID = 3)  

                WHERE
	                ME.EVENT_TIME=B.MAX_TIME

                ORDER BY
	                ME.EVENT_TIME,
                    M.NUMBER",
					m_SQLConnection);
			m_sqlGetLatestInspectionMeta.Parameters.Add(new SqlParameter(_MachineIDs, SqlDbType.NVarChar, 800));
			m_sqlGetLatestInspectionMeta.Prepare();
			#endregion GetLatestInspectionMeta
			#region GetMachineData
			// Returns the measurements of one signal type for one inspection and one machine
			// NUMBER, one row per parameter value. Column order must match
			// MachineParameterIndexes.
			m_sqlGetMachineData = new SqlCommand(@"
                SELECT
	                P.POINT_ID AS PointIdentifier,
	                P.POINT_NUMBER AS PointNumber,
	                P.SHORT_POINT_ID AS PointOrderNumber,
	                PTS.NAME AS MPointName,
	                PTS.COMMENT AS MPointComments,
	                CS.CHANNEL_SETTING_ID AS ChannelIdentifier,
	                CS.NAME AS ChannelName,
	                CS.CHANNEL_NUMBER AS ChannelNumber,
	                PS.DATA_SIZE_ID AS ParameterDataSize,
	                PS.DATA_TYPE_ID AS ParameterDataType,
	                PS.IS_CALCULATED AS ParameterIsCalculated,
	                PS.VALUE_TYPE_ID AS ParameterValueType,
	                PS.UNIT_TYPE_ID AS ParameterUnitType,
	                TM.MEASURE_TIME AS ParameterMeasurementTime,
	                PV.VALUE AS ParameterValue                	
                FROM TMACHINES M
                    JOIN TMACHINE_EVENTS ME ON ME.MACHINE_ID = M.MACHINE_ID AND ME.TYPE_EVENT_ID = 3
                    JOIN TMEASUREMENTS TM ON TM.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID
	                JOIN TCHANNEL_SETTINGS CS ON CS.CHANNEL_SETTING_ID = TM.CHANNEL_SETTING_ID
	                JOIN TPOINT P ON P.POINT_ID = TM.POINT_ID
                    JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = TM.PARAMETER_SETTING_ID
                    JOIN TPOINT_SETTINGS PTS ON P.POINT_SETTING_ID = PTS.POINT_SETTING_ID
	                JOIN TPARAM_VALUES PV ON PV.MEASUREMENT_ID = TM.MEASUREMENT_ID
                WHERE
                    M.NUMBER = @MACHINE_ID AND
	                TM.MACHINE_EVENT_ID = @INSPECTION_ID AND
                    PS.SIGNAL_TYPE_ID = @SIGNAL_TYPE
                --ORDER BY P.POINT_ID, P.POINT_NUMBER, P.SHORT_POINT_ID",
			m_SQLConnection);
			m_sqlGetMachineData.Parameters.Add(new SqlParameter(MachineDataParameters.Inspection, SqlDbType.UniqueIdentifier));
			m_sqlGetMachineData.Parameters.Add(new SqlParameter(MachineDataParameters.MachineId, SqlDbType.Int));
			m_sqlGetMachineData.Parameters.Add(new SqlParameter(MachineDataParameters.SignalType, SqlDbType.Int));
			m_sqlGetMachineData.Prepare();
			#endregion GetMachineData
			// Returns the vibro measurements of one inspection and machine NUMBER, limited to the
			// listed signal types. Left joins to sync and tacho-link tables can give several rows
			// per measurement. The ordering fixes the order in which points and channels are
			// created, and columns are read by SignalMetaIndexes position.
			m_sqlGetSignalProperties = new SqlCommand(@"
                
                SELECT
	                TM.MEASURE_TIME AS WaveMeasurementTime,
                    TM.MEASUREMENT_ID AS WaveMeasureId,
	                P.POINT_ID AS PointIdentifier,
	                P.POINT_NUMBER AS PointNumber,
	                P.SHORT_POINT_ID AS PointOrderNumber,
	                PTS.NAME AS MPointName,
	                PTS.COMMENT AS MPointComments,
	                CS.CHANNEL_SETTING_ID AS ChannelIdentifier,
	                CS.CHANNEL_NUMBER AS ChannelNumber,
	                CS.DIRECTION_TYPE_ID AS ChannelDirection,
	                CS.NAME AS ChannelName,
	                CS.SYNCRO_GROUP_ID AS ChannelSyncroId,
	                
                    PS.DATA_SIZE_ID AS SignalDataSize,
	                PS.DATA_TYPE_ID AS SignalDataType,
	                PS.VALUE_TYPE_ID AS SignalValueType,
	                PS.UNIT_TYPE_ID AS SignalUnitType,
                    PS.SIGNAL_TYPE_ID AS SignalSignalType,
                    PS.COMMENT AS SignalComments,
                    -- ВОЛНА
                    WS.PARAMETER_SETTING_ID AS WaveIdentifier,
	                WS.WAVE_AVERAGE_ATTENUATION AS WaveAverageAttenuation,
	                WS.WAVE_AVERAGE_NUMBER AS WaveAverageNumber,
	                WS.WAVE_AVERAGE_SYNC_TYPE_ID AS WaveAverageSyncType,
	                WS.WAVE_AVERAGE_TYPE_ID AS WaveAverageType,
	                WS.WAVE_HIGH_FREQUENCY AS WaveHighFrequency,
	                WS.WAVE_LOW_FREQUENCY AS WaveLowFrequency,
	                WS.SAMPLES AS WaveSamples,
	                SS.SPECTRUM_SETTING_ID AS SpectrumIdentifier,
	                SS.SPECTRUM_TYPE_ID AS SpectrumDataType,
	                SS.SPECTRUM_AVERAGE_NUMBER AS SpectrumAverageNumber,
	                SS.SPECTRUM_AVERAGE_SYNC_TYPE_ID AS SpectrumAverageSyncType,
	                SS.SPECTRUM_AVERAGE_TYPE_ID AS SpectrumAverageType,
	                SS.SPECTRUM_HIGH_FREQUENCY AS SpectrumHighFrequency,
	                SS.SPECTRUM_LOW_FREQUENCY AS SpectrumLowFrequency,
	                SS.LINES AS SpectrumLines,
	                SS.OVERLAP_VALUE AS SpectrumOverlapValue,
	                SS.WINDOW_TYPE_ID AS SpectrumWindowType,
	                SS.COMMENT AS SpectrumComments,
                    -- ОГИБАЮЩАЯ
                    ES.PARAMETER_SETTING_ID AS ENVELOPE_IDENTIFIER,
	                ES.ENVELOPE_AVERAGE_ATTENUATION AS ENVELOPE_AVERAGE_ATTENUATION,
	                ES.ENVELOPE_AVERAGE_NUMBER AS ENVELOPE_AVERAGE_NUMBER,
	                ES.ENVELOPE_AVERAGE_SYNC_TYPE_ID AS ENVELOPE_AVERAGE_SYNC_TYPE,
	                ES.ENVELOPE_AVERAGE_TYPE_ID AS ENVELOPE_AVERAGE_TYPE,
	                ES.ENVELOPE_HIGH_FREQUENCY AS ENVELOPE_HIGH_FREQUENCY,
	                ES.ENVELOPE_LOW_FREQUENCY AS ENVELOPE_LOW_FREQUENCY,
	                ES.SAMPLES AS ENVELOPE_SAMPLES,
	                ESS.ENVELOPE_SPECTRUM_SETTING_ID AS SPECTRUM_IDENTIFIER,
	                ESS.SPECTRUM_TYPE_ID AS SPECTRUM_DATA_TYPE,
	                ESS.SPECTRUM_AVERAGE_NUMBER AS SPECTRUM_AVERAGE_NUMBER,
	                ESS.SPECTRUM_AVERAGE_SYNC_TYPE_ID AS SPECTRUM_AVERAGE_SYNC_TYPE,
	                ESS.SPECTRUM_AVERAGE_TYPE_ID AS SPECTRUM_AVERAGE_TYPE,
	                ESS.SPECTRUM_HIGH_FREQUENCY AS SPECTRUM_HIGH_FREQUENCY,
	                ESS.SPECTRUM_LOW_FREQUENCY AS SPECTRUM_LOW_FREQUENCY,
	                ESS.LINES AS SPECTRUM_LINES,
	                ESS.OVERLAP_VALUE AS SPECTRUM_OVERLAP_VALUE,
	                ESS.WINDOW_TYPE_ID AS SPECTRUM_WINDOW_TYPE,
	                ESS.COMMENT AS SPECTRUM_COMMENTS, 

                    TM2.MEASUREMENT_ID, 
                    P2.POINT_NUMBER AS TACHO_POINT_NUMBER, 
                    PV2.VALUE, 
                    PS2.UNIT_TYPE_ID 

                FROM TMEASUREMENTS TM
	                JOIN TMACHINE_EVENTS ME ON TM.MACHINE_EVENT_ID = ME.MACHINE_EVENT_ID AND ME.TYPE_EVENT_ID = 3
	                JOIN TMACHINES M ON ME.MACHINE_ID = M.MACHINE_ID
	                JOIN TCHANNEL_SETTINGS CS ON TM.CHANNEL_SETTING_ID = CS.CHANNEL_SETTING_ID
	                JOIN TPOINT P ON TM.POINT_ID = P.POINT_ID
	                JOIN TPOINT_SETTINGS PTS ON P.POINT_SETTING_ID = PTS.POINT_SETTING_ID
	                JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = TM.PARAMETER_SETTING_ID
	                LEFT JOIN TWAVE_SETTINGS WS ON WS.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
	                LEFT JOIN TSPECTRUM_SETTINGS SS ON WS.WAVE_SETTING_ID = SS.WAVE_SETTING_ID
	                LEFT JOIN TENVELOPE_SETTINGS ES ON ES.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
	                LEFT JOIN TENVELOPE_SPECTRUM_SETTINGS ESS ON ES.ENVELOPE_SETTING_ID = ESS.ENVELOPE_SETTING_ID
                    JOIN TWAVE_DATA WD ON TM.MEASUREMENT_ID = WD.MEASUREMENT_ID

                    LEFT JOIN TSYNC_DATA SD ON SD.WAVE_DATA_ID = WD.WAVE_DATA_ID 
                    LEFT JOIN TPOINT P2 ON P2.POINT_ID = SD.TACHO_POINT_ID 
                    LEFT JOIN TVIBRO_MEAS_TO_TACHO_MEAS_LINKS VTL ON VTL.VIBRO_MEAS_ID = TM.MEASUREMENT_ID 
                    LEFT JOIN TMEASUREMENTS TM2 ON TM2.MACHINE_EVENT_ID = TM.MACHINE_EVENT_ID 
                        AND TM2.MEASUREMENT_ID = VTL.TACHO_MEAS_ID AND TM2.POINT_ID = P2.POINT_ID 
                    LEFT JOIN TPARAM_VALUES PV2 ON PV2.MEASUREMENT_ID = VTL.TACHO_MEAS_ID 
                    LEFT JOIN TPARAMETER_SETTINGS PS2 ON TM2.PARAMETER_SETTING_ID = PS2.PARAMETER_SETTING_ID 
                WHERE
                    TM.MACHINE_EVENT_ID = @INSPECTION_ID AND
	                M.NUMBER = @MACHINE_ID AND
                    PS.SIGNAL_TYPE_ID IN (1, 8)
                ORDER BY
	                P.POINT_NUMBER,
	                P.SHORT_POINT_ID,
	                CS.CHANNEL_NUMBER", m_SQLConnection);
			m_sqlGetSignalProperties.Parameters.Add(new SqlParameter(MachineDataParameters.Inspection, SqlDbType.UniqueIdentifier));
			m_sqlGetSignalProperties.Parameters.Add(new SqlParameter(MachineDataParameters.MachineId, SqlDbType.Int));
			m_sqlGetSignalProperties.Prepare();
			// For one remainder band, returns the relative bands linked to it and the tacho point
			// number reached through their rotation setting. Column order must match
			// RemBandLinksInfo.
			m_sqlGetRemBandLinksToRelBands = new SqlCommand(@"
                SELECT P.POINT_NUMBER, BS.LOW_BAND_RANGE, BS.HIGH_BAND_RANGE, REL.KOEFFICIENT, BS.BAND_TYPE_ID
                    FROM TREMBAND_SETTINGS RBS
                    INNER JOIN TREMBAND_RELBAND_LINKS BL ON BL.REMBAND_SETTING_ID = RBS.REMBAND_SETTING_ID
                    INNER JOIN TBAND_SETTINGS BS ON BS.BAND_SETTING_ID = BL.BAND_SETTING_ID
                    INNER JOIN TRELBAND_SETTINGS REL ON REL.BAND_SETTING_ID = BL.BAND_SETTING_ID
                    INNER JOIN TROTATION_SETTINGS RS ON RS.ROTATION_SETTING_ID = REL.ROTATION_SETTING_ID
                    INNER JOIN TROTATION_FREQUENCY_LINKS RFL ON RFL.ROTATION_SETTING_ID = RS.ROTATION_SETTING_ID
                    INNER JOIN TCHANNEL_SETTINGS CS ON CS.CHANNEL_SETTING_ID = RFL.CHANNEL_SETTING_ID
                    INNER JOIN TPOINT P ON P.POINT_SETTING_ID = CS.POINT_SETTING_ID
                WHERE RBS.BAND_SETTING_ID = @REMBAND_ID", m_SQLConnection);
			m_sqlGetRemBandLinksToRelBands.Parameters.Add("REMBAND_ID", SqlDbType.UniqueIdentifier);
			m_sqlGetRemBandLinksToRelBands.Prepare();
			// One row per sync-data entry of the measurement's wave data, or a single row with
			// NULL sync columns when there is none. Every row repeats the four ids used to look up
			// the samples.
			m_sqlGetSignalData = new SqlCommand(@"
                SELECT
	                ms.MEASUREMENT_ID as MEASUREMENTID,
                    me.MACHINE_ID as MACHINEID,
                    ms.POINT_ID as POINTID,
                    ms.CHANNEL_SETTING_ID as CHANNELSETTINGID,
                    ms.PARAMETER_SETTING_ID as PARAMETERSETTINGID,
	                ISNULL(P.POINT_NUMBER, 0) AS TachoChannelNumber,
	                SD.TIME_PRECISION AS SyncWaveResolution,
	                SD.SYNC_DATA AS SyncWaveData
                FROM TWAVE_DATA WD
                    INNER JOIN TMEASUREMENTS ms ON ms.MEASUREMENT_ID = WD.MEASUREMENT_ID
                    INNER JOIN TMACHINE_EVENTS me ON me.MACHINE_EVENT_ID = ms.MACHINE_EVENT_ID AND ME.TYPE_EVENT_ID = 3
                    LEFT JOIN TSYNC_DATA SD ON SD.WAVE_DATA_ID = WD.WAVE_DATA_ID
                    LEFT JOIN TPOINT P ON SD.TACHO_POINT_ID = P.POINT_ID
                WHERE
	                WD.MEASUREMENT_ID = @MeasureId", m_SQLConnection);
			m_sqlGetSignalData.Parameters.Add(new SqlParameter(MeasureIdParameter, SqlDbType.UniqueIdentifier));
			m_sqlGetSignalData.Prepare();
			#region GetVibroChannelControlParemters
			// Parameter values of one channel that have no band setting, so bands are left to the
			// band query. Column order must match VChannelParamDataIndexes.
			m_sqlGetVibroChannelControlParamters = new SqlCommand(@"
                SELECT
	                PV.VALUE,
	                PS.DATA_SIZE_ID,
	                PS.DATA_TYPE_ID,
	                PS.IS_CALCULATED,
	                PS.VALUE_TYPE_ID,
	                PS.UNIT_TYPE_ID,
	                TM.MEASURE_TIME
                FROM TPARAM_VALUES PV
	                JOIN TMEASUREMENTS TM ON TM.MEASUREMENT_ID = PV.MEASUREMENT_ID
	                JOIN TMACHINE_EVENTS ME ON ME.MACHINE_EVENT_ID = TM.MACHINE_EVENT_ID AND ME.TYPE_EVENT_ID = 3
	                JOIN TMACHINES M ON M.MACHINE_ID = ME.MACHINE_ID
	                JOIN TPOINT P ON P.POINT_ID = TM.POINT_ID
	                JOIN TCHANNEL_SETTINGS CS ON CS.CHANNEL_SETTING_ID = TM.CHANNEL_SETTING_ID
	                JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID = TM.PARAMETER_SETTING_ID
                    LEFT JOIN TBAND_SETTINGS BS ON BS.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
                WHERE
	                TM.MACHINE_EVENT_ID = @INSPECTION_ID AND
	                M.NUMBER = @MACHINE_ID AND
	                P.POINT_NUMBER = @POINT_NUMBER AND
	                CS.CHANNEL_NUMBER = @CHANNEL_NUMBER AND
                    BS.BAND_SETTING_ID IS NULL", m_SQLConnection);
			m_sqlGetVibroChannelControlParamters.Parameters.Add(new SqlParameter(MachineDataParameters.Inspection, SqlDbType.UniqueIdentifier));
			m_sqlGetVibroChannelControlParamters.Parameters.Add(new SqlParameter(MachineDataParameters.MachineId, SqlDbType.Int));
			m_sqlGetVibroChannelControlParamters.Parameters.Add(new SqlParameter("@POINT_NUMBER", SqlDbType.Int));
			m_sqlGetVibroChannelControlParamters.Parameters.Add(new SqlParameter("@CHANNEL_NUMBER", SqlDbType.Int));
			m_sqlGetVibroChannelControlParamters.Prepare();
			#endregion GetVibroChannelControlParemters
			#region GetVibroChannelBands
			// Band and phase rows of one channel, with rotation tacho points and relative-band
			// multipliers joined in. The descending phase ordering is what WriteVibroPoints relies
			// on to buffer phases first. Columns are read by VChannelBandDataIndexes position.
			m_sqlGetVibroChannelBands = new SqlCommand(@"

            SELECT
                PS.NAME AS MPointName,
                PS.COMMENT AS MPointComments,
                PV.VALUE AS Value,
                PS.DATA_SIZE_ID AS DataSize,
                PS.DATA_TYPE_ID AS DataType,
                PS.IS_CALCULATED AS IsCalculated,
                PS.VALUE_TYPE_ID AS ParameterValueType,
                PS.UNIT_TYPE_ID AS UnitType,
                TM.MEASURE_TIME AS MeasurementTime,
                BS.BAND_SETTING_ID AS BandIndentifier,
                BS.BAND_TYPE_ID AS BandType,
                BS.LOW_BAND_RANGE AS LowBandRange,
                BS.HIGH_BAND_RANGE AS HighBandRange,
                FP.POINT_NUMBER AS TachoChannelNumber,
                RBS.KOEFFICIENT AS RelBandMultiplier,
                PHS.PHASE_SETTING_ID AS PhaseId,
	            BS.PARAMETER_SETTING_ID AS Band2Phase,
	            PEML.SRC_PARAMETER_SETTING_ID AS Phase2Band,
                REM.REMBAND_SETTING_ID as REMBAND_SETTING_ID
            FROM TPARAM_VALUES PV
                JOIN TMEASUREMENTS TM ON TM.MEASUREMENT_ID=PV.MEASUREMENT_ID
                JOIN TMACHINE_EVENTS ME ON ME.MACHINE_EVENT_ID=TM.MACHINE_EVENT_ID AND ME.TYPE_EVENT_ID = 3
                JOIN TMACHINES M ON ME.MACHINE_ID=M.MACHINE_ID
                JOIN TPOINT P ON TM.POINT_ID = P.POINT_ID
                JOIN TPOINT_ELEMENT_MM_LINKS PMML ON PMML.POINT_ID = P.POINT_ID
                JOIN TCHANNEL_SETTINGS CS ON TM.CHANNEL_SETTING_ID=CS.CHANNEL_SETTING_ID
                JOIN TPARAMETER_SETTINGS PS ON PS.PARAMETER_SETTING_ID=TM.PARAMETER_SETTING_ID

                LEFT OUTER JOIN TBAND_SETTINGS BS ON PS.PARAMETER_SETTING_ID=BS.PARAMETER_SETTING_ID
                LEFT OUTER JOIN TRELBAND_SETTINGS RBS ON BS.BAND_SETTING_ID=RBS.BAND_SETTING_ID
                LEFT OUTER JOIN TROTATION_FREQUENCY_LINKS RFL ON RBS.ROTATION_SETTING_ID = RFL.ROTATION_SETTING_ID
                    AND RFL.ELEMENT_MODEL_IN_MM_SETTING_ID = PMML.ELEMENT_MODEL_IN_MM_SETTING_ID
                LEFT OUTER JOIN TREMBAND_SETTINGS REM ON REM.BAND_SETTING_ID = BS.BAND_SETTING_ID
                LEFT OUTER JOIN TCHANNEL_SETTINGS FCHS ON FCHS.CHANNEL_SETTING_ID = RFL.CHANNEL_SETTING_ID
                LEFT OUTER JOIN TPOINT FP ON FP.POINT_SETTING_ID = FCHS.POINT_SETTING_ID
                LEFT OUTER JOIN TPHASE_SETTINGS PHS ON PHS.PARAMETER_SETTING_ID = PS.PARAMETER_SETTING_ID
	            LEFT OUTER JOIN TPARAMS_IN_EM_LINKS PEML ON PEML.DST_PARAMETER_SETTING_ID = PHS.PARAMETER_SETTING_ID
            WHERE
                TM.MACHINE_EVENT_ID = @InspectionId AND
	            M.NUMBER = @MachineId AND
	            P.POINT_NUMBER = @PointNumber AND
	            CS.CHANNEL_NUMBER = @ChannelNumber AND
	            (BS.PARAMETER_SETTING_ID IS NOT NULL OR PHS.PARAMETER_SETTING_ID IS NOT NULL)
            ORDER BY
	            PHS.PHASE_SETTING_ID DESC, PS.VALUE_TYPE_ID DESC", m_SQLConnection);
			m_sqlGetVibroChannelBands.Parameters.Add(new SqlParameter("InspectionId", SqlDbType.UniqueIdentifier));
			m_sqlGetVibroChannelBands.Parameters.Add(new SqlParameter("MachineId", SqlDbType.Int));
			m_sqlGetVibroChannelBands.Parameters.Add(new SqlParameter("PointNumber", SqlDbType.Int));
			m_sqlGetVibroChannelBands.Parameters.Add(new SqlParameter("ChannelNumber", SqlDbType.Int));
			m_sqlGetVibroChannelBands.Prepare();
			#endregion GetVibroChannelBands

            #region GetInspectionInfo
            // Location and event time of the single inspection to export. The parameter value is
            // fixed here from m_InspectionToExport, and a CommandTimeout of zero means no time
            // limit.
            m_sqlGetInspectionInfo = new SqlCommand(
            @"SELECT
	            ME.MACHINE_EVENT_ID AS MACHINE_EVENT_ID,
	            ME.EVENT_TIME AS EVENT_TIME,
	            M.MACHINE_ID AS MACHINE_ID,
	            M.NUMBER AS MACHINE_NUMBER,
	            S.CODE AS SHOP_NUMBER,
	            S.NAME AS SHOP_NAME,
            	ISNULL(D.NAME, '') AS DIVISION_NAME,
	            ISNULL(D.ORDER_NUMBER, 0) AS DIVISION_NUMBER,
	            P.CODE AS PLANT_NUMBER,
	            P.NAME AS PLANT_NAME,
	            O.CODE AS ORGANIZATION_NUMBER,
	            O.NAME AS ORGANIZATION_NAME,
                ME.REGIME
            FROM TMACHINE_EVENTS ME
            INNER JOIN TMACHINES M ON M.MACHINE_ID = ME.MACHINE_ID
            INNER JOIN TSHOPS S ON S.SHOP_ID = M.SHOP_ID
            LEFT JOIN TDIVISIONS D ON D.DIVISION_ID = S.DIVISION_ID
            INNER JOIN TPLANTS P ON P.PLANT_ID = S.PLANT_ID
            INNER JOIN TORGANIZATIONS O ON O.ORGANIZATION_ID = P.ORGANIZATION_ID

            WHERE ME.MACHINE_EVENT_ID = @INSPECTION_ID AND ME.TYPE_EVENT_ID = 3", m_SQLConnection);

		    m_sqlGetInspectionInfo.CommandTimeout = 0;
		    m_sqlGetInspectionInfo.Parameters.AddWithValue("@INSPECTION_ID", m_InspectionToExport);
            #endregion
		} // private void CreateSQLs()

		/// <summary>
		/// Each field is checked for null because CreateSQLs can fail before creating later
		/// commands. DoOperation calls this from its finally block.
		/// </summary>
		private void DisposeSQLs()
		{
			if(m_sqlGetCompanyInfo != null)
				m_sqlGetCompanyInfo.Dispose();
			if(m_sqlGetMachinesLocationInfo != null)
				m_sqlGetMachinesLocationInfo.Dispose();

			if(m_sqlGetInspectionsMeta != null)
				m_sqlGetInspectionsMeta.Dispose();
			if(m_sqlGetLatestInspectionMeta != null)
				m_sqlGetLatestInspectionMeta.Dispose();
			if(m_sqlGetMachineData != null)
				m_sqlGetMachineData.Dispose();
			if(m_sqlGetSignalProperties != null)
				m_sqlGetSignalProperties.Dispose();
			if(m_sqlGetRemBandLinksToRelBands != null)
				m_sqlGetRemBandLinksToRelBands.Dispose();
			if(m_sqlGetSignalData != null)
				m_sqlGetSignalData.Dispose();
			if(m_sqlGetVibroChannelControlParamters != null)
				m_sqlGetVibroChannelControlParamters.Dispose();
			if(m_sqlGetVibroChannelBands != null)
				m_sqlGetVibroChannelBands.Dispose();
		} // private void DisposeSQLs()
		#endregion Инициализация SQL команд
	} // internal sealed partial class StoreInspection2FileOperation : BaseOperation
} // namespace Zenledor.VDESrv
