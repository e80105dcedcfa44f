namespace Zenledor.TagConversionUtilsLib
{
	/// <summary>
	/// TagPacker's twin of CommonTagIDs; the values must stay equal to it, as TagConverter casts
	/// between them by value.
	/// </summary>
	internal enum eCommonTagIDs
	{
		tidCommonRalrotixState = 83,
		tidCommonDateTime = 84,
		eVibroRpmAuto = 86,
		eMachineRunningState = 82
	}
}
