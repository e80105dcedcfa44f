namespace Zenledor.Astd_TndDO
{
    /// <summary>
    /// Strings are .NET date and time format patterns; an invalid pattern fails only when text is
    /// formatted.
    /// </summary>
    public interface ITrendsViewDateTimeProp
    {
        // This property defines date format (for example: "M/d/yyyy", "dddd, MMMM dd, yyyy", "dd MMMM yyyy") and others.
        string DateFormat { get; set; }

        // This property defines time format (for example: "hh:mm tt", "h:mm", "hh:mm:ss", "hh:mm:ss:zzz") and others.
        string TimeFormat { get; set; }

        // This property defines date and time format (for example: "S")
        string DateTimeFormat { get; set; }
    }
}
