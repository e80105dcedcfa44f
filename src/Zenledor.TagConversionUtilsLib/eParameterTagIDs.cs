namespace Zenledor.TagConversionUtilsLib
{
	/// <summary>
	/// TagPacker's twin of ParameterTagIDs; the values must stay equal to it, as TagConverter casts
	/// between them by value.
	/// </summary>
	internal enum eParameterTagIDs
	{
		tidChannelValidity = 2,
		tidParameterTime = 1,
		tidParameterValue = 0,
		eShapegetDataTime = 3,
		eLastDCValue = 4
	}
}
