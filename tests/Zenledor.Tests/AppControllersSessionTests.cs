/*
 * Tests the client's operation controllers and session-bound controllers against scripted server
 * sessions behind the fake connection controller. A single-result operation keeps the result the
 * server reports and ends the operation on the server once. Listeners of the final state already
 * see the result or the error it carries. Waiting stops when the session is lost. The
 * test-operation and event-log controllers use whichever session is current after a reconnect, and
 * the event log refuses calls while disconnected.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Xunit;
using Zenledor.DomainObjects;
using Zenledor.VDEAppControllers;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.Tests
{
	public class AppControllersSessionTests
	{
		/// <summary>
		/// ITestOperation lets TestOperation start an operation on this session, and Started counts
		/// the starts.
		/// </summary>
		private sealed class TestOperationSession : ScriptedOperationSession, ITestOperation
		{
			public int Started;
			public void BeginOperation() { Started++; }
		}

		/// <summary>
		/// The import and restore calls do nothing here, so those controllers can start and then
		/// read the scripted states.
		/// </summary>
		private sealed class FileOperationSession : ScriptedOperationSession
		{
			public override void ImportORTPointsDataToDB(int filesCount, InspectionsSource inspectionsSource) { }
			public override void BeginRestoreDB(string DbName, bool VDStandartArchiveFormat, CalcNotations VDStandartArchiveCalcNotation, string localFileName) { }
		}

		/// <summary>
		/// An event log kept in memory, so a test can see which session a record was written to.
		/// </summary>
		private sealed class EventLogSession : VDEFacadeImpl, IEventLog
		{
			public readonly List<VDEventLogRecord> Written = new List<VDEventLogRecord>();
			public void WriteEvent(VDEventLogRecord evRecord) { Written.Add(evRecord); }
			public SortedDictionary<int, VDEventLogRecord> ReadEvents(int count) { return new SortedDictionary<int, VDEventLogRecord>(); }
			public void ClearEventLog() { Written.Clear(); }
			public byte[] GetEventLogInFile() { return new byte[0]; }
			public int GetCount() { return Written.Count; }
		}

		[Fact]
		public void SingleResultOperationKeepsTheResultTheServerReports()
		{
			ScriptedOperationSession session = new ScriptedOperationSession { Result = 42 };
			// The first poll already reports a final state with data, so the wait ends after one
			// poll and the result 42 is read.
			session.Then(ScriptedOperationSession.Finalised(true));
			FakeSessionConnectionController connection = new FakeSessionConnectionController(session);

			using (AOCSingleResult<int> operation = new AOCSingleResult<int>(connection))
			{
				operation.StateChanged += delegate { };
				operation.WaitOperation();

				Assert.Equal(42, operation.OperationResult);
				Assert.Null(operation.Error);
				// The operation is ended on the server exactly once.
				Assert.Equal(1, session.EndOperationCalls);
			}
		}

		[Fact]
		public void ListenersOfTheFinalStateSeeTheResultItCarries()
		{
			ScriptedOperationSession session = new ScriptedOperationSession { Result = 42 };
			session.Then(ScriptedOperationSession.Finalised(true));
			FakeSessionConnectionController connection = new FakeSessionConnectionController(session);

			using (AOCSingleResult<int> operation = new AOCSingleResult<int>(connection))
			{
				int seen = 0;
				operation.StateChanged += delegate(object sender, ServerStateArgs e)
				{
					// The result is read inside the handler, so it must already be set when the
					// final state is raised.
					if (e.OperationSt.IsFinalised)
						seen = operation.OperationResult;
				};
				operation.WaitOperation();

				Assert.Equal(42, seen);
			}
		}

		/// <summary>
		/// Scripts a single failed final state, a final state without data that carries an error,
		/// then creates the controller on that session and returns what error gives at that state,
		/// or null when no final state is seen.
		/// </summary>
		static Exception ErrorSeenOnTheFailedFinalState<T>(Func<FakeSessionConnectionController, T> create, Func<T, Exception> error) where T : AsyncOperationController
		{
			FileOperationSession session = new FileOperationSession();
			OperationState failed = ScriptedOperationSession.Finalised(false);
			failed.Error = new InvalidOperationException("failed");
			session.Then(failed);

			using (T operation = create(new FakeSessionConnectionController(session)))
			{
				Exception seen = null;
				operation.StateChanged += delegate(object sender, ServerStateArgs e)
				{
					if (e.OperationSt.IsFinalised)
						seen = error(operation);
				};
				operation.WaitOperation();
				return seen;
			}
		}

		[Fact]
		public void ListenersOfTheFinalStateOfAFailedFileImportOrRestoreSeeItsError()
		{
			// Import with an empty file list, then a restore; both must show their error to a
			// listener of the final state.
			Assert.NotNull(ErrorSeenOnTheFailedFinalState(c => new AOCImportORTFilesController(c, new List<string>(), false, InspectionsSource.Import), o => o.Error));
			Assert.NotNull(ErrorSeenOnTheFailedFinalState(c => new AOCRestoreDB(c, "db", false, CalcNotations.Metric, "db.bak"), o => o.Error));
		}

		[Fact]
		public void WaitingForAnOperationEndsWhenTheServerDisconnects()
		{
			// No states are scripted, so each poll gets an empty array and the operation never
			// finishes; only the disconnect can end the wait.
			ScriptedOperationSession session = new ScriptedOperationSession();
			FakeSessionConnectionController connection = new FakeSessionConnectionController(session);

			using (AOCSingleResult<int> operation = new AOCSingleResult<int>(connection))
			{
				operation.StateChanged += delegate { };
				// A background thread does not keep the process alive if the wait never ends.
				Thread waiter = new Thread(operation.WaitOperation) { IsBackground = true };
				waiter.Start();
				connection.Disconnect();

				// The wait must end within five seconds of the disconnect.
				Assert.True(waiter.Join(5000));
			}
		}

		[Fact]
		public void TestOperationStartsOnTheNewSessionAfterAReconnect()
		{
			TestOperationSession first = new TestOperationSession();
			FakeSessionConnectionController connection = new FakeSessionConnectionController(first);
			// The controller is made while the first session is current, and the start comes only
			// after the reconnect.
			TestOperation test = new TestOperation(connection);

			TestOperationSession second = new TestOperationSession();
			connection.Reconnect(second);

			using (AsyncOperationController operation = test.StartTestOperation())
			{
				Assert.NotNull(operation);
			}
			Assert.Equal(0, first.Started);
			// The start went to the second session only.
			Assert.Equal(1, second.Started);
		}

		[Fact]
		public void EventLogIsRefusedWhileDisconnectedAndFollowsTheNewSession()
		{
			EventLogSession first = new EventLogSession();
			FakeSessionConnectionController connection = new FakeSessionConnectionController(first);
			EventLogController log = new EventLogController(connection);

			connection.Disconnect();
			// While disconnected, the log refuses calls with VDENoConnectionException.
			Assert.Throws<VDENoConnectionException>(() => log.GetRecordsCount());

			EventLogSession second = new EventLogSession();
			connection.Reconnect(second);
			log.WriteEvent(new VDEventLogRecord());
			Assert.Empty(first.Written);
			// The record was written to the second session, and the count is read from it.
			Assert.Equal(1, log.GetRecordsCount());
		}
	}
}
