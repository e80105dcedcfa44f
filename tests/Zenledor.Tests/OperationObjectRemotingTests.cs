/*
 * Runs a server and a client in two separate application domains that talk over .NET Remoting on
 * TCP, with crypting sinks in both channel chains. The server registers Server as a singleton
 * well-known object on a port the system picks and leaves its URL in its domain data. The fact
 * copies that URL into the client domain, which gets a proxy, asks for the operation object and
 * leaves what it observed in its own domain data for the asserts, so StartServer must run before
 * RunClient.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using Xunit;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.Tests
{
	/// <summary>
	/// The server publishes MainServerType; the client asks it for the session's operation object
	/// and casts the proxy to the interface it needs, as VDEConnectionController does. Both channel
	/// chains hold the crypting sinks, as the programs' settings put them.
	/// </summary>
	public class OperationObjectRemotingTests
	{
		public class OperationObject : CommonConnectivityType
		{
			/// <summary>
			/// Returns iRecodsCount records keyed 0 to n-1, each carrying its index as error code
			/// and "message i", so the client can check the count and the content of record 1.
			/// </summary>
			public override SortedDictionary<int, VDEventLogRecord> ReadEvents(int iRecodsCount)
			{
				SortedDictionary<int, VDEventLogRecord> events = new SortedDictionary<int, VDEventLogRecord>();
				for (int i = 0; i < iRecodsCount; i++)
				{
					events.Add(i, new VDEventLogRecord(new DateTime(2024, 5, 1), "admin", "OpenDB", MessageType.ERROR, i, "VDESrv", "message " + i, "", "", ""));
				}
				return events;
			}
		}

		public class Server : MainServerType
		{
			public override CommonConnectivityType GetOperationObject()
			{
				return new OperationObject();
			}
		}

		/// <summary>Runs in the server's domain.</summary>
		public static void StartServer()
		{
			Hashtable props = new Hashtable();
			// Port 0 lets the system pick a free port; the real one is read back from ChannelUris
			// below.
			props["port"] = 0;
			props["name"] = "VDEServer";
			BinaryServerFormatterSinkProvider formatter = new BinaryServerFormatterSinkProvider();
			formatter.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full;
			CryptingServerChannelSinkProvider crypting = new CryptingServerChannelSinkProvider(120, 3600);
			// On the server the crypting provider comes first and passes messages on to the binary
			// formatter.
			crypting.Next = formatter;
			TcpChannel channel = new TcpChannel(props, null, crypting);
			ChannelServices.RegisterChannel(channel, false);
			RemotingConfiguration.RegisterWellKnownServiceType(typeof(Server), MainServerType.ServerURI, WellKnownObjectMode.Singleton);
			AppDomain.CurrentDomain.SetData("url", ((ChannelDataStore)channel.ChannelData).ChannelUris[0] + "/" + MainServerType.ServerURI);
		}

		/// <summary>Runs in the client's domain; leaves what it saw in the domain's data.</summary>
		public static void RunClient()
		{
			BinaryClientFormatterSinkProvider formatter = new BinaryClientFormatterSinkProvider();
			// On the client the order is reversed: the formatter serializes first, then the
			// crypting sink.
			formatter.Next = new CryptingClientChannelSinkProvider(2);
			Hashtable props = new Hashtable();
			props["name"] = "VDEClient";
			ChannelServices.RegisterChannel(new TcpClientChannel(props, formatter), false);

			MainServerType server = (MainServerType)Activator.GetObject(typeof(MainServerType), (string)AppDomain.CurrentDomain.GetData("url"));
			// The returned object lives in the server domain, so the client holds a transparent
			// proxy and reaches it only through casts to the interfaces it needs.
			VDEFacadeImpl operation = server.GetOperationObject();
			AppDomain.CurrentDomain.SetData("isProxy", RemotingServices.IsTransparentProxy(operation));
			AppDomain.CurrentDomain.SetData("isAnalysisMode2", operation is IAnalysisMode2);
			SortedDictionary<int, VDEventLogRecord> events = ((IEventLog)operation).ReadEvents(2);
			AppDomain.CurrentDomain.SetData("events", events.Count + ":" + events[1].m_strMessage + ":" + events[1].m_iErrorCode);
			// OperationObject does not override DisposeRtCache; the exception's type name, or
			// "returned" if none is thrown, is stored so the fact can expect
			// NotImplementedException.
			try
			{
				((IDbInfoManager)operation).DisposeRtCache();
				AppDomain.CurrentDomain.SetData("unserved", "returned");
			}
			catch (Exception e)
			{
				AppDomain.CurrentDomain.SetData("unserved", e.GetType().Name);
			}
		}

		[Fact]
		public void TheSessionObjectIsReachedThroughItsInterfacesAndUnservedCallsFail()
		{
			AppDomainSetup setup = new AppDomainSetup();
			setup.ApplicationBase = System.IO.Path.GetDirectoryName(typeof(OperationObjectRemotingTests).Assembly.Location);
			AppDomain server = AppDomain.CreateDomain("VDEServer", null, setup);
			AppDomain client = AppDomain.CreateDomain("VDEClient", null, setup);
			try
			{
				// The server starts first so its URL exists before it is copied into the client
				// domain.
				server.DoCallBack(StartServer);
				client.SetData("url", server.GetData("url"));
				client.DoCallBack(RunClient);

				Assert.True((bool)client.GetData("isProxy"));
				Assert.True((bool)client.GetData("isAnalysisMode2"));
				Assert.Equal("2:message 1:1", client.GetData("events"));
				Assert.Equal("NotImplementedException", client.GetData("unserved"));
			}
			finally
			{
				// Both domains are unloaded even when an assert fails, taking their registered
				// channels with them.
				AppDomain.Unload(client);
				AppDomain.Unload(server);
			}
		}
	}
}
