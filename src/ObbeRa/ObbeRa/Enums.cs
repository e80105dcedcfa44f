/*
 * Enumerations for trend kind, axis placement bit values and resource string identifiers used by
 * the trend view.
 */
namespace ObbeRa
{
	public enum TrendType
	{
		Long,
		Instant
	}

    public enum AxeFlags
    {
        Left = 0,
        Right = 2,
        Top = 2,
        Bottom = 0,
        Horizontal = 0,
        Vertical = 1,
        NameSameSide = 4,
        NameOpposite = 0
    }

    public enum WelnozaTrendViewResourceStringIDs
    {
        TrendDataLoading = 1,
    }
}
