namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Kind of a route of a portable device.
	/// </summary>
	public enum RouteTypes
	{
		/// <summary>A route made by this program.</summary>
		Regular = 0,
		Our = Regular,
		OurRouteTypeAsInTachometer = Regular,
		BalancingRoute0 = Regular,
		/// <summary>A route made elsewhere.</summary>
		Other = 1,
		/// <summary>Out of route measurements.</summary>
		ORT = 2,
		Interpolation = 3
	}
}
