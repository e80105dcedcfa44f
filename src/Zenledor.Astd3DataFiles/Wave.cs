/*
 * Abstract signal types whose samples live in the file object. Envelope and Wave each keep
 * measurement time, properties, min and max values, validity and a list of synchronous waves, and
 * expose samples through a WaveData on the same file and index. Adding a synchronous-wave
 * reference checks the add flag and then calls the abstract _AddReferenceToSynchroWave that
 * derived classes supply; Wave does this under a lock, Envelope does not.
 */
using System;

using Zenledor.DomainObjects;
using Zenledor.AstdFilesCommon;

namespace Zenledor.Astd3DataFiles
{
    internal abstract class Envelope : Signal, IEnvelope
	{
		protected Astd3InspectionRouteFilesBase m_File;
		protected int m_Index;
		protected DateTime m_MeasurementTime;
		protected EnvelopeProperties m_Properties;
		protected float m_MinValue;
		protected float m_MaxValue;
		protected ISynchroWave[] m_SynchroWaves;
		protected IWaveData m_Data;
		protected ValidityDataTypes m_Validity;


        /// <summary>
        /// Derived classes make the actual reference; the interface method has already run
        /// CheckAddNewEntity.
        /// </summary>
        internal abstract void _AddReferenceToSynchroWave(ISynchroWave synchroWave);


        /// <summary>
        /// Envelopes start with signal type SIGNAL_WAVE_DATA, and the measurement time starts at a
        /// fixed early DateTime.
        /// </summary>
        internal Envelope(Astd3InspectionRouteFilesBase file, int index):base(SignalTypes.SIGNAL_WAVE_DATA)
		{
			m_File = file;
			m_Index = index;
			m_Properties = new EnvelopeProperties();
			// Empty, not null, so SynchroWaves can be read before any reference is added.
			m_SynchroWaves = new ISynchroWave[0];
            m_Data = new WaveData(file, index);
            m_MeasurementTime = new DateTime(1900, 1, 1);
		}

		internal override void SetModifyFags(bool fCanModify, bool fCanAddNewEntity)
		{
            // Signal's override locks bands and calculated parameters; the wave data handle is not
            // among them, so it is locked here.
            base.SetModifyFags(fCanModify, fCanAddNewEntity);
			(m_Data as WaveData).SetModifyFags(fCanModify, fCanAddNewEntity);
		}

        #region IEnvelope members

        DateTime IEnvelope.MeasurementTime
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

		EnvelopeProperties IEnvelope.Properties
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

		float IEnvelope.MinValue
		{
			get
			{
				return m_MinValue;
			}
			set
			{
				CheckModify();
				m_MinValue = value;
			}
		}

		float IEnvelope.MaxValue
		{
			get
			{
				return m_MaxValue;
			}
			set
			{
				CheckModify();
				m_MaxValue = value;
			}
		}

        ISynchroWave[] IEnvelope.SynchroWaves
		{
			get
			{
				return m_SynchroWaves;
			}
		}

		IWaveData IEnvelope.Data
		{
			get
			{
				return m_Data;
			}
		}

		#endregion

		/// <summary>
		/// Builds a PassBand from the two frequencies and hands it to the properties object. It
		/// checks neither lock flag, so filters can be added after locking. The high frequency
		/// comes first in the arguments.
		/// </summary>
		void IEnvelope.AddFilter(float HighFrequency, float LowFrequency)
		{
			PassBand passband = new PassBand();

			passband.HighFrequency = HighFrequency;
			passband.LowFrequency = LowFrequency;

			m_Properties.AddFilter(passband);
		}

		void IEnvelope.AddReferenceToSynchroWave(ISynchroWave synchroWave)
		{
			CheckAddNewEntity();
            _AddReferenceToSynchroWave(synchroWave);
		}

		ValidityDataTypes IEnvelope.Validity
		{
			get
			{
				return m_Validity;
			}
			set
			{
				// Writable regardless of the lock flags.
				m_Validity = value;
			}
		}
	}


    internal abstract class Wave : Signal, IWave
    {
        /// <summary>
        /// Taken only by AddReferenceToSynchroWave, so concurrent reference additions to one wave
        /// run one at a time; other members take no lock.
        /// </summary>
        protected object m_Lock = new object();

		protected Astd3InspectionRouteFilesBase m_File;
		protected int m_Index;
		protected DateTime m_MeasurementTime;
		protected WaveProperties m_Properties;
		protected float m_MinValue;
		protected float m_MaxValue;
		protected ISynchroWave[] m_SynchroWaves;
		protected IWaveData m_Data;
        protected ValidityDataTypes m_Validity;


        internal abstract void _AddReferenceToSynchroWave(ISynchroWave synchroWave);

        /// <summary>
        /// Waves start with signal type SIGNAL_PARAMETER, which the SignalType setter can change to
        /// SIGNAL_WAVE_DATA.
        /// </summary>
        internal Wave(Astd3InspectionRouteFilesBase file, int index)
            : base(SignalTypes.SIGNAL_PARAMETER)
		{
			m_File = file;
			m_Index = index;
			m_Properties = new WaveProperties();
			m_SynchroWaves = new ISynchroWave[0];
            m_Data = new WaveData(file, index);
            m_MeasurementTime = new DateTime(1900,1,1);
        }

        internal override void SetModifyFags(bool fCanModify, bool fCanAddNewEntity)
        {
            base.SetModifyFags(fCanModify, fCanAddNewEntity);
            (m_Data as WaveData).SetModifyFags(fCanModify, fCanAddNewEntity);
        }

        #region IWave members

        DateTime IWave.MeasurementTime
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

        WaveProperties IWave.Properties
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

        float IWave.MinValue
		{
			get
			{
				return m_MinValue;
			}
			set
			{
				CheckModify();
				m_MinValue = value;
			}
		}

        float IWave.MaxValue
		{
			get
			{
				return m_MaxValue;
			}
			set
			{
				CheckModify();
				m_MaxValue = value;
			}
		}

        ISynchroWave[] IWave.SynchroWaves
		{
			get
			{
				return m_SynchroWaves;
			}
		}

        IWaveData IWave.Data
		{
			get
			{
				return m_Data;
			}
		}

		#endregion

        void IWave.AddReferenceToSynchroWave(ISynchroWave synchroWave)
        {
            lock (m_Lock)
            {
                // The flag check runs inside the lock together with the addition.
                CheckAddNewEntity();
                _AddReferenceToSynchroWave(synchroWave);
            }
		}

		ValidityDataTypes IWave.Validity
		{
			get
			{
				return m_Validity;
			}
			set
			{
				m_Validity = value;
			}
		}
    }
}
