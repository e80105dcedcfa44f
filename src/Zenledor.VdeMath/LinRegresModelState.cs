namespace Zenledor.VdeMath
{
	/// <summary>
	/// State of a fitted linear regression model: not enough data to tell (Unknown), a trustable
	/// line (OK), or a line that does not describe the data (Bad).
	/// </summary>
	public enum LinRegresModelState
	{
		Unknown = 0,
		OK = 1,
		Bad = 2
	}
}
