/*
 * Data object for a discrete trend that holds four integer arrays of first, last, maximum and
 * minimum values, with its parameter type fixed to Discrete by the base constructor.
 */
using System;
using Zenledor.VDECommon;

namespace Zenledor.VDEConnectivity
{
	[Serializable]
	public sealed class DiscreteTrendDataDO : TrendDataBaseDO
	{
		public DiscreteTrendDataDO() : base(ParameterTypes.Discrete)
		{}

		/// <summary>
		/// All four arrays start empty rather than null, and nothing here checks that their lengths
		/// match one another.
		/// </summary>
		private int[] m_FirstValues = new int[0];
		public int[] FirstValues
		{
			get { return m_FirstValues; }
			set { m_FirstValues = value; }
		}

		private int[] m_LastValues = new int[0];
		public int[] LastValues
		{
			get { return m_LastValues; }
			set { m_LastValues = value; }
		}

		private int[] m_MaxValues = new int[0];
		public int[] MaxValues
		{
			get { return m_MaxValues; }
			set { m_MaxValues = value; }
		}

		private int[] m_MinValues = new int[0];
		public int[] MinValues
		{
			get { return m_MinValues; }
			set { m_MinValues = value; }
		}
	}
}
