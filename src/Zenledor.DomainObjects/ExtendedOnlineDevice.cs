using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// An online device reached over the network: DNS name and TCP and FTP ports. A port of -1
	/// means not set yet (the editor then offers its default port).
	/// </summary>
	[Serializable]
	public class ExtendedOnlineDevice : OnlineDevice
	{
		private string m_DNS_Name = string.Empty;
		private int m_TCP_Port = -1;
		private int m_FTP_Port = -1;

		public string DNS_Name
		{
			get { return m_DNS_Name; }
			set { SetValue(ref m_DNS_Name, value); }
		}

		public int TCP_Port
		{
			get { return m_TCP_Port; }
			set { SetValue(ref m_TCP_Port, value); }
		}

		public int FTP_Port
		{
			get { return m_FTP_Port; }
			set { SetValue(ref m_FTP_Port, value); }
		}
	}
}
