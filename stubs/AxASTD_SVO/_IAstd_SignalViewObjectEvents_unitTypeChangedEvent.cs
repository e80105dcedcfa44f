// Stand-in for the ActiveX wrappers of the signal and spectrum view (AxASTD_SVO), which is not
// here: only the members the callers use.
namespace AxASTD_SVO
{
	/// <summary>
	/// Arguments of unitTypeChanged: the unit type now shown.
	/// </summary>
	public class _IAstd_SignalViewObjectEvents_unitTypeChangedEvent
	{
		public int nUnitType;

		public _IAstd_SignalViewObjectEvents_unitTypeChangedEvent(int nUnitType)
		{
			this.nUnitType = nUnitType;
		}
	}
}
