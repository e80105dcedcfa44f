namespace Zenledor.VDEConnectivity
{
    using System;
    using DomainObjects;
    using VDEFacade;

    /// <summary>
    /// Объект передачи данных о сигнале.
    /// </summary>
    /// <CreatedDate>  19.05.2020</CreatedDate>
    /// <OR>3428-00-009.020.001</OR>
    [Serializable]
    public class InspectionHandlerDO : BaseDO
    {
        /// <summary>
        /// Идентификатор сигнала.
        /// </summary>
        /// <CreatedDate>  19.05.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
        private Guid m_InspectionId = Guid.Empty;

        /// <summary>
        /// Время измерения.
        /// </summary>
        /// <CreatedDate>  19.05.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
        private DateTime m_InspectionTime;

        /// <summary>
        /// Режим работы машины.
        /// </summary>
        /// <CreatedDate>  19.05.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
        private MachineRegimeTypes m_MachineRegime;

        /// <summary>
        /// Время измерения.
        /// </summary>
        /// <CreatedDate>  19.05.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
        public DateTime InspectionTime
        {
            // Defaults to DateTime.MinValue until set, so an unassigned time is indistinguishable
            // from a real MinValue.
            get { return m_InspectionTime; }
            set { m_InspectionTime = value; }
        }

        /// <summary>
        /// Идентификатор сигнала.
        /// </summary>
        /// <CreatedDate>  19.05.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
        public Guid InspectionId
        {
            // Defaults to Guid.Empty. Nothing here requires it to be set before the object is
            // sent.
            get { return m_InspectionId; }
            set { m_InspectionId = value; }
        }

        /// <summary>
        /// Режим работы машины.
        /// </summary>
        /// <CreatedDate>  19.05.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
        public MachineRegimeTypes MachineRegime
        {
            // Defaults to the enum's zero value when never assigned. This type is the base for the
            // orbit and signal handlers, so both carry this regime.
            get { return m_MachineRegime; }
            set { m_MachineRegime = value; }
        }
    } // End InspectionHandlerDO
} // End namespace
