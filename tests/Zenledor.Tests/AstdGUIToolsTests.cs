/*
 * Tests for the command framework. A Command holds a stack of execute and update handlers and
 * pushes its Enabled, Checked and Visible state to bound menu items. CmdController keeps commands
 * by tag and runs their update handlers on Application.Idle.
 */
using System;
using System.Windows.Forms;
using Xunit;
using Zenledor.AstdGUITools;

namespace Zenledor.Tests
{
	public class AstdGUIToolsTests
	{
		/// <summary>
		/// Update handler that turns every flag off. Show turns them all on, and Nothing leaves
		/// them as they are.
		/// </summary>
		private static void Hide(Command cmd)
		{
			cmd.Enabled = false;
			cmd.Checked = false;
			cmd.Visible = false;
		}

		private static void Show(Command cmd)
		{
			cmd.Enabled = true;
			cmd.Checked = true;
			cmd.Visible = true;
		}

		private static void Nothing(Command cmd)
		{
		}

		[Fact]
		public void HandlersAddedLastRuleTheCommandAndRemovingThemBringsBackTheDefaults()
		{
			// As MainForm does: a command made with the default handlers, a mode window adding its
			// own and taking them away again.
			Command cmd = new Command("TreeShow", Nothing, Hide);
			ToolStripMenuItem item = new ToolStripMenuItem();
			cmd.CommandInstances.Add(item);

			// ProcessUpdates runs the current update handler and copies the flags to each bound
			// item. A hidden command makes the item unavailable.
			cmd.ProcessUpdates();
			Assert.False(cmd.Enabled);
			Assert.False(item.Enabled);
			Assert.False(item.Available);

			// The last added handler pair is the one that runs.
			cmd.AddHandlers(new Command.ExecuteHandler(Nothing), new Command.UpdateHandler(Show));
			cmd.ProcessUpdates();
			Assert.True(cmd.Enabled);
			Assert.True(item.Enabled);
			Assert.True(item.Available);
			Assert.True(item.Checked);

			// Removal works with new delegate objects because delegates compare equal by target
			// and method.
			cmd.RemoveHandlers(new Command.ExecuteHandler(Nothing), new Command.UpdateHandler(Show));
			cmd.ProcessUpdates();
			Assert.False(cmd.Enabled);
			Assert.False(item.Enabled);
			Assert.False(item.Checked);
		}

		[Fact]
		public void ClickingABoundItemExecutesTheCommandUntilTheItemIsRemoved()
		{
			int executed = 0;
			Command cmd = new Command("FileOpenDB", delegate(Command c) { executed++; }, Nothing);
			ToolStripMenuItem item = new ToolStripMenuItem();
			// An object array is added item by item, giving a count of 1.
			cmd.CommandInstances.Add(new object[] { item });
			Assert.Equal(1, cmd.CommandInstances.Count);

			item.PerformClick();
			Assert.Equal(1, executed);

			// Removing the item also unhooks its Click, so later clicks no longer execute the
			// command.
			cmd.CommandInstances.Remove(item);
			item.PerformClick();
			Assert.Equal(1, executed);
			Assert.Equal(0, cmd.CommandInstances.Count);
		}

		[Fact]
		public void ControllerFindsCommandsByTagAndUpdatesThemWhenIdle()
		{
			CmdController controller = new CmdController();
			int updates = 0;
			controller.Commands.Add(new Command("ModeAnalysis", Nothing, delegate(Command c) { updates++; c.Enabled = false; }));

			Assert.True(controller.Commands.Contains("ModeAnalysis"));
			Assert.Null(controller.Commands["ModeRealtime"]);
			Assert.Same(controller, controller.Commands["ModeAnalysis"].Manager);
			// Still true because update handlers have not run yet; they run only on Idle.
			Assert.True(controller.Commands["ModeAnalysis"].Enabled);

			Application.RaiseIdle(EventArgs.Empty);
			Assert.Equal(1, updates);
			Assert.False(controller.Commands["ModeAnalysis"].Enabled);

			// After Clear, the controller has nothing left to update, so the counter stays at 1.
			controller.Commands.Clear();
			Application.RaiseIdle(EventArgs.Empty);
			Assert.Equal(1, updates);
			Assert.False(controller.Commands.Contains("ModeAnalysis"));
		}

		[Fact]
		public void ReplaceHandlersDropsEveryEarlierPair()
		{
			string ran = null;
			Command cmd = new Command("FileExit", delegate(Command c) { ran = "default"; }, Nothing);
			cmd.AddHandlers(delegate(Command c) { ran = "added"; }, Nothing);
			// ReplaceHandlers drops both the constructor's pair and the added pair.
			cmd.ReplaceHandlers(delegate(Command c) { ran = "replaced"; }, Nothing);

			cmd.Execute();
			Assert.Equal("replaced", ran);
		}
	}
}
