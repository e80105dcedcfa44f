/*
 * Maps this library's display settings onto the enums and codes used by the trend-view components,
 * and rescales frequency trend data from rpm to hertz. Each mapping is a switch whose default
 * branch catches every member it does not list, including values the enum does not name.
 */
using ASTD_TrendsView;
using SysaBex;

namespace Zenledor.DeviceTrendView.Tools
{
    /// <summary>
    /// The conversions of this library's own enums and trend data; the others are those of
    /// ApfTrendView's ValueConverter.
    /// </summary>
    internal class ValueConverter : Zenledor.ApfTrendView.Tools.ValueConverter
    {
        public static eBtnTextStyle DtvoButtonTextStyleToeBtnTextStyle(DtvoButtonTextStyle style)
        {
            switch (style)
            {
                case DtvoButtonTextStyle.Bottom:
                    return eBtnTextStyle.TEXT_STYLE_BOTTOM;
                case DtvoButtonTextStyle.Right:
                    return eBtnTextStyle.TEXT_STYLE_RIGHT;
                // Any other style, such as an unnamed value cast into the enum, shows no text.
                default:
                    return eBtnTextStyle.TEXT_STYLE_NONE;
            }
        }

        /// <summary>
        /// Gives the same mapping as the method above, into the other enum; the two should stay in
        /// step when a style is added.
        /// </summary>
        public static _BTN_TEXT_STYLE DtvoButtonTextStyleTo_BTN_TEXT_STYLE(DtvoButtonTextStyle style)
        {
            switch (style)
            {
                case DtvoButtonTextStyle.Bottom:
                    return _BTN_TEXT_STYLE.BTS_BOTTOM;
                case DtvoButtonTextStyle.Right:
                    return _BTN_TEXT_STYLE.BTS_RIGHT;
                default:
                    return _BTN_TEXT_STYLE.BTS_NONE;
            }
        }

        public static EN_UNIT_TYPES_tag DtvoFrequencyUnitsToEN_UNIT_TYPES_tag(DtvoFrequencyUnits unit)
        {
            switch (unit)
            {
                case DtvoFrequencyUnits.rpm:
                    return EN_UNIT_TYPES_tag.EN_UNIT_TYPE_rpm;
                // Every unit other than rpm is treated as hertz, so a new unit lands here unless
                // it gets its own case.
                default:
                    return EN_UNIT_TYPES_tag.EN_UNIT_TYPE_Hz;
            }
        }

        /// <summary>
        /// The GDI pen style code of style.
        /// </summary>
        public static int DtvoPenStyleToePenStyle(DtvoPenStyle style)
        {
            switch (style)
            {
                case DtvoPenStyle.Dash:
                    return 1; // PS_DASH
                case DtvoPenStyle.DashDot:
                    return 3; // PS_DASHDOT
                // Any other style draws a solid line.
                default:
                    return 0; // PS_SOLID
            }
        }

        /// <summary>
        /// Converts in place from revolutions per minute to hertz (divides by 60).
        /// </summary>
        public static void ConvertRpmFreqToHzFreq(DtvTrendData[] freqArray)
        {
            // Changes the caller's array, so running it twice divides by 3600. For example, 3000
            // rpm becomes 50 Hz.
            for (int i = 0; i < freqArray.Length; i++)
                freqArray[i].m_Data = freqArray[i].m_Data / 60f;
        }
    }
}
