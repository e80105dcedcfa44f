// Part of the stand-ins for the view objects' ActiveX wrappers (stubs/AxASTD_SVO, stubs/AxASTD_OVOLib,
// stubs/AxASTD_TrendsView), which are not here: the host they share.
using System.Reflection;
using System.Windows.Forms;

namespace Stubs
{
	/// <summary>
	/// An ActiveX host whose control is the stand-in view object made with it. No ActiveX control
	/// is created: the view object is kept where AxHost keeps the control it creates, so
	/// AxHost.GetOcx() gives it out (the callers hold the host as an AxHost). Dispose drops it, as
	/// it is no COM object to release.
	/// </summary>
	public abstract class ViewObjectHost : AxHost
	{
		// The field in which AxHost keeps its control and which GetOcx() returns.
		private static readonly FieldInfo s_Ocx = typeof(AxHost).GetField("instance", BindingFlags.NonPublic | BindingFlags.Instance);

		protected ViewObjectHost(string clsid, object viewObject) : base(clsid)
		{
			s_Ocx.SetValue(this, viewObject);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				s_Ocx.SetValue(this, null);
			}
			base.Dispose(disposing);
		}
	}
}
