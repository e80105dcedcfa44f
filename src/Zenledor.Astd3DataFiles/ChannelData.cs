/*
 * Two channel records. ParameterChannelData stores one measured value, either a float or an
 * unsigned integer with min and max, and for stroboscopic time-wave signals averages repeated
 * writes. VibroChannelData pairs channel properties with a signal and, not deriving from
 * InspectionRouteObjectBase, has no lock checks.
 */
using System;

using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon;

namespace Zenledor.Astd3DataFiles
{
	internal class ParameterChannelData : InspectionRouteObjectBase, IParameterChannelData
	{
		private Int16 m_ChannelNumber;
		private DateTime m_MeasurementTime;
		private ParameterProperties m_Properties;
		private float m_FloatValue;
		private UInt16 m_IntValue;
		private UInt16 m_MinInt;
		private UInt16 m_MaxInt;
		private bool m_IsFloatValue;
		private ValidityDataTypes m_Validity;
        private bool m_ValueStored;
        private bool m_IntValueStored;
		/// <summary>
		/// Fixed at construction; decides whether FloatValue and IntValue average repeated writes.
		/// </summary>
		private readonly SignalTypes m_SignalType = SignalTypes.SIGNAL_UNKNOWN;


		internal ParameterChannelData(SignalTypes signalType)
		{
			m_Properties = new ParameterProperties();
			m_IsFloatValue = true;
			m_SignalType = signalType;
            m_MeasurementTime = new DateTime(1900, 1, 1);
		}

		/// <summary>
		/// Empty hook that the IsFloatValue setter calls before storing the flag, so a derived
		/// class can throw here to refuse a format.
		/// </summary>
		protected virtual void CheckIsFloatValueSupported(bool value)
		{
		}

		#region IParameterChannelData members

		Int16 IParameterChannelData.ChannelNumber
		{
			get
			{
				return m_ChannelNumber;
			}
			set
			{
				CheckModify();
				m_ChannelNumber = value;
			}
		}

		DateTime IParameterChannelData.MeasurementTime
		{
			get
			{
				return m_MeasurementTime;
			}
			set
			{
				CheckModify();
				m_MeasurementTime = value;
			}
		}

		ParameterProperties IParameterChannelData.Properties
		{
			get
			{
				return m_Properties;
			}
			set
			{
				CheckModify();
				m_Properties = value;
			}
		}

        float IParameterChannelData.FloatValue
		{
			get
			{ 
                return m_FloatValue;
			}

			set
			{
				CheckModify();
                // For stroboscopic time waves the second and later writes are folded into the
                // stored value: writes of 4, 6 and 8 leave 4, then 5, then 6.5, a running pairwise
                // average rather than the mean of all three.
                if ((m_SignalType == SignalTypes.SIGNAL_STROBOSCOPICTIMEWAVE) && m_ValueStored)
                {
                    m_FloatValue = (m_FloatValue + value) / 2;
                }
                else
                {
                    m_FloatValue = value;
                    m_ValueStored = true;
                }
			}
		}

        UInt16 IParameterChannelData.IntValue
		{
			get
			{
                return m_IntValue;
			}

			set
			{
				CheckModify();
                // Same merge as FloatValue with its own stored flag; the UInt16 sum is computed as
                // int, so it cannot overflow, and integer division truncates, so 3 then 4 gives 3.
                if ((m_SignalType == SignalTypes.SIGNAL_STROBOSCOPICTIMEWAVE) && m_IntValueStored)
                {
                    m_IntValue =  (UInt16)((m_IntValue + value) / 2);
                }
                else
                {
                    m_IntValue = value;
                    m_IntValueStored = true;
                }
			}
		}

		UInt16 IParameterChannelData.MinInt
		{
			get
			{
				return m_MinInt;
			}
			set
			{
				CheckModify();
				m_MinInt = value;
			}
		}

		UInt16 IParameterChannelData.MaxInt
		{
			get
			{
				return m_MaxInt;
			}

			set
			{
				CheckModify();
				m_MaxInt = value;
			}
		}

		bool IParameterChannelData.IsFloatValue
		{
			get
			{
				return m_IsFloatValue;
			}
			set
			{
				CheckModify();
				CheckIsFloatValueSupported(value);
				m_IsFloatValue = value;	
			}
		}

		public ValidityDataTypes Validity
		{
			get
			{
				return m_Validity;
			}
			set
			{
				// Unlike the other setters this skips CheckModify, so validity stays writable
				// after modification is turned off.
				m_Validity = value;
			}
		}

		#endregion
    }


	internal class VibroChannelData : IVibroChannelData
	{
        protected ChannelProperties m_Properties;
        protected ISignal m_Signal;

		internal VibroChannelData()
		{
			m_Properties = new ChannelProperties();
            // No member of this class assigns the signal, so it stays null unless a derived class
            // sets the protected field.
            m_Signal = null;
		}

#region IVibroChannelData members

        public ISignal Signal
        {
            get
            {
                return m_Signal;
            }
        }

        ChannelProperties IVibroChannelData.Properties
        {
            get
            {
                return m_Properties;
            }
            set
            {
                m_Properties = value;
            }
        }

#endregion

    }
}
