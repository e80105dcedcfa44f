/*
 * Serializable entry in a machine's regime history: the time of the entry with the regime's
 * numeric id and display name, held as plain properties and collected in
 * DiagRepMachineDO.DiagRepMachineRegime.
 */
using System;
using Zenledor.DomainObjects;
using Zenledor.ASTDCommonInterfaces;
namespace Zenledor.VDEFacade
{
	[Serializable]
	public class DiagRepMachineRegimeDO : BaseDO
	{
		private DateTime m_DateTime;
		private int m_RegimeId;
		private string m_RegimeName;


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
	
		public int RegimeId 
		{
			get
			{
				return m_RegimeId;
			}
			set
			{
				m_RegimeId = value;
			}
		}
		public string RegimeName 
		{
			get
			{
				return m_RegimeName;
			}
			set
			{
				m_RegimeName = value;
			}
		}


		#endregion
	}
}
