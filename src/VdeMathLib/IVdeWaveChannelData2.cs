namespace VdeMathLib
{
	/// <summary>
	/// The data of a wave channel handed to formula scripts (VdfWave.Data).
	/// </summary>
	public interface IVdeWaveChannelData2
	{
	}
}
