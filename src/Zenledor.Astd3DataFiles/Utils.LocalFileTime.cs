/*
 * Converts a DateTime into a file-time count that encodes the local wall-clock reading rather than
 * the UTC instant.
 */
using System;

namespace Zenledor.Astd3DataFiles
{
    partial class Utils
    {
        static internal Int64 ToLocalFileTime(DateTime dateTime)
        {
            DateTime dt;
            Int64 lft = 0;
            switch (dateTime.Kind)
            {
                case DateTimeKind.Utc:
                    // UTC input is first moved to local time and then relabelled as UTC, so
                    // ToFileTimeUtc does not shift it back. For example, 12:00 UTC at UTC+3
                    // becomes 15:00, and the file time of 15:00 is returned.
                    dt = DateTime.SpecifyKind(dateTime.ToLocalTime(), DateTimeKind.Utc);
                    lft = dt.ToFileTimeUtc();
                    break;
                case DateTimeKind.Unspecified:
                case DateTimeKind.Local:
                    // The wall-clock value is used unchanged, with no time-zone shift.
                    dt = DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
                    lft = dt.ToFileTimeUtc();
                    break;
            }
           
            return lft;
        }

    }
}
