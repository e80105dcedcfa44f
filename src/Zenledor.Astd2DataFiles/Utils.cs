/*
 * Date helpers shared by the file readers.
 */
using System;

namespace Zenledor.Astd2DataFiles
{
    internal class Utils
    {
        /// <summary>
        /// Builds a DateTime from the SYSTEMTIME fields and ignores wDayOfWeek. Out-of-range values
        /// make the DateTime constructor throw.
        /// </summary>
        internal static DateTime SystemTimeToDateTime(SystemTime systemTime) {
            return new DateTime(
                systemTime.wYear, systemTime.wMonth, systemTime.wDay, systemTime.wHour,
                systemTime.wMinute, systemTime.wSecond, systemTime.wMilliseconds);
        }

        /// <summary>
        /// Returns a new 1900-01-01 value on each call, used as the placeholder for an unset time.
        /// </summary>
        internal static DateTime EmptyDateTime { get { return new DateTime(1900, 1, 1); } }
    }
}
