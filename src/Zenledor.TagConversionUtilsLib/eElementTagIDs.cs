namespace Zenledor.TagConversionUtilsLib
{
	/// <summary>
	/// Module1's twin of ElementTagIDs; the values must stay equal to it, as TagConverter casts
	/// between them by value.
	/// </summary>
	internal enum eElementTagIDs
	{
		tidElementDiagnosis = 68,
		tidElementState = 83
	}
}
