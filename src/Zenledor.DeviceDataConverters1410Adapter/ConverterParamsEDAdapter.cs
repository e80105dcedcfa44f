/*
 * Converts device parameter buffers into a ParamsED_DO. The constructor registers handlers for the
 * BPRM, PRED, PRTC and PRVC header chunks and for the data chunks that follow PRED, PRTC and PRVC,
 * then resets its state. The public Init takes a language, a converter configuration and a device
 * configuration string, sets m_Is_kPa and loads the device configuration. Header handlers record
 * which header is current, and the PRED data handler decodes the machine regime and protection
 * state into the data object.
 */
using System;
using Zenledor.VDEConnectivity;
using Zenledor.DomainObjects;
using Zenledor.DeviceDataConverters;
using Zenledor.AstdDeviceLib.t1410;

namespace Zenledor.DeviceDataConverters1410Adapter
{
    public partial class ConverterParamsEDAdapter :
        ConverterBase,
        IDisposable
    {
        /// <summary>
        /// GetParameterState returns values in 0..15, so UNDEFINED (-1) can never come out of that
        /// decoding.
        /// </summary>
        static int STATE_INT32_UNDEFINED = -1;
        static int STATE_INT32_NORMAL = 0;
        static short STATE_INT32_WARNING = 1;
        static short STATE_INT32_FAILURE = 2;
        static short STATE_INT32_INVALID = 3;

        private ParamsED_DO m_DataObject;
        /// <summary>
        /// Reset to 0 by Initialize.
        /// </summary>
        private uint m_BadChannelMask;

        /// <summary>
        /// m_Is_kPa stays false and the language id stays zero until the public Init is called.
        /// </summary>
        public unsafe ConverterParamsEDAdapter()
        {
            m_pVibroChannelsInfo = null;
            m_LangID = 0x0000;
            m_Is_kPa = false;

            /* регистрация обработчиков элементов заголовка */
            m_ImplementationForChunk[CHUNK_BPRM] = new FillDataFromChunk_Delegate(this.FillDeviceTimeData);
            m_ImplementationForChunk[CHUNK_PRED] = new FillDataFromChunk_Delegate(this.FillDataFromChunkPRED);
            m_ImplementationForChunk[CHUNK_PRTC] = new FillDataFromChunk_Delegate(this.FillDataFromChunkPRTC);
            m_ImplementationForChunk[CHUNK_PRVC] = new FillDataFromChunk_Delegate(this.FillDataFromChunkPRVC);

            /* регистрация общих чанков */
            AddCommonChunk(CHUNK_DATA);

            /* регистрация обработчиков элементов данных */

            m_ImplementationForSubChunk[CHUNK_PRED] = new FillDataFromChunk_Delegate(this.FillDataFromChunkPRED_DATA);
            m_ImplementationForSubChunk[CHUNK_PRTC] = new FillDataFromChunk_Delegate(this.FillDataFromChunkPRTC_DATA);
            m_ImplementationForSubChunk[CHUNK_PRVC] = new FillDataFromChunk_Delegate(this.FillDataFromChunkPRVC_DATA);

            /* инициализация преобразователя */
            Initialize();
        }

        /// <summary>
        /// States are packed eight per 32-bit word, four bits each. paramNumber &gt;&gt; 3 picks
        /// the word and (paramNumber &amp; 7) * 4 gives the shift. For example, parameter 10 reads
        /// bits 8..11 of pStates[1], so the result is always 0..15.
        /// </summary>
        private unsafe int GetParameterState( UInt16 paramNumber, uint * pStates )
        {
            int nState = (int)(((*(pStates + ((int)paramNumber >> 3))) >> (((int)paramNumber & 0x07) << 2)) & 0x0000000F);
            return nState;
        }
        private unsafe void FillDataFromChunkPRED(byte* pBegin)
        {
            m_HeadChunkIdForData = CHUNK_PRED;
        }
        /// <summary>
        /// Keeps a pointer into the caller's buffer, valid only while that buffer lives.
        /// </summary>
        private unsafe void FillDataFromChunkPRTC(byte* pBegin)
        {
            m_HeadChunkIdForData = CHUNK_PRTC;
            m_pHeaderTC = (SHeaderTC *)pBegin;
        }
        /// <summary>
        /// Reads 16-bit words: word 4, at byte offset 8, holds the regime (0 stopping, 1 operation,
        /// anything else mrNone), and word 2, at byte offset 4, holds the machine state.
        /// </summary>
        private unsafe void FillDataFromChunkPRED_DATA(byte * pBegin)
        {
            MachineRegimeTypes regime = MachineRegimeTypes.mrNone;

            UInt16* data = (UInt16*)pBegin;
            int nMachineRegimes = *(data + 4);
            switch (nMachineRegimes)
            {
                case 0:
                    regime = MachineRegimeTypes.mrStopping;
                    break;
                case 1:
                    regime = MachineRegimeTypes.mrOperation;
                    break;
            }
            ((IAstdDevParamsED_DO)m_DataObject).setRegime((int )regime);

            // Only the low 8 bits of the 16-bit machine state word reach GetMachineState.
            int	state = (int)GetMachineState((byte)*(UInt16 *)(data +2));
            ((IAstdDevParamsED_DO)m_DataObject).setVibroProtection(state);
        }

        /// <summary>
        /// Clears the bad-channel mask before the base reset so each fresh start begins with no
        /// channels flagged.
        /// </summary>
        private void Initialize()
        { 
            m_BadChannelMask = 0;
            Init();
        }

        /// <summary>
        /// Frees the native channel descriptions if present and nulls them, so repeated calls are
        /// harmless.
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
        }
        /// <summary>
        /// Must be called to set the language and configuration; m_Is_kPa is set to true whatever
        /// the arguments.
        /// </summary>
        public void Init(UInt16 langID, ITrendConverterCfg converterConfig, string deviceCfg)
        {
            // Sets bit 0x400 and keeps every other bit, so 0x0009 becomes 0x0409 and an id that
            // already has the bit is unchanged.
            m_LangID = (ushort)(langID | 0x400);
            m_ConverterConfig = converterConfig;
            m_Is_kPa = true;

		    LoadDeviceConfiguration(deviceCfg);
        }

        #region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(Boolean bManaged)
		{
			// Both branches do the same work, because everything released here is native.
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
        /// Native channel descriptions owned by the instance; the header pointers point into the
        /// caller's buffer.
        /// </summary>
        private unsafe NativeInterop.VibroChannelsInfo * m_pVibroChannelsInfo;
        private unsafe NativeInterop.TachoChannelsInfo * m_pTachoChannelsInfo;
        private unsafe SHeaderVC* m_pHeaderVC;
        private unsafe SHeaderTC* m_pHeaderTC;
        private UInt16 m_LangID;
        private ITrendConverterCfg m_ConverterConfig;
        private bool m_Is_kPa;
    }
}
