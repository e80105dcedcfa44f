using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// A workshop of a plant or of a division.
	/// </summary>
	[Serializable]
	public class WorkShop : Description
	{
		private int m_Code;

		public int Code
		{
			get { return m_Code; }
			set { SetValue(ref m_Code, value); }
		}
	}
}
