using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// An element of a machine (a unit built on an element model).
	/// </summary>
	[Serializable]
	public class MachineElement : Description
	{
		private string m_SerialNumber = string.Empty;

		public string SerialNumber
		{
			get { return m_SerialNumber; }
			set { SetValue(ref m_SerialNumber, value); }
		}
	}
}
