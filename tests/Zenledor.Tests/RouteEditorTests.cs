/*
 * Tests RouteEditor, the control that keeps a numbered route of points cloned from the caller's
 * objects. The Point helper builds a route point with one wave channel under a shared machine.
 * Names renders the route as "number:name" strings, so order and numbering are checked in one
 * comparison. The tests cover three behaviours: AddPoints skipping a duplicate, with its
 * changed-data event and undo/redo through bound toolbar buttons; same-transducer mode refusing a
 * point whose unit does not fit the route's accelerometer; and editing a synchronized channel's
 * sensitivity through the nested grid editor of a shown form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;
using Zenledor.DomainObjects;
using Zenledor.RouteEditor;

namespace Zenledor.Tests
{
	public class RouteEditorTests
	{
		/// <summary>
		/// Every point built here has this one parent machine, so points differ only in ID, name
		/// and channel, which is what the duplicate check in the first test turns on.
		/// </summary>
		private static readonly Machine s_Machine = new Machine();

		/// <summary>
		/// Each call gets a fresh PointID, so a test that wants a duplicate of an earlier point
		/// must copy that point's ID over.
		/// </summary>
		private static REPointDO Point(string name, UnitTypes unit, Guid channelId)
		{
			WaveProperties wave = new WaveProperties();
			wave.UnitType = unit;
			ChannelProperties chProps = new ChannelProperties();
			chProps.Identifier = channelId;
			REWaveChannelDO channel = new REWaveChannelDO();
			channel.ChannelProps = chProps;
			channel.WaveProps = wave;

			MachineModelElement element = new MachineModelElement();
			element.Name = "Motor";
			ModelPointProperties modelPoint = new ModelPointProperties();
			modelPoint.Name = name;

			REPointDO point = new REPointDO();
			point.PointID = Guid.NewGuid();
			point.ParentMachine = s_Machine;
			point.ParentMachineModelElement = element;
			point.ModelPointProps = modelPoint;
			point.PointChannels = new List<REChannelDO>();
			point.PointChannels.Add(channel);
			return point;
		}

		private static Transducer Accelerometer(TransducerModel model, float sensitivity)
		{
			Transducer trs = new Transducer();
			trs.Model = model;
			trs.Sensitivity = sensitivity;
			return trs;
		}

		/// <summary>
		/// Reads the route in order as strings such as "2:P2", the route point number followed by
		/// the model point name.
		/// </summary>
		private static List<string> Names(RouteEditor.RouteEditor editor)
		{
			List<string> names = new List<string>();
			foreach (REPointDO p in editor.GetPoints())
				names.Add(p.RoutePointNumber + ":" + p.ModelPointProps.Name);
			return names;
		}

		[Fact]
		public void AddPointsSkipsAPointWhoseChannelIsAlreadyInTheRouteAndUndoTakesAnAdditionBack()
		{
			using (RouteEditor.RouteEditor editor = new RouteEditor.RouteEditor())
			{
				Guid shared = Guid.NewGuid();
				REPointDO p1 = Point("P1", UnitTypes.ACCEL, shared);
				// Both points have distinct channels, so both are added and numbered 1 and 2.
				int added = editor.AddPoints(new List<REPointDO> {
					p1, Point("P2", UnitTypes.ACCEL, Guid.NewGuid()) });
				Assert.Equal(2, added);

				// The same point of the same machine with the same channel again is skipped.
				REPointDO again = Point("P1 again", UnitTypes.ACCEL, shared);
				// With P1's ID, machine and channel, this point matches P1 and is skipped, so
				// AddPoints counts only P3 and numbers it 3, after P2.
				again.PointID = p1.PointID;
				REPointDO p3 = Point("P3", UnitTypes.ACCEL, Guid.NewGuid());
				int changes = 0;
				// The handler is attached after the first addition, so changes counts only the
				// second call: one AddPoints call raises the event once even though it carried two
				// points.
				editor.DataChangedEvent = delegate { changes++; };
				Assert.Equal(1, editor.AddPoints(new List<REPointDO> { again, p3 }));
				Assert.Equal(new[] { "1:P1", "2:P2", "3:P3" }, Names(editor));
				Assert.Equal(1, changes);

				// The route holds clones: the caller's objects are not the route's.
				Assert.NotSame(p3, editor.GetPoints()[2]);

				// Undo and redo are driven by clicking buttons bound to the editor's actions: undo
				// takes P3 out and leaves P1 and P2 numbered as before, and redo brings P3 back as
				// number 3.
				editor.EnableEditing(true);
				ToolStripButton undo = new ToolStripButton();
				ToolStripButton redo = new ToolStripButton();
				editor.BindToAction(REUserAction.EditUndo, undo);
				editor.BindToAction(REUserAction.EditRedo, redo);
				undo.PerformClick();
				Assert.Equal(new[] { "1:P1", "2:P2" }, Names(editor));
				redo.PerformClick();
				Assert.Equal(new[] { "1:P1", "2:P2", "3:P3" }, Names(editor));
			}
		}

		[Fact]
		public void InSameTransducerModeAPointWhoseUnitDoesNotFitTheRouteTransducerIsRefused()
		{
			using (RouteEditor.RouteEditor editor = new RouteEditor.RouteEditor())
			{
				TransducerModel accel = new TransducerModel();
				accel.Identifier = Guid.NewGuid();
				accel.SensorUnitType = UnitTypes.ACCEL;
				editor.LoadTransducers(new List<TransducerModel> { accel });

				REPointDO first = Point("P1", UnitTypes.ACCEL, Guid.NewGuid());
				first.PointChannels[0].TransducerProps = Accelerometer(accel, 10f);
				editor.AddPoints(new List<REPointDO> { first });
				// The first point already carries an accelerometer of sensitivity 10; after this
				// switch, later points are checked against that transducer and given it.
				editor.SetSameTransdusersMode();

				// A displacement point cannot take an accelerometer: nothing is added.
				REPointDO displacement = Point("P2", UnitTypes.Micron, Guid.NewGuid());
				// The refusal throws rather than returning 0, and the route still holds only P1
				// afterwards.
				Assert.Throws<InvalidOperationException>(
					() => editor.AddPoints(new List<REPointDO> { displacement }));
				Assert.Single(editor.GetPoints());

				// A velocity point fits an accelerometer and gets the route's transducer.
				REPointDO velocity = Point("P3", UnitTypes.MMPS, Guid.NewGuid());
				Assert.Equal(1, editor.AddPoints(new List<REPointDO> { velocity }));
				// The accepted point's transducer has the first point's model identifier and
				// sensitivity 10, and the editor still reports one transducer across the route.
				Transducer taken = editor.GetPoints()[1].PointChannels[0].TransducerProps;
				Assert.Equal(accel.Identifier, taken.Model.Identifier);
				Assert.Equal(10f, taken.Sensitivity);
				Assert.True(editor.IsSameTransdusers());
			}
		}
			/// <summary>
			/// Walks the control tree depth-first and returns the first control whose runtime type
			/// is named REDataGridView, matching by the name string rather than by type; returns
			/// null when none is found.
			/// </summary>
			private static DataGridView FindGrid(Control parent)
		{
			foreach (Control c in parent.Controls)
			{
				if (c.GetType().Name == "REDataGridView") return (DataGridView)c;
				DataGridView found = FindGrid(c);
				if (found != null) return found;
			}
			return null;
		}

		[Fact]
		public void EditingTheSecondChannelsSensitivityInTheGridRoundsItAndUndoRestoresIt()
		{
			TransducerModel accel = new TransducerModel();
			accel.Identifier = Guid.NewGuid();
			accel.SensorUnitType = UnitTypes.ACCEL;

			// One synchronized point: the main channel and its partner, each with a transducer.
			REPointDO point = Point("P1", UnitTypes.ACCEL, Guid.NewGuid());
			point.PointChannels[0].TransducerProps = Accelerometer(accel, 10f);
			// The sync channel gets its own transducer of sensitivity 5, so an edit to its sub-row
			// can be told apart from the main channel's 10.
			RESyncChannelDO sync = new RESyncChannelDO();
			sync.ChannelProps = new ChannelProperties();
			sync.ChannelProps.Identifier = Guid.NewGuid();
			sync.TransducerProps = Accelerometer(accel, 5f);
			point.PointChannels[0].SyncChannelDO = sync;

			using (Form form = new Form())
			{
				RouteEditor.RouteEditor editor = new RouteEditor.RouteEditor();
				editor.Dock = DockStyle.Fill;
				form.Size = new System.Drawing.Size(900, 400);
				form.Controls.Add(editor);
				editor.LoadTransducers(new List<TransducerModel> { accel });
				editor.AddPoints(new List<REPointDO> { point });
				editor.EnableEditing(true);
				editor.ShowHidePages(REPages.Measurments, false);
				form.Show();
				// DoEvents processes the form's pending messages after Show, so the grid exists
				// and is laid out before it is searched for and edited.
				Application.DoEvents();

				// The sensitivity cell holds one sub-row per channel; the edit goes to the second.
				DataGridView grid = FindGrid(editor);
				grid.CurrentCell = grid[(int)REColumns.TrnSensitivity, 0];
				Assert.True(grid.BeginEdit(true));
				// The editing control's first child is the nested grid; its rows are the main
				// channel and then the sync channel, so row 1 is the sync channel.
				DataGridView channels = (DataGridView)grid.EditingControl.Controls[0];
				Assert.Equal(2, channels.RowCount);
				channels.CurrentCell = channels[0, 1];
				Assert.True(channels.BeginEdit(true));
				// The typed 7.456 is committed through the editing control's text and the dirty
				// flag; the sync transducer then holds 7.46, rounded to two decimals, while the
				// main channel keeps 10.
				channels.EditingControl.Text = "7.456";
				channels.NotifyCurrentCellDirty(true);
				Assert.True(channels.EndEdit());

				Transducer edited = editor.GetPoints()[0].PointChannels[0].SyncChannelDO.TransducerProps;
				Assert.Equal(7.46f, edited.Sensitivity);
				Assert.Equal(10f, editor.GetPoints()[0].PointChannels[0].TransducerProps.Sensitivity);

				ToolStripButton undo = new ToolStripButton();
				editor.BindToAction(REUserAction.EditUndo, undo);
				// The outer grid's edit is cancelled and ended before undo is clicked; undo then
				// sets the sync sensitivity back to 5, its value before the edit.
				grid.CancelEdit();
				grid.EndEdit();
				undo.PerformClick();
				Assert.Equal(5f, editor.GetPoints()[0].PointChannels[0].SyncChannelDO.TransducerProps.Sensitivity);
			}
		}
	}
}
