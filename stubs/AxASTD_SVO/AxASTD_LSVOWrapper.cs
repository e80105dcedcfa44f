// Stand-in for the ActiveX wrappers of the signal and spectrum view (AxASTD_SVO), which is not
// here: only the members the callers use.
using System.Windows.Forms;

namespace AxASTD_SVO
{
	/// <summary>
	/// Hosts the long signal view ActiveX control; its view object (GetOcx) is an
	/// ASTD_SVO.Astd_SignalViewObjectBaseClass made with it. The native control's CLSID is not known
	/// here: the one below is the stand-in's own, so no control is created from it.
	/// </summary>
	[AxHost.Clsid("{9e3c6403-5012-4486-8f55-3efcacec5075}")]
	[System.ComponentModel.DesignTimeVisible(true)]
	public class AxASTD_LSVOWrapper : Stubs.ViewObjectHost
	{
		/// <summary>
		/// The CLSID passed to the base must match the ClsidAttribute on the class.
		/// </summary>
		public AxASTD_LSVOWrapper() : base("9e3c6403-5012-4486-8f55-3efcacec5075", new ASTD_SVO.Astd_SignalViewObjectBaseClass())
		{
		}
	}
}
