/*
 * Holds a first and last time, both starting at the Utils.EmptyDateTime sentinel; the setters are
 * internal and run CheckModify before storing.
 */
using System;
using Zenledor.AstdFilesCommon;

namespace Zenledor.Astd3DataFiles
{
	internal class TimeData : TndBBObjectBase, ITimeData
	{
		private DateTime m_FirstTime;
		private DateTime m_LastTime;

		internal TimeData(Astd3TndBBFilesBase file)
            : base(file)
		{
			m_FirstTime	= Utils.EmptyDateTime;
			m_LastTime	= Utils.EmptyDateTime;
		}

		public DateTime FirstTime
		{
			get
			{
				return m_FirstTime;
			}
			internal set
			{
				CheckModify();
				m_FirstTime = value;
			}
		}

		public DateTime LastTime
		{
			get
			{
				return m_LastTime;
			}
			internal set
			{
				CheckModify();
				m_LastTime = value;
			}
		}
	}
}
