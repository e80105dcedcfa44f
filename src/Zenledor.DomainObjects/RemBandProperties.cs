using System;
using System.Collections.Generic;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// The remainder of a band after the relative bands it excludes; holds those relative bands in
	/// the order they were added.
	/// </summary>
	[Serializable]
	public class RemBandProperties : BandProperties
	{
		private List<RelBandProperties> m_RelBands = new List<RelBandProperties>();

		public RemBandProperties()
		{
		}

		public int RelBandCount
		{
			get { return m_RelBands.Count; }
		}

		public RelBandProperties GetRelBand(int index)
		{
			return m_RelBands[index];
		}

		/// <summary>
		/// Adds the relative band itself (not a copy) at the end.
		/// </summary>
		public void AddRelBand(RelBandProperties relBand)
		{
			List<RelBandProperties> relBands = new List<RelBandProperties>(m_RelBands);
			relBands.Add(relBand);
			SetValue(ref m_RelBands, relBands);
		}

		/// <summary>
		/// The excluded relative bands are cloned as well.
		/// </summary>
		protected override void CopyTo(ParameterProperties target)
		{
			base.CopyTo(target);
			RemBandProperties remBand = (RemBandProperties)target;
			List<RelBandProperties> relBands = new List<RelBandProperties>(m_RelBands.Count);
			for (int i = 0; i < m_RelBands.Count; i++)
			{
				relBands.Add(m_RelBands[i] == null ? null : (RelBandProperties)m_RelBands[i].Clone());
			}
			remBand.m_RelBands = relBands;
		}
	}
}
