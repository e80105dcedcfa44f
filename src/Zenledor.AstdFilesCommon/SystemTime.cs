using System;
using System.Runtime.InteropServices;

namespace Zenledor.AstdFilesCommon
	{
	/// <summary>
	/// A date and time in the layout of the Win32 SYSTEMTIME structure: eight 16-bit fields,
	/// DayOfWeek counting from Sunday as 0.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct SystemTime
		{
		public ushort Year;
		public ushort Month;
		public ushort DayOfWeek;
		public ushort Day;
		public ushort Hour;
		public ushort Minute;
		public ushort Second;
		public ushort Milliseconds;
		}
	}
