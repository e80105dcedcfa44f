namespace Zenledor.VDEConnectivity
{
	using System;

	/// <summary>
	/// Объект передачи данных об орбите.
	/// </summary>
    /// <CreatedDate>19.05.2020</CreatedDate>
	/// <OR>3428-00-009.020.001</OR>
	[Serializable]
	public class OrbitInspectionHandlerDO: InspectionHandlerDO
	{
        /// <summary>
        /// Признак того, что есть данные для отображения без дополнительного обращения к базе данных.
        /// </summary>
        /// <CreatedDate>19.05.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
        private bool m_IsHaveData;

        /// <summary>
        /// Признак того, что есть данные для отображения без дополнительного обращения к базе данных.
        /// </summary>
        /// <CreatedDate>19.05.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
        public bool IsHaveData
		{
			// Defaults to false, so a new instance reports that its data is not already at hand
			// until a producer sets it to true.
			get	{ return m_IsHaveData; }
			set	{ m_IsHaveData = value;}
		} // End IsHaveData
	} // End OrbitInspectionHandlerDO
} // End namespace
