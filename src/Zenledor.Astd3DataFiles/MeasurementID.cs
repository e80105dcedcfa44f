/*
 * Holds the key fields that identify one measured value: device, channel, point, an additional
 * numeric ID and GUID, a time, a synchro sign and a validity flag. The five constructors differ
 * only in which of these the caller supplies. Fields that a constructor does not take are set to
 * zero, or to Guid.Empty for the GUID.
 */
using System;
using Zenledor.DomainObjects;

namespace Zenledor.Astd3DataFiles
{
    //расширенный ID измеренного значения
    internal struct MeasurementID
    {
        internal UInt32 DeviceNumber;
        internal Int16 ChannelNumber;
        internal UInt32 PointNumber;
        internal UInt32 AdditionalID;
        internal Int16 SignSynchro;
        internal Guid AdditionalGuid;
        internal Int64 MeasurementTimeUTC;
        internal ValidityDataTypes DataValidity;

        /// <summary>
        /// Full form: all eight fields come from the arguments.
        /// </summary>
        internal MeasurementID(UInt32 deviceNumber, Int16 channelNumber, UInt32 pointNumber, UInt32 additionalID, Guid additionalGuid,
                                Int64 measurementTimeUTC, Int16 signSynchro, ValidityDataTypes dataValidity)
        {
            DeviceNumber = deviceNumber;
            ChannelNumber = channelNumber;
            PointNumber = pointNumber;
            AdditionalID = additionalID;
            SignSynchro = signSynchro;
            AdditionalGuid = additionalGuid;
            MeasurementTimeUTC = measurementTimeUTC;
            DataValidity = dataValidity;
        }

        /// <summary>
        /// Same as the full form without a time, so MeasurementTimeUTC is stored as 0.
        /// </summary>
        internal MeasurementID(UInt32 deviceNumber, Int16 channelNumber, UInt32 pointNumber, UInt32 additionalID, Guid additionalGuid,
                                Int16 signSynchro, ValidityDataTypes dataValidity)
        {
            DeviceNumber = deviceNumber;
            ChannelNumber = channelNumber;
            PointNumber = pointNumber;
            AdditionalID = additionalID;
            SignSynchro = signSynchro;
            AdditionalGuid = additionalGuid;
            MeasurementTimeUTC = 0;
            DataValidity = dataValidity;
        }

        /// <summary>
        /// Both the GUID and the time are omitted here, giving AdditionalGuid = Guid.Empty and
        /// MeasurementTimeUTC = 0.
        /// </summary>
        internal MeasurementID(UInt32 deviceNumber, Int16 channelNumber, UInt32 pointNumber, UInt32 additionalID,
                                Int16 signSynchro, ValidityDataTypes dataValidity)
        {
            DeviceNumber = deviceNumber;
            ChannelNumber = channelNumber;
            PointNumber = pointNumber;
            AdditionalID = additionalID;
            SignSynchro = signSynchro;
            AdditionalGuid = Guid.Empty;
            MeasurementTimeUTC = 0;
            DataValidity = dataValidity;
        }

        /// <summary>
        /// Identifies a value by device, channel and time only, so PointNumber and AdditionalID are
        /// zeroed. In this overload the time comes before signSynchro in the argument list.
        /// </summary>
        internal MeasurementID(UInt32 deviceNumber, Int16 channelNumber, Int64 measurementTimeUTC,
                                Int16 signSynchro, ValidityDataTypes dataValidity)
        {
            DeviceNumber = deviceNumber;
            ChannelNumber = channelNumber;
            PointNumber = 0;
            AdditionalID = 0;
            SignSynchro = signSynchro;
            AdditionalGuid = Guid.Empty;
            MeasurementTimeUTC = measurementTimeUTC;
            DataValidity = dataValidity;
        }

        /// <summary>
        /// Has no device argument, so DeviceNumber is stored as 0. Any new overload should also
        /// assign all eight fields explicitly, as every constructor here does.
        /// </summary>
        internal MeasurementID(Int16 channelNumber, UInt32 pointNumber, UInt32 additionalID, Guid additionalGuid,
                                Int64 measurementTimeUTC, Int16 signSynchro, ValidityDataTypes dataValidity)
        {
            DeviceNumber = 0;
            ChannelNumber = channelNumber;
            PointNumber = pointNumber;
            AdditionalID = additionalID;
            SignSynchro = signSynchro;
            AdditionalGuid = additionalGuid;
            MeasurementTimeUTC = measurementTimeUTC;
            DataValidity = dataValidity;
        }
    };
}
