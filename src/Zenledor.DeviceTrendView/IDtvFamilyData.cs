/*
 * COM-visible contract for a family's data: a descriptor, a time axis, unit descriptors and trends
 * keyed by uint id, and track parameters addressed by index. The keyed groups offer add, get,
 * remove, remove-all, count, contains and an id array. The track parameter group has no contains
 * or id-array member.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.DeviceTrendView
{
    [ComVisible(true)]
    [Guid("1E4EE123-2664-4e81-97A0-2F58A1A57B3D")]
    public interface IDtvFamilyData
    {
        
        IDtvFamilyDescriptor FamilyDescriptor
        {
            get;
            set;
        }

        
        /// <summary>
        /// DtvFamilyDataImpl stores and returns this array by reference, so a caller's edits show
        /// through.
        /// </summary>
        DateTime[] TimeArray
        {
            get;
            set;
        }

        
        void AddUnitDescriptor(uint id, IDtvUnitDescriptor descriptor);

        
        IDtvUnitDescriptor GetUnitDescriptor(uint id);

        
        void RemoveUnitDescriptor(uint id);

        void RemoveAllUnitDescriptors();

        uint[] UnitDescriptorIds
        {
            get;
        }

        int UnitDescriptorsCount
        {
            get;
        }

        bool ContainsUnitDescriptor(uint id);

        void AddTrend(uint id, IDtvTrend trend);

        IDtvTrend GetTrend(uint id);

        void RemoveTrend(uint id);

        void RemoveAllTrends();

        uint[] TrendsIds
        {
            get;
        }

        int TrendsCount
        {
            get;
        }

        bool ContainsTrend(uint id);

        void AddTrackParameters(IDtvTrackParameters parameters);

        /// <summary>
        /// Addressed by position, unlike the id-keyed groups above.
        /// </summary>
        IDtvTrackParameters GetTrackParameters(int index);

        void RemoveTrackParameters(int index);

        void RemoveAllTrackParameters();

        int TrackParametersCount
        {
            get;
        }
    }
}
