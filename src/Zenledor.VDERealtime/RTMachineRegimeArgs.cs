/*
 * Carries one MachineRegimeTypes value from Zenledor.DomainObjects as an event payload; the
 * readonly field means handlers see exactly what the constructor received.
 */
using System;
using Zenledor.DomainObjects;
namespace Zenledor.VDERealtime
{
	public sealed class RTMachineRegimeArgs:EventArgs
	{
		#region data members
		private readonly MachineRegimeTypes m_Regime;
		#endregion

		#region constructors
		public RTMachineRegimeArgs(MachineRegimeTypes regime)
		{
			m_Regime		=	regime;
		}
		#endregion

		#region properties
		public MachineRegimeTypes MachineRegime
		{
			get
			{
				return m_Regime;
			}
		}
		#endregion
	}
}
