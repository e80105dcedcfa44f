/*
 * Serializable filter for diagnostic report queries: a node type and id, a time range, an
 * only-actual-setpoint flag and a last-24-hours switch. When Last24Hours is set, the range getters
 * ignore the stored dates and compute a window ending now.
 */
using System;
using Zenledor.DomainObjects;


namespace Zenledor.VDEFacade
{
	[Serializable]
	public class DiagRepFilterDO
	{
		private int m_NodeType;
		private Guid m_NodeId;
		private DateTime m_DateTimeFrom;
		private DateTime m_DateTimeTo;
		private bool m_OnlyActualSetpoint;
		private bool m_Last24Hours;

		#region Properties

		public DateTime DateTimeFrom 
		{
			get
			{
				if(m_Last24Hours)
				{
					// Reads the clock through DateTimeTo: at 10:00 this gives 10:00 the day
					// before, and a separate DateTimeTo read afterwards returns a slightly later
					// time.
					return DateTimeTo.Subtract(new TimeSpan(24,0,0));
				}
				else
				{
					return m_DateTimeFrom;
				}
			}
			set
			{
				m_DateTimeFrom = value;
			}
		}

		public DateTime DateTimeTo
		{
			get
			{
				if(m_Last24Hours)
				{
					return DateTime.Now;
				}
				else
				{
					return m_DateTimeTo;
				}
			}
			set
			{
				m_DateTimeTo = value;
			}
		}

		public bool OnlyActualSetpoint 
		{
			get
			{
				return m_OnlyActualSetpoint;
			}
			set
			{
				m_OnlyActualSetpoint = value;
			}
		}

		public Guid NodeId 
		{
			get
			{
				return m_NodeId;
			}
			set
			{
				m_NodeId = value;
			}
		}


		public bool Last24Hours 
		{
			get
			{
				return m_Last24Hours;
			}
			set
			{
				m_Last24Hours = value;
			}
		}
		
		#region NodeType property

		public InspRepNodeType NodeType 
		{
			get 
			{
				// Stored as an int and turned back into InspRepNodeType through
				// EnumerationConverter on every read.
				return (InspRepNodeType) EnumerationConverter.ConvertToEnumValue(typeof(InspRepNodeType), m_NodeType);
			}
			set 
			{
				m_NodeType = (int) value; 
			}
		}

		#endregion

		#endregion
	}
}
