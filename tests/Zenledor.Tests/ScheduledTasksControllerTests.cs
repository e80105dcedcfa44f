/*
 * Tests ScheduledTasksController against an in-memory fake of the server's scheduler, reached
 * through FakeSessionConnectionController. One test saves two times with the enabled flag and
 * loads them back unchanged. The other makes the session throw and checks that the controller
 * wraps the error in a VDEFacadeException named after the failing operation, with the original as
 * inner exception.
 */
using System;
using System.Collections.Generic;
using Xunit;
using Zenledor.VDEAppControllers;
using Zenledor.VDEConnectivity;
using Zenledor.VDEFacade;

namespace Zenledor.Tests
{
	public class ScheduledTasksControllerTests
	{
		/// <summary>The server's scheduler as the session serves it: it keeps what is saved.</summary>
		private sealed class SchedulerSession : VDEFacadeImpl, IScheduledTasksController
		{
			/// <summary>
			/// Save copies the caller's list and load hands out a copy, so later changes on either
			/// side do not reach the stored schedule.
			/// </summary>
			public List<TimeSpan> Times = new List<TimeSpan>();
			public bool Enabled;
			public Exception Failure;

			public void SaveScheduledTasks(List<TimeSpan> taskTimes, bool tasksEnabled)
			{
				// When Failure is set, save and load both throw it before touching the stored
				// values.
				if (Failure != null) throw Failure;
				Times = new List<TimeSpan>(taskTimes);
				Enabled = tasksEnabled;
			}

			public void LoadScheduledTasks(out List<TimeSpan> taskTimes, out bool tasksEnabled)
			{
				if (Failure != null) throw Failure;
				taskTimes = new List<TimeSpan>(Times);
				tasksEnabled = Enabled;
			}
		}

		[Fact]
		public void SavedScheduleIsLoadedBackFromTheServer()
		{
			SchedulerSession session = new SchedulerSession();
			ScheduledTasksController controller = new ScheduledTasksController(new FakeSessionConnectionController(session));

			controller.SaveSchedule(new List<TimeSpan> { new TimeSpan(6, 0, 0), new TimeSpan(18, 30, 0) }, true);

			List<TimeSpan> times;
			bool enabled;
			controller.LoadSchedule(out times, out enabled);
			Assert.Equal(new[] { new TimeSpan(6, 0, 0), new TimeSpan(18, 30, 0) }, times);
			Assert.True(enabled);
		}

		[Fact]
		public void ServerFailureIsReportedUnderTheOperationName()
		{
			SchedulerSession session = new SchedulerSession { Failure = new InvalidOperationException("scheduler down") };
			ScheduledTasksController controller = new ScheduledTasksController(new FakeSessionConnectionController(session));

			List<TimeSpan> times;
			bool enabled;
			VDEFacadeException error = Assert.Throws<VDEFacadeException>(() => controller.LoadSchedule(out times, out enabled));
			Assert.Equal("LoadSchedule", error.OperationName);
			Assert.IsType<InvalidOperationException>(error.InnerException);
		}
	}
}
