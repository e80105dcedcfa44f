/*
 * Serializable report entry for one machine. It holds the identity (Guid id, code, name, model),
 * alarm and warning flags, run hours, and a recommendation as both id and text. It also carries
 * two time-stamped histories, one of regimes and one of states. All members are plain get/set
 * properties with no validation or change marking.
 */
using System;
using Zenledor.DomainObjects;
using Zenledor.ASTDCommonInterfaces;

namespace Zenledor.VDEFacade
{
	[Serializable]
	public class DiagRepMachineDO : BaseDO
	{
		private Guid m_MachineId;
		private int m_MachineCode;
		private string m_MachineName;
        private string m_MachineModel;

		/// <summary>
		/// Alarm and Warning are independent flags; nothing here stops both being true.
		/// </summary>
		private bool m_Alarm;

		private bool m_Warning;
		
		private int m_RunHours;
		/// <summary>
		/// The recommendation id and its text are stored separately and are not kept in step by
		/// this class.
		/// </summary>
		private int m_RecomendationId;
		private string m_Recomendation;

		/// <summary>
		/// Arrays of regime and state entries, each carrying its own DateTime; both are null until
		/// assigned and no ordering is enforced.
		/// </summary>
		private DiagRepMachineRegimeDO [] m_DiagRepMachineRegime;
		private DiagRepMachineStateDO [] m_DiagRepMachineState;

		#region Properties
		public Guid  MachineId 
		{
			get
			{
				return m_MachineId;
			}
			set
			{
				m_MachineId = value;
			}
		}

		public int MachineCode 
		{
			get
			{
				return m_MachineCode;
			}
			set
			{
				m_MachineCode = value;
			}
		}
		public string MachineName 
		{
			get
			{
				return m_MachineName;
			}
			set
			{
				m_MachineName = value;
			}
		}


		public bool Alarm 
		{
			get
			{
				return m_Alarm;
			}
			set
			{
				m_Alarm = value;
			}
		}

		public bool Warning 
		{
			get
			{
				return m_Warning;
			}
			set
			{
				m_Warning = value;
			}
		}

		public int RunHours 
		{
			get
			{
				return m_RunHours;
			}
			set
			{
				m_RunHours = value;
			}
		}

		public int RecomendationId 
		{
			get
			{
				return m_RecomendationId;
			}
			set
			{
				m_RecomendationId = value;
			}
		}


		public DiagRepMachineRegimeDO [] DiagRepMachineRegime 
		{
			get
			{
				return m_DiagRepMachineRegime;
			}
			set
			{
				m_DiagRepMachineRegime = value;
			}
		}

		public DiagRepMachineStateDO [] DiagRepMachineState 
		{
			get
			{
				return m_DiagRepMachineState;
			}
			set
			{
				m_DiagRepMachineState = value;
			}
		}
		public string Recomendation 
		{
			get
			{
				return m_Recomendation;
			}
			set
			{
				m_Recomendation = value;
			}
		}


        public string MachineModel
        {
            get
            {
                return m_MachineModel;
            }
            set
            {
                m_MachineModel = value;
            }
        }
		#endregion

	}
}
