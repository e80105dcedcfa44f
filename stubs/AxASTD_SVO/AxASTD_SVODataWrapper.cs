// Stand-in for the ActiveX wrappers of the signal and spectrum view (AxASTD_SVO), which is not
// here: only the members the callers use.
using System;
using System.Collections.Generic;

namespace AxASTD_SVO
{
	/// <summary>
	/// Holds the trend series handed to a point's cascade. Each call to SetTrendsData copies the
	/// inclusive window from..to of every series and gives the copies to the target; the wrapper
	/// keeps them until the next call or Clear.
	/// </summary>
	public class AxASTD_SVODataWrapper
	{
		private double[] m_Times;
		private readonly Dictionary<int, float[]> m_RunSpeeds = new Dictionary<int, float[]>();
		private readonly Dictionary<KeyValuePair<int, int>, float[]> m_BandRMS = new Dictionary<KeyValuePair<int, int>, float[]>();
		private readonly Dictionary<KeyValuePair<int, int>, float[]> m_BandPhase = new Dictionary<KeyValuePair<int, int>, float[]>();

		/// <summary>
		/// The times of the window last set, as OLE automation dates; null after Clear.
		/// </summary>
		public double[] Times
		{
			get { return m_Times; }
		}

		public int Count
		{
			get { return m_Times == null ? 0 : m_Times.Length; }
		}

		/// <summary>
		/// times holds the sample times; runSpeedValues and runSpeedUnits are keyed by tacho ident;
		/// bandRMSValues and bandPhaseValues by index and then band ident (a band without a phase
		/// series is absent from bandPhaseValues). Every series must have at least to + 1 items.
		/// </summary>
		public void SetTrendsData(ASTD_SVO.ISvo_TrendsForCascade target, double[] times, Dictionary<int, float[]> runSpeedValues, Dictionary<int, uint> runSpeedUnits, Dictionary<int, Dictionary<int, float[]>> bandRMSValues, Dictionary<int, Dictionary<int, float[]>> bandPhaseValues, int from, int to)
		{
			Clear();
			int count = (to - from) + 1;

			m_Times = new double[count];
			Array.Copy(times, from, m_Times, 0, count);

			foreach (KeyValuePair<int, float[]> runSpeed in runSpeedValues)
			{
				m_RunSpeeds.Add(runSpeed.Key, Window(runSpeed.Value, from, count));
			}

			foreach (KeyValuePair<int, Dictionary<int, float[]>> index in bandRMSValues)
			{
				Dictionary<int, float[]> phases;
				bandPhaseValues.TryGetValue(index.Key, out phases);
				foreach (KeyValuePair<int, float[]> band in index.Value)
				{
					KeyValuePair<int, int> key = new KeyValuePair<int, int>(index.Key, band.Key);
					m_BandRMS.Add(key, Window(band.Value, from, count));
					float[] phase;
					if (phases != null && phases.TryGetValue(band.Key, out phase))
					{
						m_BandPhase.Add(key, Window(phase, from, count));
					}
				}
			}

			target.DataSize = count;
			target.SetTimes(m_Times);
			foreach (KeyValuePair<int, float[]> runSpeed in m_RunSpeeds)
			{
				target.SetRunSpeedValues(runSpeed.Key, runSpeedUnits[runSpeed.Key], runSpeed.Value);
			}
			foreach (KeyValuePair<KeyValuePair<int, int>, float[]> band in m_BandRMS)
			{
				float[] phase;
				m_BandPhase.TryGetValue(band.Key, out phase);
				target.SetBandValues(band.Key.Key, band.Key.Value, band.Value, phase);
			}
		}

		/// <summary>
		/// Drops the copies kept.
		/// </summary>
		public void Clear()
		{
			m_Times = null;
			m_RunSpeeds.Clear();
			m_BandRMS.Clear();
			m_BandPhase.Clear();
		}

		private static float[] Window(float[] values, int from, int count)
		{
			float[] window = new float[count];
			Array.Copy(values, from, window, 0, count);
			return window;
		}
	}
}
