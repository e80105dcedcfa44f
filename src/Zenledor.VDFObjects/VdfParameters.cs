/*
 * Holds every loaded parameter in five collections and answers late-bound lookups from scripts
 * through COM. Each Add method builds a VdfParameterData and a VdfParameter, then stores it in its
 * kind's dictionary, in the tag dictionary when the tag is valid, and at the end of
 * m_AllParameters. The indexer, Count and the enumerator read the load-ordered list, ByTag reads
 * the tag dictionary, and the tacho and regime lookups read their per-point dictionaries. The band
 * lookups each build a match predicate and pass it to GetVibroParameter, which picks the list for
 * a point, direction and owner key and returns the first match. Reset empties all five collections
 * together, so a reload that skips it keeps the old entries alongside the new ones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;
using Zenledor.TagConversionUtilsLib;
using Zenledor.VDFObjects;

namespace Zenledor.VDFObjects
{

  /// <summary>
  /// Indexes every loaded parameter several ways: by tag, by point, direction and owner for
  /// vibration parameters, by point for tacho and regime parameters, and in load order for
  /// enumeration.
  /// </summary>
  [ComVisible(true)]
  [ClassInterface(ClassInterfaceType.AutoDispatch)]
  [Guid("E6ACF12C-47B3-44BA-8A36-8B1879C20802")]
  public class VdfParameters: IVdfObjectCollection
  {
    /// <summary>
    /// Enumerates in load order, so it also yields parameters that a later one with the same tag
    /// has replaced in the tag index.
    /// </summary>
    public IEnumerator GetEnumerator()
    {
      return m_AllParameters.GetEnumerator();
    }

    /// <summary>
    /// Index follows load order; out of range returns null.
    /// </summary>
    public object this[Object vIndex]
    {
      // Returning the result as IDispatch lets late-bound script clients call members on the
      // returned parameter.
      [return: MarshalAs(UnmanagedType.IDispatch)]
      get
      {
        Object parameter = null;
        // Convert.ToInt32 turns a null index into 0, so null returns the first parameter, and it
        // rounds fractional values to even, so 1.5 and 2.5 both give 2; a string that is not a
        // number throws instead of returning null.
        int nIndex = Convert.ToInt32(vIndex);
        if (nIndex >= 0 && nIndex < m_AllParameters.Count)
        {
          parameter = m_AllParameters[nIndex];
        }
        return parameter;
      }
    }

    /// <summary>
    /// Counts every accepted parameter, including those whose tag was later taken over by another
    /// parameter.
    /// </summary>
    public int Count
    {
      get { return m_AllParameters.Count; }
    }

    [return: MarshalAs(UnmanagedType.IDispatch)]
    public Object ByTag(String strTag)
    {
      VdfParameter parameter = null;
      // A tag string that fails conversion yields Invalid_Tag_Value and returns null without a
      // lookup; a valid tag with no entry also returns null, and a duplicated tag returns the
      // parameter added last.
      long lTag = TagConverter.StrTag2IntTag(strTag);
      if (lTag != TagConverter.Invalid_Tag_Value)
      {
        m_ParametersByTag.TryGetValue(lTag, out parameter);
      }
      return parameter;
    }

    /// <summary>
    /// Shared by all band lookups: the key must be built exactly as in AddVibroParameter. The casts
    /// to short keep only the low 16 bits, so direction and owner values must fit in a short to
    /// stay distinct. List.Find returns the first match in add order, and null comes back both when
    /// the key is absent and when no parameter in its list matches.
    /// </summary>
    [ComVisible(false)]
    private Object GetVibroParameter(int pointNumber, int channelDirection, int paramOwner, Predicate<VdfParameter> predicate)
    {
      VdfParameter parameter = null;

      List<VdfParameter> parameters = null;
      long key1 = VdfUtils.MakeInt64Key(pointNumber, VdfUtils.MakeInt32Key((short)channelDirection, (short)paramOwner));
      Boolean bFound = m_VibroParameters.TryGetValue(key1, out parameters);
      if (bFound)
      {
        parameter = parameters.Find(predicate);
      }

      return parameter;
    }


    [return: MarshalAs(UnmanagedType.IDispatch)]
    public Object BandWidthParameter(int pointNumber, int channelDirection,
      int paramOwner, int valueType)
    {
      // Matches a parameter whose band type is none of the four band kinds, with no check on band
      // range, rotation or phase. Like every predicate here, it assumes each stored parameter's
      // Properties is a VdfParameterProperties; otherwise the `as` cast gives null and the
      // property read throws.
      Predicate<VdfParameter> predicate = delegate(VdfParameter param)
      {
        VdfParameterProperties paramProps = param.Properties as VdfParameterProperties;

        Boolean conformsValueType = paramProps.ValueType == valueType;
        Boolean conformsBandType = paramProps.BandType != (int)BandTypes.btAbsoluteBand &&
                                   paramProps.BandType != (int)BandTypes.btRelativeBandHz &&
                                   paramProps.BandType != (int)BandTypes.btRelativeBandPercent &&
                                   paramProps.BandType != (int)BandTypes.btRemainderBand;

        return conformsValueType && conformsBandType;
      };

      return GetVibroParameter(pointNumber, channelDirection, paramOwner, predicate);
    }


    [return: MarshalAs(UnmanagedType.IDispatch)]
    public Object AbsBandParameter(int pointNumber, int channelDirection, int paramOwner,
      int valueType, float lowBandRange, float highBandRange)
    {
      Predicate<VdfParameter> predicate = delegate (VdfParameter param)
      {
        VdfParameterProperties paramProps = param.Properties as VdfParameterProperties;

        Boolean conformsValueType = paramProps.ValueType == valueType;
        // Floats are compared exactly, so the caller must pass the same values that were stored;
        // 10.0 will not match a stored 10.000001. This lookup does not test IsPhase.
        Boolean conformsBand = paramProps.LowBandRange == lowBandRange &&
                               paramProps.HighBandRange == highBandRange;
        Boolean conformsBandType = paramProps.BandType == (int)BandTypes.btAbsoluteBand;

        return conformsValueType && conformsBand && conformsBandType;
      };

      return GetVibroParameter(pointNumber, channelDirection, paramOwner, predicate);
    }


    [return: MarshalAs(UnmanagedType.IDispatch)]
    public Object RelBandHzParameter(int pointNumber, int channelDirection, int paramOwner,
      int valueType, float lowBandRange, float highBandRange, int rotationNumber, float rotationCoeff)
    {
      Predicate<VdfParameter> predicate = delegate (VdfParameter param)
      {
        VdfParameterProperties paramProps = param.Properties as VdfParameterProperties;

        Boolean conformsValueType = paramProps.ValueType == valueType;
        // Relative bands are also matched on rotation number and coefficient. IsPhase false
        // selects the amplitude reading; RelBandHzPhase uses the same tests with IsPhase true.
        Boolean conformsBand = paramProps.LowBandRange == lowBandRange &&
                               paramProps.HighBandRange == highBandRange &&
                               paramProps.RotationNumber == rotationNumber &&
                               paramProps.RotationCoeff == rotationCoeff;
        Boolean conformsQuantityType = paramProps.IsPhase == false;
        Boolean conformsBandType = paramProps.BandType == (int)BandTypes.btRelativeBandHz;

        return conformsValueType && conformsBand && conformsQuantityType && conformsBandType;
      };

      return GetVibroParameter(pointNumber, channelDirection, paramOwner, predicate);
    }

    [return: MarshalAs(UnmanagedType.IDispatch)]
    public Object RelBandHzPhase(int pointNumber, int channelDirection, int paramOwner,
      int valueType, float lowBandRange, float highBandRange, int rotationNumber, float rotationCoeff)
    {
      Predicate<VdfParameter> predicate = delegate (VdfParameter param)
      {
        VdfParameterProperties paramProps = param.Properties as VdfParameterProperties;

        Boolean conformsValueType = paramProps.ValueType == valueType;
        Boolean conformsBand = paramProps.LowBandRange == lowBandRange &&
                               paramProps.HighBandRange == highBandRange &&
                               paramProps.RotationNumber == rotationNumber &&
                               paramProps.RotationCoeff == rotationCoeff;
        // Same test as RelBandHzParameter except that it selects the phase reading of the band.
        Boolean conformsQuantityType = paramProps.IsPhase == true;
        Boolean conformsBandType = paramProps.BandType == (int)BandTypes.btRelativeBandHz;

        return conformsValueType && conformsBand && conformsQuantityType && conformsBandType;
      };

      return GetVibroParameter(pointNumber, channelDirection, paramOwner, predicate);
    }

    [return: MarshalAs(UnmanagedType.IDispatch)]
    public Object RelBandPercentParameter(int pointNumber, int channelDirection, int paramOwner,
      int valueType, float lowBandRange, float highBandRange, int rotationNumber, float rotationCoeff)
    {
      Predicate<VdfParameter> predicate = delegate (VdfParameter param)
      {
        VdfParameterProperties paramProps = param.Properties as VdfParameterProperties;

        Boolean conformsValueType = paramProps.ValueType == valueType;
        Boolean conformsBand = paramProps.LowBandRange == lowBandRange &&
                               paramProps.HighBandRange == highBandRange &&
                               paramProps.RotationNumber == rotationNumber &&
                               paramProps.RotationCoeff == rotationCoeff;
        // Percent-relative counterpart of RelBandHzParameter: same fields, with band type
        // btRelativeBandPercent and IsPhase false.
        Boolean conformsQuantityType = paramProps.IsPhase == false;
        Boolean conformsBandType = paramProps.BandType == (int)BandTypes.btRelativeBandPercent;

        return conformsValueType && conformsBand && conformsQuantityType && conformsBandType;
      };

      return GetVibroParameter(pointNumber, channelDirection, paramOwner, predicate);
    }

    [return: MarshalAs(UnmanagedType.IDispatch)]
    public Object RelBandPercentPhase(int pointNumber, int channelDirection, int paramOwner,
      int valueType, float lowBandRange, float highBandRange, int rotationNumber, float rotationCoeff)
    {
      Predicate<VdfParameter> predicate = delegate (VdfParameter param)
      {
        VdfParameterProperties paramProps = param.Properties as VdfParameterProperties;

        Boolean conformsValueType = paramProps.ValueType == valueType;
        Boolean conformsBand = paramProps.LowBandRange == lowBandRange &&
                               paramProps.HighBandRange == highBandRange &&
                               paramProps.RotationNumber == rotationNumber &&
                               paramProps.RotationCoeff == rotationCoeff;
        // Phase reading of the percent-relative band; only IsPhase differs from
        // RelBandPercentParameter.
        Boolean conformsQuantityType = paramProps.IsPhase == true;
        Boolean conformsBandType = paramProps.BandType == (int)BandTypes.btRelativeBandPercent;

        return conformsValueType && conformsBand && conformsQuantityType && conformsBandType;
      };

      return GetVibroParameter(pointNumber, channelDirection, paramOwner, predicate);
    }

    [return: MarshalAs(UnmanagedType.IDispatch)]
    public Object RemainderBandParameter(int pointNumber, int channelDirection, int paramOwner,
      int valueType, float lowBandRange, float highBandRange, Object excludedBandsSettingsObj)
    {

      // The settings must arrive as an object array whose items are themselves object arrays; any
      // other shape makes the whole lookup return null rather than throw.
      Object[] excludedBandsSettings = excludedBandsSettingsObj as Object[];
      if (excludedBandsSettings == null)
        return null;

      var excludedBandsList = new List<Object>();

      foreach (Object item in excludedBandsSettings)
      {
        Object[] bandDescription = item as Object[];
        if (bandDescription == null)
          return null;
        // Each description holds nine entries in this order: unit type, acceleration flag, signal
        // type, value type, band type, low range, high range, rotation number and rotation
        // coefficient.
        if (bandDescription.Length != 9)
          return null;

        // Conversion failures here, such as a non-numeric string, throw, unlike a wrong shape,
        // which returns null.
        var unitType = (UnitTypes)Convert.ToInt32(bandDescription[0]);
        var isAcceleration = Convert.ToBoolean(bandDescription[1]);
        var signalType = (SignalTypes)Convert.ToInt32(bandDescription[2]);
        var valType = (ValueTypes)Convert.ToInt32(bandDescription[3]);
        var bandType = (BandTypes)Convert.ToInt32(bandDescription[4]);
        var lowRange = (float)Convert.ToSingle(bandDescription[5]);
        var highRange = (float)Convert.ToSingle(bandDescription[6]);
        var rotNumber = Convert.ToInt32(bandDescription[7]);
        var rotCoeff = (float)Convert.ToSingle(bandDescription[8]);

        // Builds a template with no tag and no name, used only for comparing against the stored
        // excluded bands.
        var bandProperties = new VdfParameterProperties();
        bandProperties.Initialize(TagConverter.Invalid_Tag_Value, "" /*name*/, unitType, isAcceleration, signalType, valType,
                                  bandType, lowRange, highRange, rotNumber, rotCoeff, false/*isPhase*/, true /*isInstance*/);

        excludedBandsList.Add(bandProperties);
      }

      // Sorts the excluded bands into the same order as the stored list, so the match does not
      // depend on the order the script listed them.
      excludedBandsList.Sort(VdfParameterPropertiesComparer.Instance);

      // The remainder band itself is matched on value type and range only; its excluded bands must
      // equal the sorted template list, compared by EqualsExcludedBands.
      Predicate<VdfParameter> predicate = delegate (VdfParameter param)
      {
        VdfParameterProperties paramProps = param.Properties as VdfParameterProperties;

        Boolean conformsValueType = paramProps.ValueType == valueType;
        Boolean conformsBand = paramProps.LowBandRange == lowBandRange && paramProps.HighBandRange == highBandRange;
        Boolean conformsExcludedBands = paramProps.EqualsExcludedBands(excludedBandsList);
        Boolean conformsBandType = paramProps.BandType == (int)BandTypes.btRemainderBand;

        return conformsValueType && conformsBand && conformsExcludedBands && conformsBandType;
      };



      return GetVibroParameter(pointNumber, channelDirection, paramOwner, predicate);
    }


    [return: MarshalAs(UnmanagedType.IDispatch)]
    public Object TachoParameter(int pointNumber)
    {
      VdfParameter parameter = null;
      // Only one tacho parameter is kept per point, the one added last; a missing point returns
      // null.
      m_TachoParameters.TryGetValue(pointNumber, out parameter);

      return parameter;
    }

    [return: MarshalAs(UnmanagedType.IDispatch)]
    public Object RegimeParameter(int pointNumber)
    {
      VdfParameter parameter = null;
      // Same rule as TachoParameter: the last regime parameter added for a point wins, and a
      // missing point gives null.
      m_RegimeParameters.TryGetValue(pointNumber, out parameter);

      return parameter;
    }


    /// <summary>
    /// Clears every index together; clearing only some of them would leave lookups returning
    /// parameters that enumeration no longer shows.
    /// </summary>
    [ComVisible(false)]
    public void Reset()
    {
      m_VibroParameters.Clear();
      m_TachoParameters.Clear();
      m_RegimeParameters.Clear();

      m_ParametersByTag.Clear();
      m_AllParameters.Clear();
    }

    [ComVisible(false)]
    public Boolean AddVibroParameter(int pointNumber, DirectionTypes channelDirection, VdfParameterOwners paramOwner,
      VdfParameterProperties paramProps, float paramValue, EventStatusTypes paramState, ValidityDataTypes paramValidity)
    {
      // Accepts an untagged parameter or one whose tag carries the vibration prefix; any other tag
      // returns false and stores nothing. An untagged parameter is reachable only through the band
      // lookups, the indexer and enumeration.
      bool bParameterAdded = ((paramProps.Tag == TagConverter.Invalid_Tag_Value) ||
                              (TagConverter.ExtractTagPrefix(paramProps.Tag) == TagPrefixes.TagPrefixVibro));

      if (bParameterAdded)
      {
        var paramData = new VdfParameterData();
        // Vibration readings carry only a float value; the int and bool slots are set to 0.
        paramData.Initialize(paramValue, 0, 0, paramState, paramValidity);

        VdfParameter parameter = new VdfParameter();
        parameter.Initialize(pointNumber, channelDirection, paramOwner, paramProps, paramData);

        //Add to Vibro parameters
        List<VdfParameter> parameters = null;
        // Must build the key the same way as GetVibroParameter, or lookups miss. Several
        // parameters can share one key, so each key holds a list.
        long key = VdfUtils.MakeInt64Key(pointNumber, VdfUtils.MakeInt32Key((short)channelDirection, (short)paramOwner));
        Boolean bFound = m_VibroParameters.TryGetValue(key, out parameters);
        if (!bFound)
        {
          parameters = new List<VdfParameter>();
          m_VibroParameters[key] = parameters;
        }
        parameters.Add(parameter);

        // A second parameter with the same tag replaces the first in the tag index, but both stay
        // in m_AllParameters.
        if (paramProps.Tag != TagConverter.Invalid_Tag_Value)
        {
          //Add to parameters by tag
          m_ParametersByTag[paramProps.Tag] = parameter;
        }

        //Add to vector of all parameters
        m_AllParameters.Add(parameter);
      }

      return bParameterAdded;
    }

    [ComVisible(false)]
    public Boolean AddTachoParameter(int pointNumber,
      VdfParameterProperties paramProps, float paramValue, EventStatusTypes paramState, ValidityDataTypes paramValidity)
    {
      // Same acceptance rule as AddVibroParameter, with the tacho prefix.
      bool bParameterAdded = ((paramProps.Tag == TagConverter.Invalid_Tag_Value) ||
                              ((TagConverter.ExtractTagPrefix(paramProps.Tag) == TagPrefixes.TagPrefixTacho)));

      if (bParameterAdded)
      {
        var paramData = new VdfParameterData();
        paramData.Initialize(paramValue, 0, 0, paramState, paramValidity);

        VdfParameter parameter = new VdfParameter();
        // Tacho parameters are keyed by point alone, so direction and owner are neutral. A later
        // tacho parameter for the same point replaces this one in the per-point dictionary, while
        // both stay in m_AllParameters.
        parameter.Initialize(pointNumber,
          DirectionTypes.Undefined, VdfParameterOwners.paramOwnerNone, paramProps, paramData);

        //Add to tacho parameters
        m_TachoParameters[pointNumber] = parameter;

        if (paramProps.Tag != TagConverter.Invalid_Tag_Value)
        {
          //Add to parameters by tag
          m_ParametersByTag[paramProps.Tag] = parameter;
        }

        //Add to vector of all parameters
        m_AllParameters.Add(parameter);
      }

      return bParameterAdded;
    }


    [ComVisible(false)]
    public Boolean AddRegimeParameter(int pointNumber,
      VdfParameterProperties paramProps, float paramValue, EventStatusTypes paramState, ValidityDataTypes paramValidity)
    {
      // Same acceptance rule, with the regime prefix; a later regime parameter for the same point
      // replaces this one in the per-point dictionary.
      bool bParameterAdded = ((paramProps.Tag == TagConverter.Invalid_Tag_Value) ||
                              ((TagConverter.ExtractTagPrefix(paramProps.Tag) == TagPrefixes.TagPrefixRegime)));

      if (bParameterAdded)
      {
        var paramData = new VdfParameterData();
        paramData.Initialize(paramValue, 0, 0, paramState, paramValidity);

        VdfParameter parameter = new VdfParameter();
        parameter.Initialize(pointNumber,
          DirectionTypes.Undefined, VdfParameterOwners.paramOwnerNone, paramProps, paramData);

        //Add to regime parameters
        m_RegimeParameters[pointNumber] = parameter;

        if (paramProps.Tag != TagConverter.Invalid_Tag_Value)
        {
          //Add to parameters by tag
          m_ParametersByTag[paramProps.Tag] = parameter;
        }

        //Add to vector of all parameters
        m_AllParameters.Add(parameter);
      }

      return bParameterAdded;
    }

    [ComVisible(false)]
    public Boolean AddStateFlagParameter(VdfParameterProperties paramProps,
      SByte paramValueAsInt, Byte paramValueAsBool, EventStatusTypes paramState, ValidityDataTypes paramValidity)
    {
      // State flags require a valid tag of any prefix, because they go into no instance index; an
      // untagged flag returns false and is not stored.
      bool bParameterAdded = ((paramProps.Tag != TagConverter.Invalid_Tag_Value));

      if (bParameterAdded)
      {
        var paramData = new VdfParameterData();
        // State flags use the int and bool slots, leaving the float slot at 0, the reverse of the
        // other Add methods.
        paramData.Initialize(0, paramValueAsInt, paramValueAsBool, paramState, paramValidity);

        VdfParameter parameter = new VdfParameter();
        // Point number 0, with no direction and no owner, since the flag is found only by tag,
        // index or enumeration.
        parameter.Initialize(0,
          DirectionTypes.Undefined, VdfParameterOwners.paramOwnerNone, paramProps, paramData);

        //Add to parameters by tag
        m_ParametersByTag[paramProps.Tag] = parameter;

        //Add to vector of all parameters
        m_AllParameters.Add(parameter);
      }

      return bParameterAdded;
    }



    // Here the key combines point number & parameter owner & direction - 
    // to optimize search by instances while supplying scripting with access by tag
    Dictionary<long, List<VdfParameter>> m_VibroParameters = new Dictionary<long, List<VdfParameter>>();
    // Here the key is point number
    Dictionary<int, VdfParameter> m_TachoParameters = new Dictionary<int, VdfParameter>();
    // Here the key is point number
    Dictionary<int, VdfParameter> m_RegimeParameters = new Dictionary<int, VdfParameter>();

    // Here the key is technical tag
    Dictionary<long, VdfParameter> m_ParametersByTag = new Dictionary<long, VdfParameter>();

    /// <summary>
    /// The only collection that keeps every accepted parameter, in add order; it backs the indexer,
    /// Count and the enumerator.
    /// </summary>
    List<VdfParameter> m_AllParameters = new List<VdfParameter>();
  }
}
