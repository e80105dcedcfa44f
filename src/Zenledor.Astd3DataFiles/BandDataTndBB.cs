/*
 * Band parameter data whose properties object is a new BandProperties, assigned after the base
 * constructors have run.
 */
using Zenledor.DomainObjects;

namespace Zenledor.Astd3DataFiles
{
	internal class BandDataTndBB : BandData
	{
        internal BandDataTndBB(Astd3TndBBFilesBase file)
            : base(file)
        {
			m_PProperties = new BandProperties();
        }
    }
}
