/*
 * Describes one parameter as a mutable value type, grouping its point, channel and parameter IDs
 * with channel, band, signal and scaling values.
 */
using System;
using System.Collections.Generic;
using Zenledor.DomainObjects;

namespace Zenledor.VDESrv.RT.Cache
{
    internal struct FamilyParameterDescriptor
    {
        public int OrderNumber;
        public Guid PointID; 
        public Guid ChannelSettingID;
        public Guid ParameterSettingID;

        public Int32 ChannelNumber;
        public ValueTypes ValueType;
        public SignalTypes SignalType;

        public Int32 BandNumber;
        public BandTypes BandType;

        public Guid OnlineDeviceID;

        public float HighBandRange;
        public float LowBandRange;
        public float Koefficient;

        public Int32 TachoParamReference;
        public Int32 ParentVibroChannel;

        /// <summary>
        /// Because the struct is a value type, this list stores copies of descriptors. Copying a
        /// descriptor shares both list references with the copy, and in a default instance both
        /// lists are null.
        /// </summary>
        public List<FamilyParameterDescriptor> CuttingRelBands;

        /// <summary>
        /// Гармоника, из которой вычетается данная гармоника. Актуально только для гармоники.
        /// </summary>
        public List<Int32> CuttingRelBandsTags;
        public UInt16 DirectionChannel;
        public int PointNumber;
    };
}
