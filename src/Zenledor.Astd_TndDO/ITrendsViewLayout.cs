namespace Zenledor.Astd_TndDO
{
    /// <summary>
    /// Ties to the ViewPanelsLayout and ViewShow user actions.
    /// </summary>
    public interface ITrendsViewLayout
    {
        // This property defines a layout for panels
        TrendsViewPanelsLayout PanelsLayout { get; set; }

        // This property defines whether discrete trends should be shown (true) or is not (false)
        bool ShowDiscreteTrends { get; set; }

        // This property defines whether histogram should be shown (true) or is not (false)
        bool ShowHistogram { set; get; }
    }
}
