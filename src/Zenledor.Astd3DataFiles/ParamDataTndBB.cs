/*
 * Generic parameter data whose properties object is a ParameterPropertiesTndBB, which GetDataFrom
 * requires of its source.
 */
using Zenledor.DomainObjects;

namespace Zenledor.Astd3DataFiles
{
	internal class ParamDataTndBB : ParamData
	{
		internal ParamDataTndBB(Astd3TndBBFilesBase file)
            : base(file)
		{
			m_PProperties = new ParameterPropertiesTndBB();
        }
	}
}
