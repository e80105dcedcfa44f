namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Measuring directions a device supports (numbered as DirectionTypes: 1 vertical, 2 horizontal, 3
	/// axial); -1 means not known.
	/// </summary>
	public enum Directions
	{
		Unknown = -1,
		Transverse_Vertical = 1,
		Transverse_Horizontal = 2,
		Velocity_Axial = 3,
		Velocity_Radial = 4
	}
}
