/*
 * Holds an online device's serial number, logical number and connection settings (address, port
 * and baud rate) as plain values. Every setter routes through Description's SetValue, as in the
 * other domain objects.
 */
using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// An online (stationary) device of a machine and its connection settings.
	/// </summary>
	[Serializable]
	public class OnlineDevice : Description
	{
		/// <summary>
		/// Starts as an empty string, not null, until it is set.
		/// </summary>
		private string m_SerialNumber = string.Empty;
		private int m_LogicalNumber;
		private int m_Address;
		private int m_Port;
		private int m_BaudRate;

		public string SerialNumber
		{
			get { return m_SerialNumber; }
			set { SetValue(ref m_SerialNumber, value); }
		}

		public int LogicalNumber
		{
			get { return m_LogicalNumber; }
			set { SetValue(ref m_LogicalNumber, value); }
		}

		public int Address
		{
			get { return m_Address; }
			set { SetValue(ref m_Address, value); }
		}

		public int Port
		{
			get { return m_Port; }
			set { SetValue(ref m_Port, value); }
		}

		public int BaudRate
		{
			get { return m_BaudRate; }
			set { SetValue(ref m_BaudRate, value); }
		}
	}
}
