/*
 * Serializable entry in a machine's state history: the time of the entry with the state's numeric
 * id and name, held as plain properties and collected in DiagRepMachineDO.DiagRepMachineState.
 */
using System;
using Zenledor.DomainObjects;
using Zenledor.ASTDCommonInterfaces;

namespace Zenledor.VDEFacade
{
	[Serializable]
	public class DiagRepMachineStateDO : BaseDO
	{
		private DateTime m_DateTime;
		private int m_StateId;
		private string m_StateName;

		#region Properties
		public DateTime DateTime 
		{
			get
			{
				return m_DateTime;
			}
			set
			{
				m_DateTime = value;
			}
		}
		public int StateId 
		{
			get
			{
				return m_StateId;
			}
			set
			{
				m_StateId = value;
			}
		}
		public string StateName 
		{
			get
			{
				return m_StateName;
			}
			set
			{
				m_StateName = value;
			}
		}
		#endregion
	}
}
