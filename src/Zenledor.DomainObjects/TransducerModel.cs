/*
 * Describes a transducer model: its type, the unit it measures in, the unit its sensitivity is
 * given in, and the sensitivity, offset and plug-and-play flag it comes with. Every setter goes
 * through the base SetValue.
 */
using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// A transducer model: its type, units and the default sensitivity and offset.
	/// </summary>
	[Serializable]
	public class TransducerModel : Description
	{
		/// <summary>
		/// TransducerTypes.Invalid (-1) marks an unset type, but a new model starts at 0, which is
		/// Accelerometer.
		/// </summary>
		private TransducerTypes m_TransducerType;
		private UnitTypes m_SensorUnitType;
		private UnitTypes m_SensitivityUnitType;
		private float m_SensitivityDef;
		private float m_OffsetDef;
		private bool m_IsPlugAndPlay;

		public TransducerTypes TransducerType
		{
			get { return m_TransducerType; }
			set { SetValue(ref m_TransducerType, value); }
		}

		public UnitTypes SensorUnitType
		{
			get { return m_SensorUnitType; }
			set { SetValue(ref m_SensorUnitType, value); }
		}

		public UnitTypes SensitivityUnitType
		{
			get { return m_SensitivityUnitType; }
			set { SetValue(ref m_SensitivityUnitType, value); }
		}

		public float SensitivityDef
		{
			get { return m_SensitivityDef; }
			set { SetValue(ref m_SensitivityDef, value); }
		}

		public float OffsetDef
		{
			get { return m_OffsetDef; }
			set { SetValue(ref m_OffsetDef, value); }
		}

		public bool IsPlugAndPlay
		{
			get { return m_IsPlugAndPlay; }
			set { SetValue(ref m_IsPlugAndPlay, value); }
		}
	}
}
