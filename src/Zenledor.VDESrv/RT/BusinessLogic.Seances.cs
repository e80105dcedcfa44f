/*
 * Runs recording sessions ("seances") on connected devices: it reads a session's configuration,
 * trend files and inspection files into local temporary files, starts, stops and deletes sessions,
 * and reads inspection data from the current session. Each public entry point takes Lock with its
 * action type, calls CheckState, calls a private worker and calls Unlock in a finally block. Each
 * worker calls SuspendParamsEDThread before it talks to the device driver and ResumeParamsEDThread
 * afterwards. Device work follows one order: GetOperation, Initialize, a data request, then
 * Finalize and COM release. COM and driver exceptions become VDSrvException objects through
 * ProcessErrorCode; some workers throw them and others return them through out parameters.
 */
using System;
using System.Collections.Generic;

using System.Linq;

using System.Text;



namespace Zenledor.VDESrv.RT
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.ServiceProcess;
    using System.Threading;

    using Astd3DataFileLib;
    using Zenledor.Astd3DataFiles;
    using Zenledor.DomainObjects;
    using Zenledor.OnlineDevices;
    using Zenledor.DeviceDataConverters1410;
    using Zenledor.VDECommon;
    using Zenledor.VDEConnectivity;
    using Zenledor.VDEFacade;
    using Zenledor.VDESrv.RT.SCADADrivers;

using System.IO;
using Zenledor.DeviceDataConverters;
using ResourceLoaderStr = Zenledor.VDESrv.ResourceLoaderStr;
using DriEm = Zenledor.OnlineDevices.E_ASTDDEV_OPERATION_IDS;
using DeviceInspectionStatus = Astd3DataFileLib.InspectionStatusType;
using DeviceConnectionStatus = Astd3DataFileLib.ConnectionStatusType;

	 internal sealed partial class BusinessLogic
	{
		#region Construct/Destruct

		/// <summary>
		/// The constructor is private, so instances can only be created from code inside this
		/// class.
		/// </summary>
		private BusinessLogic()
		{
			// Created signalled, so the first wait on it passes at once and resets it.
			m_BusyEvent = new AutoResetEvent(true);

			// All three ParamsED events start unsignalled and stay that way until some code calls
			// Set on them.
			m_ParamsEDResumeEvent = new ManualResetEvent(false);
			m_ParamsEDStoppedEvent = new ManualResetEvent(false);
			m_ParamsEDStopEvent = new ManualResetEvent(false);
			this.m_PeriodicOperationsWorkController = new PeriodicOperationsWorkController();
		}
		#endregion 

		// events
		
		public event BLProgressChangedEventHandler BLProgressChanged
		{
			// Synchronized accessors lock on this instance, so handlers added from different
			// threads are not lost while the delegate is combined.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { bb += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { bb -= value; }
		}

		/// <summary>
		/// The accessors store handlers in bc; ReadSeanceData and the start and stop workers invoke
		/// bc with an out flag and end their work when it comes back true.
		/// </summary>
		public event BLToCancelOperationEventHandler BLToCancelOperation
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { bc += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { bc -= value; }
		}
		
		/// <summary>
		/// The accessors store handlers in bd.
		/// </summary>
		public event EventHandler<ParamsEDEventArgs> BLParamsEDRead
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { bd += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { bd -= value; }
		}


		//properties

		public Executor_GetTrendConverterCfgOperation GetTrendConverterCfgExec
		{
			// When this is null, ReadSeanceWelnozaTrendFile initializes its converter with the
			// trend object alone and passes no per-device converter configuration.
			get { return m_GetTrendConverterCfgExec; }
			set { m_GetTrendConverterCfgExec = value; }
		}
		
		#region Private methods

		private object m_Lock = new object();
		/// <summary>
		/// Passed as the database name to every exception built by CreateVDSrvException; it stays
		/// empty until something assigns it.
		/// </summary>
		private string m_DBName = "";
		private Guid m_MachineID = Guid.Empty;
		/// <summary>
		/// The instance starts in the Disconnected state.
		/// </summary>
		private BLWorkState m_State = BLWorkState.Disconnected;

		private Guid m_CLDeviceGuid = Guid.Empty;
		private List<ShaftCLChannelIndexes> m_CLChannelIndexes= new  List<ShaftCLChannelIndexes>();
		private object m_CLLock= new object();



		/// <summary>
		/// Builds the exception but does not throw or report it; _ThrowError and _ReportError
		/// decide what happens to it.
		/// </summary>
		private VDSrvException CreateVDSrvException(Exception inner,
			string message, string reason, string recommendation,
			ClientHandler clientHandler, Type exceptionType,
			MessageType messageType, DetailType detailType)
		{
			VDSrvException exc = null;

			// A null handler gives an empty client name, so the error path still works when no
			// client is attached.
			string clientName = (clientHandler == null ? "" : clientHandler.ClientName);
			string OpName = ResourceLoaderStr.GetString("RTOpName_WorkSession");
			string SrvName = ResourceLoaderStr.GetString("RTName_BusinessLogic");

			// The session-failure subtype is chosen only when the requested type is exactly
			// VDESRTSessionFailedException; any other type, including other subclasses, produces a
			// plain VDSrvException.
			if (exceptionType == typeof(VDESRTSessionFailedException))
			{
				exc = new VDESRTSessionFailedException(inner, clientName, m_DBName, OpName,
						messageType, 0, SrvName, message, reason, recommendation,
						ReportType.Both, detailType);
			}
			else
			{
				exc = new VDSrvException(inner, clientName, m_DBName, OpName,
						messageType, 0, SrvName, message, reason, recommendation,
						ReportType.Both, detailType);
			}

			return exc;
		}
		
		/// <summary>
		/// Always ends in a throw, so code after a call to it in the same branch does not run.
		/// </summary>
		private void _ThrowError(Exception inner,
			string message, string reason, string recommendation,
			ClientHandler clientHandler, Type exceptionType, 
			MessageType messageType, DetailType detailType)
		{
			VDSrvException exc = CreateVDSrvException(inner, message, reason,
					recommendation, clientHandler, exceptionType, messageType, detailType);

			throw exc;
		}

		/// <summary>
		/// Overload for errors that have no inner exception; it passes null as the inner exception.
		/// </summary>
		private void _ThrowError(string message, string reason, string recommendation,
			ClientHandler clientHandler, Type exceptionType,
			MessageType messageType, DetailType detailType)
		{
			_ThrowError(null, message, reason, recommendation, clientHandler,
						exceptionType, messageType, detailType);
		}


		private void _ReportError(Exception inner,
			string message, string reason, string recommendation,
			ClientHandler clientHandler, Type exceptionType,
			MessageType messageType, DetailType detailType)
		{
			VDSrvException exc = CreateVDSrvException(inner, message, reason,
					recommendation, clientHandler, exceptionType, messageType, detailType);

			// Reports the exception without throwing it, so the caller carries on.
			VDException.Report(exc);
		}

		#region COM object release

		/// <summary>
		/// Objects that are not COM wrappers are ignored, so managed converters such as
		/// Converter1410Orbit can be passed here too.
		/// </summary>
		private void _ReleaseObject(object obj) 
		{
			if (System.Runtime.InteropServices.Marshal.IsComObject(obj)) 
			{
				System.Runtime.InteropServices.Marshal.ReleaseComObject(obj);
			}
		}

		#endregion

		/// Repeats the RequestData call of the operation on the device
		/// until it succeeds, the operation reports that it is not yet complete,
		/// or the error count exceeds the allowed maximum.
		private uint RepeatedRequestData(IAstdDevOperation op, E_ASTDDEV_CMD_STEP_TYPE eCmdStep,
			uint dwGrantCmd, out uint dwUsedCmd)
		{
			// The out value must be assigned before the loop, because the method can leave through
			// a rethrow.
			dwUsedCmd = 0;

			uint nErrCount = 0;
			// This start value is never returned, because each way out of the loop assigns
			// nLastErrorCode first.
			uint nLastErrorCode = 0x80004005;
			for (;;)
			{
				try
				{
					op.RequestData(eCmdStep, dwGrantCmd, out dwUsedCmd);
					nLastErrorCode = 0;
				}
				catch (System.Runtime.InteropServices.COMException err)
				{
					// A success returns 0; the code 0x8000000A ends the loop and is returned
					// without counting as an error.
					nLastErrorCode = (uint)err.ErrorCode;
					if (nLastErrorCode == 0x8000000A)
					{
						break;
					}

					// Any other COM error is counted and the request is retried. For example, with
					// m_MaxErrorCount set to 2 the third failure is rethrown and nothing is
					// returned. Exceptions that are not COM exceptions are not caught and leave at
					// once.
					nErrCount++;
					if (nErrCount > m_MaxErrorCount)
					{
						// A bare throw keeps the original COM stack trace for the caller.
						throw;
					}
					continue;
				}
				break;
			}
			return nLastErrorCode;
		}

		#endregion

		#region Seance reads

		/// <summary>
		/// Returns true on success; fRes holds the opposite meaning, so it is true when something
		/// failed. DataObj stays null on failure.
		/// </summary>
		private bool ReadSeanceInfo(DriverItem di, string seanceID, string type,
			 out ISeanceFileInfo[] DataObj)
		{
			bool fRes = false;
			IAstdDevOperation op = null;
			DataObj = null;
			try
			{
				// Initialize gets the session ID and the file kind as a two-string array;
				// ReadSeanceData passes "trends" or "inspections".
				di.Driver.GetOperation((uint)DriEm.GET_SEANCE, out op);
				uint dummyDwUsedCmd = 0;
				op.Initialize(null, new string[] {seanceID, type}, out dummyDwUsedCmd);
			}
			catch (System.Runtime.InteropServices.COMException err)
			{
				// The exception returned by ProcessErrorCode is discarded; the caller only sees
				// the false result.
				ProcessErrorCode(di.LogicalNumber, di.DeviceName,
					ResourceLoaderStr.GetString("RTMsg_GettingSeanceFiles"), err, m_CurrentActionType);
				fRes = true;
			}
			if (!fRes)
			{
				bool fDummyCancelled = false;
				try
				{
					// The cancellation flag is a local that is never read, so this read cannot be
					// cancelled. Because of the "as" cast, a result of another type arrives as
					// null.
					DataObj = GetOperationDataObject(di, op, typeof(ISeanceFileInfo[]), null, ref fDummyCancelled) as ISeanceFileInfo[];
				}
				catch (System.Runtime.InteropServices.COMException err)
				{
					ProcessErrorCode(di.LogicalNumber, di.DeviceName,
						ResourceLoaderStr.GetString("RTMsg_GettingSeanceFiles"), err, m_CurrentActionType);
					fRes = true;
				}
			}
			// The operation is finalized and released whether or not the reads failed, but only
			// when GetOperation produced one.
			if (op != null)
			{
				op.Finalize();
				_ReleaseObject(op);
			}
			return !fRes;
		}

		/// <summary>
		/// Unlike ReadSeanceInfo, the result is true when at least one file failed. Files that read
		/// correctly are still returned in outWelnozaTrends.
		/// </summary>
		private bool ReadSeanceWelnozaTrendFile(DriverItem di, string SeanceID,
			ISeanceFileInfo[] fileInfo, out RTWelnozaTrendsDO[] outWelnozaTrends,
			uint fileCodePage, string cfg, PartialPercent parPercent, ref bool fCancelled)
		{
			bool fRes = false;

			List<RTWelnozaTrendsDO> datas = new List<RTWelnozaTrendsDO>();
			DeviceDataConverters1410.ConverterWelnozaTrends conv = new DeviceDataConverters1410.ConverterWelnozaTrends();
			var tmpObj = new RTWelnozaTrendsDO();
			// With a configuration source, the converter gets a config object that wraps the trend
			// object, the current thread culture's LCID as the primary language, and the config
			// for this device's GUID.
			if (m_GetTrendConverterCfgExec != null)
			{
				RTWelnozaTrends_Config_DO co = new RTWelnozaTrends_Config_DO();
				co.WelnozaTrends = tmpObj;
				co.PrimaryLang = Convert.ToUInt16(Thread.CurrentThread.CurrentCulture.LCID);

				co.WelnozaTrendsConverterCfg = m_GetTrendConverterCfgExec.GetConfigFor(di.DeviceGuid);
				((IWelnozaTrendsConverterInit)conv).Initialize(co, cfg);		
			}
			else
			{
				((IWelnozaTrendsConverterInit)conv).Initialize(tmpObj, cfg);
			}
			// One converter is used for every file, so ClearData runs after each file, and also on
			// each skip path, to keep one file's data out of the next.
			foreach (var info in fileInfo)
			{
				object DataObj;
				if (!ReadDeviceSeanceFileData(di, conv, info, SeanceID, out DataObj,
					typeof(RTWelnozaTrendsDO), parPercent, ref fCancelled))
				{
					fRes = true;
					conv.ClearData();
					continue;
				}
				// Data without time samples is not added.
				var welnozaData = (RTWelnozaTrendsDO)DataObj;
				// A null result, or one with no time samples, counts as a failure and is not added
				// to the output.
				if (welnozaData == null || welnozaData.Times == null || !welnozaData.Times.Any())
				{
					fRes = true;
					conv.ClearData();
					continue;
				}
				var date = DateTime.FromFileTimeUtc(welnozaData.Times[0]);

				datas.Add(welnozaData);
				
				conv.ClearData();
			}

			outWelnozaTrends = datas.ToArray();

			return fRes;
		}


		/// <summary>
		/// Writes one inspection file from the device into a new temporary cache file. It returns
		/// true and a FileDO pointing at that file on success. On failure it returns false, sets
		/// dataObject to null and deletes the temporary file where it can.
		/// </summary>
		private bool ReadSeanceInspectionFile(DriverItem di, string SeanceID,
			ISeanceFileInfo fileInfo, out SeanceDO.FileDO dataObject,
			uint fileCodePage, ASTD3_SYSTEM_ID fileSystemID,
			string cfg, PartialPercent parPercent, ref bool fCancelled)
		{
			bool fRes = false;
			// Only the file name part of the device path is kept as the FileDO name; FilePath is
			// replaced with the local temporary path below.
			string filePath = Path.GetFileName(fileInfo.Path);
			dataObject = new SeanceDO.FileDO(filePath);

			Astd3InspectionFile inspectFile = null;
			IDeviceData ddObj = null;
			IAstdDevConverter conv = null;
			try
			{
				{
					// The cache object is used only to get a temporary file name, and the inner
					// block limits its scope to that.
					var fileCache = new FileCache(CacheMode.AutoClose);
					dataObject.FilePath = fileCache.GetTempFileNameInCache;
				}

				inspectFile = new Astd3InspectionFile();
				// The inspection file is opened for writing before the code page, system ID and
				// device record are set on it.
				inspectFile.Open(dataObject.FilePath, E_ASTD3_FILE_OPEN_MODE.ASTD3FILE_OPEN_WRITE);
				inspectFile.CodePage = fileCodePage;
				inspectFile.SystemID = fileSystemID;
				ddObj = inspectFile.CreateNewDevice();
				ddObj.DeviceNumber = di.LogicalNumber;
				ddObj.InspID = Guid.NewGuid();

				Type convType = null;
				object convTypeTmp = null;

				// The COM converter class depends on the device type. A device type with no case
				// here leaves conv null before the Initialize call.
				switch (di.DeviceType)
				{
					case DataSourceTypes.HndInspectorTypes:
						{
							convType = Type.GetTypeFromCLSID(new Guid("{D1979410-8C18-41B6-A41E-726CD07E7046}"));
							convTypeTmp = Activator.CreateInstance(convType);
							conv = (IAstdDevConverter)convTypeTmp;
							break;
						}
					case DataSourceTypes.NewInspectTypes:
						{
							convType = Type.GetTypeFromCLSID(new Guid("{5D12F49C-472E-40EA-80F9-D1C17467C23C}"));
							convTypeTmp = Activator.CreateInstance(convType);
							conv = (IAstdDevConverter)convTypeTmp;
							break;
						}
					case DataSourceTypes.WPInspectTypes:
						{
							convType = Type.GetTypeFromCLSID(new Guid("{50E0DB30-F9A6-41D5-B0A9-D1FDCB5771F9}"));
							convTypeTmp = Activator.CreateInstance(convType);
							conv = (IAstdDevConverter)convTypeTmp;
							break;
						}
					case DataSourceTypes.CAMInspectTypes:
						{
							convType = Type.GetTypeFromCLSID(new Guid("{7F843435-3FA7-40D9-9EAD-7317033ED743}"));
							convTypeTmp = Activator.CreateInstance(convType);
							conv = (IAstdDevConverter)convTypeTmp;
							break;
						}
				}
				((IInspectionConverterInit)conv).Initialize(ddObj, cfg, DateTime.Now);
			}
			catch (System.Runtime.InteropServices.COMException err)
			{
				// Errors are logged with an empty action message, and the method goes on to the
				// cleanup steps instead of returning.
				ProcessErrorCode(di.LogicalNumber, di.DeviceName, "", err, m_CurrentActionType);
				fRes = true;
			}
			catch (SCADADriverException e)
			{
				ProcessErrorCode(di.LogicalNumber, di.DeviceName, "", e, m_CurrentActionType);
				fRes = true;
			}

			object DataObj;
			if (!fRes
				&& !ReadDeviceSeanceFileData(di, conv, fileInfo, SeanceID, out DataObj,
					typeof(string), parPercent, ref fCancelled))
			{
				fRes = true;
			}

			// The device record is marked as completed only when every earlier step succeeded.
			if (!fRes && ddObj != null)
			{
				ddObj.InspectionStatus = (UInt16)DeviceInspectionStatus.InspectionsCompleted;
				ddObj.ConnectionStatus = (UInt16)DeviceConnectionStatus.Completed;
			}


			// The converter is finalized and released before the file is closed, whether or not
			// the read succeeded.
			if (conv != null)
			{
				((IInspectionConverterInit)conv).Finalize();
				_ReleaseObject(conv);
			}

			// A failure to close the file also counts as a failure, so the partly written
			// temporary file is deleted below.
			try
			{
				if (inspectFile != null) inspectFile.Close();
			}
			catch (Exception err)
			{
				ProcessErrorCode(di.LogicalNumber, di.DeviceName, "", err, m_CurrentActionType);
				fRes = true;
			}

			// Deletion errors are swallowed, because the failure has already been reported through
			// ProcessErrorCode.
			if (fRes)
			{
				try
				{
					string filename = dataObject.FilePath;

					if (File.Exists(filename))
					{
						File.Delete(filename);
					}
				}
				catch (Exception)
				{
				}

				dataObject = null;
			}

			return !fRes;
		}
		


		/// <summary>
		/// Reads a whole session into dataObject. Inspection files are read first, one output file
		/// each, and then every trend file goes into one shared trend file. ErrorExists marks a
		/// partial failure; the read continues after a single failed file. On cancellation, stop,
		/// or failure to list files, the method returns early and dataObject.Files is left
		/// unassigned.
		/// </summary>
		private void ReadSeanceData(Guid deviceGuid, string seanceID,
			ITrendConverterCfg trendConverterCfg, uint fileCodePage, ASTD3_SYSTEM_ID fileSystemID,
			out SeanceDO dataObject, out bool fCancelled)
		{
			dataObject = new SeanceDO();
			fCancelled = false;

			// Suspends the ParamsED thread while the device is busy with this session. The
			// finally block at the end resumes it on every return.
			SuspendParamsEDThread();
			try
			{

			// The false argument and the message key are passed on to GetDeviceDriver; what it
			// does with them is not shown here.
			DriverItem di = GetDeviceDriver(deviceGuid, "RTMsg_CannotSeanceWork", false);

			byte[] configBaseSource = null;
			ReadSeanceConfig(di, seanceID, ref configBaseSource);

			// The config bytes are decoded with Encoding.Default, the system's default code page,
			// and the same text is passed to every converter.
			string cfg = Encoding.Default.GetString(configBaseSource);
			// BLProgressChanged subscribers receive 5 after the config, then 10 and 15 after the
			// two file lists.
			bb.Invoke(5);

			ISeanceFileInfo[] FileInfoWelnoza;
			// If reading fails, the session is marked as having an error and the read ends.
			if (!ReadSeanceInfo(di, seanceID, "trends", out FileInfoWelnoza))
			{
				dataObject.ErrorExists = true;
				return;
			}
			
			int countWelnozaTrendFiles = FileInfoWelnoza.Length;
			bb.Invoke(10);

			ISeanceFileInfo[] FileInfoCam;
			if (!ReadSeanceInfo(di, seanceID, "inspections", out FileInfoCam))
			{
				dataObject.ErrorExists = true;
				return;
			}

			int countCamTrendFiles = FileInfoCam.Length;

			bb.Invoke(15);

			// Initialize ParPercent
			double dPercent = 0;
			// The remaining 75 points are shared out per file and then doubled. For example, with
			// 2 inspection files and 1 trend file, 75 / 3 = 25, doubled to 50, so the value
			// reported after the first file is 15 + 50 = 65. With no files the step stays 0.
			if(countCamTrendFiles > 0 || countWelnozaTrendFiles > 0)
				dPercent = 75.0 / (countCamTrendFiles + countWelnozaTrendFiles);

			dPercent *= 2;

			double dParPercBeginWith = 15;

			// Cancellation through BLToCancelOperation and the m_fStop flag are checked before any
			// file is read and again after each file.
			bc.Invoke(out fCancelled);
			if (fCancelled)
			{
				return;
			}

			if (m_fStop)
			{
				return;
			}


			List<SeanceDO.FileDO> datas = new List<SeanceDO.FileDO>();


			foreach(ISeanceFileInfo info in FileInfoCam)

			{
				SeanceDO.FileDO data;
				// The bool result is ignored; a null data object is what marks a failed file here.
				ReadSeanceInspectionFile(
					di, seanceID, info, out data, fileCodePage, fileSystemID, cfg, null, ref fCancelled);

				if (data != null)
				{
					datas.Add(data);
				}
				else
				{
					// The failure is logged with the device path of the file in the message, and
					// the loop goes on to the next file.
					string msg = String.Format(ResourceLoaderStr.GetString("RTMsg_CannotReadInspectionData"), info.Path);
					ProcessErrorCode(di.LogicalNumber, di.DeviceName,
						"", new Exception(msg), m_CurrentActionType);

					dataObject.ErrorExists = true;
				}

				dParPercBeginWith += dPercent;
				bb.Invoke((int)dParPercBeginWith);

				bc.Invoke(out fCancelled);
				if (fCancelled)
				{
					return;
				}

				if (m_fStop)
				{
					return;
				}
			}

			// dataDone counts the rows already written to the shared trend file; each call gets it
			// as a starting offset and reports its own row count through dataRow.
			uint dataDone = 0;
			uint dataRow = 0;

		//Add File For Trend Data
			string filePathForTrends = "";
			Astd3TndFile3 TendsFile = null;
			// The shared trend file is created only when there are trend files. It carries the
			// device's logical number, GUID and name as its machine fields.
			if (countWelnozaTrendFiles > 0)
			{
				var fileCache = new FileCache(CacheMode.AutoClose);
				filePathForTrends = fileCache.GetTempFileNameInCache;
				TendsFile = new Astd3TndFile3(Astd3DataFileTypes.SeanceTrends);
				TendsFile.Open(filePathForTrends, E_ASTD3_FILE_OPEN_MODE.ASTD3FILE_OPEN_WRITE);
				TendsFile.CodePage = fileCodePage;
				TendsFile.SystemID = fileSystemID;
				TendsFile.MachineID = di.LogicalNumber;
				TendsFile.MachineUniqueID = di.DeviceGuid;
				TendsFile.MachineName = di.DeviceName;
			}
			for( int i = 0; i < countWelnozaTrendFiles; i++ )
			{
				SeanceDO.FileDO dataGr;

				// Every trend file is appended to the same TendsFile, so the calls must run in
				// index order with dataDone brought up to date between them.
				ReadDeviceSeanceTrendData(
											di,
											FileInfoWelnoza[i],
											seanceID,
											trendConverterCfg,
											out dataGr, // 080509
											dataDone,
											out dataRow,
											fileCodePage,
											fileSystemID,
											cfg,
											TendsFile,
											i,countWelnozaTrendFiles,
											null, ref fCancelled);

				// The rows from this file are added to the offset before the next file is read;
				// for example, 120 rows followed by 80 rows gives an offset of 200 for the third
				// file.
				dataDone += dataRow;

				if (dataGr==null)
				{
					dataObject.ErrorExists = true;
				}

				dParPercBeginWith += dPercent;
				bb.Invoke((int)dParPercBeginWith);

				// The result is added only on the last index, and it points at the shared file, so
				// the session gets one trend FileDO for all trend files.
				if( i == countWelnozaTrendFiles - 1 )
				{
					if (dataGr != null)
					{
						dataGr.FilePath = filePathForTrends;
						datas.Add(dataGr);
						}
					else
					{
						dataObject.ErrorExists = true;
						string msg = String.Format(ResourceLoaderStr.GetString("RTMsg_CannotReadTrendData"),
							FileInfoWelnoza[i].Path);
						ProcessErrorCode(di.LogicalNumber, di.DeviceName,
							"", new Exception(msg), m_CurrentActionType);
					}

					// The shared trend file is closed only on the last iteration. If closing
					// fails, the error is logged and the file is deleted.
					try
					{
						if (TendsFile != null)
						{
							TendsFile.Close();
						}
					}
					catch (Exception err)
					{
						ProcessErrorCode(di.LogicalNumber, di.DeviceName,"",err,m_CurrentActionType);

						try
						{
							if (File.Exists(filePathForTrends))
							{
								File.Delete(filePathForTrends);
							}
						}
						catch (Exception) { }
					}
				}

				bc.Invoke(out fCancelled);
				if (fCancelled)
				{
					return;
				}

				if( m_fStop )
				{
					return;
				}

			}

			// Files is assigned only when the method gets this far; every early return leaves it
			// unset.
			dataObject.Files = datas.ToArray();
			}
			finally
			{
				// Runs on every return and exception, so the ParamsED thread is always resumed
				// after the suspend at the top.
				ResumeParamsEDThread();
			}
		}

		/// <summary>
		/// Errors are returned through dataObject instead of being thrown; dataObject stays null
		/// when the delete succeeds. Nothing happens if the driver is not working.
		/// </summary>
		private void DeleteSeance(Guid deviceGuid, string seanceID, out VDSrvException dataObject, out bool fCancelled)
		{
			dataObject = null;
			fCancelled = false;
			bool fRes = false;

			SuspendParamsEDThread();

			DriverItem di = GetDeviceDriver(deviceGuid, "RTMsg_CannotSeanceWork", false);
			if (di.IsWorking)
			{
				IAstdDevOperation op = null;
				try
				{
					di.Driver.GetOperation((uint)DriEm.DELETE_SEANCE, out op);
					uint dummyDwUsedCmd = 0;
					// The session ID is passed to Initialize as a single string, not as an array.
					op.Initialize(null, seanceID, out dummyDwUsedCmd);
				}
				catch (System.Runtime.InteropServices.COMException err)
				{
					dataObject = ProcessErrorCode(di.LogicalNumber, di.DeviceName, "", err, m_CurrentActionType);
					fRes = true;
				}
				catch (SCADADriverException e)
				{
					dataObject = ProcessErrorCode(di.LogicalNumber, di.DeviceName, "", e, m_CurrentActionType);
					fRes = true;
				}

				if (!fRes)
				{
					try
					{
						// The data request runs only for its effect; its result is ignored.
						GetOperationDataObject(di, op, null, new PartialPercent(0.0, 1.0), ref fCancelled);
					}
					catch (System.Runtime.InteropServices.COMException err)
					{
						// A COM error with this code is not reported, so dataObject stays null and
						// the call counts as a success.
						if (err.ErrorCode != unchecked((int)0xEE0B0009))
						{
							dataObject = ProcessErrorCode(di.LogicalNumber, di.DeviceName, "", err, m_CurrentActionType);
						}
					}
					catch (Exception err)
					{
						dataObject = ProcessErrorCode(di.LogicalNumber, di.DeviceName, "", err, m_CurrentActionType);
					}
				}

				if (op != null)
				{
					op.Finalize();
					_ReleaseObject(op);
				}
			}

			// Resumes the ParamsED thread that was suspended near the top of the method.
			ResumeParamsEDThread();
		}

		public void GetSeanceList(ClientHandler currentClientHandler, Guid deviceGuid,
			SeanceDescriptionDO.SystemID_ForSeance programId,
			bool suspendParamsEDThread, out SeanceDescriptionDO[] dataObject, out bool fCancelled)
		{
			// Lock and Unlock bracket the worker in try/finally, so the lock is released even when
			// CheckState or the worker throws. The other public entry points below follow the same
			// pattern with their own action types.
			Lock(currentClientHandler, BLActionType.SeanceList);
			try
			{
				CheckState();
				_GetSeanceList(deviceGuid, programId, suspendParamsEDThread, out dataObject, out fCancelled);
			}
			finally
			{
				Unlock();
			}
		}

		/// <summary>
		/// The public overload adds locking and the state check around the private ReadSeanceData
		/// of the same name.
		/// </summary>
		public void ReadSeanceData(ClientHandler currentClientHandler, Guid deviceGuid, string seanceID, ITrendConverterCfg trendConverterCfg,
			uint fileCodePage, ASTD3_SYSTEM_ID fileSystemID, out SeanceDO dataObject, out bool fCancelled)
		{
			Lock(currentClientHandler, BLActionType.SeanceData);
			try
			{
				CheckState();
				ReadSeanceData(deviceGuid, seanceID, trendConverterCfg,
					fileCodePage, fileSystemID, out dataObject, out fCancelled);
			}
			finally
			{
				Unlock();
			}
		}

		#endregion Private methods

		public void GetInspectionFromCurrentSeanceData(
			ClientHandler currentClientHandler,
			DeviceFileMetaDataDO deviceFileMetaData,
			List<UInt16> vibroChannels,
			out OrbitDO dataObject, out bool fCancelled
			)
		{
			// dataObject is set before Lock, so the out parameter has a value even when Lock
			// throws.
			dataObject = null;
			Lock(currentClientHandler, BLActionType.InspectionCurrentSeance);
			try
			{
				CheckState();
				// The validated channels are passed on as a string, and the channel count is
				// converted to UInt16, which throws OverflowException above 65535.
				string validCannels = ValidateOrbitInputData(deviceFileMetaData.DeviceID, vibroChannels);
				GetInspectionFromCurrentSeanceDataFromDevice(
					deviceFileMetaData,
					validCannels,
					Convert.ToUInt16(vibroChannels.Count),
					out dataObject, out fCancelled);
			}
			finally
			{
				Unlock();
			}
		}

		/// <summary>
		/// Reads inspection data for the given file of the current session through an orbit
		/// converter. A failed read and any COM or driver error are thrown as VDSrvException. The
		/// finally block releases the converter and resumes the ParamsED thread in every case.
		/// </summary>
		private void GetInspectionFromCurrentSeanceDataFromDevice(
			DeviceFileMetaDataDO deviceFileMetaData,
			String channels,
			UInt16 channelCnt,
			out  OrbitDO dataObject, out bool fCancelled
			)
		{
			dataObject = null;
			fCancelled = false;

			DriverItem di = GetDeviceDriver(
				deviceFileMetaData.DeviceID,
				"RTMsg_CannotGetInspectionDataFromCurrentSeance", true);

			IAstdDevConverter conv = null;
			try
			{
				SuspendParamsEDThread();

				OrbitDO.ConversionTypes conversionType = OrbitDO.ConversionTypes.Default;
				// Only CAM inspection devices get a Converter1410Orbit and the Device1410
				// conversion type; every other type keeps the default conversion and a null
				// converter.
				if (di.DeviceType == DataSourceTypes.CAMInspectTypes)
				{
					conv = new Converter1410Orbit(di.LogicalNumber, channels);
					conversionType = OrbitDO.ConversionTypes.Device1410;
				}

				InitializeOrbitConverter(conv, di, new OrbitCOM_DO(conversionType), channelCnt);

				bb.Invoke(20);

				// BLProgressChanged subscribers receive 20 before the read, and this
				// PartialPercent goes with the read.
				PartialPercent parPercent = new PartialPercent(100.0, 20);
				object DataObj;
				// This overload takes the full file name and the device file type converted from
				// the inspection data type, not an ISeanceFileInfo.
				if (!ReadDeviceSeanceFileData(
									di,
									conv,
									deviceFileMetaData.FullFileName,
									BusinessLogic.ConverterTypes.ConvertInspectionDataTypesToDevFileType(deviceFileMetaData.InspectionDataType),
									deviceFileMetaData.SeanceID,
									out DataObj,
									typeof(OrbitCOM_DO),
									parPercent,
									ref fCancelled
									))
				{
					string err = string.Format(
						ResourceLoaderStr.GetString("RTMsg_CannotPerformOperationEx"),
						_GetActionName(m_CurrentActionType));

					string mess = string.Format(ResourceLoaderStr.GetString("RTMsg_NoDriverDataObject"),
						di.DeviceGuid.ToString());

					string recom = ResourceLoaderStr.GetString("RTMsg_TryPerformOperationLater");

					// This throw is not one of the caught exception types, so it goes straight to
					// the caller after the finally block runs.
					_ThrowError(err, mess, recom, m_CurrentClientHandler,
								typeof(VDSrvException),
								MessageType.RecError,
								DetailType.Minimum);
            }

			
				// The converter's result is cast to OnlineDeviceInspectionDO before it is stored
				// as the OrbitDO result.
				dataObject = (OnlineDeviceInspectionDO)(DataObj);
			}
			catch (System.Runtime.InteropServices.COMException comErr)
			{
				// COM and driver errors are logged through ProcessErrorCode and its VDSrvException
				// is thrown, so callers see a single exception type.
				var exc = ProcessErrorCode(di.LogicalNumber, di.DeviceName, comErr, m_CurrentActionType);
				throw exc;
			}
			catch (SCADADriverException scEx)
			{
				VDSrvException exc = ProcessErrorCode(di.LogicalNumber, di.DeviceName, scEx, m_CurrentActionType);
				throw exc;
			}
			finally
			{
				// The converter is finalized and released only if one was created.
				if (conv != null)
				{
					((IOrbitConverterInit)conv).Finalize();
					_ReleaseObject(conv);
				}

				ResumeParamsEDThread();
			}
		}

		/// <summary>
		/// Errors from the delete come back through dataObject; only Lock, CheckState or
		/// GetDeviceDriver can throw from here.
		/// </summary>
		public void DeleteSeance(ClientHandler currentClientHandler, Guid deviceGuid, string seanceID, out VDSrvException dataObject, out bool fCancelled)
		{
			Lock(currentClientHandler, BLActionType.SeanceDelete);
			try
			{
				CheckState();
				DeleteSeance(deviceGuid, seanceID, out dataObject, out fCancelled);
			}
			finally
			{
				Unlock();
			}
		}

		/// <summary>
		/// Stops the session on the first working driver and also disposes the device file metadata
		/// reader.
		/// </summary>
		public void StopSeance(ClientHandler currentClientHandler, out VDSrvException dataObject, out bool fCancelled)
		{
			Lock(currentClientHandler, BLActionType.StopSeance);
			try
			{
				CheckState();
				StopSeanceOnDevice(out dataObject, out fCancelled);
			}
			finally
			{
				Unlock();
			}
		}

		/// <summary>
		/// The four codes from sd are sent to the first working driver to start a session there.
		/// </summary>
		public void StartSeance(ClientHandler currentClientHandler, ASTD3_AGREGATE_ID_FOR_SEANSE sd,
			out VDSrvException dataObject, out bool fCancelled)
            {
            Lock(currentClientHandler, BLActionType.StartSeance);
            try
            {
                CheckState();
                StartSeanceOnDevice(sd, out dataObject, out fCancelled);
            }
            finally
            {
                Unlock();
            }
		}


		/// <summary>
		/// Takes a needEDStop flag that the worker receives.
		/// </summary>
		public void GetExecutingSeance(ClientHandler currentClientHandler, Guid deviceGuid,
			SeanceDescriptionDO.SystemID_ForSeance programId, bool needEDStop, out SeanceDescriptionDO dataObject, out bool fCancelled)
		{
			Lock(currentClientHandler, BLActionType.ExecutingSeance);
			try
			{
                // CheckState runs inside the inner try, so a NotRunningSeanceException from it is
                // handled the same way as one from the worker.
                try
				{
				CheckState();
                dataObject = null;
                fCancelled = false;
				GetExecutingSeance(deviceGuid, programId, needEDStop, out dataObject, out fCancelled);
			}
				catch (NotRunningSeanceException )
				{
					// No running session is not an error: the caller gets a new
					// SeanceDescriptionDO for the program ID and fCancelled is false.
					dataObject = new SeanceDescriptionDO(programId);
					fCancelled = false;
		}
			}
			finally
			{
				Unlock();
			}
		}

		/// <summary>
		/// The worker receives the device, program and start time and fills in a single trend
		/// object.
		/// </summary>
		public void GetSlowTrendsFromDevice(ClientHandler currentClientHandler, Guid deviceGuid,
			SeanceDescriptionDO.SystemID_ForSeance programId, DateTime beginTime, out RTWelnozaTrendsDO trendObject)
		{
			Lock(currentClientHandler, BLActionType.DeviceSlowTrends);
			try
			{
				CheckState();
				GetSlowTrendsFromDevice(deviceGuid, programId, beginTime, out trendObject);
			}
			finally
			{
				Unlock();
			}
		}


		#region Seance start and stop

		/// <summary>
		/// Errors are stored in dataObject instead of thrown. If no driver is working, nothing is
		/// sent and dataObject stays null.
		/// </summary>
		private void StartSeanceOnDevice(ASTD3_AGREGATE_ID_FOR_SEANSE sd, out VDSrvException dataObject, out bool fCancelled)
			{
			dataObject = null;
			fCancelled = false;

			SuspendParamsEDThread();

				// The break at the end of the working branch means only the first working driver
				// in m_DriverList gets the command.
				foreach (DriverItem di in m_DriverList)
				{
					if (di.IsWorking)
					{
							uint dummyDwGrantCnt = 0;      
                            uint dummyDwUsedCmd = 0;
                            IAstdDevOperation op = null;

						try
						{
						var step = E_ASTDDEV_CMD_STEP_TYPE.ASTDDEVCMD_START;
						di.Driver.GetOperation((uint)DriEm.START_SEANCE, out op);
						// The order of the codes matters to the device: organization, plant,
						// workshop, machine.
						uint[] code = new uint[4];
						code[0] = sd.OrganizationCode;
						code[1] = sd.PlantCode;
							code[2] = sd.WorkShopCode;
							code[3] = sd.MachineCode;

							// Initialize returns a grant count through its out parameter, and that
							// count is then passed to RequestData with the start step.
							op.Initialize(null, code, out dummyDwGrantCnt);
							op.RequestData(step, dummyDwGrantCnt, out dummyDwUsedCmd);
						}
							catch (System.Runtime.InteropServices.COMException err)
							{
							VDSrvException exc = ProcessErrorCode(di.LogicalNumber, di.DeviceName, err, m_CurrentActionType);
							dataObject = exc;
						}
							catch (Exception err)
							{
							dataObject = ProcessErrorCode(di.LogicalNumber, di.DeviceName, "", err, m_CurrentActionType);
						}
							if (op != null)
							{
							op.Finalize();
							_ReleaseObject(op);
						}

						// Cancellation is checked only after the command, so it cannot stop a
						// command that has already been sent.
						bc.Invoke(out fCancelled);
						break;
						}
					}
				ResumeParamsEDThread();
			}

		/// <summary>
		/// Works like StartSeanceOnDevice but sends the stop operation with no arguments. Only COM
		/// exceptions are caught here.
		/// </summary>
		private void StopSeanceOnDevice(out VDSrvException dataObject, out bool fCancelled)
			{
			dataObject = null;
			fCancelled = false;

			SuspendParamsEDThread();

			foreach (DriverItem di in m_DriverList)
				{
				if (di.IsWorking)
					{
						uint dummyDwGrantCnt = 0;
						uint dummyDwUsedCmd = 0;
						IAstdDevOperation op = null;

						try
						{
							// The start step type is what is sent with the stop operation.
							var step = E_ASTDDEV_CMD_STEP_TYPE.ASTDDEVCMD_START;
							di.Driver.GetOperation((uint)DriEm.STOP_SEANCE, out op);
							op.Initialize(null, null, out dummyDwGrantCnt);
							op.RequestData(step, dummyDwGrantCnt, out dummyDwUsedCmd);
						}
						catch (System.Runtime.InteropServices.COMException err)
						{
						dataObject = ProcessErrorCode(di.LogicalNumber, di.DeviceName, err, m_CurrentActionType);
					}
						if (op != null)
						{
						op.Finalize();
						_ReleaseObject(op);
					}

					// As with the start command, only the first working driver is used, and
					// cancellation is read after the command.
					bc.Invoke(out fCancelled);
					break;
				}
			}

			// The reader is disposed after the stop and the field is set to null, so a second stop
			// does not dispose it again.
			if (m_DeviceFileMetaDataReader != null)
			{
				m_DeviceFileMetaDataReader.Dispose();
				m_DeviceFileMetaDataReader = null;
			}

			// Resumes the ParamsED thread that was suspended near the top of the method.
			ResumeParamsEDThread();
		}

		#endregion
	}

}
