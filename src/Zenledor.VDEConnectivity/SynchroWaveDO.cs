namespace Zenledor.VDEConnectivity
{
    using System;

    using DomainObjects;

    using VDEFacade;

    /// <summary>
    /// Объект синхронной волны.
    /// </summary>
    /// <CreatedDate>23.05.2020</CreatedDate>
    /// <OR>3428-00-009.ОР;01;1</OR>
    [Serializable]
    public class SynchroWaveDO : BaseDO
    {
        /// <summary>
        /// Синхронная волна.
        /// </summary>
        /// <CreatedDate>23.05.2020</CreatedDate>
        /// <OR>3428-00-009.ОР;01;1</OR>
        private readonly SynchroWaveData m_SynchroWaveData = new SynchroWaveData();

        /// <summary>
        /// Номер ТМ-точки.
        /// </summary>
        /// <CreatedDate>23.05.2020</CreatedDate>
        /// <OR>3428-00-009.ОР;01;1</OR>
        private int m_TachoPointNumber;

        /// <summary>
        /// Синхронная волна.
        /// </summary>
        /// <CreatedDate>23.05.2020</CreatedDate>
        /// <OR>3428-00-009.ОР;01;1</OR>
        public SynchroWaveData SynchroWaveData
        {
            // Created with the object and without a setter, so it is never null. Callers change
            // the wave through this instance rather than replacing it.
            get { return m_SynchroWaveData; }
        } // End SynchroWaveData

        /// <summary>
        /// Номер ТМ-точки.
        /// </summary>
        /// <CreatedDate>23.05.2020</CreatedDate>
        /// <OR>3428-00-009.ОР;01;1</OR>
        public int TachoPointNumber
        {
            // Defaults to 0 when never assigned. The value is stored without a range check.
            get { return m_TachoPointNumber; }
            set { m_TachoPointNumber = value; }
        } // End TachoPointNumber
    } // End SynchroWaveDO
} // End namespace
