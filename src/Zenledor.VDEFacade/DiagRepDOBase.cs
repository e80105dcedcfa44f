/*
 * Serializable container holding an array of DiagRepDO reports, null until assigned.
 */
using System;

namespace Zenledor.VDEFacade
{
	[Serializable]
	public class DiagRepDOBase : BaseDO
	{
		private DiagRepDO [] m_DiagRepDO;

		public DiagRepDO [] DiagRepDO 
		{
			get
			{
				return m_DiagRepDO;
			}
            set
			{
				m_DiagRepDO = value;
			}
		}
	}
}
