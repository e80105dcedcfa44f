/*
 * Holds the first and last times of the file's data. Both start as Utils.EmptyDateTime, a
 * 1900-01-01 placeholder, and keep it until internal code assigns them through the setters.
 */
using System;
using Zenledor.AstdFilesCommon;

namespace Zenledor.Astd2DataFiles
{
	/// <summary>
	/// Summary description for TimeData.
	/// </summary>
	internal class TimeData : TndBBObjectBase, ITimeData
	{
		DateTime m_FirstTime;
		DateTime m_LastTime;
		internal TimeData(Astd2TndBBFilesBase file)
			:base(file)
		{
			m_FirstTime = Utils.EmptyDateTime;
			m_LastTime = Utils.EmptyDateTime;
		}
		public DateTime FirstTime
		{
			get { return m_FirstTime; }
			internal set { m_FirstTime=value; }
		}

		public DateTime LastTime
		{
			get { return m_LastTime; }
			internal set { m_LastTime=value; }
		}
	}
}
