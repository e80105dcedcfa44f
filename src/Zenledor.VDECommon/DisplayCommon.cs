/*
 * Declares the kinds of display button units and a low/high limit pair with a presence flag for
 * each bound.
 */
namespace Zenledor.VDECommon
{
	#region enums
	public enum ButtonUnitTypes
	{
		Shift		= 0,
		Velocity	= 1,
		Acceleration	= 2,
		Parameter	= 3
	}
	#endregion

	#region structs
	public struct UnitLimits
	{
		public float	m_low, m_high;
		public bool	m_lowIsPresent, m_highIsPresent;
	}
	#endregion
}
