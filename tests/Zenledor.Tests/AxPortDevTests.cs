/*
 * Tests for the AxVELDELIX_PortDev_X wrapper, built without its constructor. With no control,
 * calls throw. With a control set in the private ocx field, callback, initialization and routes
 * reach the control, and Finalize clears the callback again.
 */
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using AxVELDELIX_PortDev_XLib;
using VELDELIX_PortDev_XLib;
using Xunit;

namespace Zenledor.Tests
{
	public class AxPortDevTests
	{
		/// <summary>
		/// Minimal callback that does nothing; it only needs to be a distinct object the control
		/// can hold.
		/// </summary>
		private class Callback : VELDELIX_PortDev_XCallback
		{
			public object GetRoutesList(object DeviceInfo, out string MessageToUser) { MessageToUser = ""; return null; }
			public object GetRouteInfo(object Route) { return null; }
			public void AfterGetRouteData(string Route) { }
			public void AfterGetCoastRouteData(string Route) { }
			public void AfterGetBumpRouteData(string Route) { }
			public void AfterLoadRoutesDataErrors(string sFileNames) { }
		}

		private static AxVELDELIX_PortDev_X NewWrapper(object ocx)
		{
			AxVELDELIX_PortDev_X wrapper = (AxVELDELIX_PortDev_X)FormatterServices.GetUninitializedObject(typeof(AxVELDELIX_PortDev_X));
			if (ocx != null)
				typeof(AxVELDELIX_PortDev_X).GetField("ocx", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(wrapper, ocx);
			return wrapper;
		}

		[Fact]
		public void PortDevWrapperWithoutAttachedControlRefusesCallsWithInvalidActiveXState()
		{
			AxVELDELIX_PortDev_X wrapper = NewWrapper(null);

			// Initialize and Finalize both check for a control before forwarding.
			Assert.Throws<AxHost.InvalidActiveXStateException>(() => wrapper.Initialize("dir", new object[0], 1049));
			Assert.Throws<AxHost.InvalidActiveXStateException>(() => wrapper.Finalize());
		}

		[Fact]
		public void PortDevWrapperForwardsCallbackSettingsAndRoutesToTheAttachedControl()
		{
			VELDELIX_PortDev_X control = new VELDELIX_PortDev_X();
			AxVELDELIX_PortDev_X wrapper = NewWrapper(control);
			Callback callback = new Callback();
			object[] devices = { "device" };
			object[] routes = { "route" };

			wrapper.SetCallback(callback);
			// The language ID 1049 is stored on the control as unsigned.
			wrapper.Initialize(@"C:\Routes", devices, 1049);
			wrapper.LoadRoutes(routes);

			Assert.Same(callback, control.Callback);
			Assert.Equal(@"C:\Routes", control.DirectoryName);
			// The devices and routes arrays are passed on as the same objects, not copies.
			Assert.Same(devices, control.Devices);
			Assert.Equal(1049u, control.LanguageID);
			Assert.Same(routes, control.Routes);

			// Finalize clears the callback on the control.
			wrapper.Finalize();
			Assert.Null(control.Callback);
		}
	}
}
