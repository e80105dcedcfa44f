/*
 * Drives a CryptingClientChannelSink whose next sink is the in-memory Wire; Wire hands each
 * request to a CryptingServerChannelSink whose next sink is the Formatter. Wire records the action
 * header and body of every request, so the tests can check both the handshake order and what
 * actually crossed the wire. Formatter shows what the server sink passed on after decrypting. The
 * call context slot ClientID is shared state between tests and is cleared before each one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;
using System.Text;
using Xunit;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.Tests
{
	/// <summary>
	/// The client's crypting sink (VDEFacade) and the server's (VDEConnectivity) joined in one
	/// process: what the client sink sends goes straight to the server sink, whose next sink stands
	/// for the server's formatter.
	/// </summary>
	public class CryptingSinksTests
	{
		/// <summary>
		/// Only the property bag is needed, because the secure flag travels in it.
		/// </summary>
		private class Message : IMessage
		{
			private readonly Hashtable m_Properties = new Hashtable();
			public IDictionary Properties { get { return m_Properties; } }
		}

		/// <summary>The server's formatter: keeps the request it got and answers with a reply.</summary>
		private class Formatter : IServerChannelSink
		{
			public byte[] Request;
			public byte[] Reply;
			public bool OneWay;

			public ServerProcessing ProcessMessage(IServerChannelSinkStack sinkStack, IMessage requestMsg,
				ITransportHeaders requestHeaders, Stream requestStream, out IMessage responseMsg,
				out ITransportHeaders responseHeaders, out Stream responseStream)
			{
				// The whole request is kept so tests can compare it with what travelled on the
				// wire.
				Request = ReadAll(requestStream);
				responseMsg = null;
				if (OneWay)
				{
					// As for a one-way method: no headers and no stream come back.
					responseHeaders = null;
					responseStream = null;
					return ServerProcessing.OneWay;
				}
				responseHeaders = new TransportHeaders();
				// Each call gets a fresh stream over the same Reply bytes.
				responseStream = new MemoryStream(Reply);
				return ServerProcessing.Complete;
			}

			public void AsyncProcessResponse(IServerResponseChannelSinkStack sinkStack, object state, IMessage msg, ITransportHeaders headers, Stream stream) { }
			public Stream GetResponseStream(IServerResponseChannelSinkStack sinkStack, object state, IMessage msg, ITransportHeaders headers) { return null; }
			public IServerChannelSink NextChannelSink { get { return null; } }
			public IDictionary Properties { get { return null; } }
		}

		/// <summary>The transport between the two: records what travels on the wire.</summary>
		private class Wire : IClientChannelSink
		{
			public CryptingServerChannelSink Server;
			public readonly List<string> Actions = new List<string>();
			public readonly List<byte[]> Bodies = new List<byte[]>();
			public ITransportHeaders Headers;

			public void ProcessMessage(IMessage msg, ITransportHeaders requestHeaders, Stream requestStream,
				out ITransportHeaders responseHeaders, out Stream responseStream)
			{
				byte[] body = ReadAll(requestStream);
				// The sc_ActionType header carries the SecureAction number of each request, as the
				// expected lists in the tests show.
				Actions.Add((string)requestHeaders["sc_ActionType"]);
				// Only the latest headers are kept; the one-way test reuses them together with the
				// latest body.
				Headers = requestHeaders;
				Bodies.Add(body);
				IMessage responseMsg;
				// The body is handed on as a fresh stream because the original was read to its end
				// above; the server's response message is dropped.
				Server.ProcessMessage(new ServerChannelSinkStack(), null, requestHeaders, new MemoryStream(body),
					out responseMsg, out responseHeaders, out responseStream);
			}

			public void AsyncProcessRequest(IClientChannelSinkStack sinkStack, IMessage msg, ITransportHeaders headers, Stream stream) { }
			public void AsyncProcessResponse(IClientResponseChannelSinkStack sinkStack, object state, ITransportHeaders headers, Stream stream) { }
			public Stream GetRequestStream(IMessage msg, ITransportHeaders headers) { return null; }
			public IClientChannelSink NextChannelSink { get { return null; } }
			public IDictionary Properties { get { return null; } }
		}

		private static byte[] ReadAll(Stream stream)
		{
			MemoryStream copy = new MemoryStream();
			stream.CopyTo(copy);
			return copy.ToArray();
		}

		private static string Send(CryptingClientChannelSink client, bool secure, string text)
		{
			Message msg = new Message();
			if (secure)
			{
				// The presence of this property is what marks the call as secure.
				msg.Properties[CryptingClientChannelSink.s_IsSecurePropertyName] = CryptingClientChannelSink.s_IsSecurePropertyName;
			}
			ITransportHeaders responseHeaders;
			Stream responseStream;
			client.ProcessMessage(msg, new TransportHeaders(), new MemoryStream(Encoding.UTF8.GetBytes(text)),
				out responseHeaders, out responseStream);
			// The reply is decoded after the client sink has done any decryption.
			return Encoding.UTF8.GetString(ReadAll(responseStream));
		}

		public CryptingSinksTests()
		{
			// The client ID lives in the call context and would otherwise carry over from a
			// previous test on the same thread.
			CallContext.FreeNamedDataSlot("ClientID");
		}

		[Fact]
		public void ASecureCallTravelsEncryptedAndIsDecryptedOnEachSide()
		{
			Formatter formatter = new Formatter();
			formatter.Reply = Encoding.UTF8.GetBytes("GetCount returned 42");
			Wire wire = new Wire();
			wire.Server = new CryptingServerChannelSink(formatter, 120, 3600);
			CryptingClientChannelSink client = new CryptingClientChannelSink(wire, 2, Guid.NewGuid());

			string reply = Send(client, true, "call GetCount");

			Assert.Equal("call GetCount", Encoding.UTF8.GetString(formatter.Request));
			Assert.Equal("GetCount returned 42", reply);
			// Registration, public key, then the call itself, whose body is not the plain text.
			Assert.Equal(new[] { ((int)SecureAction.SetupConnection).ToString(), ((int)SecureAction.SendingPublicKey).ToString(), ((int)SecureAction.SendingEncryptedMessage).ToString() }, wire.Actions);
			// Index 2 is the call itself. Its body differs from the request the formatter got, so
			// the call was encrypted on the wire.
			Assert.NotEqual(formatter.Request, wire.Bodies[2]);
			ClientIDProperty clientID = (ClientIDProperty)CallContext.GetData("ClientID");
			// The client sink leaves a ClientIDProperty in the call context, marked as secure.
			Assert.True(clientID.IsSecure);
		}

		[Fact]
		public void APlainCallTravelsAsItIsOverTheRegisteredConnection()
		{
			Formatter formatter = new Formatter();
			formatter.Reply = Encoding.UTF8.GetBytes("ok");
			Wire wire = new Wire();
			wire.Server = new CryptingServerChannelSink(formatter, 120, 3600);
			CryptingClientChannelSink client = new CryptingClientChannelSink(wire, 2, Guid.NewGuid());

			Assert.Equal("ok", Send(client, false, "call KeepAlive"));
			// The call is the third action, so two handshake requests came before it even though
			// the call is plain. It goes as SendingMessage with its body unchanged.
			Assert.Equal(((int)SecureAction.SendingMessage).ToString(), wire.Actions[2]);
			Assert.Equal("call KeepAlive", Encoding.UTF8.GetString(wire.Bodies[2]));
		}

		[Fact]
		public void WhenTheServerNoLongerKnowsTheConnectionTheClientSetsItUpAgainAndResends()
		{
			Formatter formatter = new Formatter();
			formatter.Reply = Encoding.UTF8.GetBytes("ok");
			Wire wire = new Wire();
			wire.Server = new CryptingServerChannelSink(formatter, 120, 3600);
			CryptingClientChannelSink client = new CryptingClientChannelSink(wire, 2, Guid.NewGuid());
			Send(client, true, "first");

			// The server restarts: its new sink has no connections.
			wire.Server = new CryptingServerChannelSink(formatter, 120, 3600);
			// Cleared so that the list holds only what the second call causes.
			wire.Actions.Clear();
			string reply = Send(client, true, "second");

			Assert.Equal("ok", reply);
			Assert.Equal("second", Encoding.UTF8.GetString(formatter.Request));
			// The new sink does not know the connection, so the first encrypted call fails. The
			// client then registers, sends its key and resends the same call, which reaches the
			// formatter as "second".
			Assert.Equal(new[] {
				((int)SecureAction.SendingEncryptedMessage).ToString(),
				((int)SecureAction.SetupConnection).ToString(), ((int)SecureAction.SendingPublicKey).ToString(),
				((int)SecureAction.SendingEncryptedMessage).ToString() }, wire.Actions);
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void AOneWayCallIsPassedOnAndLeavesNoResponse(bool secure)
		{
			Formatter formatter = new Formatter();
			formatter.Reply = Encoding.UTF8.GetBytes("ok");
			Wire wire = new Wire();
			wire.Server = new CryptingServerChannelSink(formatter, 120, 3600);
			CryptingClientChannelSink client = new CryptingClientChannelSink(wire, 2, Guid.NewGuid());
			Send(client, secure, "call Notify");

			// The same call again, now to a one-way method.
			formatter.Request = null;
			formatter.OneWay = true;
			IMessage responseMsg;
			ITransportHeaders responseHeaders;
			Stream responseStream;
			// The stored headers and third body are replayed straight into the server sink, which
			// must pass the one-way result through. For a secure call the formatter still sees the
			// decrypted text.
			ServerProcessing processing = wire.Server.ProcessMessage(new ServerChannelSinkStack(), null, wire.Headers,
				new MemoryStream(wire.Bodies[2]), out responseMsg, out responseHeaders, out responseStream);

			Assert.Equal(ServerProcessing.OneWay, processing);
			Assert.Equal("call Notify", Encoding.UTF8.GetString(formatter.Request));
		}
	}
}
