namespace Zenledor.TagConversionUtilsLib
{
	/// <summary>
	/// Module1's twin of RPGTagIDs; the values must stay equal to it, as TagConverter casts
	/// between them by value.
	/// </summary>
	internal enum eRPGTagIDs
	{
		tidRPGState = 83
	}
}
