/*
 * Saves a chosen set of orbit inspections to the database one at a time, reporting progress and
 * results to the client. For each orbit it gets the channel properties of the orbit's device,
 * converts the inspection to a temporary data file, runs a store operation that loads the file and
 * returns machine event IDs, deletes the file, then runs a calculation operation on those IDs. The
 * store and calculation steps are child operations started asynchronously; each has its own
 * ManualResetEvent that its completion handler sets, and the worker thread polls that event while
 * forwarding a stop request as Cancel. Identifiers of orbits that pass both steps are collected
 * and handed out by GetResult. The shared inspection metadata provider is cleared before the loop
 * and again in the finally block, however the loop ends.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zenledor.VDFObjects;
using Zenledor.VDEFacade;
using Zenledor.VDEConnectivity;
using System.Threading;
using Astd3DataFileLib;
using Zenledor.VDESrv.Operations.StoreInspection2DB;
using System.IO;
using System.Runtime.InteropServices;

namespace Zenledor.VDESrv.RT
{
    internal class SaveSelectedOrbitsOperation : RTBaseOperation
    {
        /// <summary>
        /// Code page passed both to the system ID lookup and to the inspection-to-file conversion,
        /// so the two use the same text encoding.
        /// </summary>
        private const uint WIN_1251 = 1251;
        /// <summary>
        /// Milliseconds between checks for child completion or a stop request, and the pause before
        /// a temporary file is deleted.
        /// </summary>
        private const int WAIT_INTERVAL = 250;
        private readonly List<OrbitDO> m_OrbitsToSave;
        /// <summary>
        /// Filled only for orbits whose store and calculation both succeeded; GetResult returns
        /// this list.
        /// </summary>
        private readonly List<Guid> m_SavedOrbitIds;

        /// <summary>
        /// Created anew by each _StoreInspectionData call and set by OnStoreInspectionDataCompleted
        /// once the store child operation finishes.
        /// </summary>
        private ManualResetEvent m_StoreInspectionDataEvent;
        private OperationAsyncCompletedEventArgs m_StoreInspectionCompletedEventArgs;

        private ManualResetEvent m_CalcInspectionDataEvent;
        private OperationAsyncCompletedEventArgs m_CalcInspectionCompletedEventArgs;

        private Guid m_MachineID;

        public SaveSelectedOrbitsOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, List<OrbitDO> orbitsToSave, Guid machineID) :
            base(parentOperation, contextObject)
        {
            m_OrbitsToSave = orbitsToSave;
            m_MachineID = machineID;

            // The activity name reported with progress is the same localized operation name.
            m_OperationName = ResourceLoaderStr.GetString("RTOpName_SaveSelectedOrbitsData");
            m_ActivityName = m_OperationName;
            m_OperationAction = OperationActionType.DataWrite;
            // The operation requests a write block and write rights because it adds inspection
            // data to the database.
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForWrite;
            m_CurrentHandler.Rights = ReqRights.W;
            m_SavedOrbitIds = new List<Guid>();
            // Progress is reported by this operation itself through SendProgress in
            // DoOperationBody.
            m_AccessToInnerProgressChangedEvent = false;
        }

        /// <summary>
        /// Builds a report-and-log server exception and reports it without throwing, so processing
        /// goes on after the message.
        /// </summary>
        private void _ReportMessage(string message, string reason, string recommendation, string source, ClientHandler clientHandler, DetailType detailType, MessageType messageType)
        {
            string clientName = clientHandler == null ? "" : clientHandler.ClientName;
            VDSrvException srvEx = new VDSrvException(clientName, m_ContextObject.DBName, m_OperationName,
                messageType, 0, source, message, reason, recommendation, ReportType.ReportAndLog, detailType);
            VDException.Report(srvEx);
        }

        /// <summary>
        /// Builds the same exception as _ReportMessage but throws it; note that messageType comes
        /// before detailType here, the reverse of _ReportMessage.
        /// </summary>
        private void _ThrowError(string message, string reason, string recommendation, string source, ClientHandler clientHandler, MessageType messageType, DetailType detailType)
        {
            string clientName = clientHandler == null ? "" : clientHandler.ClientName;
            VDSrvException srvEx = new VDSrvException(clientName, m_ContextObject.DBName, m_OperationName,
                messageType, 0, source, message, reason, recommendation, ReportType.ReportAndLog, detailType);
            throw srvEx;
        }

        /// <summary>
        /// Runs GetSystemIDOperation synchronously for the machine given to the constructor and
        /// returns its result cast to ASTD3_SYSTEM_ID.
        /// </summary>
        private ASTD3_SYSTEM_ID _GetSystemID(uint codePage)
        {
            object result = null;
            GetSystemIDOperation getSystemIDOperation = new GetSystemIDOperation(this, m_ContextObject, m_MachineID, (int)codePage);
            getSystemIDOperation.Initialize(m_Dispatcher, m_CurrentHandler.CurrentClientHandler);
            getSystemIDOperation.ExecuteOperation(null);
            getSystemIDOperation.GetResult(out result);
            getSystemIDOperation.Dispose();

            return (ASTD3_SYSTEM_ID)result;
        }

        /// <summary>
        /// Returns true only when the business logic reports no conversion error; fileName then
        /// names the temporary file the store step reads.
        /// </summary>
        private bool _ConvertInspectionToFile(OrbitDO orbitToConvert, ChannelPropertyRepository channelPropertyProvider, out string fileName, out bool fCancelled)
        {
            fileName = "";
            bool isError = false;
            fCancelled = false;
            OnlineDeviceInspectionDO onlineDeviceInspection = orbitToConvert as OnlineDeviceInspectionDO;
            // Only online device inspections can be converted; any other orbit is reported as an
            // application error with its local time and skipped, with no file created.
            if (onlineDeviceInspection == null)
            {
                string reason = string.Format(ResourceLoaderStr.GetString("RTMsg_SaveSelectedOrbits_ConvertingError"), orbitToConvert.DateTime.ToLocalTime());
                _ReportMessage(reason, "", "", m_OperationName, m_CurrentHandler.CurrentClientHandler,
                    DetailType.DescriptionReason, MessageType.ApplicationError);
                return false;
            }

            // The system ID is requested again for every orbit converted.
            ASTD3_SYSTEM_ID systemID = _GetSystemID(WIN_1251);
            m_BusinessLogic.ConvertInspectionDataToFile(m_CurrentHandler.CurrentClientHandler, WIN_1251, systemID, orbitToConvert, channelPropertyProvider, out fileName, out isError, out fCancelled);
            return (!isError);
        }

        /// <summary>
        /// Stores the arguments before setting the event, so the waiting loop reads the completion
        /// arguments of this run.
        /// </summary>
        private void OnStoreInspectionDataCompleted(object sender, OperationAsyncCompletedEventArgs e)
        {
            m_StoreInspectionCompletedEventArgs = e;
            m_StoreInspectionDataEvent.Set();
        }

        private List<Guid> _StoreInspectionData(string fileName, out bool fErrorExists)
        {
            List<Guid> machineEventIDList = null;
            fErrorExists = false;

            // The constructor fills machineEventIDList through an out parameter; that value is
            // what a cancelled store returns.
            StoreInspection2DBOperation operation = new StoreInspection2DBOperation(this, m_ContextObject, fileName, "", out machineEventIDList, 0, 0);
            OperationCompletedEventHandler handler = OnStoreInspectionDataCompleted;

            try
            {
                // Связываем прерыватель и обработчик
                operation.Initialize(m_Dispatcher, m_CurrentHandler.CurrentClientHandler);
                // The handler is attached and the event created before Start, so a completion
                // arriving right after Start finds both in place.
                operation.OperationCompleted += handler;
                m_StoreInspectionDataEvent = new ManualResetEvent(false);
                OperationHandler activeOp = operation.Start(null);
                // A null handler from Start means the child could not run; this throws a
                // warning-level exception that reaches DoOperationBody's catch.
                if (activeOp == null)
                {
                    string reason = string.Format(ResourceLoaderStr.GetString("RTMsg_CannotPerformOperationEx"),
                        ResourceLoaderStr.GetString("StoreInspectionDataOperation"));
                    _ThrowError(reason, "",
                        "", m_OperationName, m_CurrentHandler.CurrentClientHandler, MessageType.Warning, DetailType.DescriptionReason);
                }

                // Waits in 250 ms steps; while this operation is stopped, Cancel is called on the
                // child at every step until it completes.
                while (!m_StoreInspectionDataEvent.WaitOne(WAIT_INTERVAL, true))
                {
                    if (IsStopped())
                    {
                        operation.Cancel();
                    }
                }
                // Если произошла ошибка - поднять ее на уровень выше.
                if (m_StoreInspectionCompletedEventArgs.Error != null)
                {
                    // A child error is rethrown wrapped, which ends the whole save in
                    // DoOperationBody's catch rather than skipping one orbit.
                    throw new VDSrvException(m_StoreInspectionCompletedEventArgs.Error);
                }
                if (m_StoreInspectionCompletedEventArgs.Cancelled)
                {
                    return machineEventIDList;
                }

                object inspectionDataResult;
                // Получим результат
                operation.GetResult(out inspectionDataResult);
                // The store result supplies both the event IDs for the calculation step and a flag
                // telling whether the data held errors.
                StoreInspectionResult result = (StoreInspectionResult)inspectionDataResult;
                machineEventIDList = result.MachineEventIDListForSend;
                fErrorExists = result.ErrorExists;
                return machineEventIDList;
            }
            finally
            {
                // Unsubscribing before Dispose keeps a disposed child from holding a reference to
                // this operation through the handler.
                operation.OperationCompleted -= handler;
                operation.Dispose();
            }
        }

        private void OnCalcInspectionDataCompleted(object sender, OperationAsyncCompletedEventArgs e)
        {
            m_CalcInspectionCompletedEventArgs = e;
            m_CalcInspectionDataEvent.Set();
        }

        /// <summary>
        /// Same start, poll and cancel pattern as _StoreInspectionData, but for the calculation
        /// child; a cancelled calculation returns the initial true.
        /// </summary>
        private bool _CalcInspectionData(List<Guid> machineEventIDList)
        {
            bool result = true;

            CalcInspectionDataOperation operation = new CalcInspectionDataOperation(this, m_ContextObject, machineEventIDList, true);
            OperationCompletedEventHandler handler = OnCalcInspectionDataCompleted;

            try
            {
                operation.Initialize(m_Dispatcher, m_CurrentHandler.CurrentClientHandler);
                operation.OperationCompleted += handler;
                m_CalcInspectionDataEvent = new ManualResetEvent(false);
                OperationHandler activeOp = operation.Start(null);
                if (activeOp == null)
                {
                    string reason = string.Format(ResourceLoaderStr.GetString("RTMsg_CannotPerformOperationEx"),
                        ResourceLoaderStr.GetString("CalcInspectionDataOperation"));
                    _ThrowError(reason, "",
                        "", m_OperationName, m_CurrentHandler.CurrentClientHandler, MessageType.Warning, DetailType.DescriptionReason);
                }

                while (!m_CalcInspectionDataEvent.WaitOne(WAIT_INTERVAL, true))
                {
                    if (IsStopped())
                    {
                        operation.Cancel();
                    }
                }
                // Если произошла ошибка - поднять ее на уровень выше.
                if (m_CalcInspectionCompletedEventArgs.Error != null)
                {
                    throw new VDSrvException(m_CalcInspectionCompletedEventArgs.Error);
                }
                if (m_CalcInspectionCompletedEventArgs.Cancelled)
                {
                    return result;
                }

                object calcResult;
                // Получим результат
                operation.GetResult(out calcResult);
                // The calculation child reports success as a boolean result.
                result = (bool)calcResult;
            }
            finally
            {
                operation.OperationCompleted -= handler;
                operation.Dispose();
            }

            return result;
        }

        /// <summary>
        /// Runs GetPropertyOperation synchronously for one device number; the using block disposes
        /// the child once its result is read.
        /// </summary>
        private ChannelPropertyRepository _GetPropertyRepository(uint deviceNumber)
        {
            object result = null;
            using (GetPropertyOperation getPropertyOperation = new GetPropertyOperation(this, m_ContextObject, m_MachineID, deviceNumber))
            {
                getPropertyOperation.Initialize(m_Dispatcher, m_CurrentHandler.CurrentClientHandler);
                getPropertyOperation.ExecuteOperation(null);
                getPropertyOperation.GetResult(out result);
            }

            return (ChannelPropertyRepository)result;
        }

        protected override void DoOperationBody(out bool fCancelled)
        {
            fCancelled = false;

            // An empty selection returns at once with no start or end message and no cancel flag.
            if (m_OrbitsToSave.Count.Equals(0))
            {
                return;
            }

            DBMetaProvider inspectionMetaDataProvider = null;
            try
            {
                // Из менеджера данных получим провайдер для Измерений
                inspectionMetaDataProvider = m_ContextDataManage.MetaDataForInspections;
                // Cleared before use so metadata left from earlier work does not mix with this
                // save.
                inspectionMetaDataProvider.Clear();

                m_IsHaveResults = false;
                string reason = ResourceLoaderStr.GetString("RTMsg_SaveSelectedOrbits_BeginOperation");
                _ReportMessage(reason, "", "", m_OperationName, m_CurrentHandler.CurrentClientHandler,
                    DetailType.DescriptionReason, MessageType.Information);

                string fileName = "";
                bool fErrorExists = false;
                List<Guid> machineEventIDList = null;
                List<bool> hasError = new List<bool>(m_OrbitsToSave.Count);
                // Caches channel properties per device number; for orbits on devices 3, 3 and 5,
                // only two property lookups run.
                Dictionary<uint, ChannelPropertyRepository> deviceProps = new Dictionary<uint, ChannelPropertyRepository>();
                // Counts successful orbits only and drives the progress percentage.
                int count = 1;
                foreach (OrbitDO orbit in m_OrbitsToSave)
                {
                    // Read properties
                    uint deviceNum = ((OnlineDeviceInspectionDO)orbit).DeviceNumber;

                    if (!deviceProps.ContainsKey(deviceNum))
                    {
                        deviceProps.Add(deviceNum, _GetPropertyRepository(deviceNum));
                    }

                    // Сначала пытаемся конвертировать во внутренний формат
                    bool isConverted = _ConvertInspectionToFile(orbit, deviceProps[deviceNum], out fileName, out fCancelled);
                    // A failed conversion is skipped without adding an entry to hasError.
                    if (!isConverted)
                    {
                        continue;
                    }

                    try
                    {
                        // Checked after conversion; if stopped, the loop ends, but the finally
                        // block still deletes the file just created.
                        if (IsStopped())
                        {
                            break;
                        }
                        machineEventIDList = null;
                        // Нормализуем сырые данные из файла
                        fErrorExists = false;
                        machineEventIDList = _StoreInspectionData(fileName, out fErrorExists);
                        // A store with data errors skips the calculation; the file is still
                        // deleted by the finally block.
                        if (fErrorExists)
                        {
                            hasError.Add(true);
                            continue;
                        }
                    }
                    finally
                    {
                        // Начитали/не начитали, но файл в любом случае удалить.
                        if (File.Exists(fileName))
                        {
                            // Waits 250 ms before deleting the file just read by the store step.
                            Thread.Sleep(WAIT_INTERVAL);
                            File.Delete(fileName);
                        }
                    }

                    // Вычислим результаты Измерений
                    bool isCalculated = _CalcInspectionData(machineEventIDList);
                    if (!isCalculated)
                    {
                        hasError.Add(true);
                        continue;
                    }

                    m_SavedOrbitIds.Add(orbit.DOIdentifier);
                    // Integer percentage of successes over all selected orbits: with 3 orbits all
                    // saved, the reports are 33, 66 and 100; skipped or failed orbits lower the
                    // final value.
                    SendProgress((count++ * 100) / m_OrbitsToSave.Count, m_AsyncOperation, m_ActivityName);

                    reason = string.Format(ResourceLoaderStr.GetString("RTMsg_SaveSelectedOrbits_SelectedOrbitSaved"), orbit.DateTime.ToLocalTime());
                    _ReportMessage(reason, "", "", m_OperationName, m_CurrentHandler.CurrentClientHandler,
                                        DetailType.DescriptionReason, MessageType.Information);

                    hasError.Add(false);
                    m_IsHaveResults = true;
                    if (IsStopped())
                    {
                        break;
                    }
                }
                // необходимоe, чтобы SendProgress успел думать до конца
                Thread.Sleep(1000);
                // The cancel flag reflects only the stop state at the end, replacing any value the
                // conversion step wrote.
                fCancelled = IsStopped();
                if (!IsStopped())
                {
                    reason = ResourceLoaderStr.GetString("RTMsg_SaveSelectedOrbits_EndOperation");
                    MessageType messageType = MessageType.Information;
                    bool isExistsError = false, isExistsGood = false;
                    // Folds the per-orbit outcomes into two flags that select the closing message
                    // and its severity; with no entries at all the plain end message is sent as
                    // Information.
                    foreach (bool hasErr in hasError)
                    {
                        isExistsError |= (!hasErr);
                        isExistsGood |= hasErr;
                    }
                    if (isExistsGood)
                    {
                        if (isExistsError)
                        {
                            reason = ResourceLoaderStr.GetString("RTMsg_SaveSelectedOrbits_EndOperationWithAnyError");
                            messageType = MessageType.Warning;
                        }
                        else
                        {
                            reason = ResourceLoaderStr.GetString("RTMsg_SaveSelectedOrbits_EndOperationWithErrors");
                            messageType = MessageType.ApplicationError;
                        }
                    }
                    _ReportMessage(reason, "", "", m_OperationName, m_CurrentHandler.CurrentClientHandler,
                        DetailType.DescriptionReason, messageType);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including those rethrown from the child operations, is reported
                // for this client and database and the operation is marked cancelled.
                VDException.Report(ex, m_CurrentHandler.CurrentClientHandler.ClientName, m_ContextObject.DBName);
                fCancelled = true;
            }
            finally
            {
                // Обязательно очистить его от данных
                if (inspectionMetaDataProvider != null)
                {
                    // Runs on every exit path, including return-free ends after exceptions, so the
                    // provider is left empty.
                    inspectionMetaDataProvider.Clear();
                }
            }
        }

        /// <summary>
        /// Reports the cancellation and still marks results as available, so the orbit IDs saved
        /// before the stop can be read.
        /// </summary>
        protected override void OnCancelled()
        {
            string reason = string.Format(ResourceLoaderStr.GetString("RTMsg_SaveSelectedOrbits_CancelOperation"));
            _ReportMessage(reason, "", "", m_OperationName, m_CurrentHandler.CurrentClientHandler,
                DetailType.DescriptionReason, MessageType.Information);
            m_IsHaveResults = true;
        }

        /// <summary>
        /// Hands out the live list of saved orbit identifiers; the method itself returns false.
        /// </summary>
        public override bool GetResult(out object Result)
        {
            Result = m_SavedOrbitIds;
            return false;
        }
    }
}
