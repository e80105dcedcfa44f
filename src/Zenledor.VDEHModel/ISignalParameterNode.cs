/*
 * Interface exposing a node's signal type as a read-only property.
 */
using Zenledor.DomainObjects;

namespace Zenledor.VDEHModel
{
	public interface ISignalParameterNode
	{
        SignalTypes SignalType{get;}
	}
}
