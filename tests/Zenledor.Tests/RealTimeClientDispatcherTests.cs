/*
 * Runs the client dispatcher for periodic commands against an in-memory server double. The double
 * records inserted commands, reports as missing any key placed in Forgotten, and returns results
 * only for ids placed in Results. Each test registers commands with CreateOrModifyOperation,
 * drives the exchange with CommunicateWithServer or by waiting, and reads the outcome through
 * GetResultFor and GetCommandByID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Zenledor.VDEAppControllers;
using Zenledor.VDEConnectivity;

namespace Zenledor.Tests
{
	public class RealTimeClientDispatcherTests
	{
		/// <summary>The server side of the periodic operations, holding the commands inserted.</summary>
		private sealed class PeriodicServer : IClientServerPeriodicOperationsProvider
		{
			public readonly List<PeriodicCommandDO> Inserted = new List<PeriodicCommandDO>();
			public readonly HashSet<Guid> Forgotten = new HashSet<Guid>();
			public readonly Dictionary<Guid, PeriodicCommandDO.PeriodicResultDO> Results = new Dictionary<Guid, PeriodicCommandDO.PeriodicResultDO>();

			public bool ActivateServerDispatcher() { return true; }
			public bool DeActivateServerDispatcher() { return true; }
			public void ResetServerDispatcher() { }
			public bool InsertPeriodicCommandDO(PeriodicCommandDO command) { Inserted.Add(command); return true; }
			/// <summary>
			/// Only keys the test adds to Forgotten come back as missing; every other key counts as
			/// still held by the server.
			/// </summary>
			public IEnumerable<Guid> GetMissingOperationKeysFor(IEnumerable<Guid> keys) { return keys.Where(Forgotten.Contains).ToList(); }
			public PeriodicCommandDO.PeriodicResultDO GetResultForPeriodicOperation(Guid id) { return Results[id]; }
			public Dictionary<Guid, PeriodicCommandDO.PeriodicResultDO> GetResultsForPeriodicOperations(IEnumerable<Guid> ids)
			{
				// Ids with no stored result are left out of the returned dictionary.
				return ids.Where(Results.ContainsKey).ToDictionary(id => id, id => Results[id]);
			}
		}

		/// <summary>
		/// Builds a result for the command with a given modified time; the run time is fixed at 10
		/// ms, and the error text is set only when hasErrors is true.
		/// </summary>
		private static PeriodicCommandDO.PeriodicResultDO ResultFor(PeriodicCommandDO command, DateTime modified, bool hasErrors)
		{
			DateTime start = DateTime.Now;
			return new PeriodicCommandDO.PeriodicResultDO((int)command.OperationType, command.OperationID, modified,
				start, start.AddMilliseconds(10), "memory info", hasErrors, hasErrors ? "device gone" : "");
		}

		/// <summary>
		/// Registering the same command object twice inserts it once, and after DeActivate a new
		/// command is not inserted at all.
		/// </summary>
		[Fact]
		public void UnchangedCommandIsSentToTheServerOnce()
		{
			PeriodicServer server = new PeriodicServer();
			RealTimeClientDispatcher dispatcher = new RealTimeClientDispatcher(server);
			PeriodicCommandDO command = new PeriodicCommandDO(PeriodicCommandDO.OperationTypes.GetDeviceMemoryInfo);

			dispatcher.CreateOrModifyOperation(command);
			dispatcher.CreateOrModifyOperation(command);

			Assert.Single(server.Inserted);
			dispatcher.DeActivate();
			dispatcher.CreateOrModifyOperation(new PeriodicCommandDO(PeriodicCommandDO.OperationTypes.GetSeanceMetaDataList));
			Assert.Single(server.Inserted);
		}

		/// <summary>
		/// A result stamped one second before the command's LastModifiedTime is ignored and raises
		/// no event; one stamped at exactly that time is accepted and reported by its id.
		/// </summary>
		[Fact]
		public void OnlyAResultForTheCurrentVersionOfTheCommandIsAccepted()
		{
			PeriodicServer server = new PeriodicServer();
			RealTimeClientDispatcher dispatcher = new RealTimeClientDispatcher(server);
			PeriodicCommandDO command = new PeriodicCommandDO(PeriodicCommandDO.OperationTypes.GetDeviceMemoryInfo);
			dispatcher.CreateOrModifyOperation(command);
			List<Guid> reported = new List<Guid>();
			dispatcher.OnResultsReceived += (s, e) => reported.AddRange(e.KeysOFCommandWithResult);

			server.Results[command.OperationID] = ResultFor(command, command.LastModifiedTime.AddSeconds(-1), false);
			dispatcher.CommunicateWithServer();
			Assert.Null(dispatcher.GetResultFor(command.OperationID));
			Assert.Empty(reported);

			server.Results[command.OperationID] = ResultFor(command, command.LastModifiedTime, false);
			dispatcher.CommunicateWithServer();
			Assert.Equal(new[] { command.OperationID }, reported);
			Assert.Equal("memory info", dispatcher.GetResultFor(command.OperationID).Result);
		}

		/// <summary>
		/// A result with errors is handed out by the first GetResultFor call only, and the command
		/// is removed along with it.
		/// </summary>
		[Fact]
		public void ResultWithErrorsIsReturnedOnceAndDropsItsCommand()
		{
			PeriodicServer server = new PeriodicServer();
			RealTimeClientDispatcher dispatcher = new RealTimeClientDispatcher(server);
			PeriodicCommandDO command = new PeriodicCommandDO(PeriodicCommandDO.OperationTypes.GetDeviceMemoryInfo);
			dispatcher.CreateOrModifyOperation(command);
			server.Results[command.OperationID] = ResultFor(command, command.LastModifiedTime, true);

			dispatcher.CommunicateWithServer();

			Assert.Equal("device gone", dispatcher.GetResultFor(command.OperationID).ErrorText);
			Assert.Null(dispatcher.GetResultFor(command.OperationID));
			Assert.Null(dispatcher.GetCommandByID(command.OperationID));
		}

		[Fact]
		public void CommandTheServerNoLongerHoldsIsDropped()
		{
			PeriodicServer server = new PeriodicServer();
			RealTimeClientDispatcher dispatcher = new RealTimeClientDispatcher(server);
			PeriodicCommandDO kept = new PeriodicCommandDO(PeriodicCommandDO.OperationTypes.GetDeviceMemoryInfo);
			PeriodicCommandDO lost = new PeriodicCommandDO(PeriodicCommandDO.OperationTypes.GetSeanceMetaDataList);
			dispatcher.CreateOrModifyOperation(kept);
			dispatcher.CreateOrModifyOperation(lost);
			server.Forgotten.Add(lost.OperationID);

			// Inserting counts as contact with the server, so the check waits a full period (40 s
			// without shorter commands); a command of 500 ms shortens it.
			kept.ExecutingPeriod = 500;
			// Sleeping 600 ms outlasts the shortened 500 ms period, so the dispatcher's own timing
			// runs the check with no CommunicateWithServer call.
			System.Threading.Thread.Sleep(600);

			Assert.Same(kept, dispatcher.GetCommandByID(kept.OperationID));
			Assert.Null(dispatcher.GetCommandByID(lost.OperationID));
		}
	}
}
