/*
 * Parameter properties whose internal Clone forwards the target to the base ParameterClone, as
 * ParamData.GetDataFrom uses it.
 */
using Zenledor.DomainObjects;

namespace Zenledor.Astd3DataFiles
{
	public class ParameterPropertiesTndBB : ParameterProperties
	{
 		internal ParameterPropertiesTndBB()
		{
		}
        internal void Clone(ParameterProperties target)
        {
            base.ParameterClone(target);
        }
    }
}
