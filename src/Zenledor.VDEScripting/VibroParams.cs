/*
 * Exposes precomputed vibration parameter values to scripts as a COM automation object.
 * VibroParameterProperties describes one parameter and serves as a dictionary key, comparing only
 * the fields that matter for its band type. SetVibroChannel must be called first to pick the
 * parameter map (properties to Guid) for a signal channel and the value map (Guid to float) for
 * its point and direction. Each accessor then builds a properties key, finds its Guid and then its
 * value, and throws a COMException with a localized message when either lookup fails.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;

namespace Zenledor.VDEScripting
{
    public class VibroParameterProperties: IEquatable<VibroParameterProperties>
    {
        #region Internal data members

        private readonly ValueTypes m_ValueType;
        private readonly UnitTypes m_UnitType;
        private readonly BandTypes m_BandType;
        private readonly float m_BandRangeLow;
        private readonly float m_BandRangeHigh;
        private readonly float m_RotationCoefficient;
        private readonly int m_RotationNumber;

        #endregion

        #region Constructor

        public VibroParameterProperties(ValueTypes valueType, UnitTypes unitType, BandTypes bandType, float bandRangeLow, float bandRangeHigh,
            float rotationCoefficient, int rotationNumber)
        {
            m_ValueType = valueType;
            m_UnitType = unitType;
            m_BandType = bandType;
            m_BandRangeLow = bandRangeLow;
            m_BandRangeHigh = bandRangeHigh;
            m_RotationCoefficient = rotationCoefficient;
            m_RotationNumber = rotationNumber;
        }

        #endregion

        #region IEquatable<VibroParameterProperties> Members

        /// <summary>
        /// How much is compared depends on the band type: only type, unit and band for UnknownBand;
        /// the frequency range as well for other bands; and also rotation coefficient and number
        /// for the two relative bands.
        /// </summary>
        public bool Equals(VibroParameterProperties other)
        {
            if (m_ValueType != other.m_ValueType || m_UnitType != other.m_UnitType || m_BandType != other.m_BandType)
            {
                return false;
            }
            // The band types match at this point, so checking this side's band covers both.
            if (m_BandType == BandTypes.UnknownBand)
            {
                return true;
            }
            if (m_BandRangeLow != other.m_BandRangeLow || m_BandRangeHigh != other.m_BandRangeHigh)
            {
                return false;
            }
            if (m_BandType != BandTypes.RelPercentBand && m_BandType != BandTypes.RelHzBand)
            {
                return true;
            }
            return m_RotationCoefficient == other.m_RotationCoefficient && m_RotationNumber == other.m_RotationNumber;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// The hash uses the same fields as Equals, so keys that ignore the range or rotation
        /// fields still hash equally.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = (int)m_ValueType ^ (int)m_UnitType ^ (int)m_BandType;
            if (m_BandType == BandTypes.UnknownBand)
            {
                return hash;
            }
            hash = hash ^ m_BandRangeLow.GetHashCode() ^ m_BandRangeHigh.GetHashCode();
            if (m_BandType != BandTypes.RelHzBand && m_BandType != BandTypes.RelPercentBand)
            {
                return hash;
            }
            return hash ^ m_RotationCoefficient.GetHashCode() ^ m_RotationNumber;
        }

        #endregion
    }

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class VibroParamsScriptObject : VdeMathLib.IVdeCalculatedParameters
    {
        #region Internal data members

        /// <summary>
        /// Candidate units for RawAverage, tried in this order; the first one present in the
        /// channel's parameter map is used.
        /// </summary>
        static readonly UnitTypes[] s_SignalUnitTypes = new UnitTypes[]
                                                            {
                                                                UnitTypes.VelMmSec,
                                                                UnitTypes.VelMicronSec,
                                                                UnitTypes.VelInSec,
                                                                UnitTypes.AcsG,
                                                                UnitTypes.AcsMSec2,
                                                                UnitTypes.ForceLb,
                                                                UnitTypes.DispMicron,
                                                            };

        /// <summary>
        /// Shared empty maps used until a channel is selected, or when the selected channel has no
        /// entry, so lookups simply miss instead of hitting null.
        /// </summary>
        private static readonly Dictionary<VibroParameterProperties, Guid> s_EmptyParams = 
            new Dictionary<VibroParameterProperties, Guid>();
        private static readonly Dictionary<Guid, float> s_EmptyValues = 
            new Dictionary<Guid, float>();

        private Dictionary<Guid, float> m_Values;
        private Dictionary<VibroParameterProperties, Guid> m_Params;
        private readonly Dictionary<VibroChannelID, Dictionary<Guid, float>> m_AllValues;
        private readonly Dictionary<VibroSignalChannelID, Dictionary<VibroParameterProperties, Guid>> m_AllParams;

        #endregion

        #region Constructor

        public VibroParamsScriptObject(
            Dictionary<VibroSignalChannelID, Dictionary<VibroParameterProperties, Guid>> allParams,
            Dictionary<VibroChannelID, Dictionary<Guid, float>> allValues)
        {
            // The caller's maps are kept by reference, not copied.
            m_AllParams = allParams;
            m_AllValues = allValues;
            m_Params = s_EmptyParams;
            m_Values = s_EmptyValues;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Resets to the empty maps first, so a channel missing from either map yields nothing
        /// instead of the previous channel's data.
        /// </summary>
        public void SetVibroChannel(SignalTypes signalType, int pointNumber, DirectionTypes directionType)
        {
            m_Params = s_EmptyParams;
            m_Values = s_EmptyValues;
            VibroSignalChannelID id = new VibroSignalChannelID(signalType, pointNumber, directionType);
            if (m_AllParams.ContainsKey(id))
            {
                m_Params = m_AllParams[id];
            }
            // Values are keyed without the signal type, so all signal types at one point and
            // direction share a single value map.
            VibroChannelID valuesId = new VibroChannelID(pointNumber, directionType);
            if (m_AllValues.ContainsKey(valuesId))
            {
                m_Values = m_AllValues[valuesId];
            }
        }

        #endregion

        #region Public properties

        public float RawAverage
        {
            get
            {
                VibroParameterProperties prop = null;
                foreach (UnitTypes unitType in s_SignalUnitTypes)
                {
                    VibroParameterProperties temp = new VibroParameterProperties(ValueTypes.Raw, unitType,
                        BandTypes.UnknownBand, 0f, 0f, 0f, 0);
                    if (m_Params.ContainsKey(temp))
                    {
                        prop = temp;
                        break;
                    }
                }
                if (prop == null)
                {
                    // ThrowComException always throws, so prop is non-null below.
                    ThrowComException("ScriptInterruptReason_NoParameter", "RawAverage");
                }
                return GetParamValue(prop, "RawAverage");
            }
        }

        public float AbsBandParameter(uint dwParameterType, uint dwUnitType, float fLowerFreq, float fUpperFreq)
        {
            // The uint arguments are cast straight to the enums, so an unknown code just produces
            // a key that matches nothing.
            return CheckParamAndGetValue(new VibroParameterProperties(
                (ValueTypes)dwParameterType,
                (UnitTypes)dwUnitType,
                BandTypes.AbsBand, fLowerFreq, fUpperFreq, 0f, 0), "AbsBandParameter");
        }

        public float BandWidthParameter(uint dwParameterType, uint dwUnitType)
        {
            // UnknownBand makes only the value type and unit take part in the match.
            return CheckParamAndGetValue(new VibroParameterProperties(
                (ValueTypes)dwParameterType,
                (UnitTypes)dwUnitType,
                BandTypes.UnknownBand, 0f, 0f, 0f, 0), "BandWidthParameter");
        }

        public float RelBandHzParameter(uint dwParameterType, uint dwUnitType, float fLowerBand,
            float fUpperBand, int lRotationNumber, float fRotationCoeff)
        {
            return CheckParamAndGetValue(new VibroParameterProperties(
                (ValueTypes)dwParameterType,
                (UnitTypes)dwUnitType,
                BandTypes.RelHzBand, fLowerBand, fUpperBand, fRotationCoeff,  lRotationNumber), "RelBandHzParameter");
        }

        public float RelBandPercentParameter(uint dwParameterType, uint dwUnitType, float fLowerBand,
            float fUpperBand, int lRotationNumber, float fRotationCoeff)
        {
            return CheckParamAndGetValue(new VibroParameterProperties(
                (ValueTypes)dwParameterType,
                (UnitTypes)dwUnitType,
                BandTypes.RelPercentBand, fLowerBand, fUpperBand, fRotationCoeff, lRotationNumber), "RelBandPercentParameter");
        }

        public float RemainderBandParameter(uint dwParameterType, uint dwUnitType, float fLowerFreq,
            float fUpperFreq, object dispBands)
        {
            return CheckParamAndGetValue(new VibroParameterProperties(
                (ValueTypes)dwParameterType,
                (UnitTypes)dwUnitType,
                BandTypes.RemainderBand, fLowerFreq, fUpperFreq, 0f, 0), "RemainderBandParameter");
        }

        #endregion

        #region Internal implementation

        private void ThrowComException(string formatMessage, string methodName)
        {
            // The localized resource text is used as a format string and filled with the qualified
            // member name, for example "VibroParamsScriptObject.RawAverage()".
            throw new COMException(string.Format(ResourceLoaderStr.GetString(formatMessage),
                GetType().Name + "." + methodName + "()"));
        }

        private float GetParamValue(VibroParameterProperties props, string methodName)
        {
            // Callers have already confirmed that the key is present; a Guid with no entry in
            // m_Values is reported as missing data.
            Guid gid = m_Params[props];
            if (!m_Values.ContainsKey(gid))
            {
                ThrowComException("ScriptInterruptReason_NoData", methodName);
            }
            return m_Values[gid];
        }

        private float CheckParamAndGetValue(VibroParameterProperties props, string methodName)
        {
            if (!m_Params.ContainsKey(props))
            {
                ThrowComException("ScriptInterruptReason_NoParameter", methodName);
            }
            return GetParamValue(props, methodName);
        }

        #endregion
    }
}
