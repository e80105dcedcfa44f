/*
 * Serializable data object derived from BaseDO that holds the time of a fast trend inspection and
 * the machine regime. The regime starts as MachineRegimeTypes.Unknown until it is set.
 */
using System;

using Zenledor.VDEFacade;
using Zenledor.DomainObjects;

namespace Zenledor.VDEConnectivity
{
	[Serializable]
	public class FastTrendInspectionInfoDO : BaseDO
	{
		#region Construction

		public FastTrendInspectionInfoDO()
		{
		}

		#endregion 

		#region Public Properties

		public DateTime TrendDateTime
		{
			set { m_TrendDateTime = value; }
			get { return m_TrendDateTime; }
		}

		public MachineRegimeTypes MachineRegime
		{
			set { m_MachineRegime = value; }
			get { return m_MachineRegime; }
		}

		#endregion

		#region Private Data Members

		private DateTime m_TrendDateTime;
		private MachineRegimeTypes m_MachineRegime = MachineRegimeTypes.Unknown;

		#endregion 
	}
}
