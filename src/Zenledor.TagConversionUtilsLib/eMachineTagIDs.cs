namespace Zenledor.TagConversionUtilsLib
{
	/// <summary>
	/// TagPacker's twin of MachineTagIDs; the values must stay equal to it, as TagConverter casts
	/// between them by value.
	/// </summary>
	internal enum eMachineTagIDs
	{
		tidMachineRecommendation = 67,
		tidMachineWarningExists = 87,
		tidMachineAlarmExists = 65,
		tidMachineWorkhours = 72,
		tidMachineRegime = 82,
		tidMachineState = 83
	}
}
