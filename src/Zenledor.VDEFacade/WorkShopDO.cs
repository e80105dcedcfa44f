/*
 * Wraps a WorkShop property set as a BaseDO. The object counts as changed when its properties
 * report a change or when a new property set has been assigned.
 */
using System;
using Zenledor.DomainObjects;

namespace Zenledor.VDEFacade
{
	[Serializable]
	public class WorkShopDO : BaseDO  // serializable 
	{
        private Zenledor.DomainObjects.WorkShop m_Properties = new WorkShop();
		
		public override bool IsChanged
		{
			get{return ((Description)m_Properties).IsChanged || m_IsChanged;}   // cпецифическое свойство проперти IsChanged
		}
		public override bool IsGlobalChanged
		{
			get{return ((Description)m_Properties).IsChanged || m_IsGlobalChanged;}   
		}

        public WorkShop Properties
		{
			get	{	return	m_Properties;}
			set
			{
				m_Properties = value;
				m_IsChanged = true;
				m_IsGlobalChanged = true;
			}
		}
    }

}
