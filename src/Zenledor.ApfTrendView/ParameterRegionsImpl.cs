/*
 * Holds four float levels and an ApftvParameterRegions flag set behind IApftvParameterRegions.
 * Each property reads or overwrites its field with no range or ordering check, so a low level
 * above a high one is accepted as given. Clone copies all five fields.
 */
using System;

namespace Zenledor.ApfTrendView
{
	[Serializable]
	[System.Runtime.InteropServices.Guid("3B6D1E89-11FA-4baf-9A78-FDDFCD43FD79")]
	[System.Runtime.InteropServices.ComVisible(true)]
	public sealed class ParameterRegionsImpl : IApftvParameterRegions, System.ICloneable
	{
		private float m_WarningLevelHigh = 0.0F;
		private float m_AlarmLevelHigh = 0.0F;
		private float m_WarningLevelLow = 0.0F;
		private float m_AlarmLevelLow = 0.0F;
		/// <summary>
		/// Starts at zero, no flags set; flags combine with |, e.g. HighAlarmLevel | LowAlarmLevel
		/// is 0x2 | 0x8 = 0xA.
		/// </summary>
		private ApftvParameterRegions m_ActiveRegions;

		#region IApftvParameterRegions-Members

		float IApftvParameterRegions.WarningLevelHigh
		{
			get { return (m_WarningLevelHigh); }
			set { m_WarningLevelHigh = value; }
		}

		float IApftvParameterRegions.AlarmLevelHigh
		{
			get { return (m_AlarmLevelHigh); }
			set { m_AlarmLevelHigh = value; }
		}

		float IApftvParameterRegions.WarningLevelLow
		{
			get { return (m_WarningLevelLow); }
			set { m_WarningLevelLow = value; }
		}

		float IApftvParameterRegions.AlarmLevelLow
		{
			get { return (m_AlarmLevelLow); }
			set { m_AlarmLevelLow = value; }
		}

		ApftvParameterRegions IApftvParameterRegions.ActiveRegions
		{
			get { return (m_ActiveRegions); }
			set { m_ActiveRegions = value; }
		}

		#endregion

		#region ICloneable-Members
		/// <summary>
		/// All five fields are value types, so the copy stays fully independent of this instance.
		/// </summary>
		object ICloneable.Clone()
		{
			ParameterRegionsImpl neu = new ParameterRegionsImpl();

			neu.m_WarningLevelHigh = m_WarningLevelHigh;
			neu.m_AlarmLevelHigh = m_AlarmLevelHigh;
			neu.m_WarningLevelLow = m_WarningLevelLow;
			neu.m_AlarmLevelLow = m_AlarmLevelLow;
			neu.m_ActiveRegions = m_ActiveRegions;

			return (neu);
		}
		#endregion
	}
}
