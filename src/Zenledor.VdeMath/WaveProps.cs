namespace Zenledor.VdeMath
{
	/// <summary>
	/// Properties of a wave handed to the calculations: its frequency range in Hz, its number of
	/// samples and its unit (a UnitTypes value).
	/// </summary>
	public struct WaveProps
	{
		public float fLowFrequency;
		public float fHighFrequency;
		public int nSamplesCount;
		public int nUnitType;
	}
}
