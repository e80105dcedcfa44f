// Stand-in for the ActiveX wrappers of the signal and spectrum view (AxASTD_SVO), which is not
// here: only the members the callers use.
namespace AxASTD_SVO
{
	/// <summary>
	/// Arguments of runSpeedValueChanged: the signal, the tacho and its new run speed.
	/// </summary>
	public class _IAstd_SignalViewObjectEvents_runSpeedValueChangedEvent
	{
		public int nSignalIdent;
		public int nRunSpeedIdent;
		public float rRunSpeedValue;

		public _IAstd_SignalViewObjectEvents_runSpeedValueChangedEvent(int nSignalIdent, int nRunSpeedIdent, float rRunSpeedValue)
		{
			this.nSignalIdent = nSignalIdent;
			this.nRunSpeedIdent = nRunSpeedIdent;
			this.rRunSpeedValue = rRunSpeedValue;
		}
	}
}
