/*
 * Contract for a named unit with a uint id and a read-only reference to its data range limits.
 */
namespace Zenledor.ApfTrendView
{
	[System.Runtime.InteropServices.Guid("3CE9B538-1A96-4fae-97B3-E52E254416C2")]
	[System.Runtime.InteropServices.ComVisible(true)]
	public interface IApftvUnitDescriptor
	{
		string Name { get; set; }
		uint Id { get; set; }
		IApftvUnitDataRangeLimits DataRangeLimits { get; }

		}
}
