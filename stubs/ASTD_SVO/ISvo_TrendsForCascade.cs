// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// The trends of a point shown as a cascade: DataSize samples on one time axis, the run speed
	/// series of the tachos and, per band, its RMS and phase series. AxASTD_SVODataWrapper fills
	/// it; a DataSize of 0 empties it.
	/// </summary>
	public interface ISvo_TrendsForCascade
	{
		int DataSize { get; set; }
		/// <summary>
		/// The time of each sample, as OLE automation dates.
		/// </summary>
		void SetTimes(double[] times);
		void SetRunSpeedValues(int nTachoIdent, uint nUnitType, float[] values);
		/// <summary>
		/// phaseValues is null for a band that has no phase series.
		/// </summary>
		void SetBandValues(int nIndex, int nBandIdent, float[] rmsValues, float[] phaseValues);
	}
}
