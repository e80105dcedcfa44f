/*
 * Holds the small data types used when calculating inspection data: keys and value records for
 * measurements, point and channel settings, script inputs for signals and tacho or regime
 * parameters, rotation readings, synchronisation data and time limits. Most are plain field
 * holders filled by their constructors; the real behaviour lives in WaveInfoKey's ordering,
 * RotationItem's tolerant equality and WaveCache. WaveCache keeps calculated wave data under
 * string keys and counts its size in samples. When a new wave does not fit, it evicts the least
 * recently used entries. Callers add with Add and read with GetData or TryGetData, and each
 * successful read marks that entry as most recently used.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

using Zenledor.VDEFacade;
using Zenledor.DomainObjects;
using Zenledor.VDEScripting;
using Zenledor.VdeMath;
using Zenledor.TagConversionUtilsLib;
using VdeMathLib;
using Zenledor.AstdFilesCommon;


namespace Zenledor.VDESrv.CalcInspectionDataOperationNameSpace
{
    /// <summary>
    /// Class is the "Key" object in the wave sharing mechanism.
    /// </summary>
    internal struct WaveInfoKey : IComparable<WaveInfoKey>
    {
        public Guid PointID;
        public Guid ChannelSettingID;
        public WaveInfoKey(Guid pointID, Guid channelSettingID)
        {
            PointID = pointID;
            ChannelSettingID = channelSettingID;
        }

        #region IComparable<WaveInfoKey> Members

        /// <summary>
        /// Orders keys first by PointID and, only when those are equal, by ChannelSettingID, so
        /// keys for the same point sort together in a sorted collection; returns zero only when
        /// both GUIDs match.
        /// </summary>
        public int CompareTo(WaveInfoKey cpiKey)
        {
            int retVal = PointID.CompareTo(cpiKey.PointID);
            if (retVal == 0)
            {
                retVal = ChannelSettingID.CompareTo(cpiKey.ChannelSettingID);
            }
            return retVal;
        }

        #endregion
    }

    /// <summary>
    /// class represent measurement calculated value or overall value
    /// </summary>
    internal class CalcParamValue
    {
        public Guid MeasurementID;
        public Guid ParamValueID;
        public DateTime MeasureTime;
        public float Value;
        public StoreAction Action;
        public CalcParamValue(Guid measurementID, Guid paramValueID, DateTime measureTime, float value, StoreAction action)
        {
            MeasurementID = measurementID;
            ParamValueID = paramValueID;
            MeasureTime = measureTime;
            Value = value;
            Action = action;
        }
    }

    /// <summary>
    /// Channel - signal info
    /// </summary>
    internal class ChannelData
    {
        public DirectionTypes DirectionType;
        public string DirectionTypeSymbol;
        public SignalTypes SignalType;
    }

    /// <summary>
    /// Specifies all data (prisery and alarm settings and calc. definition) for measurement point
    /// </summary>
    internal class MMPointsData
    {
        /// <summary>
        /// Name and Suffix start as empty strings rather than null.
        /// </summary>
        public string Name = "";
        public string Suffix = "";
        public Guid ElementModelInMMSettingID;
        public Guid ElementModelSettingID;
        public Guid PointSettingID;
        public int PointNumber;
        // Channels
        public SortedDictionary<Guid, ChannelData> Channels = new SortedDictionary<Guid, ChannelData>();
    }

    /// <summary>
    /// specifies all point settings or calc. definition
    /// </summary>
    internal class PointSettingData
    {
        /// <summary>
        /// wave props
        /// </summary>
        public WaveProps WaveProps;
        /// <summary>
        /// spectrum props
        /// </summary>
        public SpectrumProps SpectrumProps;
        /// <summary>
        /// list of bands for wave/spectrum
        /// </summary>
        public SortedDictionary<Guid, BandData> Bands = new SortedDictionary<Guid, BandData>();
        /// <summary>
        /// list of phases for wave/spectrum
        /// </summary>
        public SortedDictionary<Guid, PhaseData> Phases = new SortedDictionary<Guid, PhaseData>();
        /// <summary>
        /// list of formulas for wave/spectrum
        /// </summary>
        public SortedDictionary<Guid, FormulaData> Formulas = new SortedDictionary<Guid, FormulaData>();
    }

    /// <summary>
    /// info about a formula
    /// </summary>
    internal struct FormulaExecutionInfo
    {
        /// <summary>
        /// the formula itself
        /// </summary>
        public string Formula;
        /// <summary>
        /// the result item numbers
        /// </summary>
        public IList<string> NamesToRegister;

        public FormulaExecutionInfo(string formula, IList<string> namesToRegister)
        {
            Formula = formula;
            NamesToRegister = namesToRegister;
        }

        /// <summary>
        /// The cast to IList makes this chain to the other constructor; without it the string array
        /// would bind back to this params overload and the constructor would call itself. The array
        /// is stored directly as the list, so later changes to it show through NamesToRegister.
        /// </summary>
        public FormulaExecutionInfo(string formula, params string[] namesToRegister)
            : this(formula, (IList<string>)namesToRegister)
        {
        }
    }

    /// <summary>
    /// rotation data for calculations of CPB
    /// </summary>
    internal class RotationItem : IEquatable<RotationItem>
    {
        /// <summary>
        /// Tolerance for comparing Value in Equals: 1.5F and 1.5000005F count as equal, while 1.5F
        /// and 1.5001F do not.
        /// </summary>
        private const float EPSILON = 0.000001F;

        public Guid PointID;
        public Guid PointSettingID;
        public Guid ChannelSettingID;
        public int PointNumber;
        public ROTATION_VALUE_VALIDITY Validity;
        public float Value;

        public RotationItem(Guid pointID, Guid pointSettingID, Guid channelSettingID, int pointNumber, ROTATION_VALUE_VALIDITY validity, float value)
        {
            PointID = pointID;
            PointSettingID = pointSettingID;
            ChannelSettingID = channelSettingID;
            PointNumber = pointNumber;
            Validity = validity;
            Value = value;
        }

        #region IEquatable<RotationItem> Members

        /// <summary>
        /// Equal only when the three GUIDs, PointNumber and Validity match exactly and the Values
        /// differ by less than EPSILON; a NaN on either side makes the items unequal, even to
        /// themselves.
        /// </summary>
        public bool Equals(RotationItem other)
        {
            if (!PointID.Equals(other.PointID))
                return false;

            if (!PointSettingID.Equals(other.PointSettingID))
                return false;

            if (!ChannelSettingID.Equals(other.ChannelSettingID))
                return false;

            if (!PointNumber.Equals(other.PointNumber))
                return false;

            if (!Validity.Equals(other.Validity))
                return false;

            if (Single.IsNaN(Value) || Single.IsNaN(other.Value))
                return false;

            return Math.Abs(Value - other.Value) < EPSILON;
        }

        #endregion
    }

    /// <summary>
    /// rotation data for calculations of CPB (for PhaseVibro)
    /// </summary>
    internal class RotationItemExt : RotationItem, IEquatable<RotationItemExt>
    {
        public int VibroPointNumber;

        public RotationItemExt(Guid pointID, Guid pointSettingID, Guid channelSettingID, int pointNumber, ROTATION_VALUE_VALIDITY validity, float value, int vibroPointNumber)
            : base(pointID, pointSettingID, channelSettingID, pointNumber, validity, value)
        {
            VibroPointNumber = vibroPointNumber;
        }

        #region IEquatable<RotationItem> Members

        /// <summary>
        /// Compares VibroPointNumber first and then every RotationItem field through the base
        /// Equals, so two items must match in both to be equal.
        /// </summary>
        public bool Equals(RotationItemExt other)
        {
            if (!VibroPointNumber.Equals(other.VibroPointNumber))
                return false;

            return base.Equals(other);
        }

        #endregion
    }

    /// <summary>
    /// tacho or regime param for script
    /// </summary>
    internal class TachoRegimeParamScriptObjectItem
    {
        public readonly int PointNumber;
        public readonly SignalTypes SignalType;

        /// <summary>
        /// DataExists starts false, and Value stays unset until assigned, since the constructor
        /// only takes the signal type and point number.
        /// </summary>
        public bool DataExists;

        public ScalarParameter Value;

        public TachoRegimeParamScriptObjectItem(SignalTypes signalType, int pointNumber)
        {
            SignalType = signalType;
            PointNumber = pointNumber;
        }
    }

    /// <summary>
    /// signal for script
    /// </summary>
    internal class SignalScriptObjectItem
    {
        public readonly UnitTypes UnitType;
        public readonly SignalTypes SignalType;
        public readonly float WaveLowFrequency;
        public readonly float WaveHighFrequency;
        public readonly Guid ElementModelInMMSettingID;

        public Guid ChannelSettingID;
        public Guid PointID;
        public Guid ParameterSettingID;
        public Guid MeasureID;
        public Dictionary<int, RotationItem> Rotations;
        public Guid WaveDataID;

        public bool DataExists;

        /// <summary>
        /// Only the signal description and frequency band are fixed here; the channel, point,
        /// parameter, measurement and wave data identifiers start as Guid.Empty and are assigned
        /// later through the public fields, and Rotations starts null.
        /// </summary>
        public SignalScriptObjectItem(SignalTypes signalType, UnitTypes unitType, Guid elementModelInMMSettingID, float waveLowFrequency, float waveHighFrequency)
        {
            SignalType = signalType;
            UnitType = unitType;
            WaveLowFrequency = waveLowFrequency;
            WaveHighFrequency = waveHighFrequency;
            ElementModelInMMSettingID = elementModelInMMSettingID;
            MeasureID = Guid.Empty;
            ParameterSettingID = Guid.Empty;
            PointID = Guid.Empty;
            ChannelSettingID = Guid.Empty;
            WaveDataID = Guid.Empty;
        }
    }

    /// <summary>
    /// wave data cache
    /// </summary>
    internal class WaveCache
    {
        #region Constants

        /// <summary>
        /// Upper limit on the samples in one wave; Add refuses longer waves, and the cache capacity
        /// is this limit times the configured wave count.
        /// </summary>
        protected const uint WAVE_MAX_SIZE = 65536;

        #endregion

        #region Fields

        protected readonly uint m_WaveCountInCache;
        protected readonly uint m_CacheSize;
        /// <summary>
        /// Sum of SampleCount over all stored waves, kept in step by AddWave and ExtractWave.
        /// </summary>
        protected uint m_CurrentSize;

        /// <summary>
        /// Recency order of keys: index 0 is the most recently added or read, and the last entry is
        /// the next to be evicted.
        /// </summary>
        protected List<string> m_RateList;
        protected SortedDictionary<string, WaveCacheValue> m_Waves;

        #endregion

        #region Operations

        /// <summary>
        /// Capacity is counted in samples, not waves: with waveCountInCache 4 the cache holds 4 *
        /// 65536 = 262144 samples, which may be many short waves or four of maximum length.
        /// </summary>
        public WaveCache(uint waveCountInCache)
        {
            m_WaveCountInCache = waveCountInCache;
            m_CacheSize = m_WaveCountInCache * WAVE_MAX_SIZE;
            m_CurrentSize = 0;

            m_RateList = new List<string>();
            m_Waves = new SortedDictionary<string, WaveCacheValue>();
        }

        /// <summary>
        /// Puts the key at the front of the recency list and adds its samples to the running size;
        /// the key must not already be present, because SortedDictionary.Add throws on duplicates,
        /// which Add avoids by removing an existing entry first.
        /// </summary>
        protected void AddWave(string wcKey, WaveCacheValue wcValue)
        {
            m_Waves.Add(wcKey, wcValue);
            m_RateList.Insert(0, wcKey);
            m_CurrentSize += wcValue.SampleCount;
        }

        /// <summary>
        /// Expects the key to be present, since the indexer throws for a missing key; subtracts its
        /// samples from the size before removing it from both the map and the recency list.
        /// </summary>
        protected void ExtractWave(string wcKey)
        {
            WaveCacheValue cachedWave = m_Waves[wcKey];
            if (cachedWave != null)
            {
                m_CurrentSize -= cachedWave.SampleCount;
            }
            m_Waves.Remove(wcKey);
            m_RateList.Remove(wcKey);
        }

        /// <summary>
        /// Removes the entry at the tail of the recency list, the one neither added nor read for
        /// longest; does nothing on an empty cache.
        /// </summary>
        protected void ExtractLeastUsedWave()
        {
            if (m_Waves.Count > 0)
            {
                string wcKey = m_RateList[m_RateList.Count - 1];
                ExtractWave(wcKey);
            }
        }

        /// <summary>
        /// Moving the key to the front puts it last in line for eviction.
        /// </summary>
        protected void SetToMostUsedWave(string wcKey)
        {
            m_RateList.Remove(wcKey);
            m_RateList.Insert(0, wcKey);
        }

        #endregion

        #region Properties

        public uint FreeSize
        {
            get { return m_CacheSize - m_CurrentSize; }
        }

        #endregion

        #region Interfce

        /// <summary>
        /// Empties the cache but keeps its capacity, so it can be filled again.
        /// </summary>
        public void Free()
        {
            m_Waves.Clear();
            m_RateList.Clear();
            m_CurrentSize = 0;
        }

        /// <summary>
        /// A key already present is removed first so its old samples stop counting, then least
        /// recently used waves are evicted until the new one fits or the cache is empty. Example:
        /// capacity 262144 with 250000 in use leaves 12144 free, so a 20000-sample wave evicts tail
        /// entries until at least 20000 are free.
        /// </summary>
        public void Add(string wcKey, IVdeCalculatedParameters data)
        {
            WaveCacheValue cachedWave = new WaveCacheValue(data);
            // A wave above 65536 samples is refused with an ArgumentException naming the key, and
            // the cache is left unchanged.
            if (cachedWave.SampleCount > WAVE_MAX_SIZE)
            {
                throw new ArgumentException(String.Format(ResourceLoaderStr.GetString("CalcInspectionDataOperation_SampleArrayTooLong"), wcKey));
            }
            else
            {
                if (m_Waves.ContainsKey(wcKey))
                {
                    ExtractWave(wcKey);
                }
                while ((cachedWave.SampleCount > (m_CacheSize - m_CurrentSize)) && (m_Waves.Count > 0))
                {
                    ExtractLeastUsedWave();
                }
                AddWave(wcKey, cachedWave);
            }
        }

        /// <summary>
        /// Returns null for a missing key; a hit moves the entry to the front of the recency list,
        /// just as TryGetData does.
        /// </summary>
        public IVdeCalculatedParameters GetData(string wcKey)
        {
            IVdeCalculatedParameters value;
            TryGetData(wcKey, out value);
            return value;
        }

        /// <summary>
        /// Only a hit changes the recency order; a miss leaves the cache untouched and sets data to
        /// null.
        /// </summary>
        public bool TryGetData(string wcKey, out IVdeCalculatedParameters data)
        {
            WaveCacheValue cachedWave;
            bool retVal = m_Waves.TryGetValue(wcKey, out cachedWave);
            if (retVal)
            {
                data = cachedWave.Data;
                SetToMostUsedWave(wcKey);
            }
            else
            {
                data = null;
            }
            return retVal;
        }

        #endregion
    }

    /// <summary>
    /// from DB readed syncronisation information (for wave)
    /// </summary>
    internal class SyncWaveItem
    {
        public Guid SyncDataID;
        public int Count;
        public int TimePrecision;
        public uint[] SyncData;

        /// <summary>
        /// constructor
        /// </summary>
        public SyncWaveItem(Guid syncDataID, int count, int timePrecision, uint[] syncData)
        {
            SyncDataID = syncDataID;
            Count = count;
            TimePrecision = timePrecision;
            SyncData = syncData;
        }
    }


    /// <summary>
    /// time limits
    /// </summary>
    internal struct TimeLimit
    {
        /// <summary>
        /// Bounds of a time interval, stored as given with no check that LowerTime is below
        /// UpperTime.
        /// </summary>
        public float LowerTime;
        public float UpperTime;
        public TimeLimit(float lowerTime, float upperTime)
        {
            LowerTime = lowerTime;
            UpperTime = upperTime;
        }
    }
}
