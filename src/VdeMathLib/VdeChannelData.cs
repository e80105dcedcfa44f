using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Zenledor.DomainObjects;
using Zenledor.VdeMath;

namespace VdeMathLib
{
	/// <summary>
	/// The data of one channel for formula scripts: a loaded wave and the parameters calculated
	/// from it on request. A parameter of a band is taken from the wave filtered to the band and
	/// converted into the asked unit (FunctionCallWrapper.ConvertAndFilterWave): RMS, peak, peak to
	/// peak or average of the filtered samples. Relative bands lie around a loaded rotation
	/// frequency times a coefficient. A parameter that cannot be calculated is a script error
	/// (COMException).
	/// </summary>
	public abstract class VdeChannelData : IVdeChannelDataInit, IVdeCalculatedParameters
	{
		private const int E_INVALIDARG = unchecked((int)0x80070057);
		private const int E_FAIL = unchecked((int)0x80004005);

		private string m_Name = string.Empty;
		private uint m_LanguageID;
		private float[] m_Samples = new float[0];
		private WaveProps m_WaveProps;
		private SpectrumProps m_SpectrumProps;
		private readonly Dictionary<int, float> m_Rotations = new Dictionary<int, float>();
		private readonly Dictionary<int, uint[]> m_Synchro = new Dictionary<int, uint[]>();
		private readonly Dictionary<int, uint> m_SynchroPrecision = new Dictionary<int, uint>();

		#region IVdeChannelDataInit

		public void SetName(string name)
		{
			m_Name = name;
		}

		public void SetLanguage(uint languageID)
		{
			m_LanguageID = languageID;
		}

		public void LoadWave(float[] samples, uint unitType, float lowFrequency, float highFrequency)
		{
			m_Samples = samples ?? new float[0];
			m_WaveProps.nSamplesCount = m_Samples.Length;
			m_WaveProps.nUnitType = (int)unitType;
			m_WaveProps.fLowFrequency = lowFrequency;
			m_WaveProps.fHighFrequency = highFrequency;
		}

		public void LoadSpectrumProps(int linesCount, uint windowType, uint averageType, uint averageCount, uint overlapPercent)
		{
			m_SpectrumProps.nLinesCount = linesCount;
			m_SpectrumProps.nWindowType = (int)windowType;
			m_SpectrumProps.avgType = (int)averageType;
			m_SpectrumProps.avgCount = (int)averageCount;
			m_SpectrumProps.avgOverlapPercent = (int)overlapPercent;
		}

		/// <summary>
		/// Only rotations with a valid value are kept; a rotation without one is not there for
		/// the relative bands.
		/// </summary>
		public void LoadRotation(int rotationNumber, float frequency, uint validity)
		{
			if (validity == (uint)ROTATION_VALUE_VALIDITY.ROTATION_VALUE_OK)
				m_Rotations[rotationNumber] = frequency;
			else
				m_Rotations.Remove(rotationNumber);
		}

		public void LoadSynchro(int rotationNumber, uint[] syncData, uint timePrecision)
		{
			m_Synchro[rotationNumber] = syncData;
			m_SynchroPrecision[rotationNumber] = timePrecision;
		}

		/// <summary>
		/// A test wave for checking formulas: one sine of amplitude 1 per rotation, the rotations
		/// spread evenly over the frequency range (rotation r at low + r * (high - low) /
		/// (rotations + 1)), and the rotations loaded as valid.
		/// </summary>
		public void GenerateTest(uint samplesCount, uint unitType, float lowFrequency, float highFrequency, uint rotationsCount)
		{
			float[] samples = new float[samplesCount];
			double secondsPerSample = 1.0 / (2.56 * highFrequency);
			m_Rotations.Clear();
			for (uint r = 1; r <= rotationsCount; r++)
			{
				float frequency = lowFrequency + r * (highFrequency - lowFrequency) / (rotationsCount + 1);
				m_Rotations[(int)r] = frequency;
				for (int i = 0; i < samples.Length; i++)
					samples[i] += (float)Math.Sin(2 * Math.PI * frequency * i * secondsPerSample);
			}
			m_Samples = samples;
			m_WaveProps.nSamplesCount = samples.Length;
			m_WaveProps.nUnitType = (int)unitType;
			m_WaveProps.fLowFrequency = lowFrequency;
			m_WaveProps.fHighFrequency = highFrequency;
		}

		public uint SamplesCount
		{
			get { return (uint)m_Samples.Length; }
		}

		#endregion

		#region IVdeCalculatedParameters

		public float RawAverage
		{
			get
			{
				float value = 0;
				Check(FunctionCallWrapper.CalculateWaveAverage(m_Samples, m_Samples.Length, SecondsPerSample, 0,
					(m_Samples.Length - 1) * SecondsPerSample, ref value), "RawAverage");
				return value;
			}
		}

		public float AbsBandParameter(uint dwParameterType, uint dwUnitType, float fLowerFreq, float fUpperFreq)
		{
			return BandParameter(dwParameterType, dwUnitType, fLowerFreq, fUpperFreq, "AbsBandParameter");
		}

		public float BandWidthParameter(uint dwParameterType, uint dwUnitType)
		{
			return BandParameter(dwParameterType, dwUnitType, m_WaveProps.fLowFrequency, m_WaveProps.fHighFrequency, "BandWidthParameter");
		}

		/// <summary>
		/// Band from (rotation * coefficient - fLowerBand) to (rotation * coefficient + fUpperBand) Hz.
		/// </summary>
		public float RelBandHzParameter(uint dwParameterType, uint dwUnitType, float fLowerBand,
			float fUpperBand, int lRotationNumber, float fRotationCoeff)
		{
			float center = RotationFrequency(lRotationNumber, "RelBandHzParameter") * fRotationCoeff;
			return BandParameter(dwParameterType, dwUnitType, center - fLowerBand, center + fUpperBand, "RelBandHzParameter");
		}

		/// <summary>
		/// Band from (100 - fLowerBand) to (100 + fUpperBand) percent of rotation * coefficient.
		/// </summary>
		public float RelBandPercentParameter(uint dwParameterType, uint dwUnitType, float fLowerBand,
			float fUpperBand, int lRotationNumber, float fRotationCoeff)
		{
			float center = RotationFrequency(lRotationNumber, "RelBandPercentParameter") * fRotationCoeff;
			return BandParameter(dwParameterType, dwUnitType, center * (1 - fLowerBand / 100f), center * (1 + fUpperBand / 100f),
				"RelBandPercentParameter");
		}

		/// <summary>
		/// dispBands is not used, as in the script object of the stored parameters: the value is
		/// that of the band fLowerFreq .. fUpperFreq.
		/// </summary>
		public float RemainderBandParameter(uint dwParameterType, uint dwUnitType, float fLowerFreq,
			float fUpperFreq, object dispBands)
		{
			return BandParameter(dwParameterType, dwUnitType, fLowerFreq, fUpperFreq, "RemainderBandParameter");
		}

		#endregion

		private float SecondsPerSample
		{
			get { return m_WaveProps.fHighFrequency > 0 ? (float)(1.0 / (2.56 * m_WaveProps.fHighFrequency)) : 0f; }
		}

		private float RotationFrequency(int rotationNumber, string methodName)
		{
			float frequency;
			if (!m_Rotations.TryGetValue(rotationNumber, out frequency))
				throw new COMException(m_Name + "." + methodName + "(): rotation " + rotationNumber, E_FAIL);
			return frequency;
		}

		private float BandParameter(uint parameterType, uint unitType, float lowFrequency, float highFrequency, string methodName)
		{
			float[] filtered = new float[m_Samples.Length];
			Check(FunctionCallWrapper.ConvertAndFilterWave(m_Samples, m_WaveProps, lowFrequency, highFrequency, WaveFilterType.Band,
				(int)unitType, filtered), methodName);
			float end = (filtered.Length - 1) * SecondsPerSample;
			float value = 0;
			switch ((ValueTypes)parameterType)
			{
				case ValueTypes.Rms:
					Check(FunctionCallWrapper.CalculateWaveRMS(filtered, filtered.Length, SecondsPerSample, 0, end, ref value), methodName);
					break;
				case ValueTypes.Peak:
					Check(FunctionCallWrapper.CalculateWavePeak(filtered, filtered.Length, SecondsPerSample, 0, end, ref value), methodName);
					break;
				case ValueTypes.PeakPeak:
					Check(FunctionCallWrapper.CalculateWavePkPk(filtered, filtered.Length, SecondsPerSample, 0, end, ref value), methodName);
					break;
				case ValueTypes.Average:
					Check(FunctionCallWrapper.CalculateWaveAverage(filtered, filtered.Length, SecondsPerSample, 0, end, ref value), methodName);
					break;
				default:
					throw new COMException(m_Name + "." + methodName + "(): value type " + parameterType, E_INVALIDARG);
			}
			return value;
		}

		private void Check(int result, string methodName)
		{
			if (result != (int)eRC.RC_SUCCESS)
				throw new COMException(m_Name + "." + methodName + "()", result == (int)eRC.RC_ERROR ? E_FAIL : result);
		}
	}
}
