using System;
using System.Collections.Generic;

namespace Zenledor.VDEConnectivity
{
	/// <summary>
	/// Объект передачи данных о сигнале.
	/// </summary>
    /// <CreatedDate>19.05.2020</CreatedDate>
	/// <OR>3428-00-009.020.001</OR>
	[Serializable]
	public class SignalChannelDataDO : VDEFacade.BaseDO
	{
        /// <summary>
        /// Идентификатор канала.
        /// </summary>
        /// <CreatedDate>19.05.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
		private System.Guid m_DataId = Guid.Empty;
        
        /// <summary>
        /// Волновые данные.
        /// </summary>
        /// <CreatedDate>19.05.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
		private float[] m_WaveData;

        /// <summary>
        /// Синхронные волны.
        /// </summary>
        /// <CreatedDate>19.05.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
        private readonly List<SynchroWaveDO> m_SynchroWaves = new List<SynchroWaveDO>();

		/// <summary>
		/// Результаты вейвлет преобразования.
		/// </summary>
        /// <CreatedDate>19.05.2020</CreatedDate>
		/// <OR>3428-00-009.020.001</OR>
        private readonly List<SignalRotationDataDO> m_RotationDatas = new List<SignalRotationDataDO>();

        /// <summary>
        /// Данные сигнала.
        /// </summary>
        /// <CreatedDate>19.05.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
		private InspectionHandlerDO m_InspectionHandler;
        
		/// <summary>
		/// Идентификатор канала.
		/// </summary>
        /// <CreatedDate>19.05.2020</CreatedDate>
		/// <OR>3428-00-009.020.001</OR>
		public System.Guid DataId
		{
            // Defaults to Guid.Empty. It is not checked against the identifier in
            // InspectionHandler.
            get { return m_DataId; }
            set { m_DataId = value; }
		} // End DataId
        
		/// <summary>
		/// Волновые данные.
		/// </summary>
        /// <CreatedDate>19.05.2020</CreatedDate>
		/// <OR>3428-00-009.020.001</OR>
		public float[] WaveData
		{
            // Null until set. The array is shared by reference, not copied.
            get { return m_WaveData; }
            set { m_WaveData = value; }
		} // End WaveData

		/// <summary>
		/// Синхронные волны.
		/// </summary>
        /// <CreatedDate>19.05.2020</CreatedDate>
		/// <OR>3428-00-009.020.001</OR>
		public List<SynchroWaveDO> SynchroWaves
		{
            // The list is created with the object and has no setter, so it is never null. Callers
            // add waves to this same list.
            get { return m_SynchroWaves; }
		} // End SynchroWaves
        
		/// <summary>
		/// Результаты вейвлет преобразования.
		/// </summary>
        /// <CreatedDate>19.05.2020</CreatedDate>
		/// <OR>3428-00-009.020.001</OR>
		public List<SignalRotationDataDO> RotationDatas
		{
            // Same ownership as SynchroWaves: a non-null list filled through this reference.
            // Nothing ties its length to WaveData.
            get { return m_RotationDatas; }
		} // End RotationDatas

		/// <summary>
		/// Данные сигнала.
		/// </summary>
        /// <CreatedDate>19.05.2020</CreatedDate>
		/// <OR>3428-00-009.020.001</OR>
		public InspectionHandlerDO InspectionHandler
		{
            // Typed as the base class, so it can hold an orbit or signal handler, or null if never
            // set.
            get { return m_InspectionHandler; }
            set { m_InspectionHandler = value; }
		} // End InspectionHandler
	} // End SignalChannelDataDO
} // End namespace
