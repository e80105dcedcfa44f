/*
 * Runs a SCADA facade factory in a separate application domain over a .NET Remoting TCP channel,
 * and calls it the way a client would. StartServer runs inside the server domain, publishes one
 * FacadeFactory instance and passes the channel URL back through the domain's data slot. The
 * client gets a proxy to the factory and then a facade proxy from it. It checks that the
 * ParametersDO and OperationState values set by DeviceFacade are read intact on its side, and that
 * a contract DeviceFacade does not override throws at the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using Xunit;
using Zenledor.DomainObjects;
using Zenledor.VD_SCADA_Facade;

namespace Zenledor.Tests
{
	public class ScadaFacadeRemotingTests
	{
		/// <summary>
		/// Overrides only the parameters call and the orbit state call; every other facade member
		/// keeps its base behaviour.
		/// </summary>
		public class DeviceFacade : VDScadaFacade
		{
			public override ParametersDO GetParameters(uint deviceIndex)
			{
				ParametersDO parameters = new ParametersDO();
				// Echoes the requested device index, so the client can check that the argument
				// crossed the connection.
				parameters.MH = deviceIndex;
				parameters.AssetState = MachineStateTypes.MachineStateTypeCritical;
				parameters.Freqs[0] = new FloatParam();
				parameters.Freqs[0].Value = 24.5f;
				VibroIn vibroIn = new VibroIn();
				vibroIn.Params = new VibroInParam[] { new VibroInParam() };
				vibroIn.Params[0].Number = 7;
				vibroIn.Params[0].Param = new FloatParam();
				vibroIn.Params[0].Param.Value = 1.25f;
				parameters.VibroIns[3] = vibroIn;
				parameters.NodeED[1] = new NodeED();
				parameters.NodeED[1].NodeDiagnosis[27] = true;
				// A fault on the ninth of the sixteen tacho channels.
				parameters.BadTachoChannelsMask = 1 << 8;
				return parameters;
			}

			public override OperationState GetOrbitOperationState()
			{
				OperationState state = new OperationState();
				state.ExecutionState = ExecutionState.Finished;
				state.ProgressValue = 100;
				return state;
			}
		}

		/// <summary>
		/// Derives from MarshalByRefObject, so the client holds a proxy to the instance living in
		/// the server domain.
		/// </summary>
		public class FacadeFactory : MarshalByRefObject, IFacadeFactory
		{
			public VDScadaFacade GetFacade()
			{
				return new DeviceFacade();
			}
		}

		/// <summary>Runs in the server's domain: serves the factory on a free TCP port.</summary>
		public static void StartServer()
		{
			Hashtable props = new Hashtable();
			// Port 0 lets the system pick a free port; the actual address is read back from the
			// channel data below.
			props["port"] = 0;
			props["name"] = "ScadaFacadeServer";
			BinaryServerFormatterSinkProvider formatter = new BinaryServerFormatterSinkProvider();
			// Full lets the server formatter deserialize every serializable type, not only the
			// Low-level set.
			formatter.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full;
			TcpChannel channel = new TcpChannel(props, null, formatter);
			ChannelServices.RegisterChannel(channel, false);
			// Publishes this single factory instance under the URI that is appended to the channel
			// address below.
			RemotingServices.Marshal(new FacadeFactory(), "ScadaFacadeFactory");
			// The URL travels back through AppDomain data because static fields are not shared
			// between domains.
			AppDomain.CurrentDomain.SetData("url", ((ChannelDataStore)channel.ChannelData).ChannelUris[0] + "/ScadaFacadeFactory");
		}

		[Fact]
		public void FacadeFromTheFactoryAnswersByValueAcrossTheConnectionAndUnservedCallsFail()
		{
			AppDomainSetup setup = new AppDomainSetup();
			// The server domain loads assemblies from the test assembly's folder, so it can load
			// this class for DoCallBack.
			setup.ApplicationBase = System.IO.Path.GetDirectoryName(typeof(ScadaFacadeRemotingTests).Assembly.Location);
			AppDomain server = AppDomain.CreateDomain("ScadaFacadeServer", null, setup);
			try
			{
				// StartServer is static, so the delegate crosses into the server domain without
				// needing an instance of the test class.
				server.DoCallBack(StartServer);
				string url = (string)server.GetData("url");

				// As the server's FacadeItem connects to a SCADA facade.
				IFacadeFactory factory = (IFacadeFactory)Activator.GetObject(typeof(IFacadeFactory), url);
				VDScadaFacade facade = factory.GetFacade();
				// The facade itself comes back as a proxy, so every call below runs in the server
				// domain.
				Assert.True(RemotingServices.IsTransparentProxy(facade));

				ParametersDO parameters = ((IParamsED)facade).GetParameters(4);
				Assert.Equal(4u, parameters.MH);
				Assert.Equal(MachineStateTypes.MachineStateTypeCritical, parameters.AssetState);
				Assert.Equal(24.5f, parameters.Freqs[0].Value);
				// Only index 0 was set on the server, so the other entries read as null here.
				Assert.Null(parameters.Freqs[1]);
				Assert.Equal(7, parameters.VibroIns[3].Params[0].Number);
				Assert.Equal(1.25f, parameters.VibroIns[3].Params[0].Param.Value);
				Assert.True(parameters.NodeED[1].NodeDiagnosis[27]);
				Assert.Equal(1 << 8, parameters.BadTachoChannelsMask);

				// The Finished state and the progress of 100 set on the server are read back
				// through the IOrbit contract.
				OperationState state = ((IOrbit)facade).GetOrbitOperationState();
				Assert.Equal(ExecutionState.Finished, state.ExecutionState);
				Assert.Equal(100, state.ProgressValue);

				// A contract the facade does not serve fails at the caller.
				Assert.Throws<NotImplementedException>(() => ((ITrend)facade).GetTrendsAsync(4, new List<TagInterval>()));
			}
			finally
			{
				// Unloading the domain ends the server together with its channel and published
				// factory.
				AppDomain.Unload(server);
			}
		}
	}
}
