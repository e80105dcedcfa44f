/*
 * Describes the header of a continuous trend: unit type, float value range, and four threshold
 * levels whose presence is marked by ThresholdPresent.
 */
namespace Zenledor.Astd_TndDO
{
    public interface IContinueTrendHeader: ITrendHeader
    {
        int UnitType { set; get; }

        float MinValue { set; get; }

        float MaxValue { set; get; }

        TrendsThresholdFields ThresholdPresent { set; get; }

        float HighWarningLevel { set; get; }

        float LowWarningLevel { set; get; }

        float HighAlarmLevel { set; get; }

        float LowAlarmLevel { set; get; }
    }
}
