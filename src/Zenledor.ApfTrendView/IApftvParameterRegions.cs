/*
 * Contract for four float levels, high and low warning and alarm, plus an ApftvParameterRegions
 * flag set named ActiveRegions.
 */
namespace Zenledor.ApfTrendView
{
	[System.Runtime.InteropServices.Guid("6B1BCC24-8B53-49e3-AFFD-42A47F91A39B")]
	[System.Runtime.InteropServices.ComVisible(true)]
	public interface IApftvParameterRegions
	{
		float WarningLevelHigh { get; set; }
		float AlarmLevelHigh { get; set; }
		float WarningLevelLow { get; set; }
		float AlarmLevelLow { get; set; }
		ApftvParameterRegions ActiveRegions { get; set; }
	}
}
