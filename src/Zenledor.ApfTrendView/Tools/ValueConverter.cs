/*
 * Static helpers that turn managed values into the shapes two interop libraries expect. They turn
 * structures into raw bytes, strings into UTF-16 code-unit arrays and DateTime into a split
 * FILETIME. Button styles, font styles, units, label flags and pen styles become each library's
 * own enums or flag sets. The methods keep no state and do not call one another, so they can be
 * used in any order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using ASTD_TrendsView;
using SysaBex;
using _BTN_TEXT_STYLE = SysaBex._BTN_TEXT_STYLE;
using _FILETIME = ASTD_TrendsView._FILETIME;
using _LABEL_COMPOSITION = SysaBex._LABEL_COMPOSITION;

namespace Zenledor.ApfTrendView.Tools
  {
  internal class ValueConverter
    {
    /// <summary>
    /// Marshal.SizeOf gives the unmanaged layout size, which can differ from the managed one. The
    /// array is pinned so the GC cannot move it while StructureToPtr writes, and false is passed
    /// because the new buffer holds no earlier structure to free.
    /// </summary>
    public static byte[] ValueToMarshaledArray<T>(T value) where T : struct
      {
      byte[] unmanagedValue = new byte[Marshal.SizeOf(typeof(T))];
      var gch = GCHandle.Alloc(unmanagedValue, GCHandleType.Pinned);
      Marshal.StructureToPtr(value, gch.AddrOfPinnedObject(), false);
      gch.Free();
      return unmanagedValue;
      }

    public static ushort[] StringToUShortArray(string text, int size)
      {
      byte[] bytes = String.IsNullOrEmpty(text) ? new byte[0] : Encoding.Unicode.GetBytes(text);
      // Encoding.Unicode yields two bytes per char, and BlockCopy packs each byte pair into one
      // ushort. With size 0 the array gets one element per byte, so "AB" (4 bytes) becomes 'A',
      // 'B', 0, 0. A nonzero size below text.Length makes BlockCopy throw.
      var result = new ushort[size == 0 ? bytes.Length : size];
      Array.Clear(result, 0, result.Length);
      Buffer.BlockCopy(bytes, 0, result, 0, bytes.Length);
      return result;
      }

    public static _FILETIME DateTimeToFileTime(DateTime dateTime)
      {
      long lngFileTime;
      // SpecifyKind only relabels the value as UTC and does not shift it, so a local time passes
      // through unchanged. ToFileTimeUtc throws for times before the FILETIME epoch. The cast
      // keeps the low 32 bits and the shift the high 32, so 0x100000005 gives low 5 and high 1.
      lngFileTime = DateTime.SpecifyKind(dateTime, DateTimeKind.Utc).ToFileTimeUtc();
      return new _FILETIME
        {
          dwLowDateTime = (uint)lngFileTime,
          dwHighDateTime = (uint)(lngFileTime >> 32)
        };
      }

    public static String TimeRangeToString(KeyValuePair<DateTime, DateTime> range)
      {
      // Each DateTime is formatted with the current culture's default pattern.
      return String.Format("[{0} - {1}]", range.Key, range.Value);
      }

    public static eBtnTextStyle ApftvoButtonTextStyleToeBtnTextStyle(ApftvoButtonTextStyle style)
      {
      switch (style)
        {
        case ApftvoButtonTextStyle.Bottom:
          return eBtnTextStyle.TEXT_STYLE_BOTTOM;
        case ApftvoButtonTextStyle.Right:
          return eBtnTextStyle.TEXT_STYLE_RIGHT;
        default:
          return eBtnTextStyle.TEXT_STYLE_NONE;
        }
      }

    public static _BTN_TEXT_STYLE ApftvoButtonTextStyleTo_BTN_TEXT_STYLE(ApftvoButtonTextStyle style)
      {
      switch (style)
        {
        case ApftvoButtonTextStyle.Bottom:
          return _BTN_TEXT_STYLE.BTS_BOTTOM;
        case ApftvoButtonTextStyle.Right:
          return _BTN_TEXT_STYLE.BTS_RIGHT;
        default:
          return _BTN_TEXT_STYLE.BTS_NONE;
        }
      }

    /// <summary>
    /// Each style the font has adds its own flag on top of TEXT_STYLE_NORMAL, so a bold italic font
    /// yields NORMAL|ITALIC|BOLD.
    /// </summary>
    public static eFontStyle FontToeFontStyle(Font font)
      {
      eFontStyle flags = eFontStyle.TEXT_STYLE_NORMAL;
      if (font.Italic) { flags |= eFontStyle.TEXT_STYLE_ITALIC; }
      if (font.Bold) { flags |= eFontStyle.TEXT_STYLE_BOLD; }
      if (font.Strikeout) { flags |= eFontStyle.TEXT_STYLE_STRIKE_OUT; }
      if (font.Underline) { flags |= eFontStyle.TEXT_STYLE_UNDERLINE; }
      return flags;
      }

    public static tag_FONT_STYLE FontTotag_FONT_STYLE(Font font)
      {
      // Only italic and bold carry over here; strikeout and underline are dropped, and a regular
      // font gives 0.
      tag_FONT_STYLE flags = 0;
      if (font.Italic) { flags |= tag_FONT_STYLE._FONT_ITALYC; }
      if (font.Bold) { flags |= tag_FONT_STYLE._FONT_BOLD; }
      return flags;
      }

    public static EN_UNIT_TYPES_tag ApftvoFrequencyUnitsToEN_UNIT_TYPES_tag(ApftvoFrequencyUnits unit)
      {
      switch (unit)
        {
        case ApftvoFrequencyUnits.rpm:
          return EN_UNIT_TYPES_tag.EN_UNIT_TYPE_rpm;
        default:
          return EN_UNIT_TYPES_tag.EN_UNIT_TYPE_Hz;
        }
      }

    public static _LABEL_COMPOSITION LabelArgumentValueVisibilityTo_LABEL_COMPOSITION(bool argumentVisible, bool valueVisible)
      {
      _LABEL_COMPOSITION flags = 0;
      if (argumentVisible) { flags |= _LABEL_COMPOSITION.LABEL_ARGUMENT; }
      if (valueVisible) { flags |= _LABEL_COMPOSITION.LABEL_VALUE; }
      return flags;
      }

    public static int ApftvoPenStyleToePenStyle(ApftvoPenStyle style)
      {
      switch (style)
        {
        case ApftvoPenStyle.Dot:
          return 2; // PS_DOT
        case ApftvoPenStyle.Dash:
          return 1; // PS_DASH
        case ApftvoPenStyle.DashDot:
          return 3; // PS_DASHDOT
        case ApftvoPenStyle.DashDotDot:
          return 4; // PS_DASHDOTDOT
        default:
          return 0; // PS_SOLID
        }
      }

        /// <summary>
        /// Each element's m_Data is overwritten in place with m_Data/60, for example 1500 rpm
        /// becomes 25 Hz, and nothing is returned.
        /// </summary>
        public static void ConvertRpmFreqToHzFreq(ApftvTrendData[] freqArray)
        {
            for (int i = 0; i < freqArray.Length; i++)
            {
                freqArray[i].m_Data = freqArray[i].m_Data / (float)60;
            }
        }
    }
  }
