/*
 * A sequential-layout struct of eight 16-bit fields in the Win32 SYSTEMTIME order, converted by
 * Utils.SystemTimeToDateTime.
 */
using System;
using System.Runtime.InteropServices;
using Astd3DataFileLib;

namespace Zenledor.Astd2DataFiles
{
	[StructLayout(LayoutKind.Sequential)]
		struct SystemTime
	{
		public UInt16 wYear;
		public UInt16 wMonth;
		public UInt16 wDayOfWeek;
		public UInt16 wDay;
		public UInt16 wHour;
		public UInt16 wMinute;
		public UInt16 wSecond;
		public UInt16 wMilliseconds;
	}
}
