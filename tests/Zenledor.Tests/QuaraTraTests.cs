/*
 * Tests the COM event provider against fake connection points instead of a real COM object. Adding
 * a handler asks the container for the connection point of the events interface and advises a new
 * sink, whose cookie the fake hands out from a counter. Removing the handler unadvises with that
 * same cookie.
 */
using System;
using System.Runtime.InteropServices.ComTypes;
using QuaraTra;
using Xunit;

namespace Zenledor.Tests
{
	public class QuaraTraTests
	{
		private class FakeConnectionPoint : IConnectionPoint
		{
			public Guid FoundIID;
			public object LastSink;
			/// <summary>
			/// Cookies are pre-incremented, so the first Advise returns 41 and the second 42; the
			/// test expects 41 to be unadvised, which is the cookie of the view property handler's
			/// sink.
			/// </summary>
			public int NextCookie = 40;
			public int UnadvisedCookie = -1;

			public void GetConnectionInterface(out Guid pIID) { pIID = FoundIID; }
			public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { ppCPC = null; }
			public void Advise(object pUnkSink, out int pdwCookie) { LastSink = pUnkSink; pdwCookie = ++NextCookie; }
			public void Unadvise(int dwCookie) { UnadvisedCookie = dwCookie; }
			public void EnumConnections(out IEnumConnections ppEnum) { ppEnum = null; }
		}

		private class FakeContainer : IConnectionPointContainer
		{
			public readonly FakeConnectionPoint Point = new FakeConnectionPoint();

			public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { ppEnum = null; }
			/// <summary>
			/// Records the requested interface id and returns the single fake point for any id.
			/// </summary>
			public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) { Point.FoundIID = riid; ppCP = Point; }
		}

		[Fact]
		public void EventProviderAdvisesOneSinkPerHandlerOnTheEventsConnectionPointAndUnadvisesItsCookie()
		{
			FakeContainer container = new FakeContainer();
			IJalveno_ShaftCLViewObjectEvents_Event events = new IJalveno_ShaftCLViewObjectEvents_EventProvider(container);
			bool? print = null;
			int dataChanges = 0;
			IJalveno_ShaftCLViewObjectEvents_OnViewPropChangeEventHandler onViewProp = f => print = f;
			IJalveno_ShaftCLViewObjectEvents_OnDataChangeEventHandler onData = () => dataChanges++;

			events.OnViewPropChange += onViewProp;
			// LastSink is read right after each add because the next Advise overwrites it.
			IJalveno_ShaftCLViewObjectEvents viewPropSink = (IJalveno_ShaftCLViewObjectEvents)container.Point.LastSink;
			events.OnDataChange += onData;
			IJalveno_ShaftCLViewObjectEvents dataSink = (IJalveno_ShaftCLViewObjectEvents)container.Point.LastSink;

			viewPropSink.OnViewPropChange(true);
			viewPropSink.OnDataChange(); // this sink carries only the view property handler
			dataSink.OnDataChange();
			events.OnViewPropChange -= onViewProp;

			Assert.Equal(new Guid("8AD3F6D1-35F5-47BD-A650-7CE17EA054DD"), container.Point.FoundIID);
			Assert.Equal(true, print);
			Assert.Equal(1, dataChanges);
			Assert.Equal(41, container.Point.UnadvisedCookie);
		}
	}
}
