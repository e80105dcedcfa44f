/*
 * Declares a name-keyed store of signal descriptor sets with add, replace, fetch and remove by
 * name, a list of names, and a filter that maps one set to another.
 */
using System.Collections.Specialized;

namespace Zenledor.VDECompare
{
	public interface ICollectionOfSignalSetsFilteredByDataSource
	{
		// Properties

		StringCollection		Names { get; }
		

		// Methods

		DescriptorSet<SignalDescriptor>			FilterByDataSource(DescriptorSet<SignalDescriptor> sdSet);

        void Add(string name, DescriptorSet<SignalDescriptor> sdSet);

		bool		Remove(string name);
		
		DescriptorSet<SignalDescriptor>			Get(string name);
		void		Set(string name, DescriptorSet<SignalDescriptor> sdSet);
	}
}
