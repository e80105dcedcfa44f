/*
 * Raw trend samples: the abstract base holds the time stamps, validity flags and a parameter type
 * that is fixed at construction, and the two sealed subclasses add the value arrays for continuous
 * (float values plus states) and discrete (int values) parameters.
 */
using System;
using Zenledor.VDECommon;

namespace Zenledor.VDEConnectivity
{
	[Serializable]
	public abstract class TrendRawDataBaseDO
	{
		private readonly ParameterTypes m_ParamType;

		/// <summary>
		/// Each subclass passes its own type here, and ParamType has no setter, so it cannot change
		/// afterwards.
		/// </summary>
		protected TrendRawDataBaseDO(ParameterTypes paramType)
		{
			m_ParamType = paramType;
		}

		/// <summary>
		/// Times and Validities start as empty arrays, and the setters accept any array, including
		/// one whose length differs from the value arrays.
		/// </summary>
		private long[] m_Times = new long[0];
		public long[] Times
		{
			get { return m_Times; }
			set { m_Times = value; }
		}

		private sbyte[] m_Validities = new sbyte[0];
		public sbyte[] Validities
		{
			get { return m_Validities; }
			set { m_Validities = value; }
		}

		public ParameterTypes ParamType
		{
			get { return m_ParamType; }
		}
	}

	[Serializable]
	public sealed class ContinuousTrendRawDataDO : TrendRawDataBaseDO
	{
		public ContinuousTrendRawDataDO()	: base(ParameterTypes.Continuous){}

		private float[] m_Values = new float[0];
		public float[] Values
		{
			get { return m_Values; }
			set { m_Values = value; }
		}

		private sbyte[] m_States = new sbyte[0];
		public sbyte[] States
		{
			get { return m_States; }
			set { m_States = value; }
		}
	}

	[Serializable]
	public sealed class DiscreteTrendRawDataDO : TrendRawDataBaseDO
	{
		public DiscreteTrendRawDataDO() : base(ParameterTypes.Discrete){}

		private int[] m_Values = new int[0];
		public int[] Values
		{
			get { return m_Values; }
			set { m_Values = value; }
		}
	}
}
