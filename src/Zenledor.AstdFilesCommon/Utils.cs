using System;
using Zenledor.DomainObjects;

namespace Zenledor.AstdFilesCommon
	{
	public class Utils
		{
		/// <summary>
		///    Konvertiert DateTime into SystemTime
		/// </summary>
		public static SystemTime DateTimeToSystemTime (DateTime dateTime)
			{
            SystemTime systemTime;
			systemTime.Year   = (ushort)dateTime.Year;
			systemTime.Month  = (ushort)dateTime.Month;
			// DayOfWeek counts from Sunday as 0, which is the same numbering SystemTime uses.
			systemTime.DayOfWeek = (ushort)dateTime.DayOfWeek;
			systemTime.Day   = (ushort)dateTime.Day;
            systemTime.Hour   = (ushort)dateTime.Hour;
			systemTime.Minute  = (ushort)dateTime.Minute;
			systemTime.Second  = (ushort)dateTime.Second;
			systemTime.Milliseconds = (ushort)dateTime.Millisecond;

			return (systemTime);
			}

		/// <summary>
		///    Konvertiert SystemTime into DateTime
		/// </summary>
		public static DateTime SystemTimeToDateTime (SystemTime systemTime)
			{
			DateTime dateTime =
				new DateTime(
					systemTime.Year,
					systemTime.Month,
					systemTime.Day,
					systemTime.Hour,
					systemTime.Minute,
					systemTime.Second,
					systemTime.Milliseconds);

			return (dateTime);
			}

		/// <summary>
		/// Marks an unset time; 1900-01-01 is used instead of DateTime.MinValue.
		/// </summary>
		public static readonly DateTime EmptyDateTime = new DateTime(1900, 1, 1);
		}
	}
