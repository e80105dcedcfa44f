namespace Zenledor.VDEConnectivity
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Объект передачи данных о сигнале по точке.
	/// </summary>
    /// <CreatedDate>19.05.2020</CreatedDate>
	/// <OR>3428-00-009.020.001</OR>
	[Serializable]
	public class SignalPointInspectionListDO : VDEFacade.BaseDO 
	{
		/// <summary>
		/// Идентификатор механизма.
		/// </summary>
        /// <CreatedDate>19.05.2020</CreatedDate>
		/// <OR>3428-00-009.020.001</OR>
		private System.Guid m_MachineId;

		/// <summary>
		/// Идентификатор измерительной точки.
		/// </summary>
        /// <CreatedDate>19.05.2020</CreatedDate>
		/// <OR>3428-00-009.020.001</OR>
		private System.Guid m_PointId;

		/// <summary>
		/// Список объектов передачи данных о сигналах.
		/// </summary>
        /// <CreatedDate>19.05.2020</CreatedDate>
		/// <OR>3428-00-009.020.001</OR>
		private readonly List<SignalInspectionHandlerDO> m_InspectionHandlers = new List<SignalInspectionHandlerDO>();
        
		/// <summary>
		/// Идентификатор механизма.
		/// </summary>
        /// <CreatedDate>19.05.2020</CreatedDate>
		/// <OR>3428-00-009.020.001</OR>
		public Guid MachineId
		{
            // Defaults to Guid.Empty. Nothing ties it to the handlers in the list.
            get { return m_MachineId; }
            set { m_MachineId = value; }
		} // End MachineId

		/// <summary>
		/// Идентификатор измерительной точки.
		/// </summary>
        /// <CreatedDate>19.05.2020</CreatedDate>
		/// <OR>3428-00-009.020.001</OR>
		public System.Guid PointId
		{
            // Defaults to Guid.Empty. Handlers in the list are not checked against this point.
            get { return m_PointId; }
            set { m_PointId = value; }
		} // End PointId

		/// <summary>
		/// Список объектов передачи данных о сигналах.
		/// </summary>
        /// <CreatedDate>19.05.2020</CreatedDate>
		/// <OR>3428-00-009.020.001</OR>
		public List<SignalInspectionHandlerDO> InspectionHandlers
		{
            // The list is created with the object and has no setter. It is never null, and callers
            // share and fill it through this reference.
            get { return m_InspectionHandlers; }
		} // End InspectionHandlers
	} // End SignalPointInspectionListDO
} // End namespace
