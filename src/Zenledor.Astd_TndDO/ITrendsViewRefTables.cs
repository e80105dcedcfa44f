namespace Zenledor.Astd_TndDO
{
    /// <summary>
    /// Load tables before data that refers to their IDs, or the names cannot be resolved.
    /// </summary>
    public interface ITrendsViewRefTables
    {
		// This function allows to load a refTable of Units.
		void LoadUnits(TrendsViewRefTableItem[] items);

		// This function allows to load a refTable of Discrete Values for Discrete Trends.
		void LoadDiscreteRefTable(int id, TrendsViewRefTableItem[] items);

		// This function allows to load labels of thresholds.
		void LoadThresholdLabels(string highWarningLevel, string lowWarningLevel, string highAlarmLevel, string lowAlarmLevel);
    }
}
