using System;

namespace Zenledor.VDE
{
	///<summary>
	/// The time span of the events in the log, which bounds the dates the filters dialog offers.
	///</summary>
	internal class FilterRestrictions
	{
		private DateTime m_MinEventTime = DateTime.Today;
		private DateTime m_MaxEventTime = DateTime.Today;

		public DateTime MinEventTime
		{
			get { return m_MinEventTime; }
			set { m_MinEventTime = value; }
		}

		public DateTime MaxEventTime
		{
			get { return m_MaxEventTime; }
			set { m_MaxEventTime = value; }
		}
	}
}
