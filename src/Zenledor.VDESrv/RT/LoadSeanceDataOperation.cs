/*
 * Imports one device seance into the database as a single write operation that runs up to four
 * child operations, one after another, on the worker thread. It reads the seance data through a
 * child read operation, then passes the files of type BearFaultFile to the inspection store
 * operation one file at a time. The machine-event IDs collected there go to the calculation
 * operation, and files of type DataFileASTD2 are then stored synchronously. The asynchronous
 * children are awaited through one shared completion event and one shared event-args field, so
 * they must never overlap. Each step's error flag is OR-ed into m_fErrorExists, which GetResult
 * reports, and the seance files are deleted at the end.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Threading;
using Zenledor.VDEFacade;
using System.IO;
using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon;
using Zenledor.VDESrv.Operations.StoreInspection2DB;

namespace Zenledor.VDESrv.RT
{
    /// <summary>
    /// Импортирует всю сеансовую информцию в БД и формирует выступ сеанса.
    /// </summary>
    internal class LoadSeanceDataOperation : BaseOperation
    {
        /// <summary>
        /// Интервал ожиданий ответа от дочерних операций
        /// </summary>
        private const int WAIT_INTERVAL = 250;
        /// <summary>
        /// Процент операции, который будет выполнен после чтения файлов
        /// </summary>
        private const float PROGRESS_READ = 40f;
        /// <summary>
        /// Процент операции, который будет выполнен после сохранения данных в БД
        /// </summary>
        private const float PROGRESS_STORE_INSP = 20f;
        /// <summary>
        /// Процент операции, который будет выполнен после расчета данных в БД
        /// </summary>
        private const float PROGRESS_CALC_INSP = 20f;
        /// <summary>
        /// Процент операции, который будет выполнен после загрузки трендовых файлов через еВорду
        /// </summary>
        private const float PROGRESS_STORE_TRND = 20f;

        /// <summary>
        /// Текущая операция (для подсчета прогресса)
        /// </summary>
        private CurrentOperationEnum m_CurrentOperation;

        /// <summary>
        /// Kept from DoOperation so that SendProgress, which child callbacks and the per-file loops
        /// both call, can post progress through the same asynchronous context.
        /// </summary>
        private AsyncOperation m_AsyncOperation;
        /// <summary>
        /// Recreated before each asynchronous child is started and set by OnSeanceDataCompleted;
        /// the waiting loops block on it.
        /// </summary>
        private ManualResetEvent m_SeanceDataEvent;
        /// <summary>
        /// Holds the completion arguments of the most recently finished child; it is read right
        /// after the event fires, before the next child is started.
        /// </summary>
        private OperationAsyncCompletedEventArgs m_SeanceDataCompletedEventArgs;
        /// <summary>
        /// Были ли ошибки при выполнении операции
        /// </summary>
        private bool m_fErrorExists;
       
        /// <summary>
        /// Seance identifier that is passed unchanged, together with m_DeviceGuid, to the read
        /// child operation.
        /// </summary>
        private readonly string m_SeanceID;
        /// <summary>
        /// Параметры запуска операции чтения сеансовых данных
        /// </summary>
        private readonly Guid m_DeviceGuid = Guid.Empty;
        
        
        /// <summary>
        /// Конструктор операции
        /// </summary>
        /// <param name="parentOperation">Родительская операция</param>
        /// <param name="contextObject">ContextObject, для которого производится запуск операции</param>
        /// <param name="deviceGuid">Идентификатор прибора</param>
        /// <param name="seanceID">Unique идентификатор сеанса</param>
        public LoadSeanceDataOperation(BaseOperation parentOperation, IDCObject_MainProperties contextObject, Guid deviceGuid, string seanceID)
            :
            base(parentOperation, contextObject)
        {
            // Both identifiers are stored only for ReadSeanceData; the later steps work from the
            // files that the read step returns.
            m_DeviceGuid = deviceGuid;
            m_SeanceID = seanceID;

            // The operation name doubles as the activity name and as the source text in reported
            // errors.
            m_OperationName = ResourceLoaderStr.GetString("RTOpName_LoadSeanceData");
            m_ActivityName = m_OperationName;
            // The operation writes data, so it asks for a write block on the context object and
            // write rights for the current handler.
            m_OperationAction = OperationActionType.DataWrite;
            m_CurrentHandler.RequestedBlockState = BlockState.BlockForWrite;
            m_CurrentHandler.Rights = ReqRights.W;
        }

        /// <summary>
        /// Фиксирует в БД информацию о сообщении
        /// </summary>
        /// <param name="message">Теркст сообщения</param>
        /// <param name="reason">Причина возникновения</param>
        /// <param name="recommendation">Рекомендации по устранению</param>
        /// <param name="source">Источник возникновения</param>
        /// <param name="clientHandler">Клиент</param>
        /// <param name="detailType">Тип описания</param>
        private void _ReportMessage(string message, string reason, string recommendation, string source, 
            ClientHandler clientHandler, DetailType detailType)
        {
            // A missing client handler is reported with an empty client name, so the report does
            // not fail on null.
            string clientName = clientHandler == null ? "" : clientHandler.ClientName;
            VDSrvException e = new VDSrvException(clientName, this.m_ContextObject.DBName, this.m_OperationName, MessageType.RuntimeError, 0,
                                        source, message, reason, recommendation, ReportType.OperationModeOnly, detailType);
            // Unlike _ThrowError, this only records the message and returns, so the caller keeps
            // running.
            VDException.Report(e);
        }
        /// <summary>
        /// Фиксирует в БД информацию об ошибке
        /// </summary>
        /// <param name="message">Теркст сообщения</param>
        /// <param name="reason">Причина возникновения</param>
        /// <param name="recommendation">Рекомендации по устранению</param>
        /// <param name="source">Источник возникновения</param>
        /// <param name="clientHandler">Клиент</param>
        /// <param name="messageType">Тип сообщения</param>
        /// <param name="detailType">Тип описания</param>
        private void _ThrowError(string message, string reason, string recommendation, string source,
            ClientHandler clientHandler, MessageType messageType, DetailType detailType)
        {
            // Builds the same kind of exception as _ReportMessage, but with a caller-chosen
            // message type, and throws it.
            string clientName = clientHandler == null ? "" : clientHandler.ClientName;
            VDSrvException e = new VDSrvException(clientName, this.m_ContextObject.DBName, this.m_OperationName, messageType, 0,
                                        source, message, reason, recommendation, ReportType.OperationModeOnly, detailType);
            // Control never returns to the caller, so code after a call to this method runs only
            // through the caller's finally blocks or catch handlers.
            throw e;
        }
       
        /// <summary>
        /// Выполняет операцию
        /// </summary>
        /// <param name="numberToCheck">Завершающее число для проверки отмены</param>
        /// <param name="asyncOp">AsyncOperation</param>
        protected override void DoOperation(int numberToCheck, AsyncOperation asyncOp)
        {
            // Stays null on the success path; Complete is always called in the outer finally, with
            // or without an exception.
            Exception exception = null;
            m_AsyncOperation = asyncOp;
            // Reset for each run because the flag is only ever OR-ed with new results and would
            // otherwise carry an old failure into this one.
            m_fErrorExists = false;
            try
            {
                // Results are marked as present only after the calculation step finishes without a
                // stop request.
                m_IsHaveResults = false;
                SeanceDO seanceDataObject = ReadSeanceData();
                // A null result means the read child was cancelled. In that case the run ends with
                // the error flag set and no files to delete, but Complete still runs through the
                // outer finally.
                if (seanceDataObject == null)
                {
                    m_fErrorExists = true;
                    return;
                }
                try
                {
                    if (!IsStopped())
                    {
                        // Errors reported while reading the seance are folded into the overall
                        // flag as well.
                        m_fErrorExists = m_fErrorExists || seanceDataObject.ErrorExists;
                        bool fErrorExists;
                        //-заполнить ошибки из файла в БД
                        SeanceDO.FileDO[] inspectionFiles = GetInpectionFiles(seanceDataObject);
                        // Returns the machine-event IDs gathered from every file stored before any
                        // stop request; an empty list makes the calculation step do nothing.
                        List<Guid> machineEventIDList = StoreInspectionData(inspectionFiles, out fErrorExists);
                        m_fErrorExists = m_fErrorExists || fErrorExists;

                        if (!IsStopped())
                        {
                            //-рассчитать ошибки в БД
                            CalcInspectionData(machineEventIDList, out fErrorExists);
                            m_fErrorExists = m_fErrorExists || fErrorExists;
                            if (!IsStopped())
                            {
                                // The trend step below does not affect this flag, so results count
                                // as present even when storing trends later fails.
                                m_IsHaveResults = true;
                            }
                        }

                        // The trend files are stored after the calculation step, even when the
                        // calculation step returned early because there were no IDs.
                        if (!IsStopped())
                        {
                            //сохранить в БД трендовую информацию
                            SeanceDO.FileDO[] trendFiles = GetTrendFiles(seanceDataObject);
                            StoreTrendData(trendFiles, out fErrorExists);
                            m_fErrorExists = m_fErrorExists || fErrorExists;
                        }
                    }
                }
                finally
                {
                    // Every file in the seance is deleted, including files of neither type, and
                    // this also happens when one of the steps throws after the read succeeded.
                    if (seanceDataObject.Files != null)
                    {
                        foreach (SeanceDO.FileDO fileDO in seanceDataObject.Files)
                        {
                            try
                            {
                                // A failed delete is ignored so that it cannot hide the result or
                                // the exception of the import steps.
                                if ((fileDO != null) && File.Exists(fileDO.FilePath))
                                {
                                    File.Delete(fileDO.FilePath);
                                }
                            }
                            catch (Exception) { }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception that leaves the steps, such as a read failure, a calculation
                // failure or a failed start of those children, is reported here and then handed to
                // Complete.
                exception = e;
                VDException.Report(e, this.m_CurrentHandler.CurrentClientHandler.ClientName, this.m_ContextObject.DBName);
            }
            finally
            {
                Complete(exception, asyncOp);
            }
        }

        
        /// <summary>
        /// Возвращает результат операции
        /// </summary>
        /// <param name="Result">Результат операции</param>
        /// <returns>Дополнительная информация о результати, которая может быть возвращена</returns>
        /// <remarks>Параметр Result можно использовать как в запросе, возвращая уже готовый результат, так и в ответе (вне зависимости от типа операции).
        /// Возвращаемое значение используется только в запросе, в ответе оно всегда false</remarks>
        public override bool GetResult(out object Result)
        {
            // Callers get true only when no step recorded an error. For example, if one of three
            // inspection files fails, the result is false.
            Result = !m_fErrorExists;
            // Nothing more is returned here; the success flag is carried only in Result.
            return false;
        }


        /// <summary>
        /// Возвращает список файлов, которые являются инспекционными данными
        /// </summary>
        /// <param name="seanceDataObject">Сеансовый объект с файлами</param>
        /// <returns>Список файлов, которые являются инспекционными данными</returns>
        private SeanceDO.FileDO[] GetInpectionFiles(SeanceDO seanceDataObject)
        {
            // Returns an empty array when the seance has no file list, and StoreInspectionData
            // then stores nothing.
            List<SeanceDO.FileDO> fileDOList = new List<SeanceDO.FileDO>();
            if (seanceDataObject.Files != null)
            {
                foreach (SeanceDO.FileDO fileDO in seanceDataObject.Files)
                {
                    // Null entries and paths that no longer exist on disk are skipped before the
                    // type check opens the file.
                    if ((fileDO != null) && File.Exists(fileDO.FilePath))
                    {
                        CheckFileType checkFileType = new CheckFileType();
                        Astd3DataFileTypes fileType = checkFileType.GetFileType(fileDO.FilePath);
                        // Only the BearFaultFile type is treated as inspection data; every other
                        // type is left for GetTrendFiles or ignored.
                        if (fileType == Astd3DataFileTypes.BearFaultFile)
                        {
                            fileDOList.Add(fileDO);
                        }
                    }
                }
            }
            // A new array is returned, so the caller's loop does not depend on later changes to
            // the seance file list.
            return fileDOList.ToArray();
        }

        /// <summary>
        /// Возвращает список файлов, которые являются трендовыми данными
        /// </summary>
        /// <param name="seanceDataObject">Сеансовый объект</param>
        /// <returns>Список файлов, которые являются трендовыми данными</returns>
        private SeanceDO.FileDO[] GetTrendFiles(SeanceDO seanceDataObject)
        {
            List<SeanceDO.FileDO> fileDOList = new List<SeanceDO.FileDO>();
            if (seanceDataObject.Files != null)
            {
                foreach (SeanceDO.FileDO fileDO in seanceDataObject.Files)
                {
                    // Uses the same null and existence checks as GetInpectionFiles, so a file
                    // deleted in between is skipped here.
                    if ((fileDO != null) && File.Exists(fileDO.FilePath))
                    {
                        CheckFileType checkFileType = new CheckFileType();
                        Astd3DataFileTypes fileType = checkFileType.GetFileType(fileDO.FilePath);
                        // Only DataFileASTD2 files are selected, so no file can be chosen as both
                        // inspection and trend data.
                        if (fileType == Astd3DataFileTypes.DataFileASTD2)
                        {
                            fileDOList.Add(fileDO);
                        }
                    }
                }
            }
            return fileDOList.ToArray();
        }


		private void OnChildProgressChanged(OperationProgressChangedEventArgs e)
		{
			// The child's own 0-100 percent is mapped onto the band of the stage that is currently
			// running.
			SendProgress(e.ProgressPercentage, e.ActivityName);
		}

      
        /// <summary>
        /// Вызывает SendProgress. Пересчитывает прогресс, в которомуча=слее идет операция
        /// </summary>
        /// <param name="percent">Процент завершенности операции</param>
        /// <param name="opName">Имя операции</param>
        private void SendProgress(float percent, string opName)
        {
            // Maps a stage-local percent onto the whole run using the stage weights 40, 20, 20 and
            // 20. In the Undefined state no case matches and the percent passes through unchanged.
            switch (this.m_CurrentOperation)
            {
                case CurrentOperationEnum.Read:
                    {
                        // For example, 50% of the read becomes 0.5 * 40 = 20% overall.
                        percent = Convert.ToInt32((percent / 100) * PROGRESS_READ);
                        break;
                    }
                case CurrentOperationEnum.StoreInsp:
                    {
                        // For example, 50% of the inspection store becomes 0.5 * 20 + 40 = 50%
                        // overall.
                        percent = Convert.ToInt32((percent / 100) * PROGRESS_STORE_INSP + PROGRESS_READ);
                        break;
                    }
                case CurrentOperationEnum.CalcInsp:
                    {
                        // For example, 50% of the calculation becomes 0.5 * 20 + 40 + 20 = 70%
                        // overall.
                        percent = Convert.ToInt32((percent / 100) * PROGRESS_CALC_INSP + PROGRESS_READ + PROGRESS_STORE_INSP);
                        break;
                    }
                case CurrentOperationEnum.StoreTrnd:
                    {
                        // The final band starts at 80, so 100% of the trend store gives exactly
                        // 100.
                        percent = Convert.ToInt32((percent / 100) * PROGRESS_STORE_TRND + PROGRESS_READ + PROGRESS_STORE_INSP + PROGRESS_CALC_INSP);
                        break;
                    }
            }
            // The clamp keeps out-of-range child values inside 0-100; for example, a child sending
            // 120 during the read maps to 48, while 300 maps to 120 and is cut to 100.
            percent = Math.Min(Math.Max(percent, 0), 100);
            base.SendProgress(Convert.ToInt32(percent), m_AsyncOperation, opName);
        }


		/// <summary>
		/// Shared by all asynchronous children: it stores the completion args and then signals, so
		/// the waiting thread always finds the args already set when it wakes.
		/// </summary>
		private void OnSeanceDataCompleted(object sender, OperationAsyncCompletedEventArgs e)
        {
            m_SeanceDataCompletedEventArgs = e;
            // The event is set after the args are stored, which is the order the waiting loops
            // depend on.
            m_SeanceDataEvent.Set();
        }

        
        /// <summary>
        /// Перечисление текущих операций (для подсчета прогресса)
        /// </summary>
        private enum CurrentOperationEnum
        {
			/// <summary>
			/// Не определена
			/// </summary>
			Undefined,
			/// <summary>
			/// Чтение сеансовых данных из ODBC
			/// </summary>
			Read,
			/// <summary>
			/// Импорт файлов диагностических в БД
			/// </summary>
			StoreInsp,
            /// <summary>
            /// Импорт файла тренда в БД
            /// </summary>
            StoreTrnd,
			/// <summary>
			/// Расчет информации по файлу в БД
			/// </summary>
			CalcInsp,
        }


        /// <summary>
        /// Starts the read child and waits for it. It returns the SeanceDO on success, returns null
        /// when the child was cancelled, and throws when the child failed or could not be started.
        /// </summary>
        private SeanceDO ReadSeanceData()
        {
            SeanceDO seanceDataObject = null;
            // Selects the read band so that progress events from the child map to 0-40%.
            this.m_CurrentOperation = CurrentOperationEnum.Read;
            
            ReadSeanceDataOperation operation = new ReadSeanceDataOperation(this, this.m_ContextObject, m_DeviceGuid, m_SeanceID);
            OperationCompletedEventHandler operationCompleted = new OperationCompletedEventHandler(this.OnSeanceDataCompleted);
			ProgressChangedEventHandler progressChangedHandler = new ProgressChangedEventHandler(OnChildProgressChanged);
            try
            {
                operation.Initialize(m_Dispatcher, m_CurrentHandler.CurrentClientHandler);
                // The handlers are attached before Start so that a child that finishes quickly
                // cannot complete before anyone is listening.
                operation.OperationCompleted += operationCompleted;
				operation.ProgressChanged += progressChangedHandler;

                // Created before Start for the same reason, so that an early Set is not lost.
                m_SeanceDataEvent = new ManualResetEvent(false);
                OperationHandler operationHandler = operation.Start(null);
                // A null handler means the child was not started; _ThrowError then leaves through
                // the finally, which detaches the handlers and disposes the child.
                if (operationHandler == null)
                {
                    string reason = string.Format(ResourceLoaderStr.GetString("RTMsg_CannotPerformOperationEx"), ResourceLoaderStr.GetString("RTOpName_ReadSeanceData"));
                    string source = this.m_OperationName;
                    _ThrowError(reason, "", "", source, this.m_CurrentHandler.CurrentClientHandler, MessageType.OperationError, DetailType.SystemException);
                }

                // Polls every 250 ms. While a stop is requested, Cancel is called again on every
                // timeout until the child reports completion.
                while (!m_SeanceDataEvent.WaitOne(WAIT_INTERVAL, true))
                {               
                    if (IsStopped())
                    {
                        operation.Cancel();
                    }
                }
                
                // Errors from the child are rethrown wrapped, so they reach the catch in
                // DoOperation and are reported there.
                if (m_SeanceDataCompletedEventArgs.Error != null)
                {
                    throw new VDSrvException(m_SeanceDataCompletedEventArgs.Error);
                }
                else if (!m_SeanceDataCompletedEventArgs.Cancelled)
                {
                    object Result;
                    operation.GetResult(out Result);
                    // The cast assumes that the read child returns a SeanceDO as its result.
                    SeanceDO result = (SeanceDO)Result;
                    seanceDataObject = result;
                }
            }
            finally
            {
				// The handlers are detached before Dispose on every path, so a disposed child
				// holds no reference back to this operation.
				operation.ProgressChanged -= progressChangedHandler;
                operation.OperationCompleted -= operationCompleted;
                operation.Dispose();
            }
            return seanceDataObject;
        }


		/// <summary>
		/// Импортирует файлы с диагностическими данными в БД
		/// </summary>
		/// <param name="files">Файлы для сохранений</param>
        /// <param name="fErrorExists">Шире ошибки</param>
        /// <returns>Список машинных событий от которых надо произвести расчетные данные</returns>
        private List<Guid> StoreInspectionData(SeanceDO.FileDO[] files, out bool fErrorExists)
        {
            // Returns an empty list, not null, when there are no files or a stop is requested
            // before the first file.
            fErrorExists = false;
            List<Guid> machineEventIDList = new List<Guid>();
            // This child gets no progress handler; progress for this stage comes from the per-file
            // calls in the loop below.
            this.m_CurrentOperation = CurrentOperationEnum.StoreInsp;
            
            if (files != null)
            {
                for (int i = 0; i < files.Length; i++)
                {
                    // A stop request ends the loop between files, and the IDs gathered so far are
                    // still returned.
                    if (IsStopped())
                    {
                        break;
                    }
                    SeanceDO.FileDO fileDO = files[i];
                    bool fStoreError = false;
                    List<Guid> tmp = StoreInspectionData(fileDO.FilePath, out fStoreError);
                    // Once any file fails, the flag stays true for the rest of the loop.
                    fErrorExists = fStoreError ? true : fErrorExists;
                    // A null list comes back when the file's store was cancelled or failed before
                    // a result was read.
                    if (tmp != null)
                    {
                        machineEventIDList.AddRange(tmp);
                    }
                    // Reports the share of files done. For example, after the second of three
                    // files this gives 66.67%, which SendProgress maps to 0.6667 * 20 + 40, which
                    // rounds to 53.
                    SendProgress(Convert.ToSingle((i + 1) / Convert.ToSingle(files.Length) * 100), ResourceLoaderStr.GetString("StoreInspectionDataToDBOperation"));
                }
            }
            return machineEventIDList;
        }
        
        /// <summary>
        /// Импортирует файл с диагностическими данными в БД
        /// </summary>
        /// <param name="fileName">Файл для сохранений</param>
        /// <param name="fErrorExists">Шире ошибки</param>
        /// <returns>Список machineEventID для последующего расчета</returns>
        private List<Guid> StoreInspectionData(string fileName, out bool fErrorExists)
        {
            // The child's constructor also assigns this list through an out parameter; the list is
            // overwritten only when the child completes without being cancelled.
            List<Guid> machineEventIDList = null;
            fErrorExists = false;
            StoreInspection2DBOperation operation = new StoreInspection2DBOperation(
                this, this.m_ContextObject, fileName, "", out machineEventIDList, 0, 0);
			OperationCompletedEventHandler operationCompleted = new OperationCompletedEventHandler(this.OnSeanceDataCompleted);
            try
            {
                operation.Initialize(m_Dispatcher, m_CurrentHandler.CurrentClientHandler);
                operation.OperationCompleted += operationCompleted;
                // Reusing the shared event is possible only because each file is stored after the
                // previous child has completed and been disposed.
                m_SeanceDataEvent = new ManualResetEvent(false);
                OperationHandler operationHandler = operation.Start(null);
                if (operationHandler == null)
                {
                    string reason = string.Format(ResourceLoaderStr.GetString("RTMsg_CannotPerformOperationEx"), ResourceLoaderStr.GetString("StoreInspectionDataOperation"));
                    string source = this.m_OperationName;
                    _ThrowError(reason, "", "", source, this.m_CurrentHandler.CurrentClientHandler, MessageType.OperationError, DetailType.SystemException);
                }

                while (!m_SeanceDataEvent.WaitOne(WAIT_INTERVAL, true))
                {
                    if (IsStopped())
                    {
                        operation.Cancel();
                    }
                }

                // The wrapped child error is caught by the VDSrvException handler below, so a
                // failure in one file does not stop the other files.
                if (m_SeanceDataCompletedEventArgs.Error != null)
                {
                    throw new VDSrvException(m_SeanceDataCompletedEventArgs.Error);
                }
                else if (!m_SeanceDataCompletedEventArgs.Cancelled)
                {
                    object Result;
                    operation.GetResult(out Result);
                    StoreInspectionResult storeResult = (StoreInspectionResult)Result;
                    machineEventIDList = storeResult.MachineEventIDListForSend;
                    // The child can finish and still report errors in its result; that flag is
                    // passed up to the loop.
                    fErrorExists = storeResult.ErrorExists;
                }
            }
            catch (VDSrvException e)
            {
                // Also catches the exception thrown by _ThrowError when the child could not be
                // started, so such a file counts as failed and returns null.
                VDException.Report(e, this.m_CurrentHandler.CurrentClientHandler.ClientName, this.m_ContextObject.DBName);
                fErrorExists = true;
            }
            finally
            {
                operation.OperationCompleted -= operationCompleted;
                operation.Dispose();
            }
            return machineEventIDList;
        }
        
        /// <summary>
        /// Выполняет расчет информации по записям machineEventId из списка на стороне БД
        /// </summary>
        /// <param name="machineEventIDList">Список machineEventID для расчета</param>
        /// <param name="fErrorExists">Были ли ошибки при расчете</param>
		private void CalcInspectionData(List<Guid> machineEventIDList, out bool fErrorExists)
        {
			fErrorExists = false;
            // With no IDs there is nothing to calculate; the stage is not entered, and the error
            // flag stays false.
            if ((machineEventIDList == null) || (machineEventIDList.Count <= 0))
            {
                return;
            }
            
            // The stage is set only after the empty check, so with no IDs the progress band stays
            // on StoreInsp.
            this.m_CurrentOperation = CurrentOperationEnum.CalcInsp;
            // All collected IDs are passed in one child operation, unlike the per-file store step.
            CalcInspectionDataOperation operation = new CalcInspectionDataOperation(this, m_ContextObject, machineEventIDList, true);
            OperationCompletedEventHandler operationCompleted = new OperationCompletedEventHandler(this.OnSeanceDataCompleted);
			ProgressChangedEventHandler progressChangedHandler = new ProgressChangedEventHandler(OnChildProgressChanged);
            try
            {
                operation.Initialize(m_Dispatcher, m_CurrentHandler.CurrentClientHandler);
                operation.OperationCompleted += operationCompleted;
				operation.ProgressChanged += progressChangedHandler;
				m_SeanceDataEvent = new ManualResetEvent(false);
                OperationHandler operationHandler = operation.Start(null);
                if (operationHandler == null)
                {
                    string reason = string.Format(ResourceLoaderStr.GetString("RTMsg_CannotPerformOperationEx"), ResourceLoaderStr.GetString("CalcInspectionDataOperation"));
                    string source = this.m_OperationName;
                    _ThrowError(reason, "", "", source, this.m_CurrentHandler.CurrentClientHandler, MessageType.OperationError, DetailType.SystemException);
                }
                
                while (!m_SeanceDataEvent.WaitOne(WAIT_INTERVAL, true))
                {
                    if (IsStopped())
                    {
                        operation.Cancel();
                    }
                }

                // This method has no catch handler, so a calculation failure leaves through
                // DoOperation's catch and skips the trend step.
                if (m_SeanceDataCompletedEventArgs.Error != null)
                {
                    throw new VDSrvException(m_SeanceDataCompletedEventArgs.Error);
                }
                else if (!m_SeanceDataCompletedEventArgs.Cancelled)
                {
                    object Result;
                    operation.GetResult(out Result);
                    // The child's result is true on success, so it is negated to become an error
                    // flag.
                    fErrorExists = !(bool)Result;
                }
            }
            finally
            {
				operation.ProgressChanged -= progressChangedHandler;
                operation.OperationCompleted -= operationCompleted;
                operation.Dispose();
            }
        }

        /// <summary>
        /// Сохраняет трендовые данные в БД
        /// </summary>
        /// <param name="files">Файлы с тренднвыми данными</param>
        /// <param name="fErrorExists">Шире ошибки</param>
        private void StoreTrendData(SeanceDO.FileDO[] files, out bool fErrorExists)
        {
            fErrorExists = false;
            // Sets the last band (80-100%) even when there are no trend files.
            this.m_CurrentOperation = CurrentOperationEnum.StoreTrnd;

            if (files != null)
            {
                for (int i = 0; i < files.Length; i++)
                {
                    if (IsStopped())
                    {
                        break;
                    }
                    // Each file is stored under its device file name from the seance, along with
                    // its local path.
                    SeanceDO.FileDO fileDO = files[i];
                    bool fStoreError = false;
                    StoreTrendData(fileDO.DeviceFileName, fileDO.FilePath, out fStoreError);
                    // Errors are collected the same way as for inspection files; a single failure
                    // makes the whole stage report an error.
                    fErrorExists = fStoreError ? true : fErrorExists;
                    // Uses the same per-file share as the inspection loop. For example, after one
                    // of two files this is 50%, which maps to 90% overall.
                    SendProgress(Convert.ToSingle((i + 1) / Convert.ToSingle(files.Length) * 100), ResourceLoaderStr.GetString("ConvertASTD2OperationName"));
                }
            }
        }

        /// <summary>
        /// Сохраняет файл тренда в БД
        /// </summary>
        /// <param name="fileName">Имя файла тренда на сервере</param>
        /// <param name="filePath">Полное имя файла тренда</param>
        /// <param name="fErrorExists">Шире ошибки</param>
        private void StoreTrendData(string fileName, string filePath, out bool fErrorExists)
        {
            fErrorExists = false;
            // No completion or progress handlers are attached, because this child is executed
            // directly on the current thread instead of being started.
            StoreASTD2BBFileOperation operation = new StoreASTD2BBFileOperation(this, m_ContextObject, fileName, filePath);
            try
            {
                operation.Initialize(m_Dispatcher, m_CurrentHandler.CurrentClientHandler);
                //Вызов синхронный, так как в сеансных данных ASTD2 берется, ТОЛЬКО после того как отработали операции по БД.
                //Поэтому завершение операции по БД - завершение всех операций LoadSeanceData
                operation.ExecuteOperation(null);

                object Result;
                operation.GetResult(out Result);
                // The cast assumes that the child's result is an ImportFileResultDO; its HasErrors
                // value becomes this file's error flag.
                ImportFileResultDO operationResult = (ImportFileResultDO)Result;
                fErrorExists = operationResult.HasErrors;
            }
            catch (VDSrvException e)
            {
                // A VDSrvException from one trend file is reported and marks that file as failed,
                // and the loop continues with the next file.
                VDException.Report(e, this.m_CurrentHandler.CurrentClientHandler.ClientName, this.m_ContextObject.DBName);
                fErrorExists = true;
            }
            finally
            {
                // Disposed on every path, including after a caught failure.
                operation.Dispose();
            }
        }
    }
}
