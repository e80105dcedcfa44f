/*
 * Tests the event provider for _IJalveno_TrackViewObjectEvents against a managed fake connection
 * point. Adding a handler advises a sink helper on the connection point looked up by the events
 * interface's IID. The helper forwards each event to the matching delegate, including values
 * written back through ref parameters, and drops events with no delegate. Disposing the provider
 * unadvises with the cookie the advise returned.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;
using Xunit;
using SysaBex;

namespace Zenledor.Tests
{
	public class SysaBexTests
	{
		// A managed connection point standing in for the viewer's one: it hands out cookies and
		// records which were unadvised.
		private sealed class FakeConnectionPoint : IConnectionPoint, IConnectionPointContainer
		{
			public readonly List<object> Sinks = new List<object>();
			public readonly List<int> Unadvised = new List<int>();
			public Guid Iid;

			public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP) { Iid = riid; ppCP = this; }
			public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw new NotSupportedException(); }
			public void GetConnectionInterface(out Guid pIID) { pIID = Iid; }
			public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { ppCPC = this; }
			/// <summary>
			/// Cookies count up from 101, so the first sink advised gets 101, the value Dispose is
			/// expected to hand back to Unadvise.
			/// </summary>
			public void Advise(object pUnkSink, out int pdwCookie) { Sinks.Add(pUnkSink); pdwCookie = 100 + Sinks.Count; }
			public void Unadvise(int dwCookie) { Unadvised.Add(dwCookie); }
			public void EnumConnections(out IEnumConnections ppEnum) { throw new NotSupportedException(); }
		}

		[Fact]
		public void EventProviderAdvisesAHelperThatForwardsTheEventAndDisposeUnadvisesIt()
		{
			FakeConnectionPoint cp = new FakeConnectionPoint();
			_IJalveno_TrackViewObjectEvents_EventProvider provider = new _IJalveno_TrackViewObjectEvents_EventProvider(cp);
			uint seen = 0;
			// The handler records the incoming chart and writes 9 back through the ref parameter;
			// the caller's id shows the write after the call.
			provider.add_ChangedBaseChart(delegate(ref uint chart) { seen = chart; chart = 9; });

			// By the time a handler has been added, the provider has asked the container for the
			// connection point with this IID.
			Assert.Equal(new Guid("19601317-120A-439F-9398-3BDADD0A9E5A"), cp.Iid);
			_IJalveno_TrackViewObjectEvents sink = Assert.IsType<_IJalveno_TrackViewObjectEvents_SinkHelper>(Assert.Single(cp.Sinks));
			uint id = 4;
			sink.ChangedBaseChart(ref id);
			sink.ChangedDiagramType(2); // no delegate for this event on the helper: dropped
			Assert.Equal(4u, seen);
			Assert.Equal(9u, id);

			provider.Dispose();
			Assert.Equal(new[] { 101 }, cp.Unadvised);
		}
	}
}
