/*
 * Tests for the ActiveX wrappers of the machine editor controls. Each wrapper is made with no
 * constructor run. Calls with no control attached must throw, and calls with a plain control
 * object in the private ocx field must reach it.
 */
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using AxJalveno_MachineEditorLib;
using Jalveno_MachineEditorLib;
using Xunit;

namespace Zenledor.Tests
{
	public class AxMachineEditorTests
	{
		// The AxHost constructor needs the registered ActiveX control, which is not here; the
		// wrapper is made without running it and given the stand-in control as its interface.
		private static T NewWrapper<T>(object ocx)
		{
			// GetUninitializedObject skips every constructor and field initializer, so ocx stays
			// null unless it is set here.
			T wrapper = (T)FormatterServices.GetUninitializedObject(typeof(T));
			if (ocx != null)
				typeof(T).GetField("ocx", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(wrapper, ocx);
			return wrapper;
		}

		[Fact]
		public void EditorWrappersWithoutAttachedControlRefuseCallsWithInvalidActiveXState()
		{
			// With ocx null, each wrapper call throws InvalidActiveXStateException instead of a
			// NullReferenceException.
			Assert.Throws<AxHost.InvalidActiveXStateException>(() => NewWrapper<AxRegimePointEditor>(null).GetGrid());
			Assert.Throws<AxHost.InvalidActiveXStateException>(() => NewWrapper<AxVibroPointEditor>(null).SetName("x"));
			Assert.Throws<AxHost.InvalidActiveXStateException>(() => NewWrapper<AxMachineEditorGrid>(null).Commit());
		}

		[Fact]
		public void RegimePointEditorWrapperForwardsToTheAttachedControl()
		{
			RegimePointEditor control = new RegimePointEditor();
			AxRegimePointEditor wrapper = NewWrapper<AxRegimePointEditor>(control);

			wrapper.SetName("Regime");
			// The int 1049 reaches the control as a ushort LanguageID.
			wrapper.SetLanguage(1049);
			// The two arguments arrive as SmallIcons = 1 and ShowText = 0.
			wrapper.CreateToolbar(1, 0);
			wrapper.HideSwitchButtons();

			Assert.Equal("Regime", control.Name);
			Assert.Equal((ushort)1049, control.LanguageID);
			Assert.Equal(1, control.SmallIcons);
			Assert.Equal(0, control.ShowText);
			Assert.True(control.SwitchButtonsHidden);
			// GetGrid returns the control's own grid object, not a copy.
			Assert.Same(control.GetGrid(), wrapper.GetGrid());
		}
	}
}
