namespace VdeMathLib
{
	/// <summary>
	/// Data of a wave channel for formula scripts (the WAV and WAVPARAMS objects).
	/// </summary>
	public class VdeWaveChannelDataClass : VdeChannelData, IVdeWaveChannelData2
	{
	}
}
