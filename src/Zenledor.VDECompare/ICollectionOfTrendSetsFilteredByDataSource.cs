/*
 * Declares a name-keyed store of trend descriptor sets with add, replace, fetch and remove by
 * name, a list of names, and a filter that maps one set to another.
 */
using System.Collections.Specialized;

namespace Zenledor.VDECompare
{
	public interface ICollectionOfTrendSetsFilteredByDataSource
	{
		// Properties

		StringCollection		Names { get; }
		

		// Methods

		DescriptorSet<TrendDescriptor>			FilterByDataSource(DescriptorSet<TrendDescriptor> tdSet);

        void Add(string name, DescriptorSet<TrendDescriptor> tdSet);

		bool		Remove(string name);
		
		DescriptorSet<TrendDescriptor>			Get(string name);
		void		Set(string name, DescriptorSet<TrendDescriptor> tdSet);
	}
}
