using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// The server of a workshop; Address is "computer:port".
	/// </summary>
	[Serializable]
	public class WorkshopServer : Description
	{
		private string m_Address = string.Empty;

		public string Address
		{
			get { return m_Address; }
			set { SetValue(ref m_Address, value); }
		}
	}
}
