/*
 * Turns one raw device buffer into an OnlineDeviceInspectionDO. The constructor registers
 * header-chunk and data-chunk handlers in the base class tables. Convert then resets the header
 * pointers and fills the device number, type and per-channel states from the two masks. It then
 * hands the buffer to the base Process, which the registered handlers serve. Header handlers keep
 * pointers straight into the caller's buffer and note which header the next data belongs to, while
 * data handlers write into the current data object. Native channel descriptions belong to the
 * instance and are freed through Dispose.
 */
using System;
using Zenledor.VDEConnectivity;
using Zenledor.DomainObjects;
using Zenledor.DeviceDataConverters;
using Zenledor.AstdDeviceLib.t1410;

namespace Zenledor.DeviceDataConverters1410Adapter
{
    using T_DEVICE_NUMBER = System.UInt32;

    public partial class ConverterOrbitAdapter :
        ConverterBase,
        IDisposable
    {
        /// <summary>
        /// Chunk identifiers used as keys in the handler tables; the WAVE and TAXO header handlers
        /// also store their own identifier in m_HeadChunkIdForData.
        /// </summary>
        private static uint CHUNK_INSP = 0x50534E49;//INSP
        private static uint CHUNK_WAVE = 0x45564157;//WAVE
        private static uint CHUNK_TAXO = 0x4F584154;//TAXO

        /// <summary>
        /// The masks are kept for Convert, which turns each set bit into a channel entry; the
        /// native pointers start null so Clear can tell whether anything has to be freed.
        /// </summary>
        public unsafe ConverterOrbitAdapter(T_DEVICE_NUMBER deviceNumber, uint vibroChannelMask, uint tachoChannelMask)
        {
            m_DeviceNumber = deviceNumber;
            m_VibroChannelMask = vibroChannelMask;
            m_TachoChannelMask = tachoChannelMask;
            m_pVibroChannelsInfo = null;
            m_pTachoChannelsInfo = null;
            m_pWaveSettings = null;
            /* регистрация обработчиков элементов заголовка */
            m_ImplementationForChunk[CHUNK_INSP] = new FillDataFromChunk_Delegate(this.FillDataFromChunkINSP);
            m_ImplementationForChunk[CHUNK_WAVE] = new FillDataFromChunk_Delegate(this.FillDataFromChunkWAVE);
            m_ImplementationForChunk[CHUNK_TAXO] = new FillDataFromChunk_Delegate(this.FillDataFromChunkTAXO);
            m_ImplementationForChunk[CHUNK_PRED] = new FillDataFromChunk_Delegate(this.FillDataFromChunkPRED);
            m_ImplementationForChunk[CHUNK_PRTC] = new FillDataFromChunk_Delegate(this.FillDataFromChunkPRTC);
            m_ImplementationForChunk[CHUNK_PRVC] = new FillDataFromChunk_Delegate(this.FillDataFromChunkPRVC);

            /* регистрация общих чанков */
            AddCommonChunk(CHUNK_DATA);

            /* регистрация обработчиков элементов данных */
            m_ImplementationForSubChunk[CHUNK_WAVE] = new FillDataFromChunk_Delegate(this.FillDataFromChunkWAVE_DATA);
            // This table is keyed by the same identifiers the header handlers put into
            // m_HeadChunkIdForData, which pairs each data chunk with the header that came before
            // it.
            m_ImplementationForSubChunk[CHUNK_TAXO] = new FillDataFromChunk_Delegate(this.FillDataFromChunkTAXO_DATA);
            m_ImplementationForSubChunk[CHUNK_PRED] = new FillDataFromChunk_Delegate(this.FillDataFromChunkPRED_DATA);
            m_ImplementationForSubChunk[CHUNK_PRTC] = new FillDataFromChunk_Delegate(this.FillDataFromChunkPRTC_DATA);
            m_ImplementationForSubChunk[CHUNK_PRVC] = new FillDataFromChunk_Delegate(this.FillDataFromChunkPRVC_DATA);

            /* инициализация преобразователя */
            Init();
        }

        /// <summary>
        /// The stored pointer aims into the caller's buffer, so it is valid only while that buffer
        /// lives; Init nulls it again at the start of the next Convert.
        /// </summary>
        private unsafe void FillDataFromChunkINSP(byte* pBegin)
        {
            /* сохраняем указатель на заголовок для быстрого доступа */
            m_pInspectionHeader = (SInspectionHeader*)pBegin;
            FillDeviceTimeData(&m_pInspectionHeader->dtStart);
        }
        /// <summary>
        /// Nothing is decoded here; the matching data handler reads the samples once the data chunk
        /// arrives.
        /// </summary>
        private unsafe void FillDataFromChunkWAVE(byte* pBegin)
        {
            /* сохраняем идентификатор текущего чанка для обработки данных */
            m_HeadChunkIdForData = CHUNK_WAVE;

            /* сохраняем указатель на заголовок для быстрого доступа */
            m_pVibroHeader = (SVibroHeader*)pBegin;
        }
        private unsafe void FillDataFromChunkTAXO(byte* pBegin)
        {
            /* сохраняем идентификатор текущего чанка для обработки данных */
            m_HeadChunkIdForData = CHUNK_TAXO;

            /* сохраняем указатель на заголовок для быстрого доступа */
            m_pTachoHeader = (STachoHeader*)pBegin;
        }
        /// <summary>
        /// A PRED header carries nothing to keep, so only the identifier is recorded for the data
        /// chunk that follows.
        /// </summary>
        private unsafe void FillDataFromChunkPRED(byte * pBegin)
        {
            m_HeadChunkIdForData = CHUNK_PRED;
        }
        /// <summary>
        /// The regime code is a 16-bit value at byte offset 8, two 32-bit words past the start: 0
        /// gives mrStopping, 1 gives mrOperation, and any other value such as 5 leaves mrNone.
        /// </summary>
        private unsafe void FillDataFromChunkPRED_DATA(byte* pBegin)
        {
            MachineRegimeTypes regime = MachineRegimeTypes.mrNone;

            uint * data = (uint *)pBegin;
            int nMachineRegimes = *(ushort*)(data+2);
            switch(nMachineRegimes)
            {
                case 0:
                    regime = MachineRegimeTypes.mrStopping;
                    break;
                case 1:
                    regime = MachineRegimeTypes.mrOperation;
                    break;
            }
            m_DataObject.MachineRegime = regime;
        }

        /// <summary>
        /// Called from the constructor and at the start of each Convert, so handlers never see
        /// header pointers left over from a previous buffer.
        /// </summary>
        private unsafe void Init()
        {
            /* обнуляем указатели для быстрой проверки наличия данных в потоке */
            m_pInspectionHeader = null;
            m_pVibroHeader = null;
            m_pTachoHeader = null;
            m_pHeaderVC = null;
            m_pHeaderTC = null;

            base.Init();
        }

        /// <summary>
        /// Frees only the native objects this instance owns; nulling each pointer after freeing
        /// makes a second call do nothing.
        /// </summary>
        private unsafe void Clear()
        {
            /* подчищаем описания каналов (если были созданы) */
            if (m_pVibroChannelsInfo != null)
            {
               NativeMethods.DeleteVibroChannelsInfo(m_pVibroChannelsInfo);
               m_pVibroChannelsInfo = null;
            }
            if (m_pTachoChannelsInfo != null)
            {
                NativeMethods.DeleteTachoChannelsInfo(m_pTachoChannelsInfo);
                m_pTachoChannelsInfo = null;
            }
            if (m_pWaveSettings != null)
            {
                NativeMethods.Delete(m_pWaveSettings);
                m_pWaveSettings = null;
            }
        }

        /// <summary>
        /// The year is stored as an offset from 2000, so nYear 24 gives 2024, and the result is
        /// marked Local. Out-of-range fields such as month 0 make the DateTime constructor throw
        /// ArgumentOutOfRangeException. The cast needs the data object to really be an OrbitDO, or
        /// it throws InvalidCastException.
        /// </summary>
        private unsafe void FillDeviceTimeData(SDateTime* dateTime)
        {
            // Разбираем время на компоненты календаря и пишем в результат
            DateTime dt = new DateTime(
                dateTime->nYear+2000, 
                dateTime->nMonth,
                dateTime->nDay,
                dateTime->nHour,
                dateTime->nMinute,
                dateTime->nSecond,
                dateTime->wMilliSec,
                DateTimeKind.Local);

            ((OrbitDO)m_DataObject).DateTime = dt;
        }

        public unsafe void Convert(IntPtr data, uint dataSize, OnlineDeviceInspectionDO result)
        {
            byte* fileData = (byte*)data;

            /* инициализация преобразователя */
            Init();

            // The result must be assigned before Process runs, because the chunk handlers write
            // into m_DataObject.
            m_DataObject = result;
            m_DataObject.DeviceNumber = m_DeviceNumber;
            m_DataObject.DeviceType = DataSourceTypes.dsAstdOnline1410;

            /* регистрация состояний каналов по маскам */
            ushort vibroChannel = 0;
            // The bit doubles until it shifts out to 0 after 32 passes, so every mask bit is
            // visited. Channel numbers are 1-based, with bit k giving channel k+1. For example,
            // mask 0x5 marks channels 1 and 3 as csNormal, and clear bits add no entry.
            for (uint bit = 1; bit > 0; bit <<= 1)
            {
                vibroChannel++;
                if ((m_VibroChannelMask & bit) == bit)
                {
                    m_DataObject.VibroChannelStates.Add(vibroChannel, ChannelStateTypes.csNormal);
                }
            }

            // The same 32-bit walk as for the vibration mask, numbering tacho channels from 1.
            ushort tachoChannel = 0;
            for (uint bit = 1; bit > 0; bit <<= 1)
            {
                tachoChannel++;
                if ((m_TachoChannelMask & bit) == bit)
                {
                    m_DataObject.TachoChannelStates.Add(tachoChannel, ChannelStateTypes.csNormal);
                }
            }

            Process(fileData, dataSize);

            // These statuses are set only after Process returns; if a handler throws, the result
            // keeps whatever values it had before.
            m_DataObject.ConnectionStatus = 1;
            m_DataObject.InspectionStatus = 0;
        }

        #region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			// The finalizer is suppressed because Dispose has already released the native objects.
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Clear runs for either argument, since every resource this class frees is native.
		/// </summary>
		protected virtual void Dispose(Boolean bManaged)
		{
			if (bManaged)
			{
				Clear();
			}
			else
			{
                // Free your own state (unmanaged objects).
                Clear();
			}	
		}

		#endregion
    
        /// <summary>
        /// Fixed at construction and reused for every Convert.
        /// </summary>
        private readonly T_DEVICE_NUMBER m_DeviceNumber;
        private readonly uint m_VibroChannelMask;
        private readonly uint m_TachoChannelMask;

        #region Temporary primary
        /// <summary>
        /// The result object of the current Convert; it is replaced on each call and not owned.
        /// </summary>
        private OnlineDeviceInspectionDO m_DataObject;
        #endregion

        #region pointers
        /// <summary>
        /// These point into the caller's buffer and are not owned; null means the chunk has not
        /// been seen in the current buffer.
        /// </summary>
        private unsafe SInspectionHeader* m_pInspectionHeader;
        private unsafe SVibroHeader* m_pVibroHeader;
        private unsafe STachoHeader* m_pTachoHeader;
        private unsafe SHeaderVC * m_pHeaderVC;
        private unsafe SHeaderTC * m_pHeaderTC;
        #endregion
        /// <summary>
        /// Native allocations owned by the instance and released in Clear.
        /// </summary>
        private unsafe NativeInterop.VibroChannelsInfo* m_pVibroChannelsInfo;
        private unsafe NativeInterop.TachoChannelsInfo * m_pTachoChannelsInfo;
        private unsafe _MIN_MAX_FLOAT* m_pWaveSettings;
    }
}
