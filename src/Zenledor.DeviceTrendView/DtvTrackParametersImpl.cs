/*
 * Links three parameter ids (AmplParameterId, PhaseParameterId, FreqParameterId) with a dispersion
 * radius object owned by this instance. The radius property is read-only, so callers change Value
 * and Active on the returned object. Clone copies the ids and clones the radius, so copies never
 * share it.
 */
using System;
using System.Runtime.InteropServices;

namespace Zenledor.DeviceTrendView
{
    [Serializable()]
    [Guid("349919B0-7133-4585-A067-CFCE38AC1A98")]
    [ComVisible(true)]
	public sealed class DtvTrackParametersImpl : IDtvTrackParameters, ICloneable
	{
		
		uint m_AmplParameterId;

        uint IDtvTrackParameters.AmplParameterId
		{
			get { return m_AmplParameterId; }
			set { m_AmplParameterId = value; }
		}


		uint m_PhaseParameterId;

        uint IDtvTrackParameters.PhaseParameterId
		{
			get { return m_PhaseParameterId; }
			set { m_PhaseParameterId = value; }
		}


		uint m_FreqParameterId;

        uint IDtvTrackParameters.FreqParameterId
		{
			get { return m_FreqParameterId; }
			set { m_FreqParameterId = value; }
		}

		private IDtvDispersionRadius m_DispersionRadius =
			new DtvDispersionRadiusImpl();

		IDtvDispersionRadius IDtvTrackParameters.DispersionRadius
		{
			get { return m_DispersionRadius; }
		}




		#region IClonable Members

		object ICloneable.Clone()
		{
			DtvTrackParametersImpl tp = new DtvTrackParametersImpl();
			tp.m_AmplParameterId = this.m_AmplParameterId;
			tp.m_PhaseParameterId = this.m_PhaseParameterId;
			tp.m_FreqParameterId = this.m_FreqParameterId;
			// The ICloneable cast holds for the DtvDispersionRadiusImpl set by the field
			// initializer.
			tp.m_DispersionRadius = ((ICloneable)this.m_DispersionRadius).Clone()
				as IDtvDispersionRadius;
			return tp;
		}

		#endregion
	}
}
