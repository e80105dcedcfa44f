using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// An organization, the top of the plant structure.
	/// </summary>
	[Serializable]
	public class Organization : Description
	{
		private int m_Code;

		public int Code
		{
			get { return m_Code; }
			set { SetValue(ref m_Code, value); }
		}
	}
}
