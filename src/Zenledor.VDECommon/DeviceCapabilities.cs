/*
 * Describes what one kind of data acquisition device supports: channels, unit groups, frequency
 * ranges, sample counts, envelope filters and session support. The values are stored as protected
 * fields, and the enum-typed properties convert the stored ints on each read. Instances are filled
 * by reflection in CreateInstanceFrom: each supplied name must match a public property, and its
 * value is written to the field named "m_" plus that name. Identity is the device type alone,
 * which lets DevicesCapabilitiesAll treat two instances of the same type as duplicates.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

using Zenledor.DomainObjects;

namespace Zenledor.VDECommon
{
    public class DeviceCapabilities: IEquatable<DeviceCapabilities>
    {
        #region Properties

        public DataSourceTypes DeviceType
        {
            // The type is stored as an int (-1 until set) and converted to DataSourceTypes through
            // EnumerationConverter on every read.
            get { return (DataSourceTypes)EnumerationConverter.ConvertToEnumValue(typeof(DataSourceTypes), m_DeviceType); }
        }

        public bool HasCustomTransducers
        {
            get { return m_HasCustomTransducers; }
        }

        public bool HasTachoChannels
        {
            get { return m_HasTachoChannels; }
        }

        public DeviceGroups DeviceGroup
        {
            get { return (DeviceGroups)EnumerationConverter.ConvertToEnumValue(typeof(DeviceGroups), m_DeviceGroup); }
        }

        public UInt32 MaxChannelsPerPoint
        {
            get { return m_MaxChannelsPerPoint; }
        }

        /// <summary>
        /// Builds a new array on each read. It converts each stored int and drops UnitGroupUnknown
        /// results and repeats, keeping the first-seen order. For example, stored {a, a, unknown,
        /// b} yields {a, b}.
        /// </summary>
        public UnitGroups[] UnitGroupsArray
        {
            get 
            {
                List<UnitGroups> TempResultList = new List<UnitGroups>(m_UnitGroupsArray.Length);
                UnitGroups TempUnitGroup = UnitGroups.UnitGroupUnknown;
                foreach (int UnitGroup in m_UnitGroupsArray)
                {
                    TempUnitGroup = (UnitGroups)EnumerationConverter.ConvertToEnumValue(typeof(UnitGroups), UnitGroup);
                    if (!TempUnitGroup.Equals(UnitGroups.UnitGroupUnknown) && !TempResultList.Contains(TempUnitGroup))
                    {
                        TempResultList.Add(TempUnitGroup);
                    }
                }
                return TempResultList.ToArray();
            }
        }

        public UnitGroups DefaultUnitGroup
        {
            get { return (UnitGroups)EnumerationConverter.ConvertToEnumValue(typeof(UnitGroups), m_DefaultUnitGroup); }
        }

        public float[] UpperFreqsArray
        {
            get { return m_UpperFreqsArray;}
        }

        public float[] LowerFreqsArray
        {
            get { return m_LowerFreqsArray;}
        }

        public float DefaultLowerFreq
        {
            get { return m_DefaultLowerFreq; }
        }

        public float DefaultUpperFreq
        {
            get { return m_DefaultUpperFreq;}
        }

        /// <summary>
        /// [UnitTypes], [float lowFrec], массив по [int ind]
        /// </summary>
        public Dictionary<UnitTypes, Dictionary<float, float[]>> RelatedData510
        {
            get 
            {
                if (m_RelatedData510 == null)
                {
                    return null;
                }

                // Only the outer dictionary is new. The inner per-frequency dictionaries are the
                // same instances held by the field, so changes to them show through.
                Dictionary<UnitTypes, Dictionary<float, float[]>> TempResult =
                    new Dictionary<UnitTypes, Dictionary<float, float[]>>(m_RelatedData510.Count);
                UnitTypes TempUnitType = UnitTypes.UnitTypeUnknown;
                foreach (KeyValuePair<int, Dictionary<float, float[]>> UnitKVP in m_RelatedData510)
                {
                    TempUnitType = (UnitTypes)EnumerationConverter.ConvertToEnumValue(typeof(UnitTypes), UnitKVP.Key);
                    // Keys that convert to UnitTypeUnknown, or that repeat an already converted
                    // unit, are skipped.
                    if (!TempUnitType.Equals(UnitTypes.UnitTypeUnknown) && !TempResult.ContainsKey(TempUnitType))
                    {
                        TempResult.Add(TempUnitType, UnitKVP.Value);
                    }
                }
                return TempResult;
            }
        }

        public float DefaultMinLowerFreq
        {
            get { return m_DefaultMinLowerFreq;}
        }

        public uint[] SamplesArray
        {
            get { return m_SamplesArray;}
        }
        
        public uint DefaultSamples
        {
            get { return m_DefaultSamples; }
        }

        public bool EnvelopeSupported
        {
            get { return m_EnvelopeSupported; }
        }

        public float[] EnvUpperFreqsArray
        {
            get { return m_EnvUpperFreqsArray;}
        }

        public float EnvDefaultUpperFreq
        {
            get { return m_EnvDefaultUpperFreq;}
        }

        public uint[] EnvSamplesArray
        {
            get { return m_EnvSamplesArray;}
        }

        public uint EnvDefaultSamples
        {
            get { return m_EnvDefaultSamples; }
        }

        /// <summary>
        /// Фильтры огибающей по частоте среза (в Герцах)
        /// </summary>
        public PassBand[][] EnvFilters
        {
            get { return m_EnvFilters; }
        }

        public PassBand[] EnvDefaultFilter
        {
            get { return m_EnvDefaultFilter; }
        }

        /// <summary>
        /// Если прибор поддерживает более одного устройства на машине то
        /// эта переменная значит максимальное количество устройств
        /// </summary>
        public uint MaxDevicesPerMachine
        {
            get { return m_MaxDevicesPerMachine; }
        }

        /// <summary>
        /// Работает ли прибор в сеансе
        /// </summary>
        public bool SeanceSupported
        {
            get { return m_SeanceSupported; }
        }
        #endregion


        /// <summary>
        /// These fields are set by name through reflection in CreateInstanceFrom ("m_" + property
        /// name), so renaming a field or its property breaks that loading.
        /// </summary>
        protected int m_DeviceType;
		protected bool m_HasCustomTransducers;
		protected bool m_HasTachoChannels;
        protected int m_DeviceGroup;
		protected UInt32 m_MaxChannelsPerPoint;
		protected int[] m_UnitGroupsArray;
		protected int m_DefaultUnitGroup;
		protected float[] m_UpperFreqsArray;
        protected float[] m_LowerFreqsArray;
		protected float m_DefaultLowerFreq;
		protected float m_DefaultUpperFreq;
		protected Dictionary<int, Dictionary<float, float[]>> m_RelatedData510; // [UnitTypes], [float lowFrec], массив по [int ind]
		protected float m_DefaultMinLowerFreq;
		protected UInt32[] m_SamplesArray;
		protected UInt32 m_DefaultSamples;
		protected Boolean m_EnvelopeSupported;
		protected float[] m_EnvUpperFreqsArray;
		protected float m_EnvDefaultUpperFreq;
		protected UInt32[] m_EnvSamplesArray;
		protected UInt32 m_EnvDefaultSamples;
		protected PassBand[][] m_EnvFilters;
		protected PassBand[] m_EnvDefaultFilter;
		protected UInt32 m_MaxDevicesPerMachine;
		protected Boolean m_SeanceSupported;

        /// <summary>
        /// Sets the defaults that hold for any field a caller does not supply. Device type and
        /// group are -1, so a default instance fails IsValid. Other defaults are 8192 samples and
        /// an unlimited number of devices per machine.
        /// </summary>
        public DeviceCapabilities()
        {
            m_DeviceType = -1;
            m_DeviceGroup = -1;

			m_DefaultUnitGroup = 22;

			m_DefaultSamples = 8192;
			m_DefaultLowerFreq = 0;
			m_DefaultMinLowerFreq = 0;
		    m_LowerFreqsArray = null;
			m_MaxDevicesPerMachine = uint.MaxValue;
			m_SeanceSupported = false;
		}
        #region Methods

        #region Equals(DeviceCapabilities other)
        /// <summary>
        /// Equality depends only on the device type; every other capability is ignored.
        /// </summary>
        public bool Equals(DeviceCapabilities other)
        {
            return m_DeviceType.Equals(other.m_DeviceType);
        }
        #endregion

        #endregion

        #region Internal Properties

        /// <summary>
        /// An instance counts as valid only when both the device type and the device group convert
        /// to known enum values.
        /// </summary>
        internal virtual Boolean IsValid
        {
            get
            {
                return !DeviceType.Equals(DataSourceTypes.DataSourceTypeUnknown)
                    && !DeviceGroup.Equals(DeviceGroups.DeviceGroupUnknown);
            }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Runs under the caller's lock, so concurrent calls sharing that lock are serialized.
        /// Names that do not match a public property of instanceType are skipped. Each value must
        /// be assignable to the matching field's type. The result is null when the populated
        /// instance fails IsValid.
        /// </summary>
        internal static Object CreateInstanceFrom(Type instanceType, IEnumerable<KeyValuePair<string, Object>> valuesByPropertyNames, Object threadLock)
        {
            Monitor.Enter(threadLock);

            try
            {
                // instanceType must be DeviceCapabilities or derive from it; otherwise
                // NotImplementedException is thrown before anything is created.
                if (!_Contains_DeviceCapabilities_Type(instanceType))
                {
                    throw new NotImplementedException(
                        string.Format("DeviceCapabilities: для типа {0} алгоритм не определен.", instanceType.FullName));
                }
                // Requires a public parameterless constructor, so the constructor defaults apply
                // before any supplied values.
                Object Result = Activator.CreateInstance(instanceType);
                PropertyInfo[] Properties = instanceType.GetProperties();
                foreach (KeyValuePair<string, Object> ValuesByPropName in valuesByPropertyNames)
                {
                    foreach (PropertyInfo Property in Properties)
                    {
                        if (Property.Name.Equals(ValuesByPropName.Key))
                        {
                            FieldInfo instanceField = instanceType.GetField("m_" + ValuesByPropName.Key, BindingFlags.Instance | BindingFlags.NonPublic);
                            instanceField.SetValue(Result, ValuesByPropName.Value);
                        }
                    }
                }
                return ((DeviceCapabilities)Result).IsValid ? (DeviceCapabilities)Result : null;
            }
            finally
            {
                Monitor.Exit(threadLock);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Walks the BaseType chain until it reaches DeviceCapabilities (true) or runs out at null
        /// (false).
        /// </summary>
        private static Boolean _Contains_DeviceCapabilities_Type(Type instanceType)
        {
            if (instanceType == null)
            {
                return false;
            }
            if (instanceType.Equals(typeof(DeviceCapabilities)))
            {
                return true;
            }
            return _Contains_DeviceCapabilities_Type(instanceType.BaseType);
        }

        #endregion
    }
}
