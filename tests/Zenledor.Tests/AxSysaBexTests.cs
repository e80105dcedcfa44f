using System.Runtime.Serialization;
using System.Windows.Forms;
using Xunit;
using AxSysaBex;

namespace Zenledor.Tests
{
	public class AxSysaBexTests
	{
		// The AxHost constructor needs the registered ActiveX control, which is not here; the
		// wrapper's own logic is reached on an instance made without running it.
		private static AxJalveno_TrackViewObject NewUnattachedWrapper()
		{
			return (AxJalveno_TrackViewObject)FormatterServices.GetUninitializedObject(typeof(AxJalveno_TrackViewObject));
		}

		[Fact]
		public void WrapperWithoutAttachedControlRefusesCallsWithInvalidActiveXState()
		{
			AxJalveno_TrackViewObject wrapper = NewUnattachedWrapper();

			Assert.Throws<AxHost.InvalidActiveXStateException>(() => wrapper.ViewProp());
			Assert.Throws<AxHost.InvalidActiveXStateException>(() => wrapper.Show());
		}

		[Fact]
		public void MulticasterRaisesTheWrapperEventsAndReturnsTheHandlersChartId()
		{
			AxJalveno_TrackViewObject wrapper = NewUnattachedWrapper();
			object sender = null;
			wrapper.ChangedActiveChart += (s, e) => { sender = s; e.dwId = 7; };
			int parameter = 0;
			wrapper.ChangedCurrentParameter += (s, e) => parameter = e.nCurrentParameterID;
			AxJalveno_TrackViewObjectEventMulticaster multicaster = new AxJalveno_TrackViewObjectEventMulticaster(wrapper);

			uint id = 3;
			multicaster.ChangedActiveChart(ref id);
			multicaster.ChangedCurrentParameter(12);
			multicaster.ChangedMeasureSort(true); // no subscriber: nothing happens

			Assert.Same(wrapper, sender);
			Assert.Equal(7u, id);
			Assert.Equal(12, parameter);
		}
	}
}
