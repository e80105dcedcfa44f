/*
 * Describes a time range for data analysis, either as fixed Begin and End values or as a range
 * relative to the current time, chosen by IntervalType. The Begin and End getters work the range
 * out on each call from DateTime.Now, UnitType and RecentUnitCount, using AddTimeUnits to step
 * whole units and GetPeriodBegin to snap back to the start of a calendar period. Setting Begin or
 * End switches the type to Interval. ReadXml and WriteXml handle a fixed element order in which
 * only the fields that the interval type needs appear.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Globalization;

namespace Zenledor.VDEConnectivity
{
	[Serializable]
	public class TimeIntervalForDataAnalysis: IXmlSerializable
	{
		/// <summary>
		/// Round-trip layout with seven fractional digits; it has no zone or DateTimeKind
		/// specifier, so that information is not written.
		/// </summary>
		private const string mc_FullDateTimeFormat = @"yyyy'-'MM'-'dd'T'HH':'mm':'ss'.'fffffff";

		private TimeIntervalForDataAnalysisTypes m_IntervalType;
		public TimeIntervalForDataAnalysisTypes IntervalType
		{
			get { return m_IntervalType; }
			set { m_IntervalType = value; }
		}

		/// <summary>
		/// Used only while IntervalType is Interval; for other types these stored values are kept
		/// but ignored by the getters.
		/// </summary>
		private DateTime m_Begin = new DateTime(1980, 01, 01);
		public DateTime Begin
		{
			get
			{
				switch (m_IntervalType)
				{
					case TimeIntervalForDataAnalysisTypes.AllData:
						return DateTime.MinValue;
					case TimeIntervalForDataAnalysisTypes.Interval:
						return m_Begin;
					case TimeIntervalForDataAnalysisTypes.Recent:
						// Steps back RecentUnitCount - 1 units and then snaps to the period start,
						// so the current partial unit counts as one. With Day units and a count of
						// 3, Begin is midnight two days before today; with a count of 1 the result
						// matches CurBegin.
						return GetPeriodBegin(
							AddTimeUnits(DateTime.Now, m_UnitType, -(m_RecentUnitCount - 1)),
							m_UnitType
							);
					case TimeIntervalForDataAnalysisTypes.CurBegin:
						return GetPeriodBegin(
							DateTime.Now,
							m_UnitType);
					case TimeIntervalForDataAnalysisTypes.PrevFull:
						// One unit back, then snapped, gives the start of the previous whole
						// period; with Month units it is the first day of last month at midnight.
						return GetPeriodBegin(
							AddTimeUnits(DateTime.Now, m_UnitType, -1),
							m_UnitType);
					default:
						return DateTime.MinValue;
				}
			}
			// Also switches the mode to Interval and pushes m_End forward if needed, so Begin
			// never ends up after End.
			set
			{
				m_Begin = value;
				m_IntervalType = TimeIntervalForDataAnalysisTypes.Interval;

				if (m_End < m_Begin)
				{
					m_End = m_Begin;
				}
			}
		}

		/// <summary>
		/// Defaults to the construction time, and that is the value End returns if only Begin is
		/// later set to an earlier time.
		/// </summary>
		private DateTime m_End = DateTime.Now;
		public DateTime End
		{
			get
			{
				switch (m_IntervalType)
				{
					case TimeIntervalForDataAnalysisTypes.AllData:
						return DateTime.MaxValue;
					case TimeIntervalForDataAnalysisTypes.Interval:
						return m_End;
					case TimeIntervalForDataAnalysisTypes.Recent:
						return DateTime.Now;
					case TimeIntervalForDataAnalysisTypes.CurBegin:
						return DateTime.Now;
					case TimeIntervalForDataAnalysisTypes.PrevFull:
						// Runs to one millisecond before the next period starts; for Month units
						// that is the last millisecond of the previous month.
						return AddTimeUnits(Begin, m_UnitType, 1).AddMilliseconds(-1);
					default:
						return DateTime.MaxValue;
				}
			}
			set
			{
				m_End = value;
				m_IntervalType = TimeIntervalForDataAnalysisTypes.Interval;

				if (m_Begin > m_End)
				{
					m_Begin = m_End;
				}
			}
		}

		private TimeIntervalUnitTypes m_UnitType = TimeIntervalUnitTypes.Day;
		public TimeIntervalUnitTypes UnitType
		{
			get { return m_UnitType; }
			set { m_UnitType = value; }
		}

		private ushort m_RecentUnitCount = 1;
		public ushort RecentUnitCount
		{
			get { return m_RecentUnitCount; }
			// Zero is rejected because the Recent calculation steps back count - 1 units and needs
			// at least the current unit.
			set
			{
				if (value == 0)
				{
					throw new ArgumentException(@"RecentUnitCount must be a positive integer.");
				}

				m_RecentUnitCount = value;
			}
		}

		private bool m_UseForAlarmsDisplay;
		public bool UseForAlarmsDisplay
		{
			get { return m_UseForAlarmsDisplay; }
			set { m_UseForAlarmsDisplay = value; }
		}

		public override string ToString()
		{
			// Begin and End are read separately, and each read can use its own DateTime.Now.
			return "(" + Begin.ToString() + "; " + End.ToString() + ")";
		}

		#region IXmlSerializable Members

		XmlSchema IXmlSerializable.GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Expects child elements in the exact order that WriteXml writes them, with nothing
		/// between them, and throws XmlException when a name does not match. The reader ends up
		/// after the closing element.
		/// </summary>
		void IXmlSerializable.ReadXml(XmlReader r)
		{
			r.MoveToContent();

			if (r.NodeType != XmlNodeType.Element || r.Name != @"TimeIntervalForDataAnalysis")
			{
				throw new XmlException(@"'TimeIntervalForDataAnalysis' node expected");
			}

			// IntervalType
			if (!r.Read() || r.NodeType != XmlNodeType.Element || r.Name != @"IntervalType")
			{
				throw new XmlException(@"'IntervalType' node expected");
			}
			// Setting the type first decides which child elements must follow.
			IntervalType = (TimeIntervalForDataAnalysisTypes)
				Enum.Parse(IntervalType.GetType(), r.ReadElementContentAsString());

			switch (IntervalType)
			{
				case TimeIntervalForDataAnalysisTypes.Interval:
					{
						// Begin
						if (r.NodeType != XmlNodeType.Element || r.Name != @"Begin")
						{
							throw new XmlException(@"'Begin' node expected");
						}
						// Begin goes through its setter before End, so the End setter runs last
						// and the pair is re-checked in that order.
						Begin = DateTime.Parse(r.ReadElementContentAsString());

						// End
						if (r.NodeType != XmlNodeType.Element || r.Name != @"End")
						{
							throw new XmlException(@"'End' node expected");
						}
						End = DateTime.Parse(r.ReadElementContentAsString());
						break;
					}
				case TimeIntervalForDataAnalysisTypes.Recent:
					{
						// UnitType
						if (r.NodeType != XmlNodeType.Element || r.Name != @"UnitType")
						{
							throw new XmlException(@"'UnitType' node expected");
						}
						UnitType = (TimeIntervalUnitTypes)
							Enum.Parse(UnitType.GetType(), r.ReadElementContentAsString());

						// RecentUnitCount
						if (r.NodeType != XmlNodeType.Element || r.Name != @"RecentUnitCount")
						{
							throw new XmlException(@"'RecentUnitCount' node expected");
						}
						// A value of 0 makes the RecentUnitCount setter throw ArgumentException.
						RecentUnitCount = (ushort)r.ReadElementContentAsInt();

						break;
					}
				case TimeIntervalForDataAnalysisTypes.CurBegin:
				case TimeIntervalForDataAnalysisTypes.PrevFull:
					{
						// UnitType
						if (r.NodeType != XmlNodeType.Element || r.Name != @"UnitType")
						{
							throw new XmlException(@"'UnitType' node expected");
						}
						UnitType = (TimeIntervalUnitTypes)
							Enum.Parse(UnitType.GetType(), r.ReadElementContentAsString());
						break;
					}
				case TimeIntervalForDataAnalysisTypes.AllData:
					{
						// Nothing to read
						break;
					}
			}

			// UseForAlarmsDisplay
			if (r.NodeType != XmlNodeType.Element || r.Name != @"UseForAlarmsDisplay")
			{
				throw new XmlException(@"'UseForAlarmsDisplay' node expected");
			}
			m_UseForAlarmsDisplay = bool.Parse(r.ReadElementContentAsString());

			r.ReadEndElement(); // TimeIntervalForDataAnalysis
		}

		void IXmlSerializable.WriteXml(XmlWriter w)
		{
			w.WriteStartElement(@"TimeIntervalForDataAnalysis");

			// IntervalType
			w.WriteElementString(@"IntervalType", IntervalType.ToString());

			switch (IntervalType)
			{
				case TimeIntervalForDataAnalysisTypes.Interval:
					{
						// Begin
						w.WriteElementString(@"Begin", Begin.ToString(mc_FullDateTimeFormat));
						// End
						w.WriteElementString(@"End", End.ToString(mc_FullDateTimeFormat));
						break;
					}
				case TimeIntervalForDataAnalysisTypes.Recent:
					{
						// UnitType
						w.WriteElementString(@"UnitType", UnitType.ToString());
						// RecentUnitCount
						w.WriteElementString(@"RecentUnitCount", RecentUnitCount.ToString());
						break;
					}
				case TimeIntervalForDataAnalysisTypes.CurBegin:
				case TimeIntervalForDataAnalysisTypes.PrevFull:
					{
						// UnitType
						w.WriteElementString(@"UnitType", UnitType.ToString());
						break;
					}
				case TimeIntervalForDataAnalysisTypes.AllData:
					{
						// Nothing to write
						break;
					}
			}

			// UseForAlarmsDisplay
			w.WriteElementString(@"UseForAlarmsDisplay", m_UseForAlarmsDisplay.ToString());

			w.WriteEndElement(); // TimeIntervalForDataAnalysis
		}

		#endregion

		/// <summary>
		/// Gives the 1-based place of a day within the week of the current culture. With Monday as
		/// the first day, Wednesday is 2 - 1 = 1, plus 1 = 3, and Sunday is 0 - 1 = -1, which wraps
		/// to 6 and becomes 7.
		/// </summary>
		private static int DayOfWeekOrderNumber(DayOfWeek day)
		{
			DayOfWeek firstDayOfWeek = DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek;
			int res = (int)day - (int)firstDayOfWeek;
			if (res < 0)
				res += 7;
			res++;
			return res;
		}

		/// <summary>
		/// Week and TenDays are whole-day multiples, while Month, Quarter and Year use calendar
		/// arithmetic, where AddMonths clamps the day to the length of the target month. Unknown
		/// unit types return the input unchanged.
		/// </summary>
		private static DateTime AddTimeUnits(DateTime dateTime, TimeIntervalUnitTypes unitType, int unitCount)
		{
			switch (unitType)
			{
				case TimeIntervalUnitTypes.Second:
					return dateTime.AddSeconds(unitCount);
				case TimeIntervalUnitTypes.Minute:
					return dateTime.AddMinutes(unitCount);
				case TimeIntervalUnitTypes.Hour:
					return dateTime.AddHours(unitCount);
				case TimeIntervalUnitTypes.Day:
					return dateTime.AddDays(unitCount);
				case TimeIntervalUnitTypes.Week:
					return dateTime.AddDays(unitCount * 7);
				case TimeIntervalUnitTypes.TenDays:
					return dateTime.AddDays(unitCount * 10);
				case TimeIntervalUnitTypes.Month:
					return dateTime.AddMonths(unitCount);
				case TimeIntervalUnitTypes.Quarter:
					return dateTime.AddMonths(unitCount * 3);
				case TimeIntervalUnitTypes.Year:
					return dateTime.AddYears(unitCount);
				default:
					return dateTime;
			}
		}

		/// <summary>
		/// Snaps a time back to the start of the calendar period that contains it. For Day and
		/// longer units the time of day is cleared completely; for Hour, Minute and Second only the
		/// listed fields are cleared, so ticks below a millisecond stay.
		/// </summary>
		private static DateTime GetPeriodBegin(DateTime aTimeInPeriod, TimeIntervalUnitTypes periodType)
		{
			DateTime periodBegin = aTimeInPeriod;

			switch (periodType)
			{
				case TimeIntervalUnitTypes.Year:
					periodBegin = periodBegin.AddDays(-(periodBegin.DayOfYear - 1));
					periodBegin = periodBegin.Subtract(periodBegin.TimeOfDay);
					break;
				case TimeIntervalUnitTypes.Quarter:
					// Moves to the first month of the quarter; month 8 gives (8 - 1) % 3 = 1,
					// which goes back to month 7.
					periodBegin = periodBegin.AddMonths(-((periodBegin.Month - 1) % 3));
					periodBegin = periodBegin.AddDays(-(periodBegin.Day - 1));
					periodBegin = periodBegin.Subtract(periodBegin.TimeOfDay);
					break;
				case TimeIntervalUnitTypes.Month:
					periodBegin = periodBegin.AddDays(-(periodBegin.Day - 1));
					periodBegin = periodBegin.Subtract(periodBegin.TimeOfDay);
					break;
				case TimeIntervalUnitTypes.TenDays:
					// Day 25 gives 24 % 10 = 4, which goes back to day 21; day 31 gives 30 % 10 =
					// 0, so it starts its own one-day period.
					periodBegin = periodBegin.AddDays(-((periodBegin.Day - 1) % 10));
					periodBegin = periodBegin.Subtract(periodBegin.TimeOfDay);
					break;
				case TimeIntervalUnitTypes.Week:
					// The week start follows the current culture through DayOfWeekOrderNumber, so
					// the result changes with culture settings.
					periodBegin = periodBegin.AddDays(-(DayOfWeekOrderNumber(periodBegin.DayOfWeek) - 1));
					periodBegin = periodBegin.Subtract(periodBegin.TimeOfDay);
					break;
				case TimeIntervalUnitTypes.Day:
					periodBegin = periodBegin.Subtract(periodBegin.TimeOfDay);
					break;
				case TimeIntervalUnitTypes.Hour:
					periodBegin = periodBegin.AddMinutes(-periodBegin.Minute);
					periodBegin = periodBegin.AddSeconds(-periodBegin.Second);
					periodBegin = periodBegin.AddMilliseconds(-periodBegin.Millisecond);
					break;
				case TimeIntervalUnitTypes.Minute:
					periodBegin = periodBegin.AddSeconds(-periodBegin.Second);
					periodBegin = periodBegin.AddMilliseconds(-periodBegin.Millisecond);
					break;
				case TimeIntervalUnitTypes.Second:
					periodBegin = periodBegin.AddMilliseconds(-periodBegin.Millisecond);
					break;
				default:
					break;
			}

			return periodBegin;
		}
	}
}
