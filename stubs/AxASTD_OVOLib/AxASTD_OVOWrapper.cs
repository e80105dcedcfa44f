// Stand-in for the ActiveX wrapper of the orbit view (AxASTD_OVOLib), which is not here: only
// the members the callers use.
using System.Windows.Forms;

namespace AxASTD_OVOLib
{
	/// <summary>
	/// Hosts the orbit view ActiveX control; its view object (GetOcx) is an
	/// ASTD_OVOLib.Astd_OrbitViewObjectClass made with it. The native control's CLSID is not known
	/// here: the one below is the stand-in's own, so no control is created from it.
	/// </summary>
	[AxHost.Clsid("{c36307a7-62c1-443a-8d0f-f32cc358602c}")]
	[System.ComponentModel.DesignTimeVisible(true)]
	public class AxASTD_OVOWrapper : Stubs.ViewObjectHost
	{
		/// <summary>
		/// The CLSID passed to the base must match the ClsidAttribute on the class.
		/// </summary>
		public AxASTD_OVOWrapper() : base("c36307a7-62c1-443a-8d0f-f32cc358602c", new ASTD_OVOLib.Astd_OrbitViewObjectClass())
		{
		}
	}
}
