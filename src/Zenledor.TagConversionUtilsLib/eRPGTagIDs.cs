namespace Zenledor.TagConversionUtilsLib
{
	/// <summary>
	/// TagPacker's twin of RPGTagIDs; the values must stay equal to it, as TagConverter casts
	/// between them by value.
	/// </summary>
	internal enum eRPGTagIDs
	{
		tidRPGState = 83
	}
}
