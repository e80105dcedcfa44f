// Stand-in for the ActiveX wrappers of the signal and spectrum view (AxASTD_SVO), which is not
// here: only the members the callers use.
namespace AxASTD_SVO
{
	/// <summary>
	/// Arguments of signalTypeChanged: the signal type now shown.
	/// </summary>
	public class _IAstd_SignalViewObjectEvents_signalTypeChangedEvent
	{
		public int nSignalType;

		public _IAstd_SignalViewObjectEvents_signalTypeChangedEvent(int nSignalType)
		{
			this.nSignalType = nSignalType;
		}
	}
}
