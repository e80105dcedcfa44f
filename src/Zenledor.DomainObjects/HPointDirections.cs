namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Direction a route point sorts its channels from (channels are ordered by their distance from
	/// it).
	/// </summary>
	public enum HPointDirections
	{
		/// <summary>The rotation direction.</summary>
		Rotation = 0
	}
}
