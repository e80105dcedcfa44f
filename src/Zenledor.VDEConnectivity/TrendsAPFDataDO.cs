/*
 * Data object holding a first time stamp, arrays of average amplitudes, average phases and
 * frequencies, plus ParameterProperties and ParamRegionProperties.
 */
using System;
using Zenledor.DomainObjects;
using Zenledor.VDEFacade;

namespace Zenledor.VDEConnectivity
{	
	[Serializable]
	public class TrendsAPFDataDO : BaseDO
	{
		public TrendsAPFDataDO()
		{ }

		protected DateTime m_FirstTime;
		public DateTime FirstTime
		{
			get { return m_FirstTime; }
			set { m_FirstTime = value; }
		}

		/// <summary>
		/// Unlike the other data objects, these arrays are not initialized, so they stay null until
		/// they are assigned; the protected fields can be set directly by derived classes.
		/// </summary>
		protected float[] m_AvgAmplitudes;
		public float[] AvgAmplitudes
		{
			get { return m_AvgAmplitudes; }
			set { m_AvgAmplitudes = value; }
		}

		protected float[] m_AvgPhases;
		public float[] AvgPhases
		{
			get { return m_AvgPhases; }
			set { m_AvgPhases = value; }
		}

		protected ushort[] m_Frequencies;
		public ushort[] Frequencies
		{
			get { return m_Frequencies; }
			set { m_Frequencies = value; }
		}

		protected ParameterProperties m_ParamProps;
		public ParameterProperties ParamProps
		{
			get { return m_ParamProps; }
			set { m_ParamProps = value; }
		}

		protected ParamRegionProperties m_ParamRegionProps;
		public ParamRegionProperties ParamRegionProps
		{
			get { return m_ParamRegionProps; }
			set { m_ParamRegionProps = value; }
		}
	}

}
