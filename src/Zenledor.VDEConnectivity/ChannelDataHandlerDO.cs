using System;

namespace Zenledor.VDEConnectivity
{
	/// <summary>
	/// Объект передачи данных. ИД канал, вейфлет.
	/// </summary>
    /// <CreatedDate>19.05.2020</CreatedDate>
	/// <OR>3428-00-009.020.001</OR>
	[Serializable]
	public class ChannelDataHandlerDO : VDEFacade.BaseDO 
	{
		/// <summary>
		/// ИД канала.
		/// </summary>
        /// <CreatedDate>19.05.2020</CreatedDate>
		/// <OR>3428-00-009.020.001</OR>
		private Guid m_DataId = Guid.Empty;

        /// <summary>
        /// Комментарии.
        /// </summary>
        /// <CreatedDate>19.05.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
		private string m_Comments = "";

		/// <summary>
		/// ИД канала.
		/// </summary>
        /// <CreatedDate>19.05.2020</CreatedDate>
		/// <OR>3428-00-009.020.001</OR>
		public Guid DataId
		{
			// DataId starts as Guid.Empty, so a handler that was never assigned a channel can be
			// told apart by that value. Nothing here checks the Guid given.
			get	{ return m_DataId; }
			set	{ m_DataId = value;  }
		} // End DataId
        
        /// <summary>
        /// Комментарии.
        /// </summary>
        /// <CreatedDate>19.05.2020</CreatedDate>
        /// <OR>3428-00-009.020.001</OR>
        public string Comments
        {
            // The field starts as an empty string, but the setter accepts null. After a set,
            // readers cannot assume Comments is non-null.
            get { return m_Comments; }
            set { m_Comments = value; }
        } // End Comments
	} // End ChannelDataHandlerDO
} // End namespace
