using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// A rolling bearing of the bearings catalogue: its properties and the catalogue it comes
	/// from.
	/// </summary>
	[Serializable]
	public class RollingBearingRecord
	{
		private int m_Source;
		private RollingBearingProperties m_Properties = new RollingBearingProperties();

		public RollingBearingRecord()
		{
		}

		/// <summary>
		/// Catalogue the bearing comes from (the SOURCE column of the catalogue).
		/// </summary>
		public int Source
		{
			get { return m_Source; }
			set { m_Source = value; }
		}

		public RollingBearingProperties Properties
		{
			get { return m_Properties; }
			set { m_Properties = value; }
		}
	}
}
