using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// A rotation frequency of an element model, known by its number.
	/// </summary>
	[Serializable]
	public class RotationProperties : Description
	{
		private int m_Number;

		public RotationProperties()
		{
		}

		public int Number
		{
			get { return m_Number; }
			set { SetValue(ref m_Number, value); }
		}
	}
}
