using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Kinds of parameters an inspection report lists; flags that combine (16 selects the tacho
	/// parameters).
	/// </summary>
	[Flags]
	public enum InspRepParametersFilter
	{
		Vibro = 1,
		System = 2,
		Regime = 4,
		Monitoring = 8,
		/// <summary>Vibration, system, regime and monitoring parameters.</summary>
		RefParameters = 15,
		MeasParameters = RefParameters
	}
}
