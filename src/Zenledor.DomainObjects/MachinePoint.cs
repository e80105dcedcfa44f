using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// A measurement point of a machine.
	/// </summary>
	[Serializable]
	public class MachinePoint : Description
	{
		private int m_Number;

		public int Number
		{
			get { return m_Number; }
			set { SetValue(ref m_Number, value); }
		}
	}
}
