/*
 * Declares a name-keyed store of orbit descriptor sets with add, replace, fetch and remove by
 * name, a list of names, and a filter that maps one set to another.
 */
using System.Collections.Specialized;

namespace Zenledor.VDECompare
{
	public interface ICollectionOfOrbitSetsFilteredByDataSource
	{
		// Properties

		StringCollection		Names { get; }
		

		// Methods

		DescriptorSet<OrbitDescriptor>			FilterByDataSource(DescriptorSet<OrbitDescriptor> odSet);

        void Add(string name, DescriptorSet<OrbitDescriptor> odSet);

		bool		Remove(string name);
		
		DescriptorSet<OrbitDescriptor>			Get(string name);
		void		Set(string name, DescriptorSet<OrbitDescriptor> odSet);
	}
}
