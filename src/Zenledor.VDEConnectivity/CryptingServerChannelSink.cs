using System;
using System.Collections;
using System.Threading;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Timers;

using System.Net.Sockets;
using System.Runtime.Remoting.Channels;

using System.Runtime.Remoting.Messaging;

using Zenledor.VDEFacade;

namespace Zenledor.VDEConnectivity
{
	/// <summary>
	/// Класс для перехвата команд и обработки, шифрования информации, передаваемой на сервер.
	/// </summary>
    /// <CreatedDate>07.04.2008</CreatedDate>
	/// <OR>3428-00-009.010.003</OR>
	public class CryptingServerChannelSink: BaseChannelSinkWithProperties, IServerChannelSink
	{	
		/// <summary>
		/// Ссылка на следующий канал для обработки команды.
		/// </summary>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
		private readonly IServerChannelSink m_NextSink;
		
		/// <summary>
		/// Хэш-таблица, содержащая всю информацию по подключениям клиентов.
		/// </summary>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
		private readonly Hashtable m_Connections;
		
		/// <summary>
		/// Таймер для периодичной проверки подключений.
		/// </summary>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
		private System.Timers.Timer m_SweepTimer = null;
	
		/// <summary>
		/// Макс. время действия в сек.подключ.
		/// </summary>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
		private readonly double m_ConnectionAgeLimit = 120;		

		/// <summary>
		/// Проверка подключений частота в сек.
		/// </summary>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
		private readonly double m_SweepFrequency = 60;			

		/// <summary>
		/// Minimal public constructor takes the next sink and the properties.
		/// </summary>
		/// <param name="nextSink">Ссылка на следующий канал для обработки команды.</param>
		/// <param name="connectionAgeLimit">Макс. время действия в сек.подключ.</param>
		/// <param name="sweeperFrequency">Проверка подключений частота в сек.</param>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
		public CryptingServerChannelSink(IServerChannelSink nextSink, double connectionAgeLimit, double sweeperFrequency)
		{
			m_ConnectionAgeLimit = connectionAgeLimit;
      	    m_SweepFrequency = sweeperFrequency;
			m_Connections    = new Hashtable();
			m_NextSink = nextSink;

			StartConnectionSweeper();
		} // End CryptingServerChannelSink(...)
		
		/// <summary>
		/// Метод производит обработку исходного потока.
		/// </summary>
		/// <param name="sinkStack">Ссылка на стэк команд.</param>
		/// <param name="requestMsg">Сообщение запроса.</param>
		/// <param name="requestHeaders">Заголовки запроса.</param>
		/// <param name="requestStream">Данные запроса.</param>
		/// <param name="responseMsg">Сообщение ответа.</param>
		/// <param name="responseHeaders">Заголовки ответа.</param>
		/// <param name="responseStream">Данные ответа.</param>
		/// <returns>Статус обработки данных.</returns>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
		public ServerProcessing ProcessMessage(
		    IServerChannelSinkStack sinkStack,
		    IMessage requestMsg,
		    ITransportHeaders requestHeaders,
		    Stream requestStream,
			out IMessage responseMsg,
			out ITransportHeaders responseHeaders,
			out Stream responseStream)
		{
			if (CryptingServerChannelSinkProvider.Ci != null)
			{
				Thread.CurrentThread.CurrentCulture   = CryptingServerChannelSinkProvider.Ci;
				Thread.CurrentThread.CurrentUICulture = CryptingServerChannelSinkProvider.Ci;
			}

			// Pull off the transaction and sink IDs.
			string cIDStr = (string)requestHeaders["sc_ClientID"];
			 
			Guid cID = string.IsNullOrEmpty(cIDStr) ? Guid.Empty : new Guid(cIDStr);

			string transIDStr = (string) requestHeaders["sc_SinkID"];
			Guid transactID = String.IsNullOrEmpty(transIDStr) ? Guid.Empty : new Guid(transIDStr);
	 			
			SecureAction action = (SecureAction) Convert.ToInt32( (string) requestHeaders["sc_ActionType"] );

			IPAddress ipAddr = requestHeaders["__IPAddress"] as IPAddress;
			sinkStack.Push(this, null);
			
			ServerProcessing retVal;

			switch(action)
			{
				case SecureAction.SetupConnection:
					retVal = MakeConnection(transactID, out responseMsg, out responseHeaders, out responseStream);
					break;
				case SecureAction.SendingPublicKey:
					if (PreviousTransactionWithClient(transactID))
						retVal = MakeSharedKey(transactID, requestHeaders, out responseMsg, out responseHeaders, out responseStream);
					else
						retVal = SendEmptyResponseToClient(out responseMsg, out responseHeaders, out responseStream);
					break;
				case SecureAction.SendingEncryptedMessage:
					if (PreviousTransactionWithClient(transactID))
					{
						SetClientID(cID, true, ipAddr);
						retVal = ProcessEncryptedMessage(transactID, sinkStack, requestMsg, requestHeaders, requestStream, out responseMsg, out responseHeaders, out responseStream);
					} // End if
					else
						retVal = SendEmptyResponseToClient(out responseMsg, out responseHeaders, out responseStream);
					break;
				case SecureAction.SendingMessage:
					if (PreviousTransactionWithClient(transactID))
					{
						SetClientID(cID, false, ipAddr);
						retVal = ProcessNonEncryptedMessage(transactID, sinkStack, requestMsg, requestHeaders, requestStream, out responseMsg, out responseHeaders, out responseStream);
					} // End if
					else
						retVal = SendEmptyResponseToClient(out responseMsg, out responseHeaders, out responseStream);
					break;
				default:
					retVal = SendEmptyResponseToClient(out responseMsg, out responseHeaders, out responseStream);
					break;
			}

			sinkStack.Pop(this);

			return retVal;
		} // End ProcessMessage(...)
		
		/// <summary>
		/// Метод для обработки входного сообщения от удаленной программы.
		/// </summary>
		/// <param name="sinkStack">Стек команд.</param>
		/// <param name="state">Состояние обработки запроса.</param>
		/// <param name="msg">Сообщение удаленной программы.</param>
		/// <param name="headers">Заголовки ответа.</param>
		/// <param name="stream">Поток данных.</param>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
		public void AsyncProcessResponse(
		    IServerResponseChannelSinkStack sinkStack,
		    object state,
			IMessage msg,
			ITransportHeaders headers,
			Stream stream)
		{
			throw new NotSupportedException();
		} // End AsyncProcessResponse(...)

        /// <summary>
        /// Метод для возврата потока данных ответа.
        /// </summary>
        /// <param name="sinkStack">Стек команд ответа.</param>
        /// <param name="state">Состояние обработки запроса.</param>
        /// <param name="msg">Сообщение удаленной программы.</param>
        /// <param name="headers">Заголовки ответа.</param>
        /// <returns>Поток данных ответа</returns>
        /// <CreatedDate>07.04.2008</CreatedDate>
        /// <OR>3428-00-009.010.003</OR>
        public Stream GetResponseStream(IServerResponseChannelSinkStack sinkStack, object state, IMessage msg, ITransportHeaders headers)
		{
			return null;
		} // End GetResponseStream(...)
	
		/// <summary>
		/// Свойство возвращает ссылку на предыдущий канал.
		/// </summary>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
		public IServerChannelSink NextChannelSink
		{
			get { return m_NextSink; }
		} // End NextChannelSink

		/// <summary>
		/// Метод для обработки команды создания нового подключения.
		/// </summary>
		/// <param name="transactID">Идентификатор подключения.</param>
		/// <param name="responseMsg">Сообщение ответа.</param>
		/// <param name="responseHeaders">Заголовки ответа.</param>
		/// <param name="responseStream">Данные ответа.</param>
		/// <returns>Статус обработки данных.</returns>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
		private ServerProcessing MakeConnection(Guid transactID, out IMessage responseMsg, out ITransportHeaders responseHeaders, out Stream responseStream)
		{
			ClientConnectionInfo cci = new ClientConnectionInfo(transactID);

			lock (m_Connections.SyncRoot)
			{
				m_Connections[transactID.ToString()] = cci;
			}

			responseHeaders = new TransportHeaders();

			// Send the sink ID back to the client
			responseHeaders["sc_ActionType"] = ((int)SecureAction.ConfirmConnection).ToString();
            responseHeaders["sc_SinkID"]     = transactID.ToString();
         
			responseMsg     = null;
			responseStream  = new MemoryStream();

			return ServerProcessing.Complete;
		} // End MakeConnection(...)

		/// <summary>
		/// Метод для обработки команды назначения общего ключа шифрования для указанного подключения.
		/// </summary>
		/// <param name="transactID">Идентификатор подключения.</param>
		/// <param name="requestHeaders">Заголовки входящего запроса.</param>
		/// <param name="responseMsg">Сообщение ответа.</param>
		/// <param name="responseHeaders">Заголовки ответа.</param>
		/// <param name="responseStream">Данные ответа.</param>
		/// <returns>Статус обработки данных.</returns>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
		private ServerProcessing MakeSharedKey(Guid transactID, ITransportHeaders requestHeaders, out IMessage responseMsg, out ITransportHeaders responseHeaders, out Stream responseStream)
		{
			// Create a crypto service provider.
			SymmetricAlgorithm sm = new RijndaelManaged();
			
			// Установка нового ключа шифрования для указанного подключения.
			ClientConnectionInfo cci;
			
			lock (m_Connections.SyncRoot)
			{
				cci          = (ClientConnectionInfo) m_Connections[transactID.ToString()];
				cci.Provider = sm;
			}
            
			cci.UpdateLastUsed();

			// Send back the shared secret and initialization vector.
			RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();

			string clientPublicKey = (string)requestHeaders["sc_PublicKey"];
			rsa.FromXmlString(clientPublicKey);

			byte[] clientSharedKey = rsa.Encrypt(sm.Key, false);
			byte[] clientSharedIv  = rsa.Encrypt(sm.IV, false);

			responseHeaders = new TransportHeaders();
			
			responseHeaders["sc_ActionType"] = ((int) SecureAction.SendingSharedKey).ToString();
			
			responseHeaders["sc_SharedKey"]  = Convert.ToBase64String(clientSharedKey);
			responseHeaders["sc_SharedIV"]   = Convert.ToBase64String(clientSharedIv);
			
			responseMsg    = null;
			responseStream = new MemoryStream();

			return ServerProcessing.Complete;
		} // End MakeSharedKey(...)

		/// <summary>
		/// Метод для обработки шифрованной команды для указанного подключения.
		/// </summary>
		/// <param name="transactID">Идентификатор подключения.</param>
		/// <param name="sinkStack">Ссылка на стек команд.</param>
		/// <param name="requestMsg">Сообщение запроса.</param>
		/// <param name="requestHeaders">Заголовки входящего запроса.</param>
		/// <param name="requestStream">Входящий поток запроса.</param>
		/// <param name="responseMsg">Сообщение ответа.</param>
		/// <param name="responseHeaders">Заголовки ответа.</param>
		/// <param name="responseStream">Данные ответа.</param>
		/// <returns>Статус обработки данных.</returns>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
		public ServerProcessing ProcessEncryptedMessage(Guid transactID, IServerChannelSinkStack sinkStack, IMessage requestMsg, ITransportHeaders requestHeaders, Stream requestStream, out IMessage responseMsg, out ITransportHeaders responseHeaders, out Stream responseStream)
		{
			// Get the connection information associated with the given transaction.
			ClientConnectionInfo cci;
            
			lock(m_Connections.SyncRoot)
			{
				cci = (ClientConnectionInfo) m_Connections[transactID.ToString()];
			}
            
			cci.UpdateLastUsed();
			
			// Decrypt the incoming stream.
			Stream decyptedStream = CryptoWorker.GetDecryptedStream(requestStream, cci.Provider);
			requestStream.Close();

			// Call the next sink to process the transaction.
			ServerProcessing processing = m_NextSink.ProcessMessage(
				sinkStack,
				requestMsg,
				requestHeaders,
				decyptedStream,
				out responseMsg,
				out responseHeaders,
				out responseStream);

			// A one-way call has no response to encrypt.
			if (processing != ServerProcessing.Complete)
				return processing;

			// Encrypt the outgoing stream.
			responseHeaders["sc_ActionType"] = ((int) SecureAction.SendingEncryptedResult).ToString();

			Stream encyptedStream = CryptoWorker.GetEncryptedStream(responseStream, cci.Provider);
			
			responseStream.Close();
			responseStream = encyptedStream;
			return processing;
		} // End ProcessEncryptedMessage(...)

		/// <summary>
		/// Метод для обработки незашифрованной команды для указанного подключения.
		/// </summary>
		/// <param name="transactID">Идентификатор подключения.</param>
		/// <param name="sinkStack">Стек команд.</param>
		/// <param name="requestMsg">Сообщение запроса.</param>
		/// <param name="requestHeaders">Заголовки запроса.</param>
		/// <param name="requestStream">Данные запроса.</param>
		/// <param name="responseMsg">Сообщение ответа.</param>
		/// <param name="responseHeaders">Заголовки ответа.</param>
		/// <param name="responseStream">Данные ответа.</param>
		/// <returns>Статус обработки данных.</returns>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
		public ServerProcessing ProcessNonEncryptedMessage(Guid transactID, IServerChannelSinkStack sinkStack, IMessage requestMsg, ITransportHeaders requestHeaders, Stream requestStream, out IMessage responseMsg, out ITransportHeaders responseHeaders, out Stream responseStream)
		{
			// Get the connection information associated with the given transaction.
			ClientConnectionInfo cci;
            
			lock(m_Connections.SyncRoot)
			{
				cci = (ClientConnectionInfo) m_Connections[transactID.ToString()];
			}
            
			cci.UpdateLastUsed();
			
			// Call the next sink to process the transaction.
			ServerProcessing processing = m_NextSink.ProcessMessage(
				sinkStack,
				requestMsg,
				requestHeaders,
				requestStream,
				out responseMsg,
				out responseHeaders,
				out responseStream);

			// A one-way call has no response to mark.
			if (processing != ServerProcessing.Complete)
				return processing;

			// Mark the outgoing stream as not encrypted.
			responseHeaders["sc_ActionType"] = ((int)SecureAction.SendingResult).ToString();

			return processing;
		} // End ProcessNonEncryptedMessage(...)

		/// <summary>
		/// Метод проверяет, является ли повтоным пришедшее сообщение от указанного клиента.
		/// </summary>
		/// <param name="transactID">Идентификатор подключения.</param>
		/// <returns>True - повтоный запрос, False - запрос от неидентифицированного клиента.</returns>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
		private bool PreviousTransactionWithClient(Guid transactID)
		{
			bool retVal;

			lock(m_Connections.SyncRoot)
			{
				retVal = (!transactID.Equals(Guid.Empty) && m_Connections[transactID.ToString()] != null);
			}

			return retVal;
		} // End PreviousTransactionWithClient

		/// <summary>
		/// Метод для обработки пустой команды для возвращения клиенту.
		/// </summary>
		/// <param name="responseMsg">Сообщение ответа.</param>
		/// <param name="responseHeaders">Заголовки ответа.</param>
		/// <param name="responseStream">Данные ответа.</param>
		/// <returns>Статус обработки данных.</returns>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
		private static ServerProcessing SendEmptyResponseToClient(out IMessage responseMsg, out ITransportHeaders responseHeaders, out Stream responseStream)
		{
			responseMsg    = null;
			responseStream = new MemoryStream();
			
			responseHeaders = new TransportHeaders();
			
			responseHeaders["sc_ActionType"] = ((int)SecureAction.UnknownIdentifier).ToString();

			return ServerProcessing.Complete;
		} // End SendEmptyResponseToClient(...)

		/// <summary>
		/// Метод для запуска таймера сброса устаревших подключений.
		/// </summary>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
		private void StartConnectionSweeper()
		{
			if (m_SweepTimer == null)
			{
				m_SweepTimer = new System.Timers.Timer(m_SweepFrequency * 1000);

				m_SweepTimer.Elapsed += new ElapsedEventHandler(SweepConnections);
				m_SweepTimer.Start();
			}
		} // End StartConnectionSweeper()
		
		/// <summary>
		/// Метод для сброса устаревших подключений.
		/// </summary>
		/// <param name="sender">Объект, который активировал событие,</param>
		/// <param name="e">Параметры таймера.</param>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
		private void SweepConnections(Object sender, ElapsedEventArgs e)
		{			
		    lock (m_Connections.SyncRoot)
		    {
                ArrayList oldConn = new ArrayList(m_Connections.Count);

                foreach (DictionaryEntry de in m_Connections)
                {
                    ClientConnectionInfo cci = (ClientConnectionInfo)de.Value;

                    if (cci.LastUsed.AddSeconds(m_ConnectionAgeLimit) < DateTime.UtcNow)
                    {
                        bool sleepCondition = true;
                        PowerUtilites pu = new PowerUtilites();

                        DateTime sleepMoment;
                        bool isHaveSMoment = pu.GetLastSleepMoment(out sleepMoment);
                        if (isHaveSMoment)
                        {
                            DateTime lastMoment = cci.LastUsed.ToLocalTime();
                            sleepCondition = lastMoment.CompareTo(sleepMoment) >= 0;
                        }

                        // Если состояние - "спящий режим" не имело место быть, то сбрасываем подключение. Иначе пусть полежит про запас.
                        if (sleepCondition)
                        {
                            oldConn.Add(de.Key);
                            ((IDisposable) cci).Dispose();
                        }
                        else
                            cci.UpdateLastUsed();
                    } // End if
                } // End foreach

                foreach (object key in oldConn)
                    m_Connections.Remove(key);

                oldConn = null;
		    }
		} // End SweepConnections(...)

		/// <summary>
		/// Метод для заполнения информации о клиентской программе.
		/// </summary>
		/// <param name="clientID">Идентификатор клиентской программы.</param>
		/// <param name="isSecure">Работает ли клиентская программа в зашифрованном режиме.</param>
		/// <param name="clientIP">IP-адрес текущего клиента.</param>
        /// <CreatedDate>07.04.2008</CreatedDate>
		/// <OR>3428-00-009.010.003</OR>
		private static void SetClientID(Guid clientID, bool isSecure, IPAddress clientIP)
		{
			if (CallContext.GetData("ClientID") == null)
			{
                bool condition     = true;
                bool mustCheckAddr = false; // false - по умолчанию доступ разрешен из любой машины

				// Анализ доступа (для демонов).
				if (clientIP != null)
				{
                    // 1. Анализ доступа по LOOP-BACK.
                    condition = IPAddress.IsLoopback(clientIP);
				
					// 2. Анализ списка доступа.
					// 2.1 Получаем список локальных адресов машины
					string localHost            = Dns.GetHostName();
		            IPHostEntry localMachineInfo= Dns.GetHostEntry(localHost);
					IPAddress[] lclMchnAddrList = localMachineInfo.AddressList;

					// 2.2. Сравниваем запрошенный адрес с локальными
					for (int i = 0; i < lclMchnAddrList.Length && !condition; i++)
					{
					    if (lclMchnAddrList[i].Equals(clientIP))
							condition = true;
					}
				} // End if

                ClientIDProperty prop = new ClientIDProperty(clientID, isSecure, condition, mustCheckAddr);

				CallContext.SetData("ClientID", prop);
			} // End if
		} // End SetClientID(...)
	} // End CryptingServerChannelSink
} // End namespace
