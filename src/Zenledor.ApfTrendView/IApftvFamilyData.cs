/*
 * COM-visible contract for a family container: a descriptor, unit descriptors and trends keyed by
 * uint id, and track parameters addressed by int index.
 */
using System;

namespace Zenledor.ApfTrendView
{
	[System.Runtime.InteropServices.Guid("36E940D6-0F1B-43f7-AB14-C16189A108DE")]
	[System.Runtime.InteropServices.ComVisible(true)]
	public interface IApftvFamilyData
	{
		IApftvFamilyDescriptor FamilyDescriptor { get; set; }

		void AddUnitDescriptor(uint id, IApftvUnitDescriptor descriptor);
		IApftvUnitDescriptor GetUnitDescriptor(uint id);
		void RemoveUnitDescriptor(uint id);
		void RemoveAllUnitDescriptors();
		uint[] UnitDescriptorIds{ get; }
		int UnitDescriptorsCount{ get; }
		bool ContainsUnitDescriptor(uint id);

		void AddTrend(uint id, IApftvTrend trend);
		IApftvTrend GetTrend(uint id);
		void RemoveTrend(uint id);
		void RemoveAllTrends();
		uint[] TrendsIds{ get; }
		int TrendsCount{ get; }
		bool ContainsTrend(uint id);

		/// <summary>
		/// Track parameters carry no id and are reached by position only; in FamilyDataImpl,
		/// removing one shifts the indexes after it.
		/// </summary>
		void AddTrackParameters(IApftvTrackParameters parameters);
		IApftvTrackParameters GetTrackParameters(int index);
		void RemoveTrackParameters(int index);
		void RemoveAllTrackParameters();
		int TrackParametersCount{ get; }
	}
}
