using System;

namespace Zenledor.VDE
{
	///<summary>
	/// The event log's date filter as set in the filters dialog. A time type of 0 leaves that side
	/// of the range open; any other value bounds it by the date beside it.
	///</summary>
	internal class FilterStatus
	{
		public bool m_bDateTimeFilter;
		public int m_iStartTimeType;
		public DateTime m_dtStart = DateTime.Today;
		public int m_iEndTimeType;
		public DateTime m_dtEnd = DateTime.Today;
	}
}
