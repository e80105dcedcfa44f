using System;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;
using System.Security;
using System.Security.Cryptography;

namespace Zenledor.VDEFacade
{
	/// <summary>
	/// Client channel sink paired with the server's CryptingServerChannelSink. Before the first
	/// message it registers a connection id with the server and receives a shared symmetric key,
	/// encrypted with this sink's RSA public key. Messages marked by VdeCryptingProxy (message
	/// property s_IsSecurePropertyName) travel encrypted with the shared key, others in plain form.
	/// When the server no longer knows the connection (UnknownIdentifier) the connection is set up
	/// again and the message resent, up to the given number of attempts.
	/// </summary>
	public class CryptingClientChannelSink : BaseChannelSinkWithProperties, IClientChannelSink
	{
		/// <summary>
		/// Message property marking a call to be sent encrypted.
		/// </summary>
		public static readonly string s_IsSecurePropertyName = "__VdeIsSecure";

		private const string ClientIdHeader = "sc_ClientID";
		private const string SinkIdHeader = "sc_SinkID";
		private const string ActionTypeHeader = "sc_ActionType";
		private const string PublicKeyHeader = "sc_PublicKey";
		private const string SharedKeyHeader = "sc_SharedKey";
		private const string SharedIVHeader = "sc_SharedIV";

		private readonly IClientChannelSink m_NextSink;
		private readonly int m_MaxAttempts;
		private readonly Guid m_ClientId;
		private readonly object m_SyncThis = new object();

		/// <summary>
		/// Connection id registered with the server; Guid.Empty when not registered.
		/// </summary>
		private Guid m_TransactID = Guid.Empty;
		/// <summary>
		/// Shared key of the connection; null until received.
		/// </summary>
		private SymmetricAlgorithm m_Provider;

		public CryptingClientChannelSink(IClientChannelSink nextSink, int maxAttempts, Guid clientId)
		{
			m_NextSink = nextSink;
			m_MaxAttempts = maxAttempts;
			m_ClientId = clientId;
		}

		#region IClientChannelSink Members

		public void ProcessMessage(IMessage msg, ITransportHeaders requestHeaders, Stream requestStream,
			out ITransportHeaders responseHeaders, out Stream responseStream)
		{
			bool isSecure = msg.Properties.Contains(s_IsSecurePropertyName);

			// The request is kept so that it can be sent again after a new connection setup.
			MemoryStream request = new MemoryStream();
			byte[] buffer = new byte[4096];
			int read;
			while ((read = requestStream.Read(buffer, 0, buffer.Length)) > 0)
			{
				request.Write(buffer, 0, read);
			}

			for (int attempt = 0; attempt < m_MaxAttempts; attempt++)
			{
				Guid transactID;
				SymmetricAlgorithm provider;
				lock (m_SyncThis)
				{
					if (m_Provider == null)
					{
						SetupConnection(msg, requestHeaders);
					}
					transactID = m_TransactID;
					provider = m_Provider;
				}

				request.Position = 0;
				requestHeaders[ClientIdHeader] = m_ClientId.ToString();
				requestHeaders[SinkIdHeader] = transactID.ToString();
				Stream outgoing;
				if (isSecure)
				{
					requestHeaders[ActionTypeHeader] = ((int)SecureAction.SendingEncryptedMessage).ToString();
					outgoing = CryptoWorker.GetEncryptedStream(request, provider);
				}
				else
				{
					requestHeaders[ActionTypeHeader] = ((int)SecureAction.SendingMessage).ToString();
					// Publicly visible buffer: Mono's TCP transport reads it with GetBuffer.
					outgoing = new MemoryStream(request.ToArray(), 0, (int)request.Length, false, true);
				}

				m_NextSink.ProcessMessage(msg, requestHeaders, outgoing, out responseHeaders, out responseStream);

				SecureAction answer = GetAction(responseHeaders);
				if (answer == SecureAction.SendingEncryptedResult)
				{
					Stream decrypted = CryptoWorker.GetDecryptedStream(responseStream, provider);
					responseStream.Close();
					responseStream = decrypted;
					return;
				}
				if (answer == SecureAction.SendingResult)
				{
					return;
				}

				// The server has dropped the connection: set it up again and resend.
				lock (m_SyncThis)
				{
					if (m_TransactID == transactID)
					{
						ClearConnection();
					}
				}
			}
			throw new SecurityException("The server refused the secure connection.");
		}

		public void AsyncProcessRequest(IClientChannelSinkStack sinkStack, IMessage msg,
			ITransportHeaders headers, Stream stream)
		{
			ITransportHeaders responseHeaders;
			Stream responseStream;
			ProcessMessage(msg, headers, stream, out responseHeaders, out responseStream);
			if (sinkStack != null)
			{
				sinkStack.AsyncProcessResponse(responseHeaders, responseStream);
			}
		}

		public void AsyncProcessResponse(IClientResponseChannelSinkStack sinkStack, object state,
			ITransportHeaders headers, Stream stream)
		{
			sinkStack.AsyncProcessResponse(headers, stream);
		}

		/// <summary>
		/// The stream is transformed as a whole, so the formatter writes into its own stream.
		/// </summary>
		public Stream GetRequestStream(IMessage msg, ITransportHeaders headers)
		{
			return null;
		}

		public IClientChannelSink NextChannelSink
		{
			get { return m_NextSink; }
		}

		#endregion

		#region Connection setup

		/// <summary>
		/// Registers a new connection id and receives the shared key for it.
		/// </summary>
		private void SetupConnection(IMessage msg, ITransportHeaders requestHeaders)
		{
			Guid transactID = Guid.NewGuid();

			ITransportHeaders registration = CopyHeaders(requestHeaders);
			registration[ActionTypeHeader] = ((int)SecureAction.SetupConnection).ToString();
			registration[SinkIdHeader] = transactID.ToString();
			ITransportHeaders responseHeaders = SendControlRequest(msg, registration);
			if (GetAction(responseHeaders) != SecureAction.ConfirmConnection)
			{
				throw new SecurityException("The server did not confirm the secure connection.");
			}

			using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
			{
				ITransportHeaders keyRequest = CopyHeaders(requestHeaders);
				keyRequest[ActionTypeHeader] = ((int)SecureAction.SendingPublicKey).ToString();
				keyRequest[SinkIdHeader] = transactID.ToString();
				keyRequest[PublicKeyHeader] = rsa.ToXmlString(false);
				responseHeaders = SendControlRequest(msg, keyRequest);
				if (GetAction(responseHeaders) != SecureAction.SendingSharedKey)
				{
					throw new SecurityException("The server did not send the shared key.");
				}

				SymmetricAlgorithm provider = new RijndaelManaged();
				provider.Key = rsa.Decrypt(Convert.FromBase64String((string)responseHeaders[SharedKeyHeader]), false);
				provider.IV = rsa.Decrypt(Convert.FromBase64String((string)responseHeaders[SharedIVHeader]), false);
				m_Provider = provider;
			}
			m_TransactID = transactID;
		}

		private void ClearConnection()
		{
			if (m_Provider != null)
			{
				m_Provider.Clear();
				m_Provider = null;
			}
			m_TransactID = Guid.Empty;
		}

		private ITransportHeaders SendControlRequest(IMessage msg, ITransportHeaders headers)
		{
			ITransportHeaders responseHeaders;
			Stream responseStream;
			m_NextSink.ProcessMessage(msg, headers, new MemoryStream(), out responseHeaders, out responseStream);
			if (responseStream != null)
			{
				responseStream.Close();
			}
			return responseHeaders;
		}

		private static ITransportHeaders CopyHeaders(ITransportHeaders headers)
		{
			TransportHeaders copy = new TransportHeaders();
			foreach (System.Collections.DictionaryEntry entry in headers)
			{
				copy[entry.Key] = entry.Value;
			}
			return copy;
		}

		private static SecureAction GetAction(ITransportHeaders headers)
		{
			string action = headers == null ? null : (string)headers[ActionTypeHeader];
			if (String.IsNullOrEmpty(action))
			{
				return SecureAction.Uninitialized;
			}
			return (SecureAction)Convert.ToInt32(action);
		}

		#endregion
	}
}
