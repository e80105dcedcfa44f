/*
 * Named positions 0 to 33. They match ChannelIndexes up to UnitTypeID at 14, then hold envelope
 * fields where ChannelIndexes has wave fields. EnvelopeSettingID adds one member at 15, so every
 * later member is one higher than its namesake in ChannelIndexes: for example, Samples is 22 here
 * and 21 there.
 */
namespace Zenledor.VDESrv.Operations.StoreInspection2DB
{
    enum EnvelopeChannelIndexes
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
        EnvelopeSettingID,
        EnvelopeAverageNumber,
        EnvelopeAverageAttenuation,
        EnvelopeAverageTypeID,
        EnvelopeAverageSyncTypeID,
        EnvelopeHighFrequency,
        EnvelopeLowFrequency,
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
