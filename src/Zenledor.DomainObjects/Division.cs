using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// A division of a plant.
	/// </summary>
	[Serializable]
	public class Division : Description
	{
		private int m_Code;

		public int Code
		{
			get { return m_Code; }
			set { SetValue(ref m_Code, value); }
		}
	}
}
