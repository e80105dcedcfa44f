namespace Zenledor.VDEConnectivity
{
    using System;

    /// <summary>
    /// Объект фильтрации статистических данных цб вала.
    /// </summary>
    /// <CreatedDate>  23.05.2020</CreatedDate>
    /// <OR>3428-00-009.ОР;01;1</OR>
    [Serializable]
    public sealed class ShaftCLFilterDO
    {
        /// <summary>
        /// Идентификатор агрегата.
        /// </summary>
        /// <CreatedDate>  23.05.2020</CreatedDate>
        /// <OR>3428-00-009.ОР;01;1</OR>
        private Guid m_MachineID;

        /// <summary>
        /// Идентификатор точки.
        /// </summary>
        /// <CreatedDate>  23.05.2020</CreatedDate>
        /// <OR>3428-00-009.ОР;01;1</OR>
        private Guid m_PointID;

        /// <summary>
        /// Идентификатор режима работы машины.
        /// </summary>
        /// <CreatedDate>  23.05.2020</CreatedDate>
        /// <OR>3428-00-009.ОР;01;1</OR>
        private Guid m_SliceID;

        /// <summary>
        /// Идентификатор агрегата.
        /// </summary>
        /// <CreatedDate>  23.05.2020</CreatedDate>
        /// <OR>3428-00-009.ОР;01;1</OR>
        public Guid MachineID
        {
            // Defaults to Guid.Empty. Unlike the other transfer objects, this sealed filter does
            // not derive from BaseDO.
            get { return m_MachineID; }
            set { m_MachineID = value; }
        }

        /// <summary>
        /// Идентификатор точки.
        /// </summary>
        /// <CreatedDate>  23.05.2020</CreatedDate>
        /// <OR>3428-00-009.ОР;01;1</OR>
        public Guid PointID
        {
            // Defaults to Guid.Empty when never assigned. No check links it to MachineID.
            get { return m_PointID; }
            set { m_PointID = value; }
        }

        /// <summary>
        /// Идентификатор режима работы машины.
        /// </summary>
        /// <CreatedDate>  23.05.2020</CreatedDate>
        /// <OR>3428-00-009.ОР;01;1</OR>
        public Guid SliceID
        {
            // Defaults to Guid.Empty. The name stands as given, and the value is stored without
            // validation.
            get { return m_SliceID; }
            set { m_SliceID = value; }
        }
    } // ShaftCLFilterDO
} // End namespace
