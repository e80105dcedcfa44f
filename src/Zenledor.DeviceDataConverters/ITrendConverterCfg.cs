namespace Zenledor.DeviceDataConverters
{
    /// <summary>
    /// Channel settings a converter asks for while it names and tags the values it reads from a
    /// device: point codes and names, tags, unit types and the alarm settings of the SAU
    /// parameters. Flags go out as bytes (1 or 0).
    /// </summary>
    public interface ITrendConverterCfg
    {
        void GetVibroPointCode(uint channelNumber, out string vibroPointCode);

        void GetTachoPointName(uint channelNumber, out string tachoPointName);

        void GetSAUParamCfg(uint parameterNumber,
            out byte isFound, out string name,
            out float min, out float max, out int unitTypeID,
            out float highAlarmLevel, out byte haveHighAlarmLevel,
            out float highWarningLevel, out byte haveHighWarningLevel,
            out float lowWarningLevel, out byte haveLowWarningLevel,
            out float lowAlarmLevel, out byte haveLowAlarmLevel);

        void GetVibroParameterTag(uint channelNumber, byte parameterNumber, byte tagID, out long tag);

        void GetTachoParameterTag(uint channelNumber, byte tagID, out long tag);

        void GetVibroPointUnitType(uint channelNumber, out int unitType);

        void GetVibroPointCfg(uint channelNumber, out uint pointNumber, out int directionType, out string directionTypeSymbol, out string suffix, out int unitType);
    }
}
