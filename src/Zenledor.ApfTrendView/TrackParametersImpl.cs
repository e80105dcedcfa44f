/*
 * Holds three uint parameter ids, each 0 until set, and owns one DispersionRadiusImpl created with
 * the instance. DispersionRadius has no setter, so callers edit the radius object in place.
 */
using System;

namespace Zenledor.ApfTrendView
{
	[Serializable]
	[System.Runtime.InteropServices.Guid("48F7EE76-839D-4d06-880D-3E0064CA18FF")]
	[System.Runtime.InteropServices.ComVisible(true)]
	public sealed class TrackParametersImpl : IApftvTrackParameters, System.ICloneable
	{
		private uint m_AmplParameterId = 0;
		private uint m_PhaseParameterId = 0;
		private uint m_FreqParameterId = 0;
		/// <summary>
		/// Never null on a fresh instance, so reading DispersionRadius right after construction
		/// gives Value 0 and Active false.
		/// </summary>
		private IApftvDispersionRadius m_DispersionRadius = new DispersionRadiusImpl();

		#region IApftvTrackParameters-Members

		uint IApftvTrackParameters.AmplParameterId
		{
			get { return (m_AmplParameterId); }
			set { m_AmplParameterId = value; }
		}

		uint IApftvTrackParameters.PhaseParameterId
		{
			get { return (m_PhaseParameterId); }
			set { m_PhaseParameterId = value; }
		}

		uint IApftvTrackParameters.FreqParameterId
		{
			get { return (m_FreqParameterId); }
			set { m_FreqParameterId = value; }
		}

		IApftvDispersionRadius IApftvTrackParameters.DispersionRadius
		{
			get { return (m_DispersionRadius); }
		}

		#endregion

		#region ICloneable-Members
		object ICloneable.Clone()
		{
			TrackParametersImpl neu = new TrackParametersImpl();

			neu.m_AmplParameterId = m_AmplParameterId;
			neu.m_PhaseParameterId = m_PhaseParameterId;
			neu.m_FreqParameterId = m_FreqParameterId;
			// The radius is cloned rather than shared, so changing one copy's radius leaves the
			// other untouched; the stored object must implement ICloneable.
			neu.m_DispersionRadius = (m_DispersionRadius as ICloneable).Clone()
				as IApftvDispersionRadius;

			return (neu);
		}
		#endregion
	}
}
