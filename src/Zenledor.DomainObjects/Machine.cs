/*
 * Adds a workshop machine's number and serial number to Description, each one set through the base
 * class's SetValue.
 */
using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// A machine of a workshop.
	/// </summary>
	[Serializable]
	public class Machine : Description
	{
		private int m_Number;
		/// <summary>
		/// Starts as an empty string, not null.
		/// </summary>
		private string m_SerialNumber = string.Empty;

		public int Number
		{
			get { return m_Number; }
			set { SetValue(ref m_Number, value); }
		}

		public string SerialNumber
		{
			get { return m_SerialNumber; }
			set { SetValue(ref m_SerialNumber, value); }
		}
	}
}
