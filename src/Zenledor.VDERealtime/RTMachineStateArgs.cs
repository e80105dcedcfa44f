/*
 * Holds one MachineStateTypes value for event handlers; it is assigned once in the constructor and
 * exposed read-only through MachineState, never changing afterwards.
 */
using System;
using Zenledor.DomainObjects;
namespace Zenledor.VDERealtime
{
	public sealed class RTMachineStateArgs:EventArgs
	{
		#region data members
		private readonly MachineStateTypes m_State;
		#endregion

		#region constructors
		public RTMachineStateArgs(MachineStateTypes state)
		{
			m_State	=	state;
		}
		#endregion

		#region properties
		public MachineStateTypes MachineState
		{
			get
			{
				return m_State;
			}
		}
		#endregion
	}
}
