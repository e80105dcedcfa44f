/*
 * Shaft center-line values for COM: two vibro channels and one tacho channel, each with an
 * OnlineDeviceParamDO for value and validity plus an int channel index. The explicit IShaftCLED_DO
 * methods read and write these parts one at a time. Clone copies the indexes and clones the three
 * parameter objects, so the copy shares nothing with the source. OnlineDeviceParamDO and
 * OnlineDeviceEDVibroChannelDO follow the same clone pattern for single values and per-channel
 * parameter lists.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;

namespace Zenledor.VDEConnectivity
{
    [ComVisible(true), Guid("7F1C91AC-930F-4843-B48C-3B0000450944"), ClassInterface(ClassInterfaceType.None)]
    [System.Serializable]
    public class ShaftCLED_DO: IShaftCLED_DO, System.ICloneable
    {
        /// <summary>
        ///   Датчик радиального вибросмещения (первый канал)
        /// </summary>
        public OnlineDeviceParamDO VibroChannel1Mean { get { return m_VibroChannel1Mean; } set { m_VibroChannel1Mean = value; } }
        /// <summary>
        /// Defaults to -1 from the field initializer until a caller or COM sets it.
        /// </summary>
        public int VibroChannel1Index { get { return m_VibroChannel1Index; } set { m_VibroChannel1Index = value; } }
        /// <summary>
        ///   Датчик радиального вибросмещения (второй канал)
        /// </summary>
        public OnlineDeviceParamDO VibroChannel2Mean { get { return m_VibroChannel2Mean; } set { m_VibroChannel2Mean = value; } }
        public int VibroChannel2Index { get { return m_VibroChannel2Index; } set { m_VibroChannel2Index = value; } }
        /// <summary>
        ///   Датчик положения вала
        /// </summary>
        public OnlineDeviceParamDO TachoChannelMean { get { return m_TachoChannelMean; } set { m_TachoChannelMean = value; } }
        public int TachoChannelIndex { get { return m_TachoChannelIndex; } set { m_TachoChannelIndex = value; } }



        #region IShaftCLED_DO Members
        #region VibroChannel1
        void IShaftCLED_DO.getVibroChannel1Value(out float value)
        {
            // The value methods go through the parameter object. They need VibroChannel1Mean to be
            // non-null; it starts as a new instance, but the public setter can replace it with
            // null.
            value = m_VibroChannel1Mean.Value;
        }
        void IShaftCLED_DO.setVibroChannel1Value(float value)
        {
            m_VibroChannel1Mean.Value = value;
        }
        void IShaftCLED_DO.getVibroChannel1Index(out int index)
        {
            index = m_VibroChannel1Index;
        }
        void IShaftCLED_DO.setVibroChannel1Index(int index)
        {
            m_VibroChannel1Index = index;
        }
        void IShaftCLED_DO.getVibroChannel1ValueValidity(out int validity)
        {
            // Validity crosses COM as an int; the setter casts any int to ValidityDataTypes
            // without a range check.
            validity = (int)m_VibroChannel1Mean.Validity;
        }
        void IShaftCLED_DO.setVibroChannel1ValueValidity(int validity)
        {
            m_VibroChannel1Mean.Validity = (ValidityDataTypes)validity;
        }
        #endregion

        #region VibroChannel2
        void IShaftCLED_DO.getVibroChannel2Value(out float value)
        {
            value = m_VibroChannel2Mean.Value;
        }
        void IShaftCLED_DO.setVibroChannel2Value(float value)
        {
            m_VibroChannel2Mean.Value = value;
        }
        void IShaftCLED_DO.getVibroChannel2Index(out int index)
        {
            index = m_VibroChannel2Index;
        }
        void IShaftCLED_DO.setVibroChannel2Index(int index)
        {
            m_VibroChannel2Index = index;
        }
        void IShaftCLED_DO.getVibroChannel2ValueValidity(out int validity)
        {
            validity = (int)m_VibroChannel2Mean.Validity;
        }
        void IShaftCLED_DO.setVibroChannel2ValueValidity(int validity)
        {
            m_VibroChannel2Mean.Validity = (ValidityDataTypes)validity;
        }
        #endregion

        #region TachoChannel
        /// <summary>
        /// The tacho reading is passed as a frequency but stored in the same Value field as the
        /// vibro channels.
        /// </summary>
        void IShaftCLED_DO.getTachoChannelValue(out float frequency)
        {
            frequency = m_TachoChannelMean.Value;
        }
        void IShaftCLED_DO.setTachoChannelValue(float frequency)
        {
            m_TachoChannelMean.Value = frequency;
        }
        void IShaftCLED_DO.getTachoChannelIndex(out int index)
        {
            index = m_TachoChannelIndex;
        }
        void IShaftCLED_DO.setTachoChannelIndex(int index)
        {
            m_TachoChannelIndex = index;
        }
        void IShaftCLED_DO.getTachoChannelValueValidity(out int validity)
        {
            validity = (int)m_TachoChannelMean.Validity;
        }
        void IShaftCLED_DO.setTachoChannelValueValidity(int validity)
        {
            m_TachoChannelMean.Validity = (ValidityDataTypes)validity;
        }
        #endregion
        #endregion



        #region ICloneable Members
        public object Clone()
        {
            // Each Mean is cloned instead of copied by reference; a null Mean makes this throw.
            return new ShaftCLED_DO
            {
                VibroChannel1Index = VibroChannel1Index,
                VibroChannel2Index = VibroChannel2Index,
                TachoChannelIndex = TachoChannelIndex,
                VibroChannel1Mean = (OnlineDeviceParamDO)VibroChannel1Mean.Clone(),
                VibroChannel2Mean = (OnlineDeviceParamDO)VibroChannel2Mean.Clone(),
                TachoChannelMean = (OnlineDeviceParamDO)TachoChannelMean.Clone()
            };
        }
        #endregion



        #region Private Fields
        /// <summary>
        /// Each instance gets its own three parameter objects, so the COM methods work on a new
        /// instance without any setup.
        /// </summary>
        private OnlineDeviceParamDO m_VibroChannel1Mean = new OnlineDeviceParamDO();
        private OnlineDeviceParamDO m_VibroChannel2Mean = new OnlineDeviceParamDO();
        private OnlineDeviceParamDO m_TachoChannelMean = new OnlineDeviceParamDO();
        private int m_VibroChannel1Index = -1;
        private int m_VibroChannel2Index = -1;
        private int m_TachoChannelIndex = -1;
        #endregion
    }

    [System.Serializable]
    public class OnlineDeviceParamDO : System.ICloneable
    {
        private float m_Value = 0;
        private ValidityDataTypes m_Validity;
        private EventStatusTypes m_State;

        /// <summary>
        /// A new parameter starts with value 0, Unknown validity and Undefined state.
        /// </summary>
        public OnlineDeviceParamDO()
        {
            m_Validity = ValidityDataTypes.Unknown;
            m_State = EventStatusTypes.Undefined;
        }

        /// <summary>
        /// The object initializer can set the private fields because it runs inside the same class;
        /// it copies all three fields.
        /// </summary>
        public object Clone()
        {
            return new OnlineDeviceParamDO
            {
                m_Value = m_Value,
                m_Validity = m_Validity,
                m_State = m_State,
            };
        }
        public float Value { get { return m_Value; } set { m_Value = value; } }
        public ValidityDataTypes Validity { get { return m_Validity; } set { m_Validity = value; } }
        public EventStatusTypes State { get { return m_State; } set { m_State = value; } }
    }

    /// <summary>
    /// Copying this struct copies the Params reference, so copies share one list until Clone builds
    /// a separate array.
    /// </summary>
    [System.Serializable]
    public struct OnlineDeviceEDVibroChannelDO : System.ICloneable
    {
        public IList<KeyValuePair<ParameterProperties, OnlineDeviceParamDO>> Params;

        #region ICloneable Members

        /// <summary>
        /// Params must be non-null, because Params.Count throws otherwise; ParamsED_DO.Clone skips
        /// such channels for that reason. An empty list gives an empty array.
        /// </summary>
        public object Clone()
        {
            var n = new OnlineDeviceEDVibroChannelDO();
            n.Params = new KeyValuePair<ParameterProperties, OnlineDeviceParamDO>[Params.Count];
            // Counts down from Count - 1 to 0. For Count 3, i takes 2, 1 and 0; the next --i gives
            // -1 and the loop stops. Each key and value is cloned, so the copy shares no pair
            // objects with the source.
            for (var i = Params.Count; --i >= 0; )
                n.Params[i] = new KeyValuePair<ParameterProperties, OnlineDeviceParamDO>((ParameterProperties)Params[i].Key.Clone(), (OnlineDeviceParamDO)Params[i].Value.Clone());

            return n;
        }

        #endregion
    }
}
