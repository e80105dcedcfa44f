/*
 * Defines the event data that carries a text and a signal type for showing a formula, and the
 * exception type this library raises for its own errors.
 */
using System;
using System.Xml.Serialization;
using Zenledor.DomainObjects;
using System.Windows.Forms;
using System.Resources;

namespace Zenledor.PointReports 
{	
	public class PRShowFormulaEventArgs : EventArgs 
	{
		private String m_Text;
		/// <summary>
		/// Stays Indeterminate until a caller sets a signal type.
		/// </summary>
		private SignalTypes m_SignalType = SignalTypes.Indeterminate;
		public PRShowFormulaEventArgs()
		{
		}
		public SignalTypes SignalType 
		{ 
			get{return m_SignalType;}
			set{m_SignalType = value;}
		}
		public String Text
		{
			get{return m_Text;} 
			set{m_Text=value;} 
		}
	}

	public class PRException : Exception
	{
		internal PRException(String message) : base(message) {}
	}
}
