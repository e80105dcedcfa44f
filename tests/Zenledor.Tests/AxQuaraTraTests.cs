/*
 * Tests for the shaft centre-line viewer wrappers. AxBriroTixDataWrapper copies an inclusive index
 * window of times, frequencies and two value channels into GraphData and pushes it into a viewer
 * data object, recorded here by FakeData. A failed copy clears the target and leaves the previous
 * GraphData in place. The ActiveX viewer wrapper is made without a constructor to check its
 * no-control errors and its event multicaster.
 */
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using AxQuaraTra;
using QuaraTra;
using Xunit;

namespace Zenledor.Tests
{
	public class AxQuaraTraTests
	{
		// Records what the data wrapper hands to the viewer's data object.
		private class FakeData : IShaftCLVO_Data
		{
			/// <summary>
			/// Count -1 and the NaN fields show which setters the wrapper never called.
			/// </summary>
			public int Count = -1;
			public double FirstTime = double.NaN;
			public float FirstChannel1 = float.NaN, FirstChannel2 = float.NaN, FirstRotation = float.NaN;
			public bool Cleared;

			public void BeginUpdate() { }
			public void Commit() { }
			public void Revert() { }
			public int ValueCount { get { return Count; } set { Count = value; } }
			public IntPtr get_TimeValues() { return IntPtr.Zero; }
			/// <summary>
			/// The wrapper passes the first array element by ref, so only the first value is
			/// recorded.
			/// </summary>
			public void set_TimeValues(ref double pVal) { FirstTime = pVal; }
			public IntPtr get_ChannelCLValues(int lIndex) { return IntPtr.Zero; }
			/// <summary>
			/// Channels are indexed 1 and 2; any other index is ignored.
			/// </summary>
			public void set_ChannelCLValues(int lIndex, ref float pVal) { if (lIndex == 1) FirstChannel1 = pVal; else if (lIndex == 2) FirstChannel2 = pVal; }
			public IntPtr get_RotationValues() { return IntPtr.Zero; }
			public void set_RotationValues(ref float pVal) { FirstRotation = pVal; }
			public IShaftCLVO_DataProperties Properties { get { return null; } }
			public IShaftCLVO_DataHeader Header { get { return null; } }
			public void Clear() { Cleared = true; }
		}

		private static readonly double[] Times = { 1.0, 2.0, 3.0, 4.0 };
		private static readonly float[] Freqs = { 10f, 20f, 30f, 40f };
		private static readonly float[] Values1 = { 0.1f, 0.2f, 0.3f, 0.4f };
		private static readonly float[] Values2 = { 5f, 6f, 7f, 8f };

		[Fact]
		public void SetGraphDataCopiesTheInclusiveWindowAndPassesItToTheViewerData()
		{
			AxBriroTixDataWrapper wrapper = new AxBriroTixDataWrapper();
			FakeData target = new FakeData();

			// Start 1 and end 2 are both inclusive, so Count = 2 − 1 + 1 = 2.
			wrapper.SetGraphData(target, Times, Freqs, Values1, Values2, 1, 2);
			AxBriroTixDataWrapper.GraphData graph = wrapper.Graph;

			Assert.Equal(2, graph.Count);
			Assert.Equal(new[] { 2.0, 3.0 }, graph.SafeTimes);
			Assert.Equal(new[] { 20f, 30f }, graph.SafeFrequencies);
			Assert.Equal(new[] { 0.2f, 0.3f }, graph.SafeValues1);
			Assert.Equal(new[] { 6f, 7f }, graph.SafeValues2);
			Assert.Equal(2, target.Count);
			Assert.Equal(2.0, target.FirstTime);
			Assert.Equal(0.2f, target.FirstChannel1);
			Assert.Equal(6f, target.FirstChannel2);
			Assert.Equal(20f, target.FirstRotation);

			// Clear resets Count to 0 and drops the copied arrays.
			graph.Clear();
			Assert.Equal(0, graph.Count);
			Assert.Null(graph.SafeTimes);
		}

		[Fact]
		public void SetRefGraphDataWithoutFrequenciesSetsNoRotationValues()
		{
			AxBriroTixDataWrapper wrapper = new AxBriroTixDataWrapper();
			FakeData target = new FakeData();

			// The window 0..3 holds four values. With no frequencies, set_RotationValues is never
			// called and FirstRotation stays NaN.
			wrapper.SetRefGraphData(target, Times, null, Values1, Values2, 0, 3);

			Assert.Equal(4, wrapper.RefGraph.Count);
			Assert.Null(wrapper.RefGraph.SafeFrequencies);
			Assert.True(float.IsNaN(target.FirstRotation));
			Assert.Equal(1.0, target.FirstTime);
		}

		[Fact]
		public void SetGraphDataThatFailsClearsTheTargetAndKeepsThePreviousGraph()
		{
			AxBriroTixDataWrapper wrapper = new AxBriroTixDataWrapper();
			AxBriroTixDataWrapper.GraphData before = wrapper.Graph;
			FakeData target = new FakeData();

			// values2 is shorter than the window
			Assert.ThrowsAny<ArgumentException>(() => wrapper.SetGraphData(target, Times, Freqs, Values1, new float[] { 1f }, 0, 3));

			// The target is cleared on failure so it does not keep a half-set series.
			Assert.True(target.Cleared);
			// The new GraphData replaces the old one only on success; the same instance remains.
			Assert.Same(before, wrapper.Graph);
		}

		private static AxJalveno_ShaftCLViewObject NewUnattachedWrapper()
		{
			// No ocx is set, so the wrapper has no control attached.
			return (AxJalveno_ShaftCLViewObject)FormatterServices.GetUninitializedObject(typeof(AxJalveno_ShaftCLViewObject));
		}

		[Fact]
		public void ViewerWrapperWithoutAttachedControlRefusesCallsWithInvalidActiveXState()
		{
			AxJalveno_ShaftCLViewObject wrapper = NewUnattachedWrapper();

			// Property getters also check for a control and throw.
			Assert.Throws<AxHost.InvalidActiveXStateException>(() => wrapper.Data);
			Assert.Throws<AxHost.InvalidActiveXStateException>(() => wrapper.UserProp);
			Assert.Throws<AxHost.InvalidActiveXStateException>(() => wrapper.SetLanguage(1049));
		}

		[Fact]
		public void ViewerMulticasterRaisesTheWrapperEventsWithTheWrapperAsSender()
		{
			AxJalveno_ShaftCLViewObject wrapper = NewUnattachedWrapper();
			object sender = null;
			bool? modal = null;
			int userPropChanges = 0;
			wrapper.OnModalStateChange += (s, e) => { sender = s; modal = e.fModal; };
			wrapper.OnUserPropChange += (s, e) => userPropChanges++;
			// The multicaster raises the wrapper's events with the wrapper as sender.
			AxJalveno_ShaftCLViewObjectEventMulticaster multicaster = new AxJalveno_ShaftCLViewObjectEventMulticaster(wrapper);

			multicaster.OnModalStateChange(true);
			multicaster.OnUserPropChange();
			// An event with no subscriber is skipped without throwing.
			multicaster.OnCursorChange(); // no subscriber: nothing happens

			Assert.Same(wrapper, sender);
			Assert.Equal(true, modal);
			Assert.Equal(1, userPropChanges);
		}
	}
}
