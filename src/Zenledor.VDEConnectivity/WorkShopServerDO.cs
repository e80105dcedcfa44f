/*
 * Data object wrapping a WorkshopServer properties instance, whose change flags also count changes
 * made inside that instance.
 */
using System;
using Zenledor.VDEFacade;

namespace Zenledor.VDEConnectivity
{
	[Serializable]
	public class WorkShopServerDO : BaseDO
	{
		public WorkShopServerDO()
		{		}

		private DomainObjects.WorkshopServer m_Properties = new DomainObjects.WorkshopServer();
		public DomainObjects.WorkshopServer Properties 
		{
			get{ return m_Properties; }
			// Replacing the whole instance sets both inherited flags, so both properties then
			// report true even if the new instance reports no changes.
			set	
			{
				m_Properties = value; 
				m_IsChanged = true;
				m_IsGlobalChanged = true;
			}
		}
		public override bool IsChanged 
		{
			get 
			{ 
				return m_Properties.IsChanged || m_IsChanged; 
			}
		}
		public override bool IsGlobalChanged 
		{
			get 
			{ 
				return m_Properties.IsChanged || m_IsGlobalChanged; 
			}
		}
	}
}
