// Stand-in for the ActiveX wrappers of the signal and spectrum view (AxASTD_SVO), which is not
// here: only the members the callers use.
namespace AxASTD_SVO
{
	/// <summary>
	/// Arguments of signalSortChanged: the sort type and the two directions.
	/// </summary>
	public class _IAstd_SignalViewObjectEvents_signalSortChangedEvent
	{
		public uint dwType;
		public bool fDateTimeAsc;
		public bool fRunSpeedAsc;

		public _IAstd_SignalViewObjectEvents_signalSortChangedEvent(uint dwType, bool fDateTimeAsc, bool fRunSpeedAsc)
		{
			this.dwType = dwType;
			this.fDateTimeAsc = fDateTimeAsc;
			this.fRunSpeedAsc = fRunSpeedAsc;
		}
	}
}
