using System;

namespace Zenledor.DomainObjects
{
	/// <summary>
	/// A rolling bearing: catalogue names, its defect frequency factors (BPFI, BPFO, BSF, FTF)
	/// and its geometry.
	/// </summary>
	[Serializable]
	public class RollingBearingProperties : Description
	{
		private string m_AdditionalName = string.Empty;
		private string m_BearingManufacturer = string.Empty;
		private string m_BearingType = string.Empty;
		private float m_BPFI;
		private float m_BPFO;
		private float m_BSF;
		private float m_FTF;
		private float m_InnerRingDiameter;
		private float m_OuterRingDiameter;
		private float m_ContactAngle;
		private float m_RollingElementsDiameter;
		private int m_RollingElementsNumber;

		public RollingBearingProperties()
		{
		}

		public string AdditionalName
		{
			get { return m_AdditionalName; }
			set { SetValue(ref m_AdditionalName, value); }
		}

		public string BearingManufacturer
		{
			get { return m_BearingManufacturer; }
			set { SetValue(ref m_BearingManufacturer, value); }
		}

		public string BearingType
		{
			get { return m_BearingType; }
			set { SetValue(ref m_BearingType, value); }
		}

		/// <summary>
		/// Ball pass frequency of the inner race, per shaft revolution.
		/// </summary>
		public float BPFI
		{
			get { return m_BPFI; }
			set { SetValue(ref m_BPFI, value); }
		}

		/// <summary>
		/// Ball pass frequency of the outer race, per shaft revolution.
		/// </summary>
		public float BPFO
		{
			get { return m_BPFO; }
			set { SetValue(ref m_BPFO, value); }
		}

		/// <summary>
		/// Ball spin frequency, per shaft revolution.
		/// </summary>
		public float BSF
		{
			get { return m_BSF; }
			set { SetValue(ref m_BSF, value); }
		}

		/// <summary>
		/// Fundamental train (cage) frequency, per shaft revolution.
		/// </summary>
		public float FTF
		{
			get { return m_FTF; }
			set { SetValue(ref m_FTF, value); }
		}

		public float InnerRingDiameter
		{
			get { return m_InnerRingDiameter; }
			set { SetValue(ref m_InnerRingDiameter, value); }
		}

		public float OuterRingDiameter
		{
			get { return m_OuterRingDiameter; }
			set { SetValue(ref m_OuterRingDiameter, value); }
		}

		public float ContactAngle
		{
			get { return m_ContactAngle; }
			set { SetValue(ref m_ContactAngle, value); }
		}

		public float RollingElementsDiameter
		{
			get { return m_RollingElementsDiameter; }
			set { SetValue(ref m_RollingElementsDiameter, value); }
		}

		public int RollingElementsNumber
		{
			get { return m_RollingElementsNumber; }
			set { SetValue(ref m_RollingElementsNumber, value); }
		}
	}
}
