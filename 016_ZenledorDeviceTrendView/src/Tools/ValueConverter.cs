using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using ASTD_TrendsView;
using SysaBex;
using _FILETIME = ASTD_TrendsView._FILETIME;

namespace Zenledor.DeviceTrendView.Tools
{
    /// <summary>
    /// Conversions between the trend view's own values and the forms the embedded components take.
    /// </summary>
    internal static class ValueConverter
    {
        /// <summary>
        /// The unmanaged byte layout of value.
        /// </summary>
        public static byte[] ValueToMarshaledArray<T>(T value) where T : struct
        {
            byte[] unmanagedValue = new byte[Marshal.SizeOf(typeof(T))];
            GCHandle gch = GCHandle.Alloc(unmanagedValue, GCHandleType.Pinned);
            try
            {
                Marshal.StructureToPtr(value, gch.AddrOfPinnedObject(), false);
            }
            finally
            {
                gch.Free();
            }
            return unmanagedValue;
        }

        /// <summary>
        /// The text as UTF-16 units in a zero-filled array of size units (of the text's length when
        /// size is 0); a longer text is cut to size units.
        /// </summary>
        public static ushort[] StringToUShortArray(string text, int size)
        {
            byte[] bytes = String.IsNullOrEmpty(text) ? new byte[0] : Encoding.Unicode.GetBytes(text);
            ushort[] result = new ushort[size == 0 ? bytes.Length / 2 : size];
            Buffer.BlockCopy(bytes, 0, result, 0, Math.Min(bytes.Length, result.Length * 2));
            return result;
        }

        /// <summary>
        /// The time is taken as it stands (as UTC, no local shift) and split into the FILETIME
        /// halves.
        /// </summary>
        public static _FILETIME DateTimeToFileTime(DateTime dateTime)
        {
            long fileTime = DateTime.SpecifyKind(dateTime, DateTimeKind.Utc).ToFileTimeUtc();
            _FILETIME result;
            result.dwLowDateTime = (uint)fileTime;
            result.dwHighDateTime = (uint)(fileTime >> 32);
            return result;
        }

        public static String TimeRangeToString(KeyValuePair<DateTime, DateTime> range)
        {
            return String.Format("[{0} - {1}]", range.Key, range.Value);
        }

        public static eBtnTextStyle DtvoButtonTextStyleToeBtnTextStyle(DtvoButtonTextStyle style)
        {
            switch (style)
            {
                case DtvoButtonTextStyle.Bottom:
                    return eBtnTextStyle.TEXT_STYLE_BOTTOM;
                case DtvoButtonTextStyle.Right:
                    return eBtnTextStyle.TEXT_STYLE_RIGHT;
                default:
                    return eBtnTextStyle.TEXT_STYLE_NONE;
            }
        }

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

        public static eFontStyle FontToeFontStyle(Font font)
        {
            eFontStyle flags = eFontStyle.TEXT_STYLE_NORMAL;
            if (font.Italic) flags |= eFontStyle.TEXT_STYLE_ITALIC;
            if (font.Bold) flags |= eFontStyle.TEXT_STYLE_BOLD;
            if (font.Strikeout) flags |= eFontStyle.TEXT_STYLE_STRIKE_OUT;
            if (font.Underline) flags |= eFontStyle.TEXT_STYLE_UNDERLINE;
            return flags;
        }

        /// <summary>
        /// The track view knows bold and italic only; a regular font gives no bit.
        /// </summary>
        public static tag_FONT_STYLE FontTotag_FONT_STYLE(Font font)
        {
            tag_FONT_STYLE flags = 0;
            if (font.Italic) flags |= tag_FONT_STYLE._FONT_ITALYC;
            if (font.Bold) flags |= tag_FONT_STYLE._FONT_BOLD;
            return flags;
        }

        public static EN_UNIT_TYPES_tag DtvoFrequencyUnitsToEN_UNIT_TYPES_tag(DtvoFrequencyUnits unit)
        {
            switch (unit)
            {
                case DtvoFrequencyUnits.rpm:
                    return EN_UNIT_TYPES_tag.EN_UNIT_TYPE_rpm;
                default:
                    return EN_UNIT_TYPES_tag.EN_UNIT_TYPE_Hz;
            }
        }

        /// <summary>
        /// Labels show the value, the argument, both or (0) neither.
        /// </summary>
        public static _LABEL_COMPOSITION LabelArgumentValueVisibilityTo_LABEL_COMPOSITION(bool argumentVisible, bool valueVisible)
        {
            _LABEL_COMPOSITION flags = 0;
            if (argumentVisible) flags |= _LABEL_COMPOSITION.LABEL_ARGUMENT;
            if (valueVisible) flags |= _LABEL_COMPOSITION.LABEL_VALUE;
            return flags;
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
                default:
                    return 0; // PS_SOLID
            }
        }

        /// <summary>
        /// Converts in place from revolutions per minute to hertz (divides by 60).
        /// </summary>
        public static void ConvertRpmFreqToHzFreq(DtvTrendData[] freqArray)
        {
            for (int i = 0; i < freqArray.Length; i++)
                freqArray[i].m_Data = freqArray[i].m_Data / 60f;
        }
    }
}
