/*
 * Static lookup tables that turn an index or a domain enum value into display colors.
 * ColorFromIndex cycles through a 27-entry palette. ColorForEventStatusTypes maps each event
 * status to one color. ColorsForTrendValueStyle returns a text and background pair for a trend
 * value style. Both enum lookups throw for values that have no case, and the class holds no state.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Zenledor.DomainObjects;


namespace Zenledor.VDECommonGUI
{
    /// <summary>
    /// Содержит статические атрибуты, используемые по всей иерархии GUI.
    /// </summary>
    public class GUIHandBooks
    {
        /// <summary>
        /// Определяет цвет, используемый для указанного индекса.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public static Color ColorFromIndex(int index)
        {
            // A negative index uses the same color as its positive counterpart; for example, -5
            // and 5 both give entry 5.
            int absIndex = index < 0 ? -index : index;
            // The palette holds nine hues, each in three shades at about 100%, 79% and 63%
            // brightness. For example, entries 0 to 2 are blue at 255, 202 and 160. Index 30 gives
            // 30 % 27 = 3, which is cyan (0, 255, 255).
            switch (absIndex%27)
            {                
                case 0:
                    return Color.FromArgb(0, 0, 255);
                case 1:
                    return Color.FromArgb(0, 0, 202);
                case 2:
                    return Color.FromArgb(0, 0, 160);
                case 3:
                    return Color.FromArgb(0, 255, 255);
                case 4:
                    return Color.FromArgb(0, 202, 202);
                case 5:
                    return Color.FromArgb(0, 160, 160);
                case 6:
                    return Color.FromArgb(255, 0, 255);
                case 7:
                    return Color.FromArgb(202, 0, 202);
                case 8:
                    return Color.FromArgb(160, 0, 160);
                case 9:
                    return Color.FromArgb(0, 128, 255);
                case 10:
                    return Color.FromArgb(0, 101, 202);
                case 11:
                    return Color.FromArgb(0, 80, 160);
                case 12:
                    return Color.FromArgb(128, 128, 255);
                case 13:
                    return Color.FromArgb(101, 101, 202);
                case 14:
                    return Color.FromArgb(80, 80, 160);
                case 15:
                    return Color.FromArgb(128, 0, 255);
                case 16:
                    return Color.FromArgb(101, 0, 202);
                case 17:
                    return Color.FromArgb(80, 0, 160);
                case 18:
                    return Color.FromArgb(0, 192, 255);
                case 19:
                    return Color.FromArgb(0, 151, 202);
                case 20:
                    return Color.FromArgb(0, 120, 160);
                case 21:
                    return Color.FromArgb(192, 192, 255);
                case 22:
                    return Color.FromArgb(151, 151, 202);
                case 23:
                    return Color.FromArgb(120, 120, 160);
                case 24:
                    return Color.FromArgb(202, 0, 255);
                case 25:
                    return Color.FromArgb(151, 0, 202);
                // Remainders 0 to 25 are handled above, so this branch covers remainder 26.
                default://26
                    return Color.FromArgb(120, 0, 160);
            }
        }

        /// <summary>
        /// Undefined, Unknown, NA and Unreliable map to blue; Afirmative maps to black; Requsted
        /// and Doubtful map to yellow; Critical and Evident map to red.
        /// </summary>
        public static Color ColorForEventStatusTypes(EventStatusTypes eventStatusType)
        {
            EventStatusTypes t = eventStatusType;
            switch (eventStatusType)
            {
                case EventStatusTypes.Undefined:
                    return Color.FromArgb(0, 0, 255);
                case EventStatusTypes.Unknown:
                    return Color.FromArgb(0, 0, 255);
                case EventStatusTypes.Afirmative:
                    return Color.FromArgb(0, 0, 0);
                case EventStatusTypes.Requsted:
                    return Color.FromArgb(255, 255, 0);
                case EventStatusTypes.Doubtful:
                    return Color.FromArgb(255, 255, 0);
                case EventStatusTypes.Critical:
                    return Color.FromArgb(255, 0, 0);
                case EventStatusTypes.Evident:
                    return Color.FromArgb(255, 0, 0);
                case EventStatusTypes.NA:
                    return Color.FromArgb(0, 0, 255);
                case EventStatusTypes.Unreliable:
                    return Color.FromArgb(0, 0, 255);
            }
            // Reached for any value without a case, such as an integer cast to the enum outside
            // its declared members; the message names that value.
            throw new System.ArgumentException(string.Format("GUIHandBooks: Для типа статуса {0} отсутствует исполняемый код.", eventStatusType));
        }

        /// <summary>
        /// For each handled style both out colors are assigned before returning; any other style
        /// throws.
        /// </summary>
        public static void ColorsForTrendValueStyle(TrendValueStyles style, out Color text, out Color backgroud)
        {
            TrendValueStyles s = style;
            switch (style)
            {
                case TrendValueStyles.Undefined:
                    backgroud = Color.FromArgb(0, 0, 255);
                    text = Color.FromArgb(255, 255, 255);
                    return;
                case TrendValueStyles.Doubtful:
                    // Color.Empty means no background color is chosen; callers can test IsEmpty
                    // and keep their own default.
                    backgroud = Color.Empty;
                    text = Color.FromArgb(128, 64, 0);
                    return;
                case TrendValueStyles.Good:
                    backgroud = Color.Empty;
                    text = Color.FromArgb(0, 0, 0);
                    return;
                case TrendValueStyles.Warning:
                    backgroud = Color.FromArgb(255, 255, 0);
                    text = Color.FromArgb(0, 0, 0);
                    return;
                case TrendValueStyles.Alarm:
                    backgroud = Color.FromArgb(255, 0, 0);
                    text = Color.FromArgb(0, 0, 0);
                    return;
                default:
                    // An unhandled style value throws, so the caller never receives colors for it.
                    throw new ArgumentException("style = " + style);
            }
        }

    }
}
