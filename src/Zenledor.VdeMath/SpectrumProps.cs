namespace Zenledor.VdeMath
{
	/// <summary>
	/// Properties of a spectrum to calculate from a wave: frequency range in Hz, number of lines,
	/// unit (a UnitTypes value), window (a WindowTypes value) and the averaging settings
	/// (type, synchronisation, attenuation, count, overlap in percent). setFieldsCorrected is
	/// nonzero once the calculation has corrected the fields to what it could use.
	/// </summary>
	public struct SpectrumProps
	{
		public float fLowFrequency;
		public float fHighFrequency;
		public int nLinesCount;
		public int nUnitType;
		public int nWindowType;
		public int avgType;
		public int avgSyncType;
		public float avgAttenuation;
		public int avgCount;
		public int avgOverlapPercent;
		public int setFieldsCorrected;
	}
}
