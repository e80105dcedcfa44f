namespace Zenledor.DomainObjects
{
	/// <summary>
	/// How an inspection report names the points.
	/// </summary>
	public enum InspRepPointNamesFilter
	{
		/// <summary>Full name (with the element).</summary>
		FullName = 0,
		Parameter = FullName,
		NodeName = FullName,
		Axs = FullName,
		/// <summary>Short name (the suffix).</summary>
		ShortName = 1,
		Checkpoint = ShortName,
		PointName = ShortName,
		FilterOnlyMeasuredPoints = 2
	}
}
