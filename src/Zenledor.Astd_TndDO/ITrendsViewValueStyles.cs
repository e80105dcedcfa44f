namespace Zenledor.Astd_TndDO
{
    /// <summary>
    /// Style IDs match the values stored in TrendData.ValueStyles.
    /// </summary>
    public interface ITrendsViewValueStyles
    {
		// This function allows to load background and foreground colors of value styles of discrete trends.
		void LoadValueStyles(TrendsViewValueStyle[] items);
    }
}
