using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// A gear wheel, known by its number of teeth.
	/// </summary>
	[Serializable]
	public class GearingProperties : Description
	{
		private int m_TeethNumber;

		public GearingProperties()
		{
		}

		public int TeethNumber
		{
			get { return m_TeethNumber; }
			set { SetValue(ref m_TeethNumber, value); }
		}
	}
}
