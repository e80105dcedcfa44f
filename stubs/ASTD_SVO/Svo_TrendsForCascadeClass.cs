// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
using System.Collections.Generic;

namespace ASTD_SVO
{
	/// <summary>
	/// Keeps the series given to it. Setting DataSize to 0 drops them all.
	/// </summary>
	public class Svo_TrendsForCascadeClass : Stubs.ComObject, ISvo_TrendsForCascade
	{
		static Svo_TrendsForCascadeClass()
		{
			System.Runtime.InteropServices.ExtensibleClassFactory.RegisterObjectCreationCallback(Stubs.ComObject.NewIdentity);
		}

		private int m_DataSize;
		private double[] m_Times;
		private readonly Dictionary<int, KeyValuePair<uint, float[]>> m_RunSpeeds = new Dictionary<int, KeyValuePair<uint, float[]>>();
		private readonly Dictionary<KeyValuePair<int, int>, KeyValuePair<float[], float[]>> m_Bands = new Dictionary<KeyValuePair<int, int>, KeyValuePair<float[], float[]>>();

		public int DataSize
		{
			get
			{
				return m_DataSize;
			}
			set
			{
				m_DataSize = value;
				if (value == 0)
				{
					m_Times = null;
					m_RunSpeeds.Clear();
					m_Bands.Clear();
				}
			}
		}

		public double[] Times
		{
			get { return m_Times; }
		}

		/// <summary>
		/// Tacho ident to (unit type, values).
		/// </summary>
		public IDictionary<int, KeyValuePair<uint, float[]>> RunSpeeds
		{
			get { return m_RunSpeeds; }
		}

		/// <summary>
		/// (index, band ident) to (RMS values, phase values or null).
		/// </summary>
		public IDictionary<KeyValuePair<int, int>, KeyValuePair<float[], float[]>> Bands
		{
			get { return m_Bands; }
		}

		public void SetTimes(double[] times)
		{
			m_Times = times;
		}

		public void SetRunSpeedValues(int nTachoIdent, uint nUnitType, float[] values)
		{
			m_RunSpeeds[nTachoIdent] = new KeyValuePair<uint, float[]>(nUnitType, values);
		}

		public void SetBandValues(int nIndex, int nBandIdent, float[] rmsValues, float[] phaseValues)
		{
			m_Bands[new KeyValuePair<int, int>(nIndex, nBandIdent)] = new KeyValuePair<float[], float[]>(rmsValues, phaseValues);
		}
	}
}
