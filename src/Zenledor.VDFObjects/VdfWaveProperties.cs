/*
 * Holds the settings that describe a wave recording and exposes them read-only to COM, with enums
 * converted to their integer values. Only Initialize fills the values, and it is hidden from COM.
 * Until it runs, the unit is Metres, the sync and average types are Undefined, every number is
 * zero and the spectrum properties are null.
 */
using System;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;

namespace Zenledor.VDFObjects
{
    [Guid("35B7A1BE-044E-4B06-9852-D0EFA9135CF5")]
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    [ComVisible(true)]
    public class VdfWaveProperties
    {
        #region Atributy

        private UnitTypes m_UnitType/*com:Expose Unit*/ = UnitTypes.Metres;
        private float m_AverageAttenuation;
        private int m_AverageNumber;
        private SyncTypes m_AverageSyncType = SyncTypes.Undefined;
        private AverageTypes m_AverageType = AverageTypes.Undefined;
        private float m_Dt;
        private float m_LowFrequency;
        private float m_HighFrequency;
        private int m_Samples;
        private VdfSpectrumProperties m_SpectrumProperties;

        #endregion

        #region Vlastnosti

        /// <summary>
        /// Convert.ToInt32 on the enum yields the same integer as the casts used by the other enum
        /// properties.
        /// </summary>
        public int Unit { get { return Convert.ToInt32(m_UnitType); } }
        public float AverageAttenuation { get { return m_AverageAttenuation; } }
        public int AverageNumber { get { return m_AverageNumber; } }
        public int AverageSyncType { get { return (int)m_AverageSyncType; } }
        public int AverageType { get { return (int)m_AverageType; } }
        public float Dt { get { return m_Dt; } }
        public float LowFrequency { get { return m_LowFrequency; } }
        public float HighFrequency { get { return m_HighFrequency; } }
        public int Samples { get { return m_Samples; } }

        /// <summary>
        /// Returned as an IDispatch object, or as null when Initialize received none or has not
        /// run.
        /// </summary>
        public object SpectrumProperties { [return: MarshalAs(UnmanagedType.IDispatch)] get { return m_SpectrumProperties; } }

        #endregion

        #region Metody

        /// <summary>
        /// Stores each argument as given, with no validation, and always returns true; calling it
        /// again overwrites every field, including the spectrum properties.
        /// </summary>
        [ComVisible(false)]
        public bool Initialize(UnitTypes unitType, 
            float averageAttenuation,
            int averageNumber, SyncTypes averageSyncType, AverageTypes averageType,
            float dt,
            float lowFrequency, float highFrequency,
            int samples,
            VdfSpectrumProperties spProps)
        {
            m_UnitType = unitType;
            m_AverageAttenuation = averageAttenuation;
            m_AverageNumber = averageNumber;
            m_AverageSyncType = averageSyncType;
            m_AverageType = averageType;
            m_Dt = dt;
            m_LowFrequency = lowFrequency;
            m_HighFrequency = highFrequency;
            m_Samples = samples;
            m_SpectrumProperties = spProps;

            return true;
        }

        #endregion
    }
}
