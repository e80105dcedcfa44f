/*
 * Named positions 0 to 32. They cover point and channel identity, parameter settings, data, value
 * and unit types, wave averaging and its frequency limits, samples, spectrum settings, lines,
 * overlap, window type and element model. Each value is the member's declaration order, so
 * inserting or moving a member shifts every later value.
 */
namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
    enum ChannelIndexes
    {
        PointSettingID,
        ChannelNumber,
        ChannelSettingID,
        ChannelName,
        DirectionTypeID,
        SynchroGroupID,
        OrderID,
        ParameterSettingID,
        ParameterName,
        Comment,
        IsCalculated,
        DataTypeID,
        DataSizeID,
        ValueTypeID,
        UnitTypeID,
        WaveAverageNumber,
        WaveAverageAttenuation,
        WaveAverageTypeID,
        WaveAverageSyncTypeID,
        WaveHighFrequency,
        WaveLowFrequency,
        Samples,
        SpectrumSettingID,
        SpectrumTypeID,
        SpectrumAverageNumber,
        SpectrumAverageTypeID,
        SpectrumAverageSyncTypeID,
        SpectrumHighFrequency,
        SpectrumLowFrequency,
        Lines,
        OverlapValue,
        WindowTypeID,
        ElementModelID
    }
}
