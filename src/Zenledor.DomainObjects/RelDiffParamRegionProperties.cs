using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Limits of the relative change of a parameter over a time interval.
	/// </summary>
	[Serializable]
	public class RelDiffParamRegionProperties : ParamRegionProperties
	{
		private int m_TimeInterval;

		public RelDiffParamRegionProperties()
		{
		}

		public override ParamRegionTypes ParamRegionType
		{
			get { return ParamRegionTypes.relative; }
		}

		/// <summary>
		/// Interval over which the change is taken, in seconds.
		/// </summary>
		public int TimeInterval
		{
			get { return m_TimeInterval; }
			set { SetValue(ref m_TimeInterval, value); }
		}

		protected override void CopyTo(ParameterProperties target)
		{
			base.CopyTo(target);
			((RelDiffParamRegionProperties)target).m_TimeInterval = m_TimeInterval;
		}

		/// <summary>
		/// Also takes the time interval when source is of this kind.
		/// </summary>
		public override void CopyDomainProperties(ParameterProperties source)
		{
			base.CopyDomainProperties(source);
			RelDiffParamRegionProperties region = source as RelDiffParamRegionProperties;
			if (region != null)
			{
				TimeInterval = region.m_TimeInterval;
			}
		}
	}
}
