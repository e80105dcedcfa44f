namespace Zenledor.Astd_TndDO
{
    /// <summary>
    /// Main control contract: the whole range limits what is loaded, the current range what is
    /// shown inside it.
    /// </summary>
    public interface ITrendsView
    {
        //Properties

        ITrendsViewUserProp UserProp { get; }

        /// <summary>
        /// Screen and printer settings are kept apart so printing can use its own styles.
        /// </summary>
        ITrendsViewDevUserProp ScreenUserProp { get; }

        ITrendsViewDevUserProp PrinterUserProp { get; }

        ITrendsViewViewProp ScreenViewProp { get; }

        ITrendsViewViewProp PrinterViewProp { get; }

        // This property defines maximum depth of long-term prognosis (0.0 - default)
        int MaxLongPrognosisDepth { get; set; }

        // This property defines maximum depth of short-term prognosis (0.0 - default)
        int MaxShortPrognosisDepth { get; set; }

        // Methods

        // Set the Trend View DAO
        void SetTndViewDAO(ITrendsViewDAO dao);

        // Load the Trends Family
        void SetTrendsFamily(ITrendsFamilyHeader familyHeader);

        // Set the whole argument range of trend's data to be loaded
        void SetArgRange(double begin, double end);

        // Get the whole argument range of trend's data to be loaded
        void GetArgRange(out double begin, out double end);

        // Set the argument range to be displayed
        void SetCurrentArgRange(double begin, double end);

        // Get the argument range to be displayed
        void GetCurrentArgRange(out double begin, out double end);

        // Set the maximum argument range
        void SetMaxArgRange(double value);

        // Get the maximum argument range
        void GetMaxArgRange(out double value);

        // Indicates whether the selected argument range selects all of available arguments (returns true) or not (returns false)
        bool GetArgRangeIsAll();

        // This method sets a language (according to ID: 0, 1, ...) of user interface for Trends View
        void SetLanguage(int langID);

        // Get Current Continue and Discrete Trends ID
        uint[] GetCurrentTrends();

        // Set Current Continue and Discrete Trends ID
        void SetActiveTrends(uint continueID, uint discreteID);

        // Get Current Continue and Discrete Trends ID
        void GetActiveTrend(out uint continueID, out uint discreteID);

        // Get unchecked Continue and Discrete Trends ID
        uint[] GetUncheckedTrends();

        // Set unchecked Continue and Discrete Trends ID
        void SetUncheckedTrends(uint[] trendIDs);

        // Load the list of External Events
        void LoadExternalEventList(TrendsViewExternalEvent[] events);

        // This function caches the screen drawing until call to the EndUpdate
        void BeginUpdate();

        // This function releases the BeginUpdate function and updates the screen
        void EndUpdate();
    }
}
