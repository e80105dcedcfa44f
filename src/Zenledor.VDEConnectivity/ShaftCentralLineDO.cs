namespace Zenledor.VDEConnectivity
{
    using System;

    using DomainObjects;

    using VDEFacade;

    /// <summary>
    /// Данные для отображения центральной линии вала.
    /// </summary>
    /// <CreatedDate>23.05.2020</CreatedDate>
    /// <OR>3428-00-009.ОР;01;1</OR>
    [Serializable]
    public sealed class ShaftCentralLineDO : BaseDO
    {
        /// <summary>
        /// Массив дат, когда происходили измерени§.
        /// </summary>
        /// <CreatedDate>23.05.2020</CreatedDate>
        /// <OR>3428-00-009.ОР;01;1</OR>
        private double[] m_Date = new double[] { };

        /// <summary>
        /// Данные по частоте вращени§.
        /// </summary>
        /// <CreatedDate>23.05.2020</CreatedDate>
        /// <OR>3428-00-009.ОР;01;1</OR>
        private float[] m_Frequency;

        /// <summary>
        /// Единица измерени§ данных ЦЛ.
        /// </summary>
        /// <CreatedDate>23.05.2020</CreatedDate>
        /// <OR>3428-00-009.ОР;01;1</OR>
        private UnitTypes m_FrequencyUnitType;

        /// <summary>
        /// Значени§ среднего по 1 ому каналу, сортируютс§ по времени, каждому времени.
        /// </summary>
        /// <CreatedDate>23.05.2020</CreatedDate>
        /// <OR>3428-00-009.ОР;01;1</OR>
        private float[] m_Channel1Average;

        /// <summary>
        /// Значени§ среднего по 2 ому каналу, сортируютс§ по времени, каждому времени.
        /// </summary>
        /// <CreatedDate>23.05.2020</CreatedDate>
        /// <OR>3428-00-009.ОР;01;1</OR>
        private float[] m_Channel2Average;

        /// <summary>
        /// Единица измерени§ среднего ЦЛ.
        /// </summary>
        /// <CreatedDate>23.05.2020</CreatedDate>
        /// <OR>3428-00-009.ОР;01;1</OR>
        private UnitTypes m_AverageUnitType;

        /// <summary>
        /// Массив дат, когда происходили измерени§.
        /// </summary>
        /// <CreatedDate>23.05.2020</CreatedDate>
        /// <OR>3428-00-009.ОР;01;1</OR>
        public double[] Date
        {
            // Starts as an empty array, not null, but the setter accepts null. The array is
            // returned and stored by reference, so changes to its elements are shared with every
            // holder.
            get { return m_Date; }
            set { m_Date = value; }
        } // End Date

        /// <summary>
        /// Данные по частоте вращени§.
        /// </summary>
        /// <CreatedDate>23.05.2020</CreatedDate>
        /// <OR>3428-00-009.ОР;01;1</OR>
        public float[] Frequency
        {
            // Null until set. Its length is not checked against Date. Code that reads it alongside
            // Date relies on the producer keeping the arrays the same length.
            get { return m_Frequency; }
            set { m_Frequency = value; }
        } // End Frequency

        /// <summary>
        /// Единица измерени§ данных ЦЛ.
        /// </summary>
        /// <CreatedDate>23.05.2020</CreatedDate>
        /// <OR>3428-00-009.ОР;01;1</OR>
        public UnitTypes FrequencyUnitType
        {
            // Defaults to the enum's zero value if never assigned, which may not match the actual
            // frequency data.
            get { return m_FrequencyUnitType; }
            set { m_FrequencyUnitType = value; }
        } // End FrequencyUnitType

        /// <summary>
        /// Значени§ среднего по 1 ому каналу, сортируютс§ по времени, каждому времени.
        /// </summary>
        /// <CreatedDate>23.05.2020</CreatedDate>
        /// <OR>3428-00-009.ОР;01;1</OR>
        public float[] Channel1Average
        {
            // Null until set. The values are meant to line up with Date by index, but nothing here
            // enforces equal length or ordering.
            get { return m_Channel1Average; }
            set { m_Channel1Average = value; }
        } // End Channel1Average

        /// <summary>
        /// Значени§ среднего по 2 ому каналу, сортируютс§ по времени, каждому времени.
        /// </summary>
        /// <CreatedDate>23.05.2020</CreatedDate>
        /// <OR>3428-00-009.ОР;01;1</OR>
        public float[] Channel2Average
        {
            // Null until set, and bound by the same alignment with Date and Channel1Average. A
            // shorter array breaks index-based pairing.
            get { return m_Channel2Average; }
            set { m_Channel2Average = value; }
        } // End Channel2Average

        /// <summary>
        /// Единица измерени§ среднего ЦЛ.
        /// </summary>
        /// <CreatedDate>23.05.2020</CreatedDate>
        /// <OR>3428-00-009.ОР;01;1</OR>
        public UnitTypes AverageUnitType
        {
            // Defaults to the enum's zero value. It is set independently of FrequencyUnitType.
            get { return m_AverageUnitType; }
            set { m_AverageUnitType = value; }
        } // End AverageUnitType
    } // End ShaftCentralLineDO
} // End namespace
