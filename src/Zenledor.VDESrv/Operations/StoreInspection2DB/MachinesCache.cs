/*
 * Keeps in-memory caches of machine, point, channel, parameter and signal settings as nested
 * dictionaries keyed by Guid, short ID, number, signal type or direction. MachineModelCache.Clone
 * rebuilds the vibration points, their model point settings, their channels and the channels'
 * control parameters as new objects. The tacho, SAU, device model and compatibility dictionaries
 * stay shared by reference with the source. ParameterCache, LongSignalCache and APFChannelsCache
 * override Equals and compute CRC32-based hash codes, so they can serve as keys in the
 * "BySettings" reverse maps, where a lookup matches by settings content rather than by object
 * identity. Unit types that RefTableUnits reports as convertible count as equal, and the hashes
 * cover the unit together with its convertible units.
 */
using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;
using Zenledor.VDECommon;
using Zenledor.VDEFacade;

namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
    #region <<<--- Model Caches --->>>
    /// <summary>
    /// Groups a model's points into vibration, tacho and SAU sets, and indexes each set three ways.
    /// In Clone, the number key is Properties.Number and the short ID key is Properties.OrderNumer,
    /// and all three dictionaries refer to the same MachinePointCache object.
    /// </summary>
    sealed class MachineModelCache : ICloneable
    {
        /// <summary>
        /// The vibration dictionaries are readonly, so Clone fills the new instance's own
        /// dictionaries. The tacho and SAU dictionaries below can be reassigned, and Clone copies
        /// only their references.
        /// </summary>
        public readonly Dictionary<System.Guid, MachinePointCache> VibroPoints = new Dictionary<System.Guid, MachinePointCache>();
        public readonly Dictionary<System.Int32, MachinePointCache> VibroPointsByShortID = new Dictionary<System.Int32, MachinePointCache>();
        public readonly Dictionary<System.Int32, MachinePointCache> VibroPointsByNumber = new Dictionary<System.Int32, MachinePointCache>();

        //Тахометрические точки
        public Dictionary<System.Guid, MachinePointCache> TachoPoints = new Dictionary<System.Guid, MachinePointCache>();
        public Dictionary<System.Int32, MachinePointCache> TachoPointsByShortID = new Dictionary<System.Int32, MachinePointCache>();
        public Dictionary<System.Int32, MachinePointCache> TachoPointsByNumber = new Dictionary<System.Int32, MachinePointCache>();

        //Процессы
        public Dictionary<System.Guid, MachinePointCache> SAUPoints = new Dictionary<System.Guid, MachinePointCache>();
        public Dictionary<System.Int32, MachinePointCache> SAUPointsByShortID = new Dictionary<System.Int32, MachinePointCache>();
        public Dictionary<System.Int32, MachinePointCache> SAUPointsByNumber = new Dictionary<System.Int32, MachinePointCache>();

        //Модели устройства
        public Dictionary<System.Guid, DeviceModelCache> DeviceModels = new Dictionary<System.Guid, DeviceModelCache>();

        //Таблица соответствия модель-устройство
        public Dictionary<System.Int32, System.Guid> TableCompatibility = new Dictionary<System.Int32, System.Guid>();

        #region <<<--- ICloneable Members --->>>
        /// <summary>
        /// Deep copies only the vibration points. Each point is cloned and added under its Guid,
        /// its Number and its OrderNumer. Dictionary.Add throws ArgumentException on a repeated
        /// key, so two source points with the same Number or OrderNumer make Clone throw. Every
        /// other dictionary is assigned by reference, so adding an entry to the copy's TachoPoints
        /// also adds it to the source's.
        /// </summary>
        public object Clone()
        {
            MachineModelCache machine = new MachineModelCache();

            foreach (KeyValuePair<System.Guid, MachinePointCache> pnt in VibroPoints)
            {
                // The cloned point keeps the source's Properties reference but gets its own
                // PointSettings tree.
                MachinePointCache point = pnt.Value.Clone() as MachinePointCache;

                machine.VibroPoints.Add(pnt.Key, point);
                machine.VibroPointsByNumber.Add(point.Properties.Number, point);
                machine.VibroPointsByShortID.Add(point.Properties.OrderNumer, point);
            }
            // From here on, the copy and the source share the same dictionary objects.
            machine.SAUPoints = this.SAUPoints;
            machine.SAUPointsByNumber = this.SAUPointsByNumber;
            machine.SAUPointsByShortID = this.SAUPointsByShortID;
            machine.TachoPoints = this.TachoPoints;
            machine.TachoPointsByNumber = this.TachoPointsByNumber;
            machine.TachoPointsByShortID = this.TachoPointsByShortID;

            machine.DeviceModels = this.DeviceModels;
            machine.TableCompatibility = this.TableCompatibility;
            return machine;
        }
        #endregion
    }

    /// <summary>
    /// Pairs a machine point's properties with the settings of its model point.
    /// </summary>
    sealed class MachinePointCache : ICloneable
    {
        public MachinePoint Properties;
        public ModelPointCache PointSettings;

        #region <<<--- ICloneable Members --->>>
        public object Clone()
        {
            // Properties is copied by reference and PointSettings is cloned, so PointSettings must
            // be non-null when Clone is called.
            return new MachinePointCache { Properties = Properties, PointSettings =PointSettings.Clone() as ModelPointCache };
        }
        #endregion
    }

    /// <summary>
    /// Holds a model point's channels in two indexes: by Guid, and by signal type and then
    /// direction.
    /// </summary>
    sealed class ModelPointCache : ICloneable
    {
        public readonly Dictionary<Guid, ChannelCache> Channels = new Dictionary<Guid, ChannelCache>();
        public readonly Dictionary<SignalTypes, Dictionary<DirectionTypes, ChannelCache>> ChannelsBySignalTypes = new Dictionary<SignalTypes, Dictionary<DirectionTypes, ChannelCache>>();

        public ModelPointProperties Properties;

        #region ICloneable Members

        /// <summary>
        /// Rebuilds both indexes from Channels alone. Each channel is cloned through its virtual
        /// Clone, added under its Guid, and then filed under its SignalType and
        /// Properties.Direction. The inner dictionary is created the first time a signal type
        /// appears. For example, two channels of one signal type with different directions end up
        /// as two entries in one inner dictionary, while a matching type and direction makes the
        /// second Add throw.
        /// </summary>
        public object Clone()
        {
            ModelPointCache point = new ModelPointCache();
            point.Properties = Properties;

            foreach (KeyValuePair<Guid, ChannelCache> chan in Channels)
            {
                // ChannelCache.Clone throws on the base class, so every channel in Channels must
                // be of a type that overrides it, such as WaveSignalCache or EnvelopeSignalCache.
                ChannelCache channel = chan.Value.Clone() as ChannelCache;

                point.Channels.Add(chan.Key, channel);

                if (!point.ChannelsBySignalTypes.ContainsKey(channel.SignalType))
                    point.ChannelsBySignalTypes.Add(channel.SignalType, new Dictionary<Zenledor.DomainObjects.DirectionTypes, ChannelCache>());
                point.ChannelsBySignalTypes[channel.SignalType].Add(channel.Properties.Direction, channel);
            }

            return point;
        }

        #endregion
    }

    /// <summary>
    /// Base for channel caches. It holds the data flag, the signal type and the channel properties,
    /// and its Clone is virtual so each subclass decides what a copy contains.
    /// </summary>
    class ChannelCache : ICloneable
    {
        /// <summary>
        /// Neither Clone override shown copies this flag, so a cloned channel starts with false.
        /// </summary>
        public bool HaveData;
        public SignalTypes SignalType;
        public ChannelProperties Properties;

        #region ICloneable Members

        /// <summary>
        /// Throws for any subclass that does not override it. Here TachoSAUChannelCache,
        /// LSChannelCache and VibroChannelCache do not override it.
        /// </summary>
        public virtual object Clone()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }

    /// <summary>
    /// Keeps each group of settings in two directions: from Guid to cache object, and from cache
    /// object back to Guid. The reverse maps key on objects whose Equals and GetHashCode compare
    /// content, so a freshly built cache with equal settings finds the Guid of an existing entry.
    /// </summary>
    class VibroChannelCache : ChannelCache
    {
        public readonly Dictionary<LongSignalCache, System.Guid> LongSignalsBySettings = new Dictionary<LongSignalCache, System.Guid>();
        public readonly Dictionary<System.Guid, LongSignalCache> LongSignals = new Dictionary<System.Guid, LongSignalCache>();

        public readonly Dictionary<APFChannelsCache, System.Guid> APFSignalsBySettings = new Dictionary<APFChannelsCache, System.Guid>();
        public readonly Dictionary<System.Guid, APFChannelsCache> APFSignals = new Dictionary<System.Guid, APFChannelsCache>();

        //Контрольные параметры
        public readonly Dictionary<System.Guid, ParameterCache> ControlParameters = new Dictionary<System.Guid, ParameterCache>();
        /// <summary>
        /// Looking up a ParameterCache here uses ParameterCache.Equals, in which units are
        /// convertible, band limits match within tolerance and a RotationNumber of -1 matches any
        /// rotation.
        /// </summary>
        public readonly Dictionary<ParameterCache, System.Guid> ControlParametersBySettings = new Dictionary<ParameterCache, System.Guid>();
    }

    /// <summary>
    /// Vibration channel described by wave properties.
    /// </summary>
    sealed class WaveSignalCache : VibroChannelCache
    {
        public WaveProperties SignalWave;

        #region ICloneable Members

        /// <summary>
        /// Copies Properties, SignalWave and SignalType into the new object. It then clones each
        /// control parameter and adds it to both maps only if no equal parameter is already keyed
        /// in the reverse map. Parameters whose settings compare equal therefore collapse to the
        /// first one enumerated. In the copy, only the control parameter maps are filled.
        /// </summary>
        public override object Clone()
        {
            WaveSignalCache wv = new WaveSignalCache();
            wv.Properties = this.Properties;
            wv.SignalWave = this.SignalWave;
            wv.SignalType = this.SignalType;
            foreach (KeyValuePair<Guid, ParameterCache> pr in this.ControlParameters)
            {
                ParameterCache param = pr.Value.Clone() as ParameterCache;

                // Skipping both Adds together keeps ControlParameters and
                // ControlParametersBySettings the same size. Adding an equal key to the reverse
                // map would throw.
                if (!wv.ControlParametersBySettings.ContainsKey(param))
                {
                    wv.ControlParameters.Add(pr.Key, param);
                    wv.ControlParametersBySettings.Add(param, pr.Key);
                }
            }

            return wv;
        }

        #endregion
    }

    /// <summary>
    /// Vibration channel described by envelope properties.
    /// </summary>
    sealed class EnvelopeSignalCache : VibroChannelCache
    {
        public EnvelopeProperties SignalEnvelope;

        #region ICloneable Members

        /// <summary>
        /// Follows the same steps as WaveSignalCache.Clone, but copies SignalEnvelope in place of
        /// SignalWave.
        /// </summary>
        public override object Clone()
        {
            EnvelopeSignalCache env = new EnvelopeSignalCache();

            env.Properties = this.Properties;
            env.SignalEnvelope = this.SignalEnvelope;
            env.SignalType = this.SignalType;

            foreach (KeyValuePair<Guid, ParameterCache> pr in this.ControlParameters)
            {
                ParameterCache param = pr.Value.Clone() as ParameterCache;

                // Keeps the two parameter maps in step and avoids a duplicate-key exception in the
                // reverse map.
                if (!env.ControlParametersBySettings.ContainsKey(param))
                {
                    env.ControlParameters.Add(pr.Key, param);
                    env.ControlParametersBySettings.Add(param, pr.Key);
                }
            }

            return env;
        }

        #endregion
    }

    /// <summary>
    /// Channel whose signal is described by the properties of a single parameter.
    /// </summary>
    sealed class TachoSAUChannelCache : ChannelCache
    {
        public ParameterProperties SignalParameter;
    }

    /// <summary>
    /// Long signal channel. Its reverse map is keyed by LongSignalCache content, so lookups go
    /// through LongSignalCache.Equals and GetHashCode.
    /// </summary>
    sealed class LSChannelCache : ChannelCache
    {
        public readonly Dictionary<LongSignalCache, System.Guid> SignalParametersBySettings = new Dictionary<LongSignalCache, System.Guid>();
        public readonly Dictionary<System.Guid, LongSignalCache> LongSignals = new Dictionary<System.Guid, LongSignalCache>();
    }

    /// <summary>
    /// Sorts parameters by descending Properties.OrderNumer. For example, Compare with order
    /// numbers 3 and 5 returns 1, so a sorted list places 5 before 3.
    /// </summary>
    sealed class OrderedParamComparer : IComparer<ParameterCache>
    {
        #region IComparer<ParameterCache> Members

        public int Compare(ParameterCache x, ParameterCache y)
        {
            if (x.Properties.OrderNumer < y.Properties.OrderNumer)
                return 1;
            if (x.Properties.OrderNumer > y.Properties.OrderNumer)
                return -1;
            if (x.Properties.OrderNumer == y.Properties.OrderNumer)
                return 0;
            return 1;
        }

        #endregion
    }

    /// <summary>
    /// Used to sort a parameter's RBands and to compare RBands pairwise in ParameterCache.Equals.
    /// Limits are compared as absolute values within CommonRoutines.AccuracyEquals tolerance, so
    /// low limits of -5 and 5 count as equal.
    /// </summary>
    sealed class RelBandPropsComparer : IComparer<RelBandPropertyCache>
    {
        #region IComparer<RelBandPropertyCache> Members

        /// <summary>
        /// Returns 0 when the tacho point, band type and both absolute limits match within
        /// tolerance. Otherwise the fields are compared in that order, and the first differing
        /// field decides: -1 when x is greater there, 1 when y is greater.
        /// </summary>
        public int Compare(RelBandPropertyCache x, RelBandPropertyCache y)
        {
            if (x.TachoPointNumber == y.TachoPointNumber &&
                x.BandProperties.BandType == y.BandProperties.BandType &&
                CommonRoutines.AccuracyEquals(Math.Abs(x.BandProperties.LowBandRange), Math.Abs(y.BandProperties.LowBandRange)) &&
                CommonRoutines.AccuracyEquals(Math.Abs(x.BandProperties.HighBandRange), Math.Abs(y.BandProperties.HighBandRange)))
            {
                return 0;
            }
            if (x.TachoPointNumber != y.TachoPointNumber)
                return x.TachoPointNumber > y.TachoPointNumber ? -1 : 1;
            if (x.BandProperties.BandType != y.BandProperties.BandType)
                return x.BandProperties.BandType > y.BandProperties.BandType ? -1 : 1;
            // Example: low limits of -10 and 5 are compared as 10 and 5. Because x is greater, the
            // result is -1 and x sorts first.
            if (!CommonRoutines.AccuracyEquals(Math.Abs(x.BandProperties.LowBandRange), Math.Abs(y.BandProperties.LowBandRange)))
                return Math.Abs(x.BandProperties.LowBandRange) > Math.Abs(y.BandProperties.LowBandRange) ? -1 : 1;
            // Reached only when the high limits differ beyond tolerance. Within tolerance, the
            // first check has already returned 0.
            return Math.Abs(x.BandProperties.HighBandRange) > Math.Abs(y.BandProperties.HighBandRange) ? -1 : 1;
        }
        #endregion
    }

    /// <summary>
    /// One relative band entry with its parameter Guid and tacho point number. Guid.Empty and -1
    /// are the unset defaults.
    /// </summary>
    sealed class RelBandPropertyCache
    {
        /// <summary>
        /// Created on first request and then reused. The comparer keeps no state, so one shared
        /// instance serves all sorts.
        /// </summary>
        private static RelBandPropsComparer m_Comparer = null;
        public static RelBandPropsComparer GetComparer()
        {
            if (m_Comparer == null)
                m_Comparer = new RelBandPropsComparer();
            return m_Comparer;
        }

        public Guid BandParamID = Guid.Empty;
        public int TachoPointNumber = -1;
        public RelBandProperties BandProperties;
    }

    /// <summary>
    /// A control parameter's settings with content-based equality. The RefTableUnits passed in
    /// decides which units count as convertible in Equals and GetHashCode, and Clone passes the
    /// same instance on.
    /// </summary>
    sealed class ParameterCache : IEquatable<ParameterCache>, ICloneable
    {
        private readonly RefTableUnits m_rfUnits;
        public ParameterCache(RefTableUnits rfUnits)
        {
            m_rfUnits = rfUnits;
        }

        /// <summary>
        /// Receives the value GetHashCode computes. It is recomputed on every call.
        /// </summary>
        private int m_Hash = 0;

        private bool m_HaveData = false;
        public bool HaveData
        {
            get { return m_HaveData; }
            set { m_HaveData = value; }
        }

        private bool m_HavePhaseData = false;
        public bool HavePhaseData
        {
            get { return m_HavePhaseData; }
            set { m_HavePhaseData = value; }
        }

        private ParameterProperties m_Properties;
        public ParameterProperties Properties
        {
            get { return m_Properties; }
            set { m_Properties = value; }
        }

        private ParameterProperties m_Phase;
        public ParameterProperties Phase
        {
            get { return m_Phase; }
            set { m_Phase = value; }
        }

        private Guid m_TachoPointID = Guid.Empty;
        public Guid TachoPointID
        {
            get { return m_TachoPointID; }
            set { m_TachoPointID = value; }
        }

        /// <summary>
        /// Conditional band entries. Equals compares them pairwise by index, so the order matters.
        /// Clone sorts the copy with the RelBandPropertyCache comparer.
        /// </summary>
        private List<RelBandPropertyCache> m_RBands = new List<RelBandPropertyCache>();
        public List<RelBandPropertyCache> RBands
        {
            get { return m_RBands; }
            set { m_RBands = value; }
        }

        private int m_TachoPointNumber = -1;
        public int TachoPointNumber
        {
            get { return m_TachoPointNumber; }
            set { m_TachoPointNumber = value; }
        }

        /// <summary>
        /// -1 means no rotation number. In Equals, -1 on either side matches any rotation number.
        /// </summary>
        private int m_RotationNumber = -1;
        public int RotationNumber
        {
            get { return m_RotationNumber; }
            set { m_RotationNumber = value; }
        }

        #region IEquatable<ParameterCache> Members

        /// <summary>
        /// Applies checks in order and returns false at the first mismatch. For a parameter whose
        /// Properties is not BandProperties, only the rotation number, the value type and the units
        /// are compared, and the method returns true before any tacho number or RBands check.
        /// </summary>
        public bool Equals(ParameterCache other)
        {
            if (other == null)
                return false;

            // Fails only when both numbers are set and differ. For example, 2 against -1 passes,
            // while 2 against 3 fails.
            if (this.RotationNumber != other.RotationNumber &&
                this.RotationNumber != -1 && other.RotationNumber != -1)
                return false;

            if (other.Properties.ParameterValueType != this.Properties.ParameterValueType)
                return false;
            // Different units still pass when this instance's RefTableUnits reports them as
            // convertible.
            if (other.Properties.UnitType != this.Properties.UnitType && !m_rfUnits.IsUnitsConvertable(other.Properties.UnitType, this.Properties.UnitType))
                return false;

            BandProperties thisBands = this.Properties as BandProperties;
            BandProperties otherBands = other.Properties as BandProperties;

            // A band parameter never equals a non-band parameter.
            if (thisBands == null && otherBands != null ||
                thisBands != null && otherBands == null)
                return false;
            if (thisBands == null)
                return true;

            if (otherBands.BandType != thisBands.BandType)
                return false;
            // Limits are compared as absolute values within tolerance, so -5 and 5 match.
            if (!CommonRoutines.AccuracyEquals(Math.Abs(otherBands.LowBandRange), Math.Abs(thisBands.LowBandRange)))
                return false;
            if (!CommonRoutines.AccuracyEquals(Math.Abs(otherBands.HighBandRange), Math.Abs(thisBands.HighBandRange)))
                return false;

            // For these band types, the code casts the properties to RelBandProperties to read
            // Multiplier, so it relies on Properties being that type.
            if (thisBands.BandType == BandTypes.Relative || thisBands.BandType == BandTypes.RelConstRPM)
            {
                //проверка множителя
                RelBandProperties etalonBand = otherBands as RelBandProperties;
                RelBandProperties exemplyarBand = thisBands as RelBandProperties;

                if (!CommonRoutines.AccuracyEquals(etalonBand.Multiplier, exemplyarBand.Multiplier))
                    return false;
            }

            //проверка номера ТЦ для параметра
            if (other.TachoPointNumber != this.TachoPointNumber)
                return false;


            //проверка условного тахометрического порога
            if (thisBands.BandType == BandTypes.Condition)
            {
                //сравнение массивов кэшируемых порогов
                if (other.RBands.Count != this.RBands.Count)
                    return false;
                // Both lists must hold matching entries at the same index. Lists sorted by Clone
                // meet that condition when their entries compare equal.
                for (int i = 0; i < this.RBands.Count; i++)
                    if (RelBandPropertyCache.GetComparer().Compare(other.RBands[i], this.RBands[i]) != 0)
                        return false;
            }
            return true;
        }

        #endregion

        #region IEquatable<ParameterCache> Members

        /// <summary>
        /// Lets Dictionary and other object-based callers reach the typed Equals after a type
        /// check.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (!(obj is ParameterCache))
                return false;

            ParameterCache other = obj as ParameterCache;
            return Equals(other);
        }

        #endregion
        /// <summary>
        /// Writes the settings into a byte stream and returns the CRC32 of those bytes. The bytes
        /// cover the sorted unit list, the value type and, for bands, the band type and rounded
        /// limits. They add the multiplier and tacho number for relative bands and every RBands
        /// entry for conditional bands. Because the hash depends on Properties and RBands, changing
        /// them after the object is used as a dictionary key makes later lookups hash differently.
        /// </summary>
        public override int GetHashCode()
        {
            ICSharpCode.SharpZipLib.Checksum.Crc32 crc32 = new ICSharpCode.SharpZipLib.Checksum.Crc32();
            System.IO.MemoryStream mem = new System.IO.MemoryStream();
            System.IO.BinaryWriter bwr = new System.IO.BinaryWriter(mem);
            crc32.Reset();

            m_Hash = 0;

            List<UnitTypes> convertableUnits;
            List<int> convertableUnitsAsInt = new List<int>();
            m_rfUnits.ListOfConvertableUnits(this.Properties.UnitType, out convertableUnits);
            // Adds the parameter's own unit to the convertible units, then sorts them as ints. The
            // written sequence therefore does not depend on the order RefTableUnits returns.
            convertableUnits.Add(this.Properties.UnitType);
            foreach (UnitTypes unitType in convertableUnits)
            {
                convertableUnitsAsInt.Add((int)unitType);
            }
            convertableUnitsAsInt.Sort();
            foreach (int unitType in convertableUnitsAsInt)
            {
                bwr.Write(unitType);
            }
            bwr.Write((int)this.Properties.ParameterValueType);

            BandProperties bandProperties = this.Properties as BandProperties;
            if (bandProperties != null)
            {
                bwr.Write((int)bandProperties.BandType);
                // Limits are rounded to two decimals before writing. For example, 10.004 and
                // 10.001 both write 10.0.
                bwr.Write(Math.Round(bandProperties.LowBandRange, 2));
                bwr.Write(Math.Round(bandProperties.HighBandRange, 2));

                //проверка одного тахо-порога
                if (bandProperties.BandType == BandTypes.Relative || bandProperties.BandType == BandTypes.RelConstRPM)
                {
                    RelBandProperties bp = bandProperties as RelBandProperties;
                    bwr.Write(bp.Multiplier);

                    // TachoPointNumber is hashed only for relative bands. Other band types ignore
                    // it in the hash. RotationNumber is not hashed, since Equals treats -1 as any.
                    bwr.Write(this.TachoPointNumber);
                }
                //проверка условного тахо-порога
                if (bandProperties.BandType == BandTypes.Condition)
                {
                    // Entries are written in list order, field by field, so two lists with the
                    // same entries in a different order produce different bytes.
                    foreach (RelBandPropertyCache rbp in this.RBands)
                    {
                        bwr.Write(rbp.TachoPointNumber);
                        bwr.Write(rbp.BandProperties.HighBandRange);
                        bwr.Write(rbp.BandProperties.LowBandRange);
                        bwr.Write((int)rbp.BandProperties.BandType);
                        bwr.Write(rbp.BandProperties.Multiplier);
                    }
                }
            }
            // ToArray copies every byte written so far, and the checksum covers them all. The int
            // cast below turns the checksum value into the returned hash.
            crc32.Update(mem.ToArray());

            m_Hash = (int)crc32.Value;

            return m_Hash;
        }
        #region ICloneable Members

        /// <summary>
        /// Copies the property references and the tacho and rotation numbers. HaveData and
        /// HavePhaseData are not copied and start as false. RBands becomes a new list of new
        /// entries that share each source entry's BandProperties. The list is then sorted so that
        /// the index-by-index comparison in Equals sees a fixed order.
        /// </summary>
        public object Clone()
        {
            ParameterCache p = new ParameterCache(m_rfUnits);
            p.Properties = this.Properties;
            p.Phase = this.Phase;
            p.TachoPointID = this.TachoPointID;
            p.TachoPointNumber = this.TachoPointNumber;
            p.RotationNumber = this.RotationNumber;

            if (this.RBands != null)
            {
                p.RBands = new List<RelBandPropertyCache>();
                foreach (RelBandPropertyCache rbpc in this.RBands)
                {
                    RelBandPropertyCache newRbpc = new RelBandPropertyCache();
                    newRbpc.BandParamID = rbpc.BandParamID;
                    newRbpc.BandProperties = rbpc.BandProperties;
                    newRbpc.TachoPointNumber = rbpc.TachoPointNumber;
                    p.RBands.Add(newRbpc);
                }
                p.RBands.Sort(RelBandPropertyCache.GetComparer());
            }
            return p;
        }
        #endregion

        /// <summary>
        /// Returns a new comparer on each call.
        /// </summary>
        public static OrderedParamComparer OrderedComparer()
        {
            return new OrderedParamComparer();
        }
    }
    #endregion

    /// <summary>
    /// Runtime cache for one machine. ShortMachineID starts at -1 until it is set, and MustSend
    /// starts as false. The cache holds the machine's model, its device caches keyed by int, and
    /// its long signal and APF point caches keyed by Guid.
    /// </summary>
    sealed class MachineCache
    {
        public bool MustSend = false;
        public Machine Properties = new Machine();
        public int ShortMachineID = -1;

        public MachineModelCache MachineModel;

        /// <summary>
        /// Maps names to int values. The same holds for BumpTestPointNames below.
        /// </summary>
        public readonly Dictionary<string, int> ORTPointNames = new Dictionary<string, int>();

        public readonly Dictionary<Guid, LSPointsCache> LSPoints = new Dictionary<Guid, LSPointsCache>();

        public readonly Dictionary<Guid, APFPointsCache> APFPoints = new Dictionary<Guid, APFPointsCache>();

        public readonly Dictionary<Int32, DeviceCache> Devices = new Dictionary<Int32, DeviceCache>();

        public readonly Dictionary<string, int> BumpTestPointNames = new Dictionary<string, int>();
    }

    /// <summary>
    /// A long signal point with its channels indexed by Guid and by direction. Each direction can
    /// hold only one channel.
    /// </summary>
    sealed class LSPointsCache
    {
        public MachinePoint Properties;
        public ModelPointProperties ModelProperties;

        public readonly Dictionary<Guid, LSChannelCache> LSChannnels = new Dictionary<Guid, LSChannelCache>();
        public readonly Dictionary<DirectionTypes, LSChannelCache> LSChannnelsByDirection = new Dictionary<DirectionTypes, LSChannelCache>();
    }

    /// <summary>
    /// An APF point with its channels indexed by Guid and by direction. Each direction can hold
    /// only one channel.
    /// </summary>
    sealed class APFPointsCache
    {
        public MachinePoint Properties;
        public ModelPointProperties ModelProperties;
        public readonly Dictionary<Guid, APFChannelsCache> APFPointsChannnels = new Dictionary<Guid, APFChannelsCache>();
        public readonly Dictionary<DirectionTypes, APFChannelsCache> APFPointsChannnelsByDirection = new Dictionary<DirectionTypes, APFChannelsCache>();
    }

    /// <summary>
    /// Long signal settings with content-based equality. Units must be the same or convertible, the
    /// frequencies must match within tolerance, and the sample counts must be exactly equal.
    /// </summary>
    sealed class LongSignalCache : ICloneable, IEquatable<LongSignalCache>
    {
        private readonly RefTableUnits m_rfUnits;

        public LongSignalCache(RefTableUnits rfUnits)
        {
            m_rfUnits = rfUnits;
        }
        public LongSignalProperties Properties;

        #region ICloneable Members

        public object Clone()
        {
            // The clone shares both the Properties reference and the RefTableUnits instance.
            return new LongSignalCache(m_rfUnits) { Properties = this.Properties };
        }

        #endregion
        #region IEquatable<LongSignalCache> Members

        #region IEquatable<LongSignalCache> Members

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (!(obj is LongSignalCache))
                return false;

            LongSignalCache other = obj as LongSignalCache;
            return Equals(other);
        }

        #endregion

        /// <summary>
        /// Hashes the sorted list of the unit and its convertible units, then the two frequencies
        /// formatted with "F2" and joined into one string, then Samples. For example, 1000 and 10
        /// produce "1000.0010.00" when the current culture uses a dot separator.
        /// </summary>
        public override int GetHashCode()
        {
            List<UnitTypes> convertableUnits;
            m_rfUnits.ListOfConvertableUnits(this.Properties.UnitType, out convertableUnits);
            convertableUnits.Add(this.Properties.UnitType);
            convertableUnits.Sort();

            ICSharpCode.SharpZipLib.Checksum.Crc32 crc32 = new ICSharpCode.SharpZipLib.Checksum.Crc32();
            System.IO.MemoryStream mem = new System.IO.MemoryStream();
            System.IO.BinaryWriter bwr = new System.IO.BinaryWriter(mem);
            crc32.Reset();
            for (int i = 0; i < convertableUnits.Count; i++)
                bwr.Write((int)convertableUnits[i]);

            bwr.Write(this.Properties.HighFrequency.ToString("F2") + this.Properties.LowFrequency.ToString("F2"));
            bwr.Write(this.Properties.Samples);

            crc32.Update(mem.ToArray());
            return (int)crc32.Value;
        }

        /// <summary>
        /// Units are checked first, so a unit mismatch returns before any frequency is compared.
        /// </summary>
        public bool Equals(LongSignalCache other)
        {
            if (other == null)
                return false;

            if (other.Properties.UnitType != this.Properties.UnitType && !m_rfUnits.IsUnitsConvertable(other.Properties.UnitType, this.Properties.UnitType))
                return false;

            if (!CommonRoutines.AccuracyEquals(other.Properties.HighFrequency, this.Properties.HighFrequency))
                return false;
            if (!CommonRoutines.AccuracyEquals(other.Properties.LowFrequency, this.Properties.LowFrequency))
                return false;

            return other.Properties.Samples == this.Properties.Samples;
        }
        #endregion
    }

    /// <summary>
    /// Channel settings of an APF point. Equals defers to ChannelProperties.Equals, and the hash
    /// reads only Angle and Direction.
    /// </summary>
    sealed class APFChannelsCache : ICloneable, IEquatable<APFChannelsCache>
    {
        public object Clone()
        {
            APFChannelsCache apf = new APFChannelsCache();
            // The new instance already has its own ChannelProperties from the field initializer,
            // so the copied fields go into that object rather than sharing the source's.
            apf.Properties.Name = this.Properties.Name;
            apf.Properties.Comments = this.Properties.Comments;
            apf.Properties.Identifier = this.Properties.Identifier;
            apf.Properties.OrderNumer = this.Properties.OrderNumer;
            apf.Properties.Angle = this.Properties.Angle;
            apf.Properties.Direction = this.Properties.Direction;
            apf.Properties.SyncroId = this.Properties.SyncroId;
            apf.Properties.Angle = this.Properties.Angle;
            return apf;
        }

        #region IEquatable<APFChannelsCache> Members

        /// <summary>
        /// Equality is whatever ChannelProperties.Equals decides for the two Properties objects.
        /// </summary>
        public bool Equals(APFChannelsCache other)
        {
            return other != null && this.Properties.Equals(other.Properties);
        }

        #endregion

        #region IEquatable<APFChannelsCache> Members

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (!(obj is APFChannelsCache))
                return false;

            APFChannelsCache other = obj as APFChannelsCache;
            return Equals(other);
        }

        #endregion
        /// <summary>
        /// Writes Angle, Direction and Angle again, and returns the CRC32 of those bytes as an int.
        /// </summary>
        public override int GetHashCode()
        {
            ICSharpCode.SharpZipLib.Checksum.Crc32 crc32 = new ICSharpCode.SharpZipLib.Checksum.Crc32();
            System.IO.MemoryStream mem = new System.IO.MemoryStream();
            System.IO.BinaryWriter bwr = new System.IO.BinaryWriter(mem);
            crc32.Reset();
            bwr.Write(this.Properties.Angle);
            bwr.Write((int)this.Properties.Direction);
            bwr.Write(this.Properties.Angle);

            crc32.Update(mem.ToArray());
            return (int)crc32.Value;
        }

        /// <summary>
        /// Created here so that Clone can assign fields on it straight away.
        /// </summary>
        public ChannelProperties Properties = new ChannelProperties();
    }

    /// <summary>
    /// Device model with its channels grouped into vibration, tacho and SAU, each keyed by int.
    /// DevType stays Unknown until it is set.
    /// </summary>
    sealed class DeviceModelCache
    {
        public DataSourceTypes DevType = DataSourceTypes.Unknown;


        public readonly Dictionary<Int32, MachineChannelCache> VibroChannels = new Dictionary<int, MachineChannelCache>();
        public readonly Dictionary<Int32, MachineChannelCache> TachoChannels = new Dictionary<Int32, MachineChannelCache>();
        public readonly Dictionary<Int32, MachineChannelCache> SAUChannels = new Dictionary<Int32, MachineChannelCache>();
    }

    /// <summary>
    /// A device instance: its number and the model cache it refers to.
    /// </summary>
    sealed class DeviceCache
    {
        public DeviceCache()
        {
        }
        public Int32 Number;
        public DeviceModelCache Model;
    }

    /// <summary>
    /// Links a device channel to a machine point and channel. -1 and Guid.Empty mark unset values.
    /// </summary>
    sealed class MachineChannelCache
    {
        public Int32 CompatibleNumber = -1;
        public Guid PointID = Guid.Empty;
        public Guid ChannelID = Guid.Empty;
    }
}
