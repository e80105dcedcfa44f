/*
 * Wraps one RTMachineConnectionStates value as EventArgs so it can travel with an event; the value
 * is fixed when the instance is constructed.
 */
using System;
namespace Zenledor.VDERealtime
{
	public sealed class RTMachineConnectionStateArgs:EventArgs
	{
		#region data members
		private readonly RTMachineConnectionStates m_State;
		#endregion

		#region constructors
		public RTMachineConnectionStateArgs(RTMachineConnectionStates state)
		{
			m_State = state;
		}
		#endregion

		#region properties
		public RTMachineConnectionStates ConnectionState
		{
			get
			{
				return m_State;
			}
		}
		#endregion
	}
}
