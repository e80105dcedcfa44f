namespace Zenledor.AstdFilesCommon
	{
	/// <summary>
	/// How a trend of a trend file is stored (the TrendType of its parameter): values with their
	/// own times, or values at a fixed step. The server takes 2 as continuous.
	/// </summary>
	public static class TrendTypes
		{
		public const int DISCRETE = 1;
		public const int CONTINUOUS = 2;
		}
	}
