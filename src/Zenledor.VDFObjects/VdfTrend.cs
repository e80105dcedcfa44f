/*
 * Exposes vibration-data objects to late-bound COM script clients: every class here uses
 * AutoDispatch, and members marked ComVisible(false) are the host-side setup calls. The host calls
 * VdfParameterTrends.Initialize first and then its Add methods. Each Add method builds a trend and
 * stores it in a list of all trends plus lookup indexes by tag and, depending on the method, by a
 * packed point/direction/owner key or by point number. Scripts then reach trends by position, tag
 * or band description. The other collections wrap a list handed to their Initialize, VdfWave and
 * VdfEnvelope fetch data from the adapter on first read and cache it, and the two script-object
 * classes publish enum values as integer constants.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Zenledor.DomainObjects;

using Zenledor.TagConversionUtilsLib;


namespace Zenledor.VDFObjects
{
    /// <summary>
    /// Holds the parameter trends of one machine and answers script lookups by list position, by
    /// tag, by band description under a point/direction/owner key, or by point number for tacho and
    /// regime trends. Each trend object is created once but referenced from the all-trends list and
    /// from up to two indexes, so the structures have to be filled together, which only the Add
    /// methods do.
    /// </summary>
    [ComVisible( true )]
    [Guid( "69A1BC93-65AD-4795-BFF5-4518551AEE79" )]
    [ClassInterface( ClassInterfaceType.AutoDispatch )]
    public class VdfParameterTrends : IVdfObjectCollection
    {
        // data
        private IVdfAdapter m_Adapter = null;
        /// <summary>
        /// Machine identity stored by Initialize; both this field and the machine number stay at -1
        /// until then.
        /// </summary>
        private int m_ShopID = -1;
        private int m_MachineNum = -1;
        // local storage
        private VdfTrendTypes m_VdfTrendType;

        /// <summary>
        /// Vibration trends grouped under a 64-bit key built from point number, channel direction
        /// and parameter owner. One key holds a list because a point can carry many bands, and the
        /// lookup methods pick one of them with a predicate.
        /// </summary>
        private Dictionary< long, List< VdfParameterTrend > > m_VibroParameterTrends;
        /// <summary>
        /// Tacho trends by point number, one per point; adding a second trend for the same point
        /// overwrites the index entry, while both stay in the all-trends list.
        /// </summary>
        private Dictionary< int, VdfParameterTrend > m_TachoParameterTrends;
        /// <summary>
        /// Regime trends by point number, with the same one-per-point overwrite rule as the tacho
        /// index.
        /// </summary>
        private Dictionary< int, VdfParameterTrend > m_RegimeParameterTrends;
        /// <summary>
        /// Filled by every Add method; vibro, tacho and regime trends are entered only when their
        /// tag is valid, common trends unconditionally.
        /// </summary>
        private Dictionary< long, VdfParameterTrend > m_ParameterTrendsByTag;
        /// <summary>
        /// Every added trend in insertion order, including ones overwritten in other indexes; the
        /// indexer, Count and the enumerator all read this list, so script positions follow the
        /// order of Add calls.
        /// </summary>
        private List< VdfParameterTrend > m_AllParameterTrends;


        /// <summary>
        /// All indexes are created empty here so lookups work before Initialize and return null.
        /// </summary>
        public VdfParameterTrends()
        {
            m_VibroParameterTrends = new Dictionary< long, List< VdfParameterTrend > >();
            m_TachoParameterTrends = new Dictionary<int,VdfParameterTrend>();
            m_RegimeParameterTrends = new Dictionary<int,VdfParameterTrend>();
            m_ParameterTrendsByTag = new Dictionary<long,VdfParameterTrend>();
            m_AllParameterTrends = new List<VdfParameterTrend>();
        }


        #region IVdfObjectCollection Members

        /// <summary>
        /// Enumerates the all-trends list directly, so calling Initialize or an Add method while a
        /// script is looping makes the List enumerator throw on its next step.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return m_AllParameterTrends.GetEnumerator();
        }

        /// <summary>
        /// Zero-based positional access for scripts. Convert.ToInt32 accepts numeric strings and
        /// rounds fractions to the nearest even integer, so with three trends an index of "2" or
        /// 2.5 both return the third trend, while 3 or -1 return null.
        /// </summary>
        public object this[ object vIndex ]
        {
            #region. . Implementation
            // Marshals the returned trend as an IDispatch pointer so late-bound clients can call
            // into it.
            [return: MarshalAs( UnmanagedType.IDispatch )]
            get
            {
                object trend = null;

                // Convert.ToInt32 throws on a non-numeric index; an out-of-range number returns
                // null instead of throwing.
                int index = Convert.ToInt32( vIndex );
                if ( ( index >= 0 ) && ( index < m_AllParameterTrends.Count ) )
                {
                    trend = m_AllParameterTrends[ index ];
                }

                return trend;
            }
            #endregion
        }

        /// <summary>
        /// Counts the all-trends list, so trends that were replaced in an index still count.
        /// </summary>
        public int Count
        {
            #region. . Implementation
            get
            {
                return m_AllParameterTrends.Count;
            }
            #endregion
        }

        #endregion

        #region
        /// <summary>
        /// Looks up a trend by its string tag: TagConverter turns the text into the numeric key of
        /// the tag index. A well-formed tag that was never added leaves trend null through
        /// TryGetValue, so null is returned.
        /// </summary>
        [return: MarshalAs( UnmanagedType.IDispatch )]
        public object TrendByTag( String strTag )
        {
            VdfParameterTrend trend = null;
            // A string that does not convert gives Invalid_Tag_Value and the method returns null
            // without looking up the index.
            long tag = TagConverter.StrTag2IntTag(strTag);
            if ( tag != TagConverter.Invalid_Tag_Value )
            {
                // The tag index holds one trend per tag; a later Add with the same tag replaces
                // the earlier entry, though both stay in the full list.
                m_ParameterTrendsByTag.TryGetValue( tag, out trend );
            }

            return trend;
        }
        #endregion

        #region
        /// <summary>
        /// Shared search behind the band lookup methods. It builds the same packed key as
        /// AddVibroParameterTrend, fetches the list under it and returns the first trend the
        /// caller's predicate accepts, or null when the key is absent or nothing matches. It is
        /// hidden from COM, so scripts reach it only through the typed wrappers.
        /// </summary>
        [ComVisible( false )]
        private Object GetVibroParameterTrend(
            int pointNumber, int channelDirection, int paramOwner,
            Predicate< VdfParameterTrend > predicate )
        {
            VdfParameterTrend trend = null;

            List< VdfParameterTrend > paramTrends = null;
            // The key packs point number with direction and owner, each narrowed to Int16; the Add
            // methods build it the same way, so both must change together or lookups miss.
            long pointKey = VdfUtils.MakeInt64Key( pointNumber, VdfUtils.MakeInt32Key( (Int16)channelDirection, (Int16)paramOwner ) );
            // TryGetValue leaves paramTrends null when the key is missing, which is why Find runs
            // only when found is true. As a worked case of the Int16 narrowing, a direction or
            // owner of 70000 keeps its low 16 bits and becomes 4464, while the point number stays
            // a full int.
            bool found = m_VibroParameterTrends.TryGetValue( pointKey, out paramTrends );
            if ( found )
            {
                // Find returns the first match in insertion order, so when two trends share the
                // same properties under one key, the earlier one added wins.
                trend = paramTrends.Find( predicate );
            }

            return trend;
        }
        #endregion

        #region
        /// <summary>
        /// Finds the bandwidth-type trend at a point: any band type other than absolute, relative
        /// Hz, relative percent or remainder qualifies, and only the value type is compared, so
        /// band limits and rotation settings play no part.
        /// </summary>
        [return: MarshalAs( UnmanagedType.IDispatch )]
        public Object BandWidthParameterTrend( int pointNumber, int channelDirection, int paramOwner,
                int valueType )
        {
            // The predicate is built per call and captures valueType; Find runs it once for each
            // trend under the key until one matches.
            Predicate< VdfParameterTrend > predicate = delegate( VdfParameterTrend paramTrend )
            {
                // The cast uses as, so a trend whose Properties is not VdfParameterProperties
                // gives a null here and the next line throws.
                VdfParameterProperties paramProps = paramTrend.Properties as VdfParameterProperties;
                // Example: under one key with value type 1, an absolute trend and a trend of some
                // other band type, both of value type 1; the absolute one fails the band test and
                // the other is returned.
                bool match = ( paramProps.ValueType == valueType ) &&
                             ( paramProps.BandType != (int)BandTypes.btAbsolute ) &&
                             ( paramProps.BandType != (int)BandTypes.btRelative_Hz ) &&
                             ( paramProps.BandType != (int)BandTypes.btRelative_Percent ) &&
                             ( paramProps.BandType != (int)BandTypes.btRemainder );

                return match;
            };

            return GetVibroParameterTrend( pointNumber, channelDirection, paramOwner, predicate );
        }
        #endregion

        #region
        /// <summary>
        /// Finds an absolute band by value type and exact low and high limits. Rotation number,
        /// coefficient and the phase flag are not compared, so two absolute bands that differ only
        /// in those cannot be told apart and the first one added is returned.
        /// </summary>
        [return: MarshalAs( UnmanagedType.IDispatch )]
        public Object AbsBandParameterTrend( int pointNumber, int channelDirection, int paramOwner,
                int valueType, Single lowBandRange, Single highBandRange )
        {
            Predicate< VdfParameterTrend > predicate = delegate( VdfParameterTrend paramTrend )
            {
                VdfParameterProperties paramProps = paramTrend.Properties as VdfParameterProperties;
                // Band limits are compared with exact float equality, so the script must pass the
                // same Single values that were stored, not rounded ones.
                bool match = ( paramProps.ValueType == valueType ) &&
                             ( paramProps.LowBandRange == lowBandRange ) && ( paramProps.HighBandRange == highBandRange ) &&
                             ( paramProps.BandType == (int)BandTypes.btAbsolute );

                return match;
            };

            return GetVibroParameterTrend( pointNumber, channelDirection, paramOwner, predicate );
        }
        #endregion

        #region
        /// <summary>
        /// Relative Hz band lookup: value type, both limits, rotation number and rotation
        /// coefficient must all equal the stored properties exactly, on top of the band type and
        /// phase tests.
        /// </summary>
        [return: MarshalAs( UnmanagedType.IDispatch )]
        public Object RelBandHzParameterTrend( int pointNumber, int channelDirection, int paramOwner,
                int valueType, Single lowBandRange, Single highBandRange, Int32 rotationNumber, Single rotationCoeff )
        {
            // Matches only relative Hz bands with the phase flag off; RelBandHzPhaseTrend is the
            // same test with the flag on.
            Predicate< VdfParameterTrend > predicate = delegate( VdfParameterTrend paramTrend )
            {
                VdfParameterProperties paramProps = paramTrend.Properties as VdfParameterProperties;
                // The rotation coefficient is a Single compared with ==, so a stored 0.5 matches
                // 0.5 but not 0.50001.
                bool match = ( paramProps.ValueType == valueType ) &&
                             ( paramProps.LowBandRange == lowBandRange ) && ( paramProps.HighBandRange == highBandRange ) &&
                             ( paramProps.RotationNumber == rotationNumber ) && ( paramProps.RotationCoeff == rotationCoeff ) &&
                             ( !paramProps.IsPhase ) &&
                             ( paramProps.BandType == (int)BandTypes.btRelative_Hz );

                return match;
            };

            return GetVibroParameterTrend( pointNumber, channelDirection, paramOwner, predicate );
        }
        #endregion

        #region
        /// <summary>
        /// Phase counterpart of RelBandHzParameterTrend. The two predicates differ only in
        /// requiring IsPhase to be true, so a phase trend and a non-phase trend with identical band
        /// settings can live under the same key and be fetched separately.
        /// </summary>
        [return: MarshalAs( UnmanagedType.IDispatch )]
        public Object RelBandHzPhaseTrend( int pointNumber, int channelDirection, int paramOwner,
                int valueType, Single lowBandRange, Single highBandRange, Int32 rotationNumber, Single rotationCoeff )
        {
            Predicate< VdfParameterTrend > predicate = delegate( VdfParameterTrend paramTrend )
            {
                VdfParameterProperties paramProps = paramTrend.Properties as VdfParameterProperties;
                bool match = ( paramProps.ValueType == valueType ) &&
                             ( paramProps.LowBandRange == lowBandRange ) && ( paramProps.HighBandRange == highBandRange ) &&
                             ( paramProps.RotationNumber == rotationNumber ) && ( paramProps.RotationCoeff == rotationCoeff ) &&
                             ( paramProps.IsPhase ) &&
                             ( paramProps.BandType == (int)BandTypes.btRelative_Hz );

                return match;
            };

            return GetVibroParameterTrend( pointNumber, channelDirection, paramOwner, predicate );
        }
        #endregion

        #region
        /// <summary>
        /// Percent-relative counterpart of RelBandHzParameterTrend: it makes the same exact
        /// comparisons of value type, limits and rotation settings, but requires BandType to be
        /// relative percent.
        /// </summary>
        [return: MarshalAs( UnmanagedType.IDispatch )]
        public Object RelBandPercentParameterTrend( int pointNumber, int channelDirection, int paramOwner,
                int valueType, Single lowBandRange, Single highBandRange, Int32 rotationNumber, Single rotationCoeff )
        {
            // Matches only relative percent bands with the phase flag off;
            // RelBandPercentPhaseTrend is the same test with the flag on.
            Predicate< VdfParameterTrend > predicate = delegate( VdfParameterTrend paramTrend )
            {
                VdfParameterProperties paramProps = paramTrend.Properties as VdfParameterProperties;
                bool match = ( paramProps.ValueType == valueType ) &&
                             ( paramProps.LowBandRange == lowBandRange ) && ( paramProps.HighBandRange == highBandRange ) &&
                             ( paramProps.RotationNumber == rotationNumber ) && ( paramProps.RotationCoeff == rotationCoeff ) &&
                             ( !paramProps.IsPhase ) &&
                             ( paramProps.BandType == (int)BandTypes.btRelative_Percent );
                return match;
            };

            return GetVibroParameterTrend( pointNumber, channelDirection, paramOwner, predicate );
        }
        #endregion

        #region
        /// <summary>
        /// Phase form of the percent band lookup; it accepts only trends with IsPhase set,
        /// mirroring RelBandHzPhaseTrend.
        /// </summary>
        [return: MarshalAs( UnmanagedType.IDispatch )]
        public Object RelBandPercentPhaseTrend( int pointNumber, int channelDirection, int paramOwner,
                int valueType, Single lowBandRange, Single highBandRange, Int32 rotationNumber, Single rotationCoeff )
        {
            Predicate< VdfParameterTrend > predicate = delegate( VdfParameterTrend paramTrend )
            {
                VdfParameterProperties paramProps = paramTrend.Properties as VdfParameterProperties;
                bool match = ( paramProps.ValueType == valueType ) &&
                             ( paramProps.LowBandRange == lowBandRange ) && ( paramProps.HighBandRange == highBandRange ) &&
                             ( paramProps.RotationNumber == rotationNumber ) && ( paramProps.RotationCoeff == rotationCoeff ) &&
                             ( paramProps.IsPhase ) &&
                             ( paramProps.BandType == (int)BandTypes.btRelative_Percent );

                return match;
            };

            return GetVibroParameterTrend( pointNumber, channelDirection, paramOwner, predicate );
        }
        #endregion

        #region
        /// <summary>
        /// Finds a remainder band, which is described by its value type, its limits and the set of
        /// bands excluded from it. The excluded bands arrive from the script as nested arrays; they
        /// are rebuilt into comparable VdfParameterProperties objects and sorted, then compared
        /// with each candidate trend's own excluded bands.
        /// </summary>
        [return: MarshalAs( UnmanagedType.IDispatch )]
        public Object RemainderBandParameterTrend( int pointNumber, int channelDirection, int paramOwner,
                int valueType, Single lowBandRange, Single highBandRange,
                Object excludedBandsSettingsObj )
        {
            // Scripts pass a SAFEARRAY of VARIANT arrays, which arrives as Object[]; any other
            // shape returns null rather than throwing.
            Object[] inputExcludedBandsArray = excludedBandsSettingsObj as Object[];
            if ( inputExcludedBandsArray == null )
            {
                return null;    // error
            }

            // Built in full before the search starts. Any malformed element ends the method with
            // null and discards the entries already built, while an empty outer array yields an
            // empty list and still goes on to the search.
            List< Object > excludedBandsList = new List< Object >();

            foreach ( Object o in inputExcludedBandsArray )
            {
                // Each element must itself be an array; a scalar or null element makes the whole
                // call return null.
                Object[] itemArray = o as Object[];
                if ( itemArray == null )
                {
                    return null;    // error
                }

                // Each excluded band needs exactly nine fields in this order: unit, phase flag,
                // signal type, value type, band type, low range, high range, rotation number,
                // rotation coefficient.
                if ( itemArray.Length != 9 )
                {
                    return null;    // error
                }
                // Convert throws on values that cannot be converted, so a malformed field raises
                // an exception instead of returning null like the shape checks above.
                UnitTypes unitType = (UnitTypes)Convert.ToInt32( itemArray[ 0 ] );
                // Convert.ToBoolean gives false for numeric 0 and true for any other number, and
                // it accepts the strings "True" and "False" in any case; other strings throw.
                bool isPhase = Convert.ToBoolean( itemArray[ 1 ] );
                SignalTypes signalType = (SignalTypes)Convert.ToInt32( itemArray[ 2 ] );
                ValueTypes itemValueType = (ValueTypes)Convert.ToInt32( itemArray[ 3 ] );
                BandTypes bandType = (BandTypes)Convert.ToInt32( itemArray[ 4 ] );
                // Convert.ToSingle narrows a Double from the script to Single, so these limits are
                // compared at Single precision.
                Single itemLowBandRange = (Single)Convert.ToSingle( itemArray[ 5 ] );
                Single itemHighBandRange = (Single)Convert.ToSingle( itemArray[ 6 ] );
                Int32 itemRotationNumber = Convert.ToInt32( itemArray[ 7 ] );
                Single itemRotationCoeff = (Single)Convert.ToSingle( itemArray[ 8 ] );

                // These properties have no tag and exist only for comparison, so they are never
                // added to any index.
                VdfParameterProperties itemParamProps = new VdfParameterProperties();
                itemParamProps.Initialize(
                    TagConverter.Invalid_Tag_Value, "",
                    unitType, isPhase,
                    signalType, itemValueType,
                    bandType,
                    itemLowBandRange, itemHighBandRange,
                    itemRotationNumber, itemRotationCoeff,
                    false, true );

                excludedBandsList.Add( itemParamProps );
            }

            // The list is sorted with the same comparer so that EqualsExcludedBands can compare it
            // with the trend's own excluded bands regardless of the order the script passed them
            // in.
            excludedBandsList.Sort( VdfParameterPropertiesComparer.Instance );

            // Unlike the relative band lookups, rotation number, coefficient and phase are not
            // compared here; a remainder band is identified by its range and its excluded bands.
            Predicate< VdfParameterTrend > predicate = delegate( VdfParameterTrend paramTrend )
            {
                VdfParameterProperties paramProps = paramTrend.Properties as VdfParameterProperties;
                // The && chain short-circuits, so EqualsExcludedBands runs only for trends whose
                // value type and both limits already match; the sorted list captured by the
                // delegate is reused for every candidate.
                bool match = ( paramProps.ValueType == valueType ) &&
                             ( paramProps.LowBandRange == lowBandRange ) && ( paramProps.HighBandRange == highBandRange ) &&
                             ( paramProps.EqualsExcludedBands( excludedBandsList ) ) &&
                             ( paramProps.BandType == (int)BandTypes.btRemainder );

                return match;
            };

            return GetVibroParameterTrend( pointNumber, channelDirection, paramOwner, predicate );
        }
        #endregion

        #region
        /// <summary>
        /// Tacho trends are stored one per point, so this returns the trend added last for that
        /// point, or null when none was added; TryGetValue sets trend to null on a miss.
        /// </summary>
        [return: MarshalAs( UnmanagedType.IDispatch )]
        public Object TachoParameterTrend( int pointNumber )
        {
            Object result = null;
            VdfParameterTrend trend = null;
            m_TachoParameterTrends.TryGetValue( pointNumber, out trend );
            if ( trend != null )
            {
                result = trend;
            }

            return result;
        }
        #endregion

        #region
        /// <summary>
        /// Same lookup over the regime index: it returns the last regime trend added for the point,
        /// or null.
        /// </summary>
        [return: MarshalAs( UnmanagedType.IDispatch )]
        public Object RegimeParameterTrend( int pointNumber )
        {
            Object result = null;
            VdfParameterTrend trend = null;
            m_RegimeParameterTrends.TryGetValue( pointNumber, out trend );
            if ( trend != null )
            {
                result = trend;
            }

            return result;
        }
        #endregion

        #region
        /// <summary>
        /// Binds the collection to an adapter, a machine and a trend type, and empties every index.
        /// It must run before the Add methods, and any trends added earlier are dropped. Each later
        /// Add call reads the adapter and trend type and hands them to the new trend, so changing
        /// them takes a fresh Initialize and a full refill.
        /// </summary>
        [ComVisible( false )]
        public void Initialize( IVdfAdapter adapter, int shopID, int machineNum, VdfTrendTypes vdfTrendType )
        {
            m_Adapter = adapter;
            m_ShopID = shopID;
            m_MachineNum = machineNum;
            m_VdfTrendType = vdfTrendType;

            // All five structures are cleared together; clearing only some of them would leave
            // indexes pointing at trends the list no longer holds.
            m_VibroParameterTrends.Clear();
            m_TachoParameterTrends.Clear();
            m_RegimeParameterTrends.Clear();
            m_ParameterTrendsByTag.Clear();
            m_AllParameterTrends.Clear();
        }
        #endregion

        #region
        /// <summary>
        /// Creates a trend for a vibration parameter and enters it in the vibro index under its
        /// key, in the tag index when its tag is valid, and in the all-trends list. Duplicates are
        /// not checked: adding the same properties twice gives two trend objects under one key, and
        /// the band lookups return the earlier one.
        /// </summary>
        [ComVisible( false )]
        public bool AddVibroParameterTrend(
            object context,
            int pointNumber, DirectionTypes channelDirection, VdfParameterOwners paramOwner,
            VdfParameterProperties paramProps, int paramIndex )
        {
            // The trend receives the adapter and trend type stored by Initialize; before
            // Initialize runs, m_Adapter is still null and that null is what the trend gets.
            VdfParameterTrend paramTrend = new VdfParameterTrend();
            paramTrend.Initialize( m_Adapter, context,
                                   pointNumber, channelDirection, paramOwner,
                                   paramProps, m_VdfTrendType, paramIndex );

            // index by point number, direction and parameter owner
            List< VdfParameterTrend > paramTrends = null;
            // Must stay identical to the key built in GetVibroParameterTrend, including the Int16
            // casts of the enum values.
            long pointKey = VdfUtils.MakeInt64Key( pointNumber, VdfUtils.MakeInt32Key( (Int16)channelDirection, (Int16)paramOwner ) );
            bool found = m_VibroParameterTrends.TryGetValue( pointKey, out paramTrends );
            if ( !found )
            {
                paramTrends = new List< VdfParameterTrend >();
                // The new list is stored in the dictionary before the trend is added, so the Add
                // below lands in the indexed list.
                m_VibroParameterTrends[ pointKey ] = paramTrends;
            }
            // Several trends can share one key; they are told apart by the predicates in the
            // lookup methods.
            paramTrends.Add( paramTrend );
            // index by tag
            if ( paramProps.Tag != TagConverter.Invalid_Tag_Value )
            {
                // Indexer assignment rather than Add, so a repeated tag replaces the earlier entry
                // instead of throwing.
                m_ParameterTrendsByTag[ paramProps.Tag ] = paramTrend;
            }

            // index common list
            m_AllParameterTrends.Add( paramTrend );

            // Always returns true; no path in this method reports failure.
            return true;
        }
        #endregion

        #region
        /// <summary>
        /// Tacho trends are indexed by point number alone, not by the packed vibro key, so scripts
        /// reach them through TachoParameterTrend and never through the band lookups.
        /// </summary>
        [ComVisible( false )]
        public bool AddTachoParameterTrend( object context,
                                            int pointNumber,
                                            VdfParameterProperties paramProps, int paramIndex )
        {
            VdfParameterTrend paramTrend = new VdfParameterTrend();
            // Tacho trends have no direction or owner, so -1 and paramOwnerNone stand in for them.
            paramTrend.Initialize( m_Adapter, context,
                                   pointNumber, (DirectionTypes)( -1 ), VdfParameterOwners.paramOwnerNone,
                                   paramProps, m_VdfTrendType, paramIndex );
            // index by point number
            m_TachoParameterTrends[ pointNumber ] = paramTrend;
            // index by tag
            if ( paramProps.Tag != TagConverter.Invalid_Tag_Value )
            {
                // Same tag rule as for vibro trends: only a valid tag is indexed, and a repeated
                // tag overwrites the earlier entry.
                m_ParameterTrendsByTag[ paramProps.Tag ] = paramTrend;
            }
            // index common list
            m_AllParameterTrends.Add( paramTrend );

            return true;
        }
        #endregion

        #region
        /// <summary>
        /// Regime counterpart of AddTachoParameterTrend: it writes to the regime index instead and
        /// builds the trend with the same -1 direction and no owner.
        /// </summary>
        [ComVisible( false )]
        public bool AddRegimeParameterTrend( object context,
                                             int pointNumber,
                                             VdfParameterProperties paramProps, int paramIndex )
        {
            VdfParameterTrend paramTrend = new VdfParameterTrend();
            paramTrend.Initialize( m_Adapter, context,
                                   pointNumber, (DirectionTypes)( -1 ), VdfParameterOwners.paramOwnerNone,
                                   paramProps, m_VdfTrendType, paramIndex );
            // index by point number
            m_RegimeParameterTrends[ pointNumber ] = paramTrend;
            // index by tag
            if ( paramProps.Tag != TagConverter.Invalid_Tag_Value )
            {
                m_ParameterTrendsByTag[ paramProps.Tag ] = paramTrend;
            }
            // index common list
            m_AllParameterTrends.Add( paramTrend );

            return true;
        }
        #endregion

        #region
        /// <summary>
        /// Adds a trend that belongs to no point: it is built with point number 0, direction -1 and
        /// no owner, and scripts reach it only by tag or by position, since it enters no
        /// point-keyed index.
        /// </summary>
        [ComVisible( false )]
        public bool AddCommonParameterTrend( object context,
                                             VdfParameterProperties paramProps, int paramIndex )
        {
            VdfParameterTrend paramTrend = new VdfParameterTrend();
            // Unlike the other Add methods, this one writes the tag index without checking for
            // Invalid_Tag_Value. An untagged common trend is therefore stored under that value,
            // which TrendByTag never looks up.
            paramTrend.Initialize( m_Adapter, context,
                                   0, (DirectionTypes)( -1 ), VdfParameterOwners.paramOwnerNone,
                                   paramProps, m_VdfTrendType, paramIndex );
            // index by tag
            m_ParameterTrendsByTag[ paramProps.Tag ] = paramTrend;
            // index common list
            m_AllParameterTrends.Add( paramTrend );

            return true;
        }
        #endregion

    }


    ////////////////////////////////////////////////////////////////////////////
    [ComVisible( true )]
    [Guid( "6B732DC5-F778-4794-8377-D43B9CD4EE36" )]
    [ClassInterface( ClassInterfaceType.AutoDispatch )]
    public class VdfInspections : IVdfObjectCollection
    {
        // data
        private List< VdfInspection > m_Inspections;


        #region IVdfObjectCollection Members

        /// <summary>
        /// Wraps a list of inspections supplied by Initialize; until Initialize runs the list is
        /// null, so enumeration, indexing and Count all throw.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return m_Inspections.GetEnumerator();
        }

        /// <summary>
        /// Same zero-based, null-on-out-of-range indexing as VdfParameterTrends; a non-numeric
        /// index makes Convert.ToInt32 throw.
        /// </summary>
        public object this[ object vIndex ]
        {
            #region. . Implementation
            [return: MarshalAs( UnmanagedType.IDispatch )]
            get
            {
                VdfInspection inspection = null;

                int index = Convert.ToInt32( vIndex );
                if ( ( index >= 0 ) && ( index < m_Inspections.Count ) )
                {
                    inspection = m_Inspections[ index ];
                }

                return inspection;
            }
            #endregion
        }


        public int Count
        {
            #region. . Implementation
            get
            {
                return m_Inspections.Count;
            }
            #endregion
        }

        #endregion

        #region
        /// <summary>
        /// Keeps a reference to the caller's list rather than a copy, so later changes the caller
        /// makes to it show through this collection; it always returns true.
        /// </summary>
        [ComVisible( false )]
        public bool Initialize( List< VdfInspection > inspections )
        {
            m_Inspections = inspections;

            return true;
        }
        #endregion
    }


    ////////////////////////////////////////////////////////////////////////////
    [ComVisible(true)]
    [ClassInterface( ClassInterfaceType.AutoDispatch )]
    [Guid( "0854B88F-FF35-4AC3-8A72-CC6DC0A4D0C6" )]
    public class VdfBlackBoxes : IVdfObjectCollection
    {
        // data
        private List< VdfBlackBox > m_BlackBoxes;


        #region IVdfObjectCollection Members

        /// <summary>
        /// Built the same way as VdfInspections: enumeration, indexing and Count read the list
        /// given to Initialize and throw before it is set.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return m_BlackBoxes.GetEnumerator();
        }

        /// <summary>
        /// A null vIndex converts to 0 through Convert.ToInt32, so it returns the first black box
        /// when the list is not empty.
        /// </summary>
        public object this[ object vIndex ]
        {
            #region. . Implementation
            [return: MarshalAs( UnmanagedType.IDispatch )]
            get
            {
                VdfBlackBox blackBox = null;

                int index = Convert.ToInt32( vIndex );
                if ( ( index >= 0 ) && ( index < m_BlackBoxes.Count ) )
                {
                    blackBox = m_BlackBoxes[ index ];
                }

                return blackBox;
            }
            #endregion
        }


        public int Count
        {
            #region. . Implementation
            get
            {
                return m_BlackBoxes.Count;
            }
            #endregion
        }

        #endregion

        #region
        /// <summary>
        /// Stores the caller's list by reference; passing null leaves the collection unusable until
        /// Initialize is called again with a list.
        /// </summary>
        [ComVisible( false )]
        public bool Initialize( List< VdfBlackBox > blackBoxes )
        {
            m_BlackBoxes = blackBoxes;

            return true;
        }
        #endregion
    }


    ////////////////////////////////////////////////////////////////////////////
    [ComVisible( true )]
    [Guid( "4FC9BD92-DFD2-49B1-BE2A-DB593D32DB8C" )]
    [ClassInterface( ClassInterfaceType.AutoDispatch )]
    public class VdfSpectrumProperties
    {
        // data
        private UnitTypes m_UnitType = UnitTypes.utMmSec;
        /// <summary>
        /// -1 marks a value not yet set by Initialize; the getters return it as is.
        /// </summary>
        private ValueTypes m_ValueType = (ValueTypes)( -1 );

        /// <summary>
        /// Numeric settings such as this one default to zero, while the enum fields default to -1.
        /// Before Initialize, the getters therefore return 0 for numbers, -1 for those enums and
        /// utMmSec for the unit.
        /// </summary>
        private Int32 m_AverageNumber;
        private SyncTypes m_AverageSyncType = (SyncTypes)( -1 );

        private AverageTypes m_AverageType = (AverageTypes)( -1 );
        private Single m_LowFrequency;
        private Single m_HighFrequency;
        private Int32 m_Lines;
        private Single m_OverlapValue;
        private WindowTypes m_WindowType = (WindowTypes)( -1 );


        /// <summary>
        /// Returns the enum's underlying integer through Convert.ToInt32.
        /// </summary>
        public int Unit
        {
            #region. . Implementation
            get
            {
                return Convert.ToInt32( m_UnitType );
            }
            #endregion
        }


        public int ValueType
        {
            #region. . Implementation
            get
            {
                return Convert.ToInt32( m_ValueType );
            }
            #endregion
        }


        public Int32 AverageNumber
        {
            #region. . Implementation
            get
            {
                return m_AverageNumber;
            }
            #endregion
        }


        public int AverageSyncType
        {
            #region. . Implementation
            get
            {
                return (int)m_AverageSyncType;
            }
            #endregion
        }


        public int AverageType
        {
            #region. . Implementation
            get
            {
                return (int)m_AverageType;
            }
            #endregion
        }


        public Single LowFrequency
        {
            #region. . Implementation
            get
            {
                return m_LowFrequency;
            }
            #endregion
        }


        public Single HighFrequency
        {
            #region. . Implementation
            get
            {
                return m_HighFrequency;
            }
            #endregion
        }


        public Int32 Lines
        {
            #region. . Implementation
            get
            {
                return m_Lines;
            }
            #endregion
        }


        public Single OverlapValue
        {
            #region. . Implementation
            get
            {
                return m_OverlapValue;
            }
            #endregion
        }


        public int WindowType
        {
            #region. . Implementation
            get
            {
                return (int)m_WindowType;
            }
            #endregion
        }

        #region
        /// <summary>
        /// Sets every field at once. There are no setters, so scripts see these values as
        /// read-only, and a change needs a new Initialize call from the host. Values are stored as
        /// given, so a low frequency above the high one is kept as it is.
        /// </summary>
        [ComVisible( false )]
        public bool Initialize(
            UnitTypes unitType, ValueTypes valueType,
            Int32 averageNumber, SyncTypes averageSyncType, AverageTypes averageType,
            Single lowFrequency, Single highFrequency, Int32 lines, Single overlapValue,
            WindowTypes windowType
           )
        {
            m_UnitType = unitType;
            m_ValueType = valueType;

            m_AverageNumber = averageNumber;
            m_AverageSyncType = averageSyncType;
            m_AverageType = averageType;

            m_LowFrequency = lowFrequency;
            m_HighFrequency = highFrequency;
            m_Lines = lines;
            m_OverlapValue = overlapValue;
            m_WindowType = windowType;

            return true;
        }
        #endregion

    }


    ////////////////////////////////////////////////////////////////////////////
    [ComVisible(true)]
    [Guid( "D9A2C1C3-7A04-42D2-B1B3-78D93A5950CD" )]
    [ClassInterface( ClassInterfaceType.AutoDispatch )]
    public class VdfEnvelopeProperties
    {
        // data
        private UnitTypes m_UnitType = UnitTypes.utMmSec;
        /// <summary>
        /// Follows the same pattern as VdfSpectrumProperties: numbers default to zero, the sync and
        /// average types to -1, and the unit to utMmSec until Initialize.
        /// </summary>
        private Single m_AverageAttenuation;
        private Int32 m_AverageNumber;
        private SyncTypes m_AverageSyncType = (SyncTypes)( -1 );

        private AverageTypes m_AverageType = (AverageTypes)( -1 );
        private Int32 m_FiltersCount;
        private Single m_LowFrequency;
        private Single m_HighFrequency;
        private Int32 m_Samples;
        /// <summary>
        /// Nested spectrum settings of the envelope, handed in by Initialize; null until then, in
        /// which case SpectrumProperties returns null to scripts.
        /// </summary>
        private VdfSpectrumProperties m_SpectrumProperties;


        public int Unit
        {
            #region. . Implementation
            get
            {
                return Convert.ToInt32( m_UnitType );
            }
            #endregion
        }


        public Single AverageAttenuation
        {
            #region. . Implementation
            get
            {
                return m_AverageAttenuation;
            }
            #endregion
        }


        public Int32 AverageNumber
        {
            #region. . Implementation
            get
            {
                return m_AverageNumber;
            }
            #endregion
        }


        public int AverageSyncType
        {
            #region. . Implementation
            get
            {
                return (int)m_AverageSyncType;
            }
            #endregion
        }


        public int AverageType
        {
            #region. . Implementation
            get
            {
                return (int)m_AverageType;
            }
            #endregion
        }


        /// <summary>
        /// The count is stored as Int32 but exposed to scripts as Single.
        /// </summary>
        public Single FiltersCount
        {
            #region. . Implementation
            get
            {
                return m_FiltersCount;
            }
            #endregion
        }


        public Single LowFrequency
        {
            #region. . Implementation
            get
            {
                return m_LowFrequency;
            }
            #endregion
        }


        public Single HighFrequency
        {
            #region. . Implementation
            get
            {
                return m_HighFrequency;
            }
            #endregion
        }


        public Int32 Samples
        {
            #region. . Implementation
            get
            {
                return m_Samples;
            }
            #endregion
        }


        public object SpectrumProperties
        {
            #region. . Implementation
            [return: MarshalAs( UnmanagedType.IDispatch )]
            get
            {
                return m_SpectrumProperties as Object;
            }
            #endregion
        }

        #region
        /// <summary>
        /// Stores each argument unchanged, holding the spectrum properties object by reference, so
        /// a later Initialize on that object shows through SpectrumProperties.
        /// </summary>
        [ComVisible( false )]
        public bool Initialize(
            UnitTypes unitType,
            Single averageAttenuation,
            Int32 averageNumber, SyncTypes averageSyncType, AverageTypes averageType,
            Int32 filtersCount,
            Single lowFrequency, Single highFrequency, Int32 samples,
            VdfSpectrumProperties spProps
        )
        {
            m_UnitType = unitType;
            m_AverageAttenuation = averageAttenuation;

            m_AverageNumber = averageNumber;
            m_AverageSyncType = averageSyncType;
            m_AverageType = averageType;

            m_FiltersCount = filtersCount;
            m_LowFrequency = lowFrequency;
            m_HighFrequency = highFrequency;
            m_Samples = samples;

            m_SpectrumProperties = spProps;

            return true;
        }
        #endregion

    }


    ////////////////////////////////////////////////////////////////////////////
    [ComVisible(true)]
    [Guid( "74D54322-DD8D-4C7B-BFB2-6689905ABBA3" )]
    [ClassInterface( ClassInterfaceType.AutoDispatch )]
    public class VdfWave
    {
        // data
        private IVdfAdapter m_Adapter = null;
        /// <summary>
        /// Opaque value passed back unchanged to the adapter together with the wave properties when
        /// data is fetched; this class never inspects it.
        /// </summary>
        private object m_Context = null;

        private Int32 m_PointNumber;
        private DirectionTypes m_ChannelDirection = (DirectionTypes)( -1 );
        private VdfWaveProperties m_Properties = null;

        /// <summary>
        /// Cache for the wave data; it stays null until a Data read gets a non-null result.
        /// </summary>
        private VdeMathLib.IVdeWaveChannelData2 m_Data;


        public Int32 PointNumber
        {
            #region. . Implementation
            get
            {
                return m_PointNumber;
            }
            #endregion
        }


        public int ChannelDirection
        {
            #region. . Implementation
            get
            {
                return (int)m_ChannelDirection;
            }
            #endregion
        }


        public object Properties
        {
            #region. . Implementation
            [return: MarshalAs( UnmanagedType.IDispatch )]
            get
            {
                return m_Properties as Object;
            }
            #endregion
        }


        /// <summary>
        /// Creating a wave does no fetch; the Data getter is the only place this class calls the
        /// adapter.
        /// </summary>
        public Object Data
        {
            #region. . Implementation
            [return: MarshalAs( UnmanagedType.IDispatch )]
            get
            {
                // Wave data is loaded from the adapter on first access and kept; a null result
                // means the adapter is asked again on the next access.
                if ( m_Data == null )
                {
                    // Before Initialize, m_Adapter is null and this call throws a
                    // NullReferenceException.
                    m_Data = m_Adapter.GetWaveData( m_Context, m_Properties );
                }

                return m_Data;
            }
            #endregion
        }

        #region
        /// <summary>
        /// Sets the adapter, context, identity and properties. It does not clear m_Data, so calling
        /// it again on a wave that has already loaded data keeps serving the old data.
        /// </summary>
        [ComVisible( false )]
        public bool Initialize( IVdfAdapter adapter, object context, int pointNumber, DirectionTypes channelDirection, VdfWaveProperties waveProps )
        {
            m_Adapter = adapter;
            m_Context = context;

            m_PointNumber = pointNumber;
            m_ChannelDirection = channelDirection;
            m_Properties = waveProps;

            return true;
        }
        #endregion
    }


    ////////////////////////////////////////////////////////////////////////////
    [ComVisible(true)]
    [Guid( "971B30B4-FD3A-447D-926A-2A095A5B8BC3" )]
    [ClassInterface( ClassInterfaceType.AutoDispatch )]
    public class VdfParameter
    {
        // data
        private Int32 m_PointNumber;
        /// <summary>
        /// -1 marks an unset direction; the point number and owner default to zero.
        /// </summary>
        private DirectionTypes m_ChannelDirection = (DirectionTypes)( -1 );
        private VdfParameterOwners m_ParameterOwner;

        private VdfParameterProperties m_Properties = null;
        private VdfParameterData m_Data;


        public int PointNumber
        {
            #region. . Implementation
            get
            {
                return m_PointNumber;
            }
            #endregion
        }


        public int ChannelDirection
        {
            #region. . Implementation
            get
            {
                return (int)m_ChannelDirection;
            }
            #endregion
        }


        public int Owner
        {
            #region. . Implementation
            get
            {
                return (int)m_ParameterOwner;
            }
            #endregion
        }


        public object Properties
        {
            #region. . Implementation
            [return: MarshalAs( UnmanagedType.IDispatch )]
            get
            {
                return m_Properties as Object;
            }
            #endregion
        }


        /// <summary>
        /// Unlike waves and envelopes, parameter data is supplied in Initialize and never loaded on
        /// demand.
        /// </summary>
        public object Data
        {
            #region. . Implementation
            [return: MarshalAs( UnmanagedType.IDispatch )]
            get
            {
                return m_Data as Object;
            }
            #endregion
        }

        #region
        /// <summary>
        /// Stores all five values as given; the properties and data objects are held by reference,
        /// not copied.
        /// </summary>
        [ComVisible( false )]
        public bool Initialize(
            Int32 pointNumber,
            DirectionTypes channelDirection,
            VdfParameterOwners parameterOwner,
            VdfParameterProperties paramProps,
            VdfParameterData paramData
        )
        {
            m_PointNumber = pointNumber;
            m_ChannelDirection = channelDirection;
            m_ParameterOwner = parameterOwner;
            m_Properties = paramProps;
            m_Data = paramData;

            return true;
        }
        #endregion
    }


    ////////////////////////////////////////////////////////////////////////////
    [ComVisible(true)]
    [Guid( "7CBAC498-1562-4D2C-96CC-6FE9FCD5E46B" )]
    [ClassInterface( ClassInterfaceType.AutoDispatch )]
    public class VdfEnvelope
    {
        // data
        private IVdfAdapter m_Adapter = null;
        /// <summary>
        /// Opaque context handed back to GetEnvelopeData together with the envelope properties.
        /// </summary>
        private object m_Context = null;

        private Int32 m_PointNumber;
        private DirectionTypes m_ChannelDirection = (DirectionTypes)( -1 );
        private VdfEnvelopeProperties m_Properties = null;

        /// <summary>
        /// Cached envelope data, filled by the Data getter and not reset anywhere, including by a
        /// later Initialize.
        /// </summary>
        private VdeMathLib.IVdeEnvelopeChannelData2 m_Data;


        public Int32 PointNumber
        {
            #region. . Implementation
            get
            {
                return m_PointNumber;
            }
            #endregion
        }


        public int ChannelDirection
        {
            #region. . Implementation
            get
            {
                return (int)m_ChannelDirection;
            }
            #endregion
        }


        public object Properties
        {
            #region. . Implementation
            [return: MarshalAs( UnmanagedType.IDispatch )]
            get
            {
                return m_Properties as Object;
            }
            #endregion
        }


        public Object Data
        {
            #region. . Implementation
            [return: MarshalAs( UnmanagedType.IDispatch )]
            get
            {
                // Envelope data is loaded on first access and cached the same way as for waves;
                // Initialize must have set the adapter first.
                if ( m_Data == null )
                {
                    m_Data = m_Adapter.GetEnvelopeData( m_Context, m_Properties );
                }

                return m_Data;
            }
            #endregion
        }

        #region
        /// <summary>
        /// Parameter order matches VdfWave.Initialize, with envelope properties in place of wave
        /// properties.
        /// </summary>
        [ComVisible( false )]
        public bool Initialize(
            IVdfAdapter adapter, object context,
            int pointNumber, DirectionTypes channelDirection, VdfEnvelopeProperties EnvelopeProps )
        {
            m_Adapter = adapter;
            m_Context = context;

            m_PointNumber = pointNumber;
            m_ChannelDirection = channelDirection;
            m_Properties = EnvelopeProps;

            return true;
        }
        #endregion
    }

    ////////////////////////////////////////////////////////////////////////////
    [ComVisible(true)]
    [Guid( "C6A201AA-52CE-47A9-B30B-210FFB026315" )]
    [ClassInterface( ClassInterfaceType.AutoDispatch )]
    public class VdfArcTrends
    {
        // data
        private int m_ShopID = -1;
        /// <summary>
        /// Shop and machine identity as given to Initialize; both are -1 before it and are returned
        /// unchanged to scripts through ShopID and MachineNum.
        /// </summary>
        private int m_MachineNum = -1;

        /// <summary>
        /// Shares the collection passed in rather than copying it, so later Adds to it are visible
        /// through ParameterTrends.
        /// </summary>
        private VdfParameterTrends m_ParameterTrends = null;


        public int ShopID
        {
            #region. . Implementation
            get
            {
                return m_ShopID;
            }
            #endregion
        }


        public int MachineNum
        {
            #region. . Implementation
            get
            {
                return m_MachineNum;
            }
            #endregion
        }


        /// <summary>
        /// Returned as IDispatch so scripts can call the trend collection's lookup methods on it;
        /// null before Initialize.
        /// </summary>
        public Object ParameterTrends
        {
            #region. . Implementation
            [return: MarshalAs( UnmanagedType.IDispatch )]
            get
            {
                return m_ParameterTrends as Object;
            }
            #endregion
        }

        #region
        /// <summary>
        /// Takes a trend collection the host has already filled; this class never calls that
        /// collection's Initialize or Add methods.
        /// </summary>
        [ComVisible( false )]
        public bool Initialize( int shopID, int machineNum, VdfParameterTrends parameterTrends )
        {
            m_ShopID = shopID;
            m_MachineNum = machineNum;

            m_ParameterTrends = parameterTrends;

            return true;
        }
        #endregion
    }



    ////////////////////////////////////////////////////////////////////////////
    [ClassInterface( ClassInterfaceType.AutoDispatch )]
    [ComVisible( true )]
    public class VdfInspTypesScriptObject
    {
        #region
        /// <summary>
        /// Fixed DispIds keep script access to these constants stable if members are reordered.
        /// </summary>
        [DispId( 1 )]
        public Int32 InspTypeAll { get { return (Int32)( VdfInspTypes.inspTypeAll ); } }

        /// <summary>
        /// Each getter casts the enum value to Int32 when read, so a renumbered enum is picked up
        /// without changes here.
        /// </summary>
        [DispId( 2 )]
        public Int32 InspTypeScheduled { get { return (Int32)( VdfInspTypes.inspTypeScheduled ); } }

        [DispId( 3 )]
        public Int32 InspTypeByEvent { get { return (Int32)( VdfInspTypes.inspTypeByEvent ); } }
        #endregion
    }


    ////////////////////////////////////////////////////////////////////////////
    [ClassInterface( ClassInterfaceType.AutoDispatch )]
    [ComVisible( true )]
    public class VdfSideModesScriptObject
    {
        #region
        /// <summary>
        /// Same constant-object pattern as VdfInspTypesScriptObject, with DispIds 1 to 3 assigned
        /// in order to the side modes.
        /// </summary>
        [DispId( 1 )]
        public Int32 SideModeAll { get { return (Int32)( VdfSideModes.sideModeAll ); } }

        [DispId( 2 )]
        public Int32 SideModeLeft { get { return (Int32)( VdfSideModes.sideModeLeft ); } }

        [DispId( 3 )]
        public Int32 SideModeRight { get { return (Int32)( VdfSideModes.sideModeRight ); } }
        #endregion
    }
}
