/*
 * Runs one device operation for a COM client and hands back its progress or result object through
 * polling. RequestData with the first step resets the converter and clears the events, buffered
 * chunks and last error, then calls StartOperation. By default StartOperation runs DoOperation on
 * a worker thread under the configured culture, while overrides may do the whole job synchronously
 * on the caller's thread. Received chunks are queued under a lock and either merged into one array
 * or fed block by block to the converter, and the final object is stored with SetDataObject.
 * GetData waits briefly for the worker, reports any error it recorded, and returns the current
 * data object.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading;
using System.Globalization;


namespace Zenledor.OnlineDevices
{
    internal class OperationBase : IAstdDevOperation
    {
        #region Constants
        /// <summary>
        /// GetData waits this many milliseconds for the worker. If the worker is still running
        /// after that, GetData returns the progress object instead of blocking.
        /// </summary>
        const int m_WaitDataTimeout = 100;
        #endregion

        #region Member
        private int m_LangID;
        /// <summary>
        /// Running total of bytes passed through ConvertReceivedData since the last first step; it
        /// is guarded by the m_ReceivedData lock.
        /// </summary>
        private int m_ConvertedDataSize;
        /// <summary>
        /// Holds the worker thread. It is null when no worker was started or after StopOperation,
        /// and Initialize and GetData rely on that to tell whether a worker exists.
        /// </summary>
        private Thread m_OpThread;
        /// <summary>
        /// Message of the exception that ended the worker. GetData turns it into a COMException
        /// once the worker is gone.
        /// </summary>
        private string m_ErorrMessage;
        private object m_OperationDataObject;
        /// <summary>
        /// Guards the thread reference, the error message, the data object and the converter. Where
        /// both locks are held, this one is taken before the m_ReceivedData lock.
        /// </summary>
        private object m_Lock = new object();
        protected IAstdDevConverter m_IAstdDevConverter;
        /// <summary>
        /// A manual-reset event: once set, it stays set for every wait until the next first step
        /// resets it.
        /// </summary>
        private EventWaitHandle m_StoppedEvent = new ManualResetEvent(false);
        private List<byte[]> m_ReceivedData = new List<byte[]>();
        /// <summary>
        /// Set whenever a chunk is queued, and reset when ConvertReceivedData leaves no unconsumed
        /// chunk.
        /// </summary>
        private EventWaitHandle m_ReceiveDataEvent = new ManualResetEvent(false);


        protected EventWaitHandle StoppedEvent { get { return m_StoppedEvent; } }
        protected EventWaitHandle ReceiveDataEvent { get { return m_ReceiveDataEvent; } }
        #endregion

        #region Constructor
        public OperationBase(IEthernetDriver portAccessObject, int langID)
        {
            // Only the locale is kept; derived classes take the drivers they need from the port
            // object.
            m_LangID = langID;
        }
        #endregion

        #region Virtual IAstdDevOperation Implementation
        /// <summary>
        /// Кроссбраузерный конструктор
        /// </summary>
        /// <param name="pIAstdDevConverter"></param>
        /// <param name="varParams"></param>
        protected virtual void OnInitialize(IAstdDevConverter pIAstdDevConverter, object varParams)
        {
            #region Nothing
            #endregion

        }
        /// <summary>
        /// Кроссбраузерный Деструктор
        /// </summary>
        protected virtual void OnFinalize()
        {
            #region Nothing
            #endregion
        }
        /// <summary>
        /// Создаем и стартуем рабочий поток
        /// </summary>
        protected virtual void StartOperation()
        {
            // A worker that still runs is kept; a later step starts a new one only after it ended.
            if (m_OpThread != null && m_OpThread.IsAlive)
            {
                return;
            }
            #region Init Data Obj with 0
            // A fresh zero percent lets GetData return progress, rather than fail, while the
            // worker has set nothing yet.
            SetDataObject(new OperationBase.Percent(0));
            #endregion
            #region New Thread
            m_OpThread = new Thread(new ThreadStart(Run));
            m_OpThread.Start();
            #endregion
        }
        /// <summary>
        /// Остановка Рабочего потока
        /// </summary>
        protected virtual void StopOperation()
        {
            #region Get Thread for Stop
            Thread opThread = null;
            lock (m_Lock)
            {
                // The reference is taken and cleared under the lock, but the join below happens
                // outside it. Run's error handler needs m_Lock, so joining while holding the lock
                // could wait forever.
                opThread = m_OpThread;
                m_OpThread = null;
            }
            #endregion
            #region Set Signal and Wait for Finish Thread
            if (opThread != null)
            {
                // Join has no timeout; it returns only once DoOperation notices the stop signal
                // and returns.
                StoppedEvent.Set();
                opThread.Join();
            }
            #endregion
        }
        /// <summary>
        /// Диспетчер операций, перегружать для выполнения каждой операции
        /// </summary>
        protected virtual void DoOperation()
        {
            #region Nothing
            #endregion
        }
        #endregion

        #region Virtual Cross-Browser Methods
        public virtual void OnReceiveData(byte[] data, int dataRealSize)
        {
            // Null or empty input is dropped. Otherwise the first dataRealSize bytes are copied,
            // so the caller may reuse its buffer; Array.Copy throws if dataRealSize exceeds the
            // array length.
            if ((data == null) || ((data != null) && (data.Length <= 0)))
            {
                return;
            }
            byte[] dataBuff;
            lock (m_ReceivedData)
            {
                dataBuff = new byte[dataRealSize];
                Array.Copy(data, dataBuff, dataRealSize);
                m_ReceivedData.Add(dataBuff);
                // The event is set inside the lock so it stays in step with the queue that
                // ConvertReceivedData resets it against.
                m_ReceiveDataEvent.Set();
            }
        }




        protected virtual int ConvertReceivedData()
        {
            int convertedDataSize = 0;
            // Without a converter, element 0 is the accumulator and conversion starts at index 1.
            // With a converter, every chunk is converted from the head.
            int offset = (m_IAstdDevConverter == null) ? 1 : 0;
            byte[] data = null;
            lock (m_ReceivedData)
            {
                if (m_ReceivedData.Count > offset)
                {
                    data = m_ReceivedData[offset];
                    m_ReceivedData.RemoveAt(offset);
                }

                // The event is reset only when nothing beyond the accumulator remains, for example
                // when there is no converter and one chunk is left.
                if (m_ReceivedData.Count <= offset)
                {
                    m_ReceiveDataEvent.Reset();
                }
            }            
            if (data != null)
            {
                if (m_IAstdDevConverter == null)
                {
                    lock (m_ReceivedData)
                    {
                        if (m_ReceivedData.Count > 0)
                        {
                            // The taken chunk is appended to the accumulator. For chunks of 3 and
                            // 2 bytes, the 2-byte chunk is removed, the first grows to 5 bytes,
                            // and the running total rises by 2.
                            byte[] firstReceivedData = m_ReceivedData[0];
                            int firstReceivedDataCount = firstReceivedData.Length;
                            Array.Resize(ref firstReceivedData, firstReceivedData.Length + data.Length);
                            data.CopyTo(firstReceivedData, firstReceivedDataCount);
                            m_ReceivedData[0] = firstReceivedData;
                        }
                    }
                }
                else
                {
                    // The chunk is pinned so its address stays valid while the converter reads it
                    // through pData. The finally block unpins it even if Convert throws.
                    GCHandle dataHandle = GCHandle.Alloc(data, GCHandleType.Pinned);
                    try
                    {
                        tagAstdDev_DataBlock dataBlock = new tagAstdDev_DataBlock();
                        dataBlock.m_hypState = 0;
                        dataBlock.Channel = 0;
                        dataBlock.m_fFirst = 0;
                        dataBlock.m_fLast = 0;
                        dataBlock.m_fEndOfPeration = 0;
                        dataBlock.m_dwBlockNumber = 1;
                        dataBlock.m_dwDataSize = (uint)data.Length;
                        dataBlock.pData = dataHandle.AddrOfPinnedObject();
                        byte unk = 0;
                        m_IAstdDevConverter.Convert(1, ref dataBlock, out unk);
                    }
                    finally
                    {
                        dataHandle.Free();
                    }
                }
                convertedDataSize += data.Length;
            }
            lock (m_ReceivedData)
            {
                // The value returned is the running total, so a call that finds no chunk returns
                // the previous total unchanged.
                m_ConvertedDataSize += convertedDataSize;                
                return m_ConvertedDataSize;
            }
        }

        protected virtual object FinalConvertReceivedData()
        {
            if (m_IAstdDevConverter == null)
            {
                lock (m_ReceivedData)
                {
                    // Without a converter, chunks are merged until one array remains; that array
                    // is removed and returned, or null is returned when nothing was received. The
                    // nested calls can retake this lock because Monitor locks are re-entrant.
                    while (m_ReceivedData.Count > 1)
                    {
                        ConvertReceivedData();
                    }
                    byte[] data = null;                    
                    if (m_ReceivedData.Count > 0)
                    {
                        data = m_ReceivedData[0];
                        m_ReceivedData.RemoveAt(0);
                    }
                    return data;
                }
            }
            lock (m_ReceivedData)
            {
                // With a converter, every queued chunk is converted first. FinalConvert then gets
                // an empty block with size 0 and a null pointer, and its output object is the
                // result.
                while (m_ReceivedData.Count > 0)
                {
                    ConvertReceivedData();
                }
            }
            tagAstdDev_DataBlock dataBlock = new tagAstdDev_DataBlock();
            dataBlock.m_hypState = 0;
            dataBlock.Channel = 0;
            dataBlock.m_fFirst = 0;
            dataBlock.m_fLast = 0;
            dataBlock.m_fEndOfPeration = 0;
            dataBlock.m_dwBlockNumber = 1;
            dataBlock.m_dwDataSize = 0;
            dataBlock.pData = System.IntPtr.Zero;
            object unk0 = null;
            m_IAstdDevConverter.FinalConvert(0, ref dataBlock, out unk0);
            return unk0;
        }
        /// <summary>
        /// Функция Рабочего Потока      
        /// 
        /// </summary>
        private void Run()
        {
            try
            {
                // The constructor's LCID sets both cultures of the worker thread. An invalid LCID
                // throws here and is recorded like any other error.
                CultureInfo culture = new CultureInfo(m_LangID);
                Thread.CurrentThread.CurrentCulture = culture;
                Thread.CurrentThread.CurrentUICulture = culture;
                DoOperation();
            }
            catch (Exception ex)
            {
                lock (m_Lock)
                {
                    // Errors are not rethrown on the worker; GetData raises them to the COM caller
                    // after the thread has ended.
                    m_ErorrMessage = ex.Message;
                }
            }
        }
        /// <summary>
        /// Проверка на сигнал останова
        /// </summary>
        /// <returns></returns>
        protected bool GetStoped()
        {
            return StoppedEvent.WaitOne(0);
        }
        /// <summary>
        /// Кроссбраузерная функция получения Даных прророботки
        /// </summary>
        /// <param name="dataObject"></param>
        protected void SetDataObject(object dataObject)
        {
            lock (m_Lock)
            {
                // GetData hands out this object. It stays until replaced, even across first steps.
                m_OperationDataObject = dataObject;
            }
        }
        /// <summary>
        /// Кроссбраузерный класс Процента
        /// </summary>
        protected class Percent :IAstdDevPercent
        {
            private byte m_Value;
            public Percent(byte value)
            {
                m_Value = value;
            }


            byte IAstdDevPercent.Value
            {
                get { return m_Value; }
            }



        }

        #endregion

        #region IAstdDevOperation Members

        /// <summary>
        /// Создание\Обновление Операции
        /// </summary>
        /// <param name="pIAstdDevConverter"> </param>
        /// <param name="varParams"> </param>
        /// <param name="pdwCmdCount"> </param>
        void IAstdDevOperation.Initialize(IAstdDevConverter pIAstdDevConverter, object varParams, out uint pdwCmdCount)
        {
            lock (m_Lock)
            {
                #region Init if Same operation
                // Parameters are taken only while no worker exists, so a call during a running
                // operation leaves the converter and the parameters untouched. Operations whose
                // StartOperation creates no thread accept new parameters on every call.
                if (m_OpThread == null)
                {
                    // A null converter never replaces one already set; Finalize is the only place
                    // that clears it.
                    if (pIAstdDevConverter != null)
                    {
                        m_IAstdDevConverter = pIAstdDevConverter;
                    }
                    OnInitialize(pIAstdDevConverter, varParams);
                }
                #endregion
                #region Return Value
                pdwCmdCount = 0;
                #endregion

            }
        }
        void IAstdDevOperation.Finalize()
        {
            // The worker is stopped before m_Lock is taken, because joining under that lock could
            // block against Run's handler. Afterwards the converter and the queued chunks are
            // dropped.
            StopOperation();
            lock (m_Lock)
            {
                OnFinalize();
                m_IAstdDevConverter = null;
                lock (m_ReceivedData)
                {
                    m_ReceivedData.Clear();
                }
            }
        }

        /// <summary>
        /// Командная строка
        /// Алгоритм запрос\прием одного блока выполняется за одну команду
        /// </summary>
        /// <param name="eCmdStep"></param>
        /// <param name="dwGrantCmd"></param>
        /// <param name="pdwUsedCmd"></param>
        /// <returns></returns>
        void IAstdDevOperation.RequestData(E_ASTDDEV_CMD_STEP_TYPE eCmdStep, uint dwGrantCmd, out uint pdwUsedCmd)
        {
            #region Init Data and Start Operation
            // The first step rebuilds the run from a clean state: an operation still running is
            // stopped and joined before anything is reset. The stop event is then cleared so a new
            // worker can run.
            if (eCmdStep == E_ASTDDEV_CMD_STEP_TYPE.E_ASTDDEV_CS_FIRST)
            {
                #region UnInitialize Data
                StopOperation();
                lock (m_Lock)
                {
                    if (m_IAstdDevConverter != null)
                    {
                        m_IAstdDevConverter.Reset();
                    }
                    StoppedEvent.Reset();
                    ReceiveDataEvent.Reset();
                    lock (m_ReceivedData)
                    {
                        m_ReceivedData.Clear();
                        m_ConvertedDataSize = 0;
                    }
                    m_ErorrMessage = null;
                    #endregion
                    #region Start Task
                    StartOperation();
                    #endregion
                }
            }
            #endregion
            #region Other Steps
            else 
            {
                // Overrides that work synchronously without a thread repeat their device calls on
                // every later step.
                StartOperation();
            }
            #endregion
            #region Return Value
            pdwUsedCmd = 0;
            #endregion
        }

        void IAstdDevOperation.GetData(out object ppUnk)
        {
            ppUnk = null;
            Thread opThread = null;
            lock (m_Lock)
            {
                opThread = m_OpThread;
            }
            // Join waits at most 100 ms. An error is reported only when no worker exists or the
            // worker has ended within that time.
            if ((opThread == null) || (opThread.Join(m_WaitDataTimeout)))
            {
                #region Test Error Message
                lock (m_Lock)
                {
                    if (!string.IsNullOrEmpty(m_ErorrMessage))
                    {
                        throw new COMException(m_ErorrMessage);
                    }
                }
                #endregion
            }
            lock (m_Lock)
            {
                // A null data object is reported with the E_DATAOBJECT_NOTCREATED HRESULT.
                // Otherwise the caller gets the same object reference, whether it holds progress
                // or the result.
                if (m_OperationDataObject == null)
                {
                    throw new COMException(null, unchecked((int)WinAPIErrorCodes.E_DATAOBJECT_NOTCREATED));
                }
                ppUnk = m_OperationDataObject;
            }
        }

        void IAstdDevOperation.GetStatistics(out IAstdDevStatistics pIAstdDevStatistics)
        {
            #region Nothing yet
            pIAstdDevStatistics = null;
            #endregion
        }
        #endregion

        #region Constants
        /// <summary>
        /// The unchecked casts at the use sites keep the bit pattern of these uint HRESULTs when
        /// they are passed to COMException.
        /// </summary>
        protected static class WinAPIErrorCodes
        {
            #region winerror.h
            public const uint S_OK = 0x00000000;
            public const uint E_PENDING = 0x8000000a;
            public const uint E_DATAOBJECT_NOTCREATED = 0xee0b0009;
            public const uint E_FAIL = 0x80004005;
            #endregion
        }
        #endregion

    }
}
