namespace Zenledor.VdeMath
{
	/// <summary>
	/// Result of a wave calculation; wceNoError (0) is success, as eRC.RC_SUCCESS.
	/// </summary>
	public enum WaveCalculusErrorType
	{
		wceNoError = 0
	}
}
