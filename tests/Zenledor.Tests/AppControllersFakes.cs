using System;
using System.Collections.Generic;
using System.IO;
using Zenledor.VDEAppControllers;
using Zenledor.VDEFacade;

namespace Zenledor.Tests
{
	/// <summary>
	/// The client's connection controller with the remote session replaced: RemoteType returns the
	/// given object, which also serves the database calls as after a login, and the connection
	/// events can be raised as a login or a lost session does.
	/// </summary>
	internal sealed class FakeSessionConnectionController : VDEConnectionController
	{
		private VDEFacadeImpl m_Remote;

		public FakeSessionConnectionController(VDEFacadeImpl remote)
			: base(RemotingConfigFile(), null)
		{
			m_Remote = remote;
			m_DBManager = remote;
		}

		public override VDEFacadeImpl RemoteType
		{
			get { return m_Remote; }
		}

		public void Reconnect(VDEFacadeImpl remote)
		{
			OnDisconnected(EventArgs.Empty);
			m_Remote = remote;
			OnConnected(EventArgs.Empty);
		}

		public void Disconnect()
		{
			OnDisconnected(EventArgs.Empty);
		}

		private static readonly Lazy<string> s_ConfigFile = new Lazy<string>(delegate
		{
			string path = Path.Combine(Path.GetTempPath(), "Zenledor.Tests.remoting-" + Guid.NewGuid().ToString("N") + ".config");
			File.WriteAllText(path,
				"<configuration><system.runtime.remoting><application /></system.runtime.remoting></configuration>");
			return path;
		});

		/// <summary>An empty .NET Remoting client configuration, as VDE.exe.config would hold.</summary>
		private static string RemotingConfigFile()
		{
			return s_ConfigFile.Value;
		}
	}

	/// <summary>
	/// A server session whose asynchronous operation reports the given states, one array per poll;
	/// the last array is repeated.
	/// </summary>
	internal class ScriptedOperationSession : VDEFacadeImpl
	{
		private readonly Queue<OperationState[]> m_States = new Queue<OperationState[]>();
		private OperationState[] m_Last = new OperationState[0];
		public object Result;
		public readonly List<object> SentBlocks = new List<object>();
		public int EndOperationCalls;

		public void Then(params OperationState[] states)
		{
			m_States.Enqueue(states);
		}

		public static OperationState Finalised(bool haveData)
		{
			OperationState state = new OperationState();
			state.IsStateValidity = true;
			state.IsFinalised = true;
			state.IsHaveData = haveData;
			return state;
		}

		public override void OperationState(out OperationState[] State)
		{
			lock (m_States)
			{
				if (m_States.Count > 0)
				{
					m_Last = m_States.Dequeue();
				}
				State = m_Last;
			}
		}

		public override bool GetOperationResult(out object Result)
		{
			Result = this.Result;
			return this.Result != null;
		}

		public override bool NextData(object DataBlock)
		{
			SentBlocks.Add(DataBlock);
			return true;
		}

		public override void EndOperation()
		{
			EndOperationCalls++;
		}

		public override void Dispose()
		{
		}
	}
}
