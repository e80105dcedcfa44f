namespace Zenledor.VdeMath
{
	/// <summary>
	/// Return codes of the calculations of FunctionCallWrapper.
	/// </summary>
	public enum eRC
	{
		RC_SUCCESS = 0,
		/// <summary>The input does not allow the calculation (too few values, no spread).</summary>
		RC_ERROR = 1
	}
}
