/*
 * Converts a buffer of slow trend records into an RTWelnozaTrendsDO. One header chunk type, STND,
 * is registered for both the header and the data tables. The header handler keeps a pointer to the
 * trend header and writes its timestamp. The data handler walks the records that follow, checks
 * that they fit in the buffer and routes each one by the channel type coded in its top two bits.
 * Convert sets the data object and the buffer end before calling the base Process. The public Init
 * supplies the language and configuration.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Zenledor.VDEConnectivity;
using Zenledor.DomainObjects;
using Zenledor.DeviceDataConverters;
using Zenledor.AstdDeviceLib.t1410;

namespace Zenledor.DeviceDataConverters1410Adapter
{
    using T_TREND_NUMBER = System.UInt32;

    public partial class ConverterWelnozaTrendsAdapter :
        ConverterBase,
        IDisposable
    {
        /// <summary>
        /// Used as the key in both handler tables, so its data chunk is paired with its header.
        /// </summary>
        static UInt32 CHUNK_STND = 0x444E5453;//STND

        /// <summary>
        /// The top two bits of a record's Channel word give its type and the low 14 bits a
        /// zero-based channel number; 0xC000 is not a known type.
        /// </summary>
        private const ushort CHANNEL_TYPE_MASK = 0xC000;
        private const ushort CHANNEL_TYPE_VIBRATION = 0x0000;
        private const ushort CHANNEL_TYPE_TACHOMETRY = 0x4000;
        private const ushort CHANNEL_TYPE_REGIME = 0x8000;

        public unsafe ConverterWelnozaTrendsAdapter()
        {
            m_pVibroChannelsInfo = null;
            m_pTachoChannelsInfo = null;
            m_LangID = 0x0000;
            m_Is_kPa = false;

            /* регистрация обработчиков элементов заголовка */

            m_ImplementationForChunk[CHUNK_STND] = new FillDataFromChunk_Delegate(this.FillDataFromChunkSTND);

            /* регистрация общих чанков */
            AddCommonChunk(CHUNK_DATA);

            /* регистрация обработчиков элементов данных */

            m_ImplementationForSubChunk[CHUNK_STND] = new FillDataFromChunk_Delegate(this.FillDataFromChunkSTND_DATA);

            /* инициализация преобразователя */
            Initialize();
        }

        /// <summary>
        /// Must run before the data chunk, because FillDataFromChunkSTND_DATA reads nTrendCount
        /// through m_pWelnozaTrendHeader.
        /// </summary>
        private unsafe void FillDataFromChunkSTND(byte* pBegin)
        {
            m_HeadChunkIdForData = CHUNK_STND;
            m_pWelnozaTrendHeader = (STrendSlowHeader*)pBegin;
            FillTimeData(&m_pWelnozaTrendHeader->dtTrendTime);
        }

        private unsafe void FillDataFromChunkSTND_DATA(byte* pBegin)
        {
            // The records are read as an array of SParamSlow starting right at the data chunk.
            m_pWelnozaTrendParam = (SParamSlow *)pBegin;

            uint trendCount = (uint)m_pWelnozaTrendHeader->nTrendCount;
            // The check runs only when m_pDataEnd has been set by Convert. The pBegin test comes
            // first so the remaining length is never negative, and the product is widened to 64
            // bits so a large count cannot overflow. For example, 10 records need 10 *
            // sizeof(SParamSlow) bytes left before m_pDataEnd.
            if (m_pDataEnd != null &&
                (pBegin > m_pDataEnd ||
                 (ulong)trendCount * (ulong)sizeof(SParamSlow) > (ulong)(m_pDataEnd - pBegin)))
            {
                throw new InvalidOperationException("ConverterWelnozaTrendsAdapter::FillDataFromChunkSTND_DATA: Trend count exceeds data size");
            }

            // Records are handled in buffer order; the type bits choose the handler and the
            // channel number is taken from the remaining bits.
            for (uint i = 0; i < trendCount; i++ )
            {
                uint channelTypeAppendix = (uint)(m_pWelnozaTrendParam[i].Channel & CHANNEL_TYPE_MASK);
                ushort channelNumber = 0;
                switch (channelTypeAppendix)
                {
                case CHANNEL_TYPE_VIBRATION:
                    channelNumber = GetChannelNumber(m_pWelnozaTrendParam[i].Channel);
                    FillVibroChannel(channelNumber, i);
                    break;
                case CHANNEL_TYPE_TACHOMETRY:
                    channelNumber = GetChannelNumber(m_pWelnozaTrendParam[i].Channel);
                    FillTachoChannel(channelNumber, i);
                    break;
                case CHANNEL_TYPE_REGIME:
                    channelNumber = GetChannelNumber(m_pWelnozaTrendParam[i].Channel);
                    FillRegimeChannel(channelNumber, i);
                    break;
                // Reached only for type bits 0xC000, which stops the whole conversion.
                default:
                    throw new InvalidOperationException("ConverterWelnozaTrendsAdapter::FillDataFromChunkSTND_DATA: Unexpected type channel");
                }
            }
        }

        /// <summary>
        /// Runs once from the constructor; the end pointer starts null, so the size check stays off
        /// until Convert sets it.
        /// </summary>
        private unsafe void Initialize()
        {
            m_pWelnozaTrendHeader = null;
            m_pWelnozaTrendParam = null;
            m_pDataEnd = null;
            m_LinkDataAndRTWelnozaTrends = new Dictionary<UInt64, UInt32>();
            m_LinkDataAndRegionsExist = new Dictionary<UInt64, Boolean>();
            Init();
        }

        /// <summary>
        /// Frees the owned native descriptions and nulls them, so a second call does nothing.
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

        private void FillVibroChannel(ushort channelNum, uint paramNum )
        {
            FillVibroParameters(channelNum, paramNum);
        }

        private void FillRegimeChannel(ushort channelNum, uint paramNum)
        {
            throw new NotImplementedException("Regime parameters are not supported");
        }

		/// <summary>
		/// The year is stored as an offset from 2000 and the fields are taken as UTC. An
		/// out-of-range field makes the DateTime constructor throw.
		/// </summary>
		private unsafe void FillTimeData(SDateTime* dateTime)
		{
			// Разбираем время на компоненты календаря и пишем в результат
			DateTime dt = new DateTime(
                dateTime->nYear + 2000,
                dateTime->nMonth,
                dateTime->nDay,
                dateTime->nHour,
                dateTime->nMinute,
                dateTime->nSecond,
                dateTime->wMilliSec,
                DateTimeKind.Utc);
            
            DateTime dtUtc = dt;
			// The list is replaced, so after each header it holds exactly one time in FILETIME
			// units (100 ns ticks since 1601).
			m_DataObject.Times = new List<Int64>();
			m_DataObject.Times.Add(dtUtc.ToFileTimeUtc());
		}

        private UInt16 GetChannelNumber(UInt16 channelNumber)
        {
            // Drops the type bits and makes the number 1-based: 0x4002 gives 3 and 0x0000 gives 1.
            return (UInt16)((channelNumber & ~CHANNEL_TYPE_MASK) + 1);
        }

        public void Init(UInt16 langID, ITrendConverterCfg converterConfig, string deviceCfg)
        {
            // Sets bit 0x400 and keeps the other bits; m_Is_kPa is set to true regardless of the
            // arguments.
            m_LangID = (ushort)(langID | 0x400);
            m_ConverterConfig = converterConfig;
            m_Is_kPa = true;

            LoadDeviceConfiguration(deviceCfg);
        }

		/// <summary>
		/// Lets the caller set the target object without converting a buffer.
		/// </summary>
		public void SetDataObject(RTWelnozaTrendsDO dataObject)
		{
			m_DataObject = dataObject;
		}

		/// <summary>
		/// The data object and the end pointer are set before Process, because the handlers write
		/// into the first and bound their reads by the second.
		/// </summary>
		public unsafe void Convert(IntPtr data, uint dataSize, RTWelnozaTrendsDO result)
		{
			byte* fileData = (byte*)data;

			m_DataObject = result;
			// One past the last byte; the data handler compares record positions against it.
			m_pDataEnd = fileData + dataSize;

			Process(fileData, dataSize);
        }
        #region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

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
        /// Point into the current buffer and are not owned; the native channel descriptions below
        /// are owned and freed in Clear.
        /// </summary>
        private unsafe STrendSlowHeader* m_pWelnozaTrendHeader;
        private unsafe SParamSlow* m_pWelnozaTrendParam;
        private unsafe byte* m_pDataEnd;
        private unsafe NativeInterop.VibroChannelsInfo * m_pVibroChannelsInfo;
        private unsafe NativeInterop.TachoChannelsInfo * m_pTachoChannelsInfo;
        private UInt16 m_LangID;
        private ITrendConverterCfg m_ConverterConfig;
        private bool m_Is_kPa;

        private RTWelnozaTrendsDO m_DataObject;
        private Dictionary<UInt64, T_TREND_NUMBER> m_LinkDataAndRTWelnozaTrends;
        private Dictionary<UInt64, Boolean> m_LinkDataAndRegionsExist;
    }
}
