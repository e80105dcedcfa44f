/*
 * Serializable report record for one organization, plant and workshop over a date range, with the
 * machines it covers. Each of the three levels is kept as a code, a name and a Guid id. All of
 * them are exposed as plain properties with no checks or change marking, and DiagRepMachine holds
 * the per-machine entries.
 */
using System;
using Zenledor.DomainObjects;
using Zenledor.ASTDCommonInterfaces;

namespace Zenledor.VDEFacade
{
	[Serializable]
	public class DiagRepDO : BaseDO
	{
		/// <summary>
		/// Identifies the report itself, apart from the ids of the organization, plant and workshop
		/// below.
		/// </summary>
		private Guid m_ReportId;
		
		private int m_OrganizationCode;
		private string m_OrganizationName;
		private Guid m_OrganizationId;

		private int m_PlantCode;
		private string m_PlantName;
		private Guid m_PlantId;
		
		private int m_WorkShopCode;
		private string m_WorkShopName;
		private Guid m_WorkShopId;

		/// <summary>
		/// Period the report covers; the setters do not check that DateFrom is not later than
		/// DateTo.
		/// </summary>
		private DateTime m_DateFrom;
		private DateTime m_DateTo;
		private DateTime m_UpdateDate;

		/// <summary>
		/// Starts null, so an unfilled report has no machine array at all rather than an empty one.
		/// </summary>
		private DiagRepMachineDO [] m_DiagRepMachine;

		#region Properties
		public int OrganizationCode 
		{
			get
			{
				return m_OrganizationCode;
			}
			set
			{
				m_OrganizationCode = value;
			}
		}
		
		public string OrganizationName  
		{
			get
			{
				return m_OrganizationName;
			}
			set
			{
				m_OrganizationName = value;
			}
		}

		public int PlantCode 
		{
			get
			{
				return m_PlantCode;
			}
			set
			{
				m_PlantCode = value;
			}
		}
		
		public string PlantName 
		{
			get
			{
				return m_PlantName;
			}
			set
			{
				m_PlantName = value;
			}
		}
		
		public int WorkShopCode 
		{
			get
			{
				return m_WorkShopCode;
			}
			set
			{
				m_WorkShopCode = value;
			}
		}
		
		public string WorkShopName  
		{
			get
			{
				return m_WorkShopName;
			}
			set
			{
				m_WorkShopName = value;
			}
		}

		public DateTime DateFrom 
		{
			get
			{
				return m_DateFrom;
			}
			set
			{
				m_DateFrom = value;
			}
		}
		
		public DateTime DateTo 
		{
			get
			{
				return m_DateTo;
			}
			set
			{
				m_DateTo = value;
			}
		}

		public DateTime UpdateDate 
		{
			get
			{
				return m_UpdateDate;
			}
			set
			{
				m_UpdateDate = value;
			}
		}

		/// <summary>
		/// Returns the array itself, so changes to its elements are seen through this report.
		/// </summary>
		public DiagRepMachineDO [] DiagRepMachine 
		{
			get
			{
				return m_DiagRepMachine;
			}
			set
			{
				m_DiagRepMachine = value;
			}
		}
		public Guid ReportId 
		{
			get
			{
				return m_ReportId;
			}
			set
			{
				m_ReportId = value;
			}
		}

		public Guid OrganizationId 
		{
			get
			{
				return m_OrganizationId;
			}
			set
			{
				m_OrganizationId = value;
			}
		}
		public Guid PlantId 
		{
			get
			{
				return m_PlantId;
			}
			set
			{
				m_PlantId = value;
			}
		}
		public Guid WorkShopId 
		{
			get
			{
				return m_WorkShopId;
			}
			set
			{
				m_WorkShopId = value;
			}
		}

		#endregion


	}
}
