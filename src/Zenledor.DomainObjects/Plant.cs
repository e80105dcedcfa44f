using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// A plant of an organization.
	/// </summary>
	[Serializable]
	public class Plant : Description
	{
		private int m_Code;

		public int Code
		{
			get { return m_Code; }
			set { SetValue(ref m_Code, value); }
		}
	}
}
