namespace Zenledor.VdeMath
{
	/// <summary>
	/// Filter ConvertAndFilterWave applies to a wave: a band pass between the given low and high
	/// frequencies, a linear-phase band pass (the same pass band, the edges then cut by
	/// GetWaveCuttingSides), or a high pass above 10 Hz.
	/// </summary>
	public enum WaveFilterType
	{
		Band = 0,
		bfLinearPhaseFIR = 1,
		Hi_Pass_10Hz = 2
	}
}
