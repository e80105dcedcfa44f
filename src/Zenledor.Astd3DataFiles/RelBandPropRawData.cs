using Zenledor.DomainObjects;

namespace Zenledor.Astd3DataFiles
{
	/// <summary>Относительная полоса привода станка (датчика оборотов).</summary>
	internal struct RelBandPropRawData
	{
		/// <summary>
		/// Number of the tacho channel that these relative band properties refer to.
		/// </summary>
		internal ushort TachoChannelNumber;
		internal RelBandProperties RBandProperties;
	}
}
