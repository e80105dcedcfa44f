/*
 * Converts between DateTime and a SystemTime struct of eight ushort fields, the layout TndBBStream
 * reads and writes. It also supplies the EmptyDateTime sentinel used as the initial time of
 * records and time data.
 */
using Astd3DataFileLib;
using Zenledor.AstdFilesCommon;
using Zenledor.DomainObjects;

namespace Zenledor.Astd3DataFiles
{
	internal struct SystemTime
	{
		public ushort wYear;     
		public ushort wMonth;     
		public ushort wDayOfWeek;     
		public ushort wDay;     
		public ushort wHour;     
		public ushort wMinute;     
		public ushort wSecond;     
		public ushort wMilliseconds;     
	}

	internal partial class Utils
	{
		internal static SystemTime DateTimeToSystemTyme(System.DateTime dateTime)
		{
			SystemTime systemTime;

			systemTime.wYear	= (ushort)dateTime.Year;
			systemTime.wMonth	= (ushort)dateTime.Month;
			// DayOfWeek counts from Sunday as 0, so a Wednesday stores 3.
			systemTime.wDayOfWeek = (ushort)dateTime.DayOfWeek;
			systemTime.wDay	= (ushort)dateTime.Day;
			systemTime.wHour	= (ushort)dateTime.Hour;
			systemTime.wMinute	= (ushort)dateTime.Minute;
			systemTime.wSecond	= (ushort)dateTime.Second;
			// Sub-millisecond ticks are dropped, so a round trip through SystemTime loses them.
			systemTime.wMilliseconds = (ushort)dateTime.Millisecond;
			return systemTime;
		}

		internal static System.DateTime SystemTymeToDateTime(SystemTime systemTime)
		{
			// wDayOfWeek is ignored; out-of-range fields, such as month 0 from an unset struct,
			// make the DateTime constructor throw.
			System.DateTime dateTime = new System.DateTime(systemTime.wYear,
						systemTime.wMonth,
						systemTime.wDay,
						systemTime.wHour,
						systemTime.wMinute,
						systemTime.wSecond,
						systemTime.wMilliseconds);
			return dateTime;
		}

		internal static System.DateTime EmptyDateTime
		{
			get
			{
				return new System.DateTime(1900, 1, 1); 
			}
		}
	}

	internal struct RelBandRawData
    {
		internal ushort					TachoChannelNumber;
		internal RelBandProperties		RelBandProperties;
    }
}
