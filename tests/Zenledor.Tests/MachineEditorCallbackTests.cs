/*
 * Checks how MachineEditorCallback turns the editor's StateChanged codes into its events: the
 * selected state raises EditorPointSelected, the deleted state raises nothing, and any other code
 * raises EditorDataChanged. The callback is driven through IMachineCallback, the side the editor
 * calls.
 */
using System;
using Jalveno_MachineEditorLib;
using Xunit;
using Zenledor.VDEaxME;

namespace Zenledor.Tests
{
	public class MachineEditorCallbackTests
	{
		[Fact]
		public void EditorStatesBecomeSelectionAndDataChangeEventsAndDeletionRaisesNothing()
		{
			MachineEditorCallback callback = new MachineEditorCallback();
			int selected = 0;
			int changed = 0;
			callback.EditorPointSelected += (s, e) => selected++;
			callback.EditorDataChanged += (s, e) => changed++;
			IMachineCallback editorSide = callback;

			editorSide.StateChanged((uint)_MACHINE_CALLBACK_STATES.MEC_STATE_SELECTED, new object());
			editorSide.StateChanged((uint)_MACHINE_CALLBACK_STATES.MEC_STATE_DELETED, new object());
			editorSide.StateChanged(2u, new object()); // any other state: the data changed

			Assert.Equal(1, selected);
			Assert.Equal(1, changed);
		}
	}
}
