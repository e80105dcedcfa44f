// Stand-in for the ActiveX wrappers of the signal and spectrum view (AxASTD_SVO), which is not
// here: only the members the callers use.
namespace AxASTD_SVO
{
	/// <summary>
	/// Arguments of activeSignalChanged: the signal that became active.
	/// </summary>
	public class _IAstd_SignalViewObjectEvents_activeSignalChangedEvent
	{
		public ASTD_SVO.ISvo_Signal pSignal;

		public _IAstd_SignalViewObjectEvents_activeSignalChangedEvent(ASTD_SVO.ISvo_Signal pSignal)
		{
			this.pSignal = pSignal;
		}
	}
}
