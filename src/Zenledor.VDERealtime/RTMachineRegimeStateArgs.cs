/*
 * Packages one RTMachineRegimeStates value as EventArgs; the class is sealed and its field
 * readonly, so each instance reports a single unchanging regime state to handlers.
 */
using System;

namespace Zenledor.VDERealtime
{
	
	public sealed class RTMachineRegimeStateArgs:EventArgs
	{
		#region data members
		private readonly RTMachineRegimeStates m_RTRegimeState;
		#endregion

		#region constructors
		public RTMachineRegimeStateArgs(RTMachineRegimeStates rTMachineRegimeStates)
		{
			m_RTRegimeState		=	rTMachineRegimeStates;
		}
		#endregion

		#region properties
		public RTMachineRegimeStates RTRegimeState
		{
			get
			{
				return m_RTRegimeState;
			}
		}
		#endregion
	}
}
