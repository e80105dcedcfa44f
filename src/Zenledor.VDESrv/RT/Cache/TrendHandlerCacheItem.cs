/*
 * Keeps one cached trend for a measurement point. Identifying data is fixed at construction, and
 * the sample arrays can be moved out of memory into a temporary file of the item's own.
 * UnloadTrend derives the averaging step and the time bounds from the samples, writes the samples
 * to that file in a binary layout and then drops the in-memory copy. LoadTrend reads the same
 * layout back, and the TrendData getter calls it on demand. The file name comes from a Wav-mode
 * FileCache when the item is created, and the finalizer tries to delete that file.
 */
using System;
using System.IO;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;
using Zenledor.VDECommon;

namespace Zenledor.VDESrv.RT.Cache
{
    /// <summary>
    /// Единица кэша для тренда
    /// </summary>
    sealed class TrendHandlerCacheItem
    {
        readonly Guid m_PointID;
        readonly int m_DeviceChannelNumber;
        readonly Guid m_ChannelSettingID;
        readonly BandTypes m_BandType = BandTypes.Unset;
        SignalTypes m_SignalType;
        readonly ParameterProperties m_Parameter;
        readonly int m_TachoChannelNumber = -1;
        readonly ParamRegionProperties m_ParamRegion;
        TrendDataCacheItem m_TrendData;
        readonly string m_FileName;
        /// <summary>
        /// Set by UnloadTrend from the spacing of the first samples. It keeps its previous value,
        /// starting at TimeSpan.Zero, when no spacing can be found.
        /// </summary>
        TimeSpan m_TimeDelta;
        DateTime m_MinTime;
        DateTime m_MaxTime;
        uint m_DeviceNumber;
        /// <summary>
        /// Set after the first successful write. From then on, UnloadTrend skips writing and only
        /// releases the in-memory data, because the file already holds the samples.
        /// </summary>
        bool m_AlreadyUnloaded;
        readonly Guid m_DeviceId;
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="pointID"></param>
        /// <param name="channelSettingID"></param>
        /// <param name="deviceChannelNumber"></param>
        /// <param name="signalType"></param>
        /// <param name="parameterProperties"></param>
        /// <param name="bandProperties"></param>
        /// <param name="tachoChannelNumber"></param>
        /// <param name="paramRegionProperties"></param>
        /// <param name="valuesCount"></param>
        /// <param name="deviceId">Устройство, из которого получены данные</param>
        public TrendHandlerCacheItem(Guid pointID,
                                       Guid channelSettingID,
                                       int deviceChannelNumber,
                                       SignalTypes signalType,
                                       ParameterProperties parameterProperties,
                                       BandProperties bandProperties,
                                       int tachoChannelNumber,
                                       ParamRegionProperties paramRegionProperties, 
                                       int valuesCount, 
                                       Guid deviceId)
        {
            // The trend starts in memory at valuesCount samples, so no file is read until the item
            // has been unloaded once.
            m_TrendData = new TrendDataCacheItem(valuesCount);
            m_SignalType = signalType;
            m_ParamRegion = paramRegionProperties;
            m_PointID = pointID;
            m_ChannelSettingID = channelSettingID;
            m_DeviceChannelNumber = deviceChannelNumber;
            
            // Without band properties, BandType stays Unset.
            if (bandProperties != null)
            {
                   m_BandType = bandProperties.BandType;
            }
            
            m_TachoChannelNumber = tachoChannelNumber;

            // When band properties are given they replace parameterProperties as the stored
            // parameter; this assignment compiles only because BandProperties converts to
            // ParameterProperties.
            m_Parameter = bandProperties ?? parameterProperties;
            m_DeviceId = deviceId;
            // Each item gets its own temporary file name at construction. Its samples are written
            // there by UnloadTrend and read back by LoadTrend.
            FileCache cache = new FileCache(CacheMode.Wav);
            m_FileName = cache.GetTempFileNameInCache;
        }
    
        /// <summary>
        /// Деструктор
        /// </summary>
        ~TrendHandlerCacheItem()
        {
            // The finalizer runs on the finalizer thread; a file that cannot be removed is left.
            try
            {
                File.Delete(m_FileName);
            }
            catch (IOException)
            {
            }
        }
    
        /// <summary>
        /// ID точки
        /// </summary>
        public Guid PointID
        {
            get { return m_PointID; }
        }

        /// <summary>
        /// Номер канала прибора
        /// </summary>
        public int DeviceChannelNumber
        {
            get { return m_DeviceChannelNumber; }
        }

        /// <summary>
        /// ID настроек канала
        /// </summary>
        public Guid ChannelSettingId
        {
            get { return m_ChannelSettingID; }
        }

        /// <summary>
        /// Тип сигнала
        /// </summary>
        public SignalTypes SignalType
        {
            get { return m_SignalType; }
            set { m_SignalType = value; }
        }
        
        /// <summary>
        /// Свойства параметра
        /// </summary>
        public ParameterProperties Parameter
        {
            get { return m_Parameter; }
        }

        /// <summary>
        /// ID параметра
        /// </summary>
        public int ParameterID
        {
            // Reads OrderNumer from the stored parameter, so this throws NullReferenceException
            // when both bandProperties and parameterProperties were null.
            get { return m_Parameter.OrderNumer; }
        }

        /// <summary>
        /// Свойства участка диаграммы
        /// </summary>
        public ParamRegionProperties ParamRegion
        {
            get { return m_ParamRegion; }
        }

        /// <summary>
        /// Кэшированные данные тренда
        /// </summary>
        public TrendDataCacheItem TrendData
        {
            get
            {
                // After UnloadTrend the field is null, so the first read here reloads the samples
                // from the file.
                if (m_TrendData == null)
                {
                    LoadTrend();
                }
                return m_TrendData;
            }
        }

        /// <summary>
        /// Имя файла, в котором записан кэш
        /// </summary>
        public string FileName
        {
            get { return m_FileName; }
        }
        
        /// <summary>
        /// Период усреднения
        /// </summary>
        public TimeSpan TimeDelta
        {
            get { return m_TimeDelta; }
        }

        /// <summary>
        /// Минимальное время
        /// </summary>
        public DateTime MinTime
        {
            get { return m_MinTime; }
        }

        /// <summary>
        /// Максимальное время
        /// </summary>
        public DateTime MaxTime
        {
            get { return m_MaxTime; }
        }

        /// <summary>
        /// Номер устройства
        /// </summary>
        public uint DeviceNumber
        {
            get { return m_DeviceNumber; }
            set { m_DeviceNumber = value; }
        }

        /// <summary>
        /// Тип фильтра
        /// </summary>
        public BandTypes BandType
        {
            get { return m_BandType; }
        }
        /// <summary>
        /// Глобальный id тахоканала, если таковой имеется
        /// </summary>
        public int TachoChannelNumber
        {
            get { return m_TachoChannelNumber; }
        }
        
        /// <summary>
        /// Глобальный id устройства, с которого сняты данные
        /// </summary>
        public Guid DeviceID
        {
            get { return m_DeviceId; }
        }
        /// <summary>
        /// Извлечение тренда из файла
        /// </summary>
        public void LoadTrend()
        {
            // A trend already in memory is not replaced, so calling LoadTrend twice reads the file
            // at most once.
            if (m_TrendData != null)
            {
                return;
            }
            // FileMode.Open throws when the file does not exist.
            using (Stream stream = new FileStream(m_FileName, FileMode.Open, FileAccess.Read))
            {
                // An empty file loads nothing, leaving m_TrendData null, so the TrendData getter
                // then returns null.
                if (stream.Length != 0)
                {
                    using (BinaryReader reader = new BinaryReader(stream))
                    {
                        // The layout must match UnloadTrend: an Int32 count, then for each sample
                        // an Int64 from DateTime.ToBinary, a Single value and an Int32 validity
                        // code.
                        int count = reader.ReadInt32();
                        TrendDataCacheItem trendData = new TrendDataCacheItem(count);
                        for (int i = 0; i < count; i++)
                        {
                            trendData.Times[i] = DateTime.FromBinary(reader.ReadInt64());
                            trendData.Data[i] = reader.ReadSingle();
                            trendData.Validity[i] = (ValidityDataTypes)reader.ReadInt32();
                        }
                        m_TrendData = trendData;
                    }
                }
            }
        }

        /// <summary>
        /// Запись тренда в файл
        /// </summary>
        public bool UnloadTrend()
        {
            try
            {
                // Once the item has been unloaded, data reloaded later is not written again. The
                // finally block still releases it.
                if ((m_TrendData != null) && (!m_AlreadyUnloaded))
                {
                    if (m_TrendData.Times.Length > 1)
                    {
                        // The step is measured to the first sample after index 0 whose time
                        // differs from the first sample's time or whose validity is Valid.
                        // Example: times [t, t, t+2s] with index 1 not Valid gives offset 2 and a
                        // step of 2s. Times [t, t] with index 1 Valid gives a step of zero.
                        int timesOffset = 1;
                        while (timesOffset < m_TrendData.Times.Length &&
                               m_TrendData.Times[timesOffset].Ticks == m_TrendData.Times[0].Ticks && m_TrendData.Validity[timesOffset] != ValidityDataTypes.Valid)
                        {
                            timesOffset++;
                        }
                        // If every later sample has the first sample's time and none of them is
                        // Valid, the offset runs past the end and TimeDelta is left unchanged.
                        if (timesOffset < m_TrendData.Times.Length)
                        {
                            m_TimeDelta = m_TrendData.Times[timesOffset] - m_TrendData.Times[0];
                        }
                    }
                    // The bounds are simply the first and last samples; the code does not search
                    // for the minimum or maximum.
                    if (m_TrendData.Times.Length > 0)
                    {
                        m_MinTime = m_TrendData.Times[0];
                        m_MaxTime = m_TrendData.Times[m_TrendData.Times.Length - 1];
                    }
                    // FileMode.Create overwrites any earlier content. Each sample takes 16 bytes
                    // after the 4-byte count, so 100 samples give a 1604-byte file.
                    using (Stream stream = new FileStream(m_FileName, FileMode.Create, FileAccess.Write))
                    {
                        using (BinaryWriter writer = new BinaryWriter(stream))
                        {
                            int count = m_TrendData.Times.Length;
                            writer.Write(count);
                            for (int i = 0; i < count; i++)
                            {
                                writer.Write(m_TrendData.Times[i].ToBinary());
                                writer.Write(m_TrendData.Data[i]);
                                writer.Write((int)m_TrendData.Validity[i]);
                            }
                        }
                    }
                    m_AlreadyUnloaded = true;
                }
            }
            catch (Exception ex)
            {
                // Any failure, whether from the I/O calls or from the loops, reaches callers as
                // VDSrvException wrapping the original exception.
                throw new VDSrvException(ex);
            }
            finally
            {
                // This runs on success and on failure alike, so the in-memory samples are released
                // even when writing did not complete.
                if (m_TrendData != null)
                {
                    m_TrendData.Dispose(); 
                }
                m_TrendData = null;
            }
            // When the method does not throw, the result is always true.
            return true;
        }
    }
}
