using System;

namespace Zenledor.VDEConnectivity
{
    /// <summary>
    /// Interpreted Signal Rotation Data of a Main Signal (Pulse!!!)
    /// </summary>
    [Serializable]
    public class SignalRotationDataDO : VDEFacade.BaseDO
    {
        /// <summary>
        /// Both fields default to 0, so a new object reads as point 0 with value 0.
        /// </summary>
        private int m_TachoPointNumber;
        private float m_Value;


        #region Public Properties
        /// <summary>
        /// Number of Main Signal (Null-Pulses in Tachoarbeit Setup!!)
        /// </summary>
        public int TachoPointNumber
        {
            get { return m_TachoPointNumber; }
            set { m_TachoPointNumber = value; }
        }

        /// <summary>
        /// The interpreted value for the tachometer point given by TachoPointNumber.
        /// </summary>
        public float Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }
        #endregion
    }
}
