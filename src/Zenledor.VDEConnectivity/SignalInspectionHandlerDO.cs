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
    public class SignalInspectionHandlerDO : InspectionHandlerDO
	{
        /// <summary>
        /// Данные сигнала по каждому каналу.
        /// </summary>
        /// <OR>3428-00-009.020.001</OR>
		private readonly Dictionary<Guid, ChannelDataHandlerDO> m_ChannelsData = new Dictionary<Guid, ChannelDataHandlerDO>();

        /// <summary>
        /// Возвращает данные сигнала по всем каналам.
        /// </summary>
        /// <OR>3428-00-009.020.001</OR>
        public Dictionary<Guid, ChannelDataHandlerDO> ChannelsData
		{
            // The dictionary is never null and has no setter. Add throws on a duplicate Guid,
            // while the indexer replaces the entry. Nothing makes the key equal the stored
            // handler's DataId.
            get { return m_ChannelsData;  }
		} // End ChannelsData
	} // End SignalInspectionHandlerDO
} // End namespace
