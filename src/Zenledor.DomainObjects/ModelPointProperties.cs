using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// A measuring point of a machine model: its order number on the element and its suffix
	/// (the short code shown with the point name).
	/// </summary>
	[Serializable]
	public class ModelPointProperties : Description
	{
		private int m_PointOrderNumber;
		private string m_Suffix = string.Empty;

		public ModelPointProperties()
		{
		}

		public int PointOrderNumber
		{
			get { return m_PointOrderNumber; }
			set { SetValue(ref m_PointOrderNumber, value); }
		}

		public string Suffix
		{
			get { return m_Suffix; }
			set { SetValue(ref m_Suffix, value); }
		}
	}
}
