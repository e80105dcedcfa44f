namespace Zenledor.TagConversionUtilsLib
{
	/// <summary>
	/// TagPacker's twin of ElementTagIDs; the values must stay equal to it, as TagConverter casts
	/// between them by value.
	/// </summary>
	internal enum eElementTagIDs
	{
		tidElementDiagnosis = 68,
		tidElementState = 83
	}
}
