using System.Collections;
using System.Security.Cryptography;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Channels;
using System.Globalization;

namespace Zenledor.VDEConnectivity
{
	/// <summary>
	/// Канал для обработки и шифрования информации, передаваемой на сервер.
	/// </summary>
    /// <CreatedDate>07.04.2008</CreatedDate>
	/// <OR>3428-00-009.010.003</OR>
	public class CryptingServerChannelSinkProvider: IServerChannelSinkProvider
	{
        /// <summary>
        /// Текстовые культурные настройки.
        /// </summary>
        /// <CreatedDate>07.04.2008</CreatedDate>
        /// <OR>3428-00-009.010.003</OR>
        public static CultureInfo Ci;

		/// <summary>
		/// Обрабатывающий канал, который обрабатывает команды после этого канала.
		/// </summary>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
		private IServerChannelSinkProvider m_NextProvider;
			
		/// <summary>
		/// Макс. время действия в сек.подключ.
		/// </summary>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
		private double m_ConnectionAgeLimit = 120;		

		/// <summary>
		/// Проверка подключений частота в сек.
		/// </summary>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
		private double m_SweepFrequency = 60;			
		
		/// <summary>
		/// Создает поставщика канала с параметрами подключений по умолчанию.
		/// </summary>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
		public CryptingServerChannelSinkProvider()
		{			
		} // End CryptingServerChannelSinkProvider()
		
		/// <summary>
		/// Параметры контекста.
		/// </summary>
        /// <param name="properties">Коллекция значений канала.</param>
        /// <param name="providerData">Дополнительные ключи канала.</param>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
		public CryptingServerChannelSinkProvider(IDictionary properties, ICollection providerData)
		{
			// Only two keys are read. Any other entry is ignored without error, and a limit that
			// is absent keeps its default of 120 or 60 seconds.
			foreach (DictionaryEntry entry in properties)
			{
				// The key is cast to string, so a non-string key throws InvalidCastException. The
				// switch compares keys case-sensitively, so "ConnectionAgeLimit" would not match
				// and would be ignored.
				switch ((string)entry.Key)
				{
					case "connectionAgeLimit":
					    // double.Parse uses the current thread culture. A value such as "1.5" can
					    // fail or be read differently on a machine whose decimal separator is a
					    // comma. Text that is not a number throws FormatException and stops
					    // construction.
					    m_ConnectionAgeLimit = double.Parse((string)entry.Value);
					    break;
					case "sweepFrequency":
                        // Parsed the same way as connectionAgeLimit, with the same culture
                        // dependence and FormatException on bad text.
                        m_SweepFrequency = double.Parse((string)entry.Value);
                        break;
				}
			}
		} // End CryptingServerChannelSinkProvider(...)
    
		/// <summary>
		/// Minimal constructor, in which you specify connection properties.
		/// </summary>
		/// <param name="connectionAgeLimit">Макс. время действия подключения в сек.</param>
		/// <param name="sweepFrequency">Частота сбора устаревших подключений в сек.</param>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
		public CryptingServerChannelSinkProvider(double connectionAgeLimit, double sweepFrequency)
		{
			// Values are taken as given, in seconds, with no range check. Zero or negative numbers
			// reach the sink unchanged.
			m_ConnectionAgeLimit = connectionAgeLimit;
      	    m_SweepFrequency = sweepFrequency;
		} // End CryptingServerChannelSinkProvider(...)

		/// <summary>
		/// Метод создает обработчик псевдонимов клиентов для проверяемого канала.
		/// </summary>
		/// <param name="channel">Проверяемый канал.</param>
		/// <returns>Обработчик псевдонимов над указанным каналом.</returns>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
		public IServerChannelSink CreateSink(IChannelReceiver channel)
		{
			// Stays null when this provider is last in the chain. The sink is then built with no
			// next sink.
			IServerChannelSink nextSink = null;

			// Next must be assigned before CreateSink is called, or this provider ends the chain
			// even if further providers exist.
			if (m_NextProvider != null)
			{
				// This step will call the other sinks to build the chain, and
				// return the sink in the chain closest to the formatter.
				nextSink = m_NextProvider.CreateSink(channel);
				// A null from further down the chain makes this provider return null too, rather
				// than building a crypting sink with nothing behind it.
				if (nextSink == null)
					return null;
			} // End if

			// Each call creates a new sink that receives the age limit and sweep frequency current
			// at that moment. Changing them later does not affect sinks already built.
			return new CryptingServerChannelSink(nextSink, m_ConnectionAgeLimit, m_SweepFrequency);
		} // End CreateSink(...)

		/// <summary>
		/// Метод для извлечения данных канала.
		/// </summary>
		/// <param name="channelData">Извлекаемые данные.</param>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
		public void GetChannelData(IChannelDataStore channelData)
		{
		} // End GetChannelData(...)
		
		/// <summary>
		/// Обрабатывающий канал, который обрабатывает команды после этого канала.
		/// </summary>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
		public IServerChannelSinkProvider Next
		{
			// Remoting sets this while building the provider chain. It is the link that CreateSink
			// follows.
			get  { return m_NextProvider;  }
			set  { m_NextProvider = value; }
		} // End Next
	} // End CryptingServerChannelSinkProvider
}
