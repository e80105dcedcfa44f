using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Alarm and warning limits of a parameter. Each limit counts only when its Have flag is set.
	/// The class decides the kind of region: this class holds absolute limits of the value, the
	/// derived classes limits of its change over a time interval.
	/// </summary>
	[Serializable]
	public class ParamRegionProperties : ParameterProperties
	{
		private bool m_HaveHighAlarmLevel;
		private float m_HighAlarmLevel;
		private bool m_HaveHighWarningLevel;
		private float m_HighWarningLevel;
		private bool m_HaveLowWarningLevel;
		private float m_LowWarningLevel;
		private bool m_HaveLowAlarmLevel;
		private float m_LowAlarmLevel;

		public ParamRegionProperties()
		{
		}

		/// <summary>
		/// Kind of the region, written before the properties when they are streamed so the reader
		/// knows which class to make.
		/// </summary>
		public virtual ParamRegionTypes ParamRegionType
		{
			get { return ParamRegionTypes.regular; }
		}

		public bool HaveHighAlarmLevel
		{
			get { return m_HaveHighAlarmLevel; }
			set { SetValue(ref m_HaveHighAlarmLevel, value); }
		}

		public float HighAlarmLevel
		{
			get { return m_HighAlarmLevel; }
			set { SetValue(ref m_HighAlarmLevel, value); }
		}

		public bool HaveHighWarningLevel
		{
			get { return m_HaveHighWarningLevel; }
			set { SetValue(ref m_HaveHighWarningLevel, value); }
		}

		public float HighWarningLevel
		{
			get { return m_HighWarningLevel; }
			set { SetValue(ref m_HighWarningLevel, value); }
		}

		public bool HaveLowWarningLevel
		{
			get { return m_HaveLowWarningLevel; }
			set { SetValue(ref m_HaveLowWarningLevel, value); }
		}

		public float LowWarningLevel
		{
			get { return m_LowWarningLevel; }
			set { SetValue(ref m_LowWarningLevel, value); }
		}

		public bool HaveLowAlarmLevel
		{
			get { return m_HaveLowAlarmLevel; }
			set { SetValue(ref m_HaveLowAlarmLevel, value); }
		}

		public float LowAlarmLevel
		{
			get { return m_LowAlarmLevel; }
			set { SetValue(ref m_LowAlarmLevel, value); }
		}

		protected override void CopyTo(ParameterProperties target)
		{
			base.CopyTo(target);
			ParamRegionProperties region = (ParamRegionProperties)target;
			region.m_HaveHighAlarmLevel = m_HaveHighAlarmLevel;
			region.m_HighAlarmLevel = m_HighAlarmLevel;
			region.m_HaveHighWarningLevel = m_HaveHighWarningLevel;
			region.m_HighWarningLevel = m_HighWarningLevel;
			region.m_HaveLowWarningLevel = m_HaveLowWarningLevel;
			region.m_LowWarningLevel = m_LowWarningLevel;
			region.m_HaveLowAlarmLevel = m_HaveLowAlarmLevel;
			region.m_LowAlarmLevel = m_LowAlarmLevel;
		}

		/// <summary>
		/// Also takes the limits when source is a region.
		/// </summary>
		public override void CopyDomainProperties(ParameterProperties source)
		{
			base.CopyDomainProperties(source);
			ParamRegionProperties region = source as ParamRegionProperties;
			if (region != null)
			{
				HaveHighAlarmLevel = region.m_HaveHighAlarmLevel;
				HighAlarmLevel = region.m_HighAlarmLevel;
				HaveHighWarningLevel = region.m_HaveHighWarningLevel;
				HighWarningLevel = region.m_HighWarningLevel;
				HaveLowWarningLevel = region.m_HaveLowWarningLevel;
				LowWarningLevel = region.m_LowWarningLevel;
				HaveLowAlarmLevel = region.m_HaveLowAlarmLevel;
				LowAlarmLevel = region.m_LowAlarmLevel;
			}
		}
	}
}
