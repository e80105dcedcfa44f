/*
 * Relative-band parameter data whose properties object is a RelBandProperties, which RBProperties
 * needs to return non-null.
 */
using Zenledor.DomainObjects;

namespace Zenledor.Astd3DataFiles
{
	internal class RelBandDataTndBB : RelBandData
	{
        internal RelBandDataTndBB(Astd3TndBBFilesBase file)
            : base(file)
        {
			m_PProperties = new RelBandProperties();
        }
    }
}
