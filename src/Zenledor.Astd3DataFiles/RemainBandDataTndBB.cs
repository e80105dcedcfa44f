/*
 * Remain-band parameter data whose properties object is a plain BandProperties, so BProperties
 * returns non-null.
 */
using Zenledor.DomainObjects;

namespace Zenledor.Astd3DataFiles
{
	internal class RemainBandDataTndBB : RemainBandData
	{
        internal RemainBandDataTndBB(Astd3TndBBFilesBase file)
            : base(file)
        {
			m_PProperties = new BandProperties();
        }
    }
}
