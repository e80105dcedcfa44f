/*
 * Drives the point channel and parameter editors through toolbar buttons bound to editor actions,
 * and checks a threshold property group directly. Each editor test builds bounds-and-defaults
 * objects with only the fields its path reads, passes them to SetBD and then the point data to
 * SetData, binds buttons with BindToAction, clicks them, and reads the result back through
 * GetData. Button Enabled states are read only after Application.RaiseIdle has been called. Undo
 * is clicked last in each editor test to check that what the click created is removed again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;
using Zenledor.DomainObjects;
using Zenledor.PointEditors;

namespace Zenledor.Tests
{
	public class PointEditorsTests
	{
		/// <summary>
		/// Bounds with one unit, two sample counts and one high frequency; the other wave lists are
		/// empty but not null, and CanCreateOrbit is set because the orbit test expects the orbit
		/// button to be enabled.
		/// </summary>
		private static PEChannelBoundsAndDefaultsDO ChannelBounds()
		{
			PEChannelWaveBoundsAndDefaultsDO wave = new PEChannelWaveBoundsAndDefaultsDO();
			wave.Units = new List<UnitTypes> { UnitTypes.MMPS };
			wave.Samples = new List<int> { 1024, 2048 };
			wave.HighFrequencies = new List<float> { 1000f };
			wave.SyncTypes = new List<SyncTypes>();
			wave.AvgTypes = new List<AverageTypes>();
			wave.DefaultProperties = new WaveProperties();
			wave.SpectrumWndTypes = new List<WindowTypes>();
			wave.SpectrumAvgTypes = new List<AverageTypes>();
			wave.SpectrumAvgPercents = new List<int>();
			wave.CanCreateOrbit = true;
			PEChannelBoundsAndDefaultsDO bounds = new PEChannelBoundsAndDefaultsDO();
			bounds.WaveBD = wave;
			return bounds;
		}

		/// <summary>
		/// Each channel gets a fresh identifier; the tests use syncroId -1 for a channel outside
		/// any synchronized pair, while the orbit pair created below shares syncroId 1.
		/// </summary>
		private static PEChannelDO Channel(DirectionTypes direction, int syncroId)
		{
			PEChannelDO channel = new PEChannelDO();
			channel.Properties = new ChannelProperties();
			channel.Properties.Identifier = Guid.NewGuid();
			channel.Properties.Direction = direction;
			channel.Properties.SyncroId = syncroId;
			return channel;
		}

		/// <summary>
		/// Maps the three directions the tests use to one-letter codes; any other value falls back
		/// to its integer, so an unexpected direction still shows up in a failed assertion's text.
		/// </summary>
		private static string Name(DirectionTypes direction)
		{
			// The enum has synonyms, so its own names are not used here.
			switch (direction)
			{
				case DirectionTypes.Vertical: return "V";
				case DirectionTypes.Horizontal: return "H";
				case DirectionTypes.Axial: return "A";
			}
			return ((int)direction).ToString();
		}

		/// <summary>
		/// Flattens the channels of every signal into one space-separated line of
		/// order:direction/syncroId@angle, in signal order and then channel order; for example, a
		/// lone axial channel first in order at angle 0 reads 1:A/-1@0.
		/// </summary>
		private static string Channels(PointChannelEditor editor)
		{
			List<string> result = new List<string>();
			foreach (PESignalDO signal in editor.GetData().Signals)
				foreach (PEChannelDO ch in signal.Channels)
					result.Add(ch.Properties.OrderNumer + ":" + Name(ch.Properties.Direction) + "/" + ch.Properties.SyncroId
						+ "@" + ch.Properties.Angle);
			return string.Join(" ", result.ToArray());
		}

		/// <summary>
		/// Starts from a single axial channel and expects the orbit to insert a vertical channel at
		/// 90 and a horizontal one at 0, both with syncroId 1, ahead of it, which moves the axial
		/// channel from order 1 to order 3.
		/// </summary>
		[Fact]
		public void AnOrbitTakesTheVerticalAndHorizontalPairAheadOfTheAxialChannelAndUndoRemovesIt()
		{
			PEWaveDO wave = new PEWaveDO();
			wave.Properties = new WaveProperties();
			wave.Channels = new List<PEChannelDO> { Channel(DirectionTypes.Axial, -1) };
			PEChannelsDO data = new PEChannelsDO();
			data.Signals = new List<PESignalDO> { wave };

			using (PointChannelEditor editor = new PointChannelEditor())
			{
				editor.SetBD(ChannelBounds());
				editor.SetData(data);

				ToolStripButton orbit = new ToolStripButton();
				ToolStripButton vertical = new ToolStripButton();
				ToolStripButton undo = new ToolStripButton();
				editor.BindToAction(PEUserAction.CreateOrbit, orbit);
				editor.BindToAction(PEUserAction.CreateVertChannel, vertical);
				editor.BindToAction(PEUserAction.EditUndo, undo);
				int changes = 0;
				// Counts DataChangedEvent calls so the test can check that one orbit creation
				// raises exactly one change notification, not one per added channel.
				editor.DataChangedEvent = delegate { changes++; };

				// With only the axial direction in use, the orbit button must be enabled once idle
				// has been raised.
				Application.RaiseIdle(EventArgs.Empty);
				Assert.True(orbit.Enabled);
				orbit.PerformClick();
				Assert.Equal("1:V/1@90 2:H/1@0 3:A/-1@0", Channels(editor));
				Assert.Equal(1, changes);

				// The orbit holds the vertical and horizontal directions: neither a single vertical
				// channel nor a second orbit can be made.
				Application.RaiseIdle(EventArgs.Empty);
				Assert.False(vertical.Enabled);
				Assert.False(orbit.Enabled);

				// One undo reverts the whole orbit: both created channels go, and the axial
				// channel is back at order 1.
				undo.PerformClick();
				Assert.Equal("1:A/-1@0", Channels(editor));
			}
		}
			/// <summary>
			/// Builds a calculated parameter with only a name and a value type; it serves both for
			/// the parameter already on the point and for the default held in the bounds.
			/// </summary>
			private static PECalcParameterDO CalcParameter(string name, ValueTypes valueType)
		{
			PECalcParameterDO parameter = new PECalcParameterDO();
			parameter.Properties = new ParameterProperties();
			parameter.Properties.Name = name;
			parameter.Properties.ParameterValueType = valueType;
			return parameter;
		}

		/// <summary>
		/// The existing parameter is a Peak named Average 1, so the new average cannot take that
		/// name and becomes Average 2; the name clash counts even though the two kinds differ.
		/// </summary>
		[Fact]
		public void ANewWaveParameterGetsTheFirstFreeNameAndTheNextOrderNumberAndUndoRemovesIt()
		{
			PEParamSignalBoundsAndDefaultsDO waveBounds = new PEParamSignalBoundsAndDefaultsDO();
			waveBounds.AverageDefaultProperties = CalcParameter("Average", ValueTypes.Average);
			PEParamBoundsAndDefaultsDO bounds = new PEParamBoundsAndDefaultsDO();
			bounds.CanEditWaveParams = true;
			// A limit of 10 is well above the two parameters the test ends with.
			bounds.MaxParametersCount = 10;
			bounds.WaveBD = waveBounds;

			// The point already has a parameter (of another kind) that took the name "Average 1".
			PEWaveParametersDO wave = new PEWaveParametersDO();
			wave.Properties = new WaveProperties();
			wave.CalcParameters = new List<PECalcParameterDO> { CalcParameter("Average 1", ValueTypes.Peak) };
			PEParametersDO data = new PEParametersDO();
			data.SignalParameters = new List<PESignalParametersDO> { wave };

			using (PointParameterEditor editor = new PointParameterEditor())
			{
				editor.SetBD(bounds);
				editor.SetData(data);
				ToolStripButton average = new ToolStripButton();
				ToolStripButton undo = new ToolStripButton();
				editor.BindToAction(PEUserAction.CreateAverage, average);
				editor.BindToAction(PEUserAction.EditUndo, undo);

				average.PerformClick();
				// The data is fetched again through GetData after the click and cast back to the
				// wave parameters type the test put in.
				List<PECalcParameterDO> parameters = ((PEWaveParametersDO)editor.GetData().SignalParameters[0]).CalcParameters;
				Assert.Equal(2, parameters.Count);
				Assert.Equal("Average 2", parameters[1].Properties.Name);
				Assert.Equal(ValueTypes.Average, parameters[1].Properties.ParameterValueType);
				Assert.Equal(new[] { 1, 2 }, new[] { parameters[0].Properties.OrderNumer, parameters[1].Properties.OrderNumer });
				// The default in the bounds is left as it was.
				Assert.Equal("Average", waveBounds.AverageDefaultProperties.Properties.Name);

				// Undo removes only the created parameter and leaves the original Average 1 in
				// place.
				undo.PerformClick();
				parameters = ((PEWaveParametersDO)editor.GetData().SignalParameters[0]).CalcParameters;
				Assert.Single(parameters);
				Assert.Equal("Average 1", parameters[0].Properties.Name);
			}
		}
			/// <summary>
			/// Works on a threshold group alone, without an editor: values are set as user text,
			/// and a value out of order is rejected by an exception.
			/// </summary>
			[Fact]
		public void ThresholdsMustRiseStrictlyFromLowAlarmToHighAlarmSkippingUndefinedOnes()
		{
			// An empty properties info object is enough for these checks.
			PPEPropertiesGrThresholds thresholds = new PPEPropertiesGrThresholds(
				"Thresholds", "ThresholdsDesc", new PPEParametersPropertiesInfoDO());
			thresholds.LowWarning.SetUserValue("1");
			thresholds.HighAlarm.SetUserValue("7.1");

			// The high warning is checked against the nearest defined neighbours.
			Assert.ThrowsAny<Exception>(() => thresholds.HighWarning.SetUserValue("8"));
			// 1 equals the low warning, and because the order must rise strictly, an equal value
			// fails just as 8 above the 7.1 alarm did; neither failed call leaves the high warning
			// defined.
			Assert.ThrowsAny<Exception>(() => thresholds.HighWarning.SetUserValue("1"));
			Assert.False(thresholds.HighWarning.Defined);
			// The value is shortened on output: 4.5004 comes back as 4.5.
			thresholds.HighWarning.SetUserValue("4.5004");
			Assert.Equal("4.5", thresholds.HighWarning.GetValue(null));

			// The low alarm, below everything, must stay under the low warning.
			Assert.ThrowsAny<Exception>(() => thresholds.LowAlarm.SetUserValue("1"));

			// "-" clears a threshold, which frees the one below it.
			thresholds.HighAlarm.SetUserValue("-");
			// A cleared threshold reads back as the same "-" it was cleared with.
			Assert.Equal("-", thresholds.HighAlarm.GetValue(null));
			thresholds.LowWarning.SetUserValue("-");
			// With the high alarm and the low warning both cleared, 0.5 is accepted for the high
			// warning even though it is below the earlier low warning of 1.
			thresholds.HighWarning.SetUserValue("0.5");
			Assert.Equal("0.5", thresholds.HighWarning.GetValue(null));
		}
	}
}
