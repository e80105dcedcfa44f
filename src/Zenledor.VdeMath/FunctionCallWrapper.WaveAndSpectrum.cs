using System;
using Zenledor.DomainObjects;

namespace Zenledor.VdeMath
{
	/// <summary>
	/// Wave and spectrum calculations of the vibration math library (the rest of
	/// FunctionCallWrapper). A wave is sampled at 2.56 times its upper frequency; a spectrum of n
	/// lines covers 0 .. upper frequency with a line step of upper frequency / n and holds the RMS
	/// amplitude of each line. Acceleration (m/s2 base), velocity (mm/s base) and displacement (um
	/// base) convert into each other over frequency (integration divides by 2*pi*f). Arguments that
	/// cannot be used give E_INVALIDARG, a calculation the data do not allow gives RC_ERROR.
	/// </summary>
	public static partial class FunctionCallWrapper
	{
		/// <summary>
		/// How CalculateWaveCrestAvg joins the values of its blocks: AT_LINEAR is their mean.
		/// </summary>
		public enum ACCUMULATE_TYPE
		{
			AT_LINEAR = 0
		}

		private const int E_INVALIDARG = unchecked((int)0x80070057);
		private const int E_INCORRECTARRAYLENGTH = unchecked((int)0x8E010001);
		private const double SAMPLES_PER_HIGH_FREQUENCY = 2.56;
		private const float HI_PASS_FREQUENCY = 10f;

		private const int QUANTITY_ACCELERATION = 1;
		private const int QUANTITY_DISPLACEMENT = 3;

		#region Units

		/// <summary>
		/// Converts count values in place from inUnit to outUnit. Within one quantity every value is
		/// scaled. Between acceleration, velocity and displacement the values are taken as spectrum
		/// lines at the given frequencies (Hz); without frequencies such a pair cannot be converted.
		/// A pair that cannot be converted leaves the values as they are and gives RC_ERROR, or
		/// RC_SUCCESS when keepUnconvertible is set.
		/// </summary>
		public static int ConvertUnitArray(float[] values, int count, int inUnit, int outUnit, float[] frequencies, bool keepUnconvertible)
		{
			if (values == null || count < 0 || count > values.Length || (frequencies != null && frequencies.Length < count))
				return E_INVALIDARG;
			if (inUnit == outUnit)
				return (int)eRC.RC_SUCCESS;
			double[] factors = new double[count];
			for (int i = 0; i < count; i++)
			{
				double frequency = frequencies == null ? -1 : frequencies[i];
				if (!GetConversionFactor(inUnit, outUnit, frequency, out factors[i]))
					return keepUnconvertible ? (int)eRC.RC_SUCCESS : (int)eRC.RC_ERROR;
			}
			for (int i = 0; i < count; i++)
				values[i] = (float)(values[i] * factors[i]);
			return (int)eRC.RC_SUCCESS;
		}

		/// <summary>
		/// The factor that takes an amplitude at the given frequency from inUnit to outUnit. A
		/// negative frequency means none is known, so only units of one quantity convert; at 0 Hz
		/// an integration or a derivation gives 0.
		/// </summary>
		private static bool GetConversionFactor(int inUnit, int outUnit, double frequency, out double factor)
		{
			factor = 1;
			if (inUnit == outUnit)
				return true;
			int inQuantity, outQuantity;
			double inFactor, outFactor;
			if (!GetUnitFactor(inUnit, out inQuantity, out inFactor) || !GetUnitFactor(outUnit, out outQuantity, out outFactor))
				return false;
			factor = inFactor / outFactor;
			if (inQuantity == outQuantity)
				return true;
			if (!IsVibrationQuantity(inQuantity) || !IsVibrationQuantity(outQuantity) || frequency < 0)
				return false;
			if (frequency == 0)
			{
				factor = 0;
				return true;
			}
			factor *= Math.Pow(1000.0 / (2 * Math.PI * frequency), outQuantity - inQuantity);
			return true;
		}

		private static bool IsVibrationQuantity(int quantity)
		{
			return quantity >= QUANTITY_ACCELERATION && quantity <= QUANTITY_DISPLACEMENT;
		}

		/// <summary>
		/// The number of integrations (positive) or derivations (negative) between the vibration
		/// quantities of two units, 0 for units of one quantity; false when they do not convert.
		/// </summary>
		private static bool GetIntegrationOrder(int inUnit, int outUnit, out int order)
		{
			order = 0;
			if (inUnit == outUnit)
				return true;
			int inQuantity, outQuantity;
			double inFactor, outFactor;
			if (!GetUnitFactor(inUnit, out inQuantity, out inFactor) || !GetUnitFactor(outUnit, out outQuantity, out outFactor))
				return false;
			if (inQuantity == outQuantity)
				return true;
			if (!IsVibrationQuantity(inQuantity) || !IsVibrationQuantity(outQuantity))
				return false;
			order = outQuantity - inQuantity;
			return true;
		}

		/// <summary>
		/// Shifts a phase (degrees) measured on a signal in inUnit to the phase of the same signal
		/// in outUnit: each integration lags the signal by 90 degrees. The result is in 0..360.
		/// </summary>
		public static int ConvertPhaseSVA(int inUnit, int outUnit, ref float phase)
		{
			int order;
			if (!GetIntegrationOrder(inUnit, outUnit, out order))
				return (int)eRC.RC_ERROR;
			phase = (float)NormalizeDegrees(phase + 90.0 * order);
			return (int)eRC.RC_SUCCESS;
		}

		private static double NormalizeDegrees(double degrees)
		{
			degrees %= 360.0;
			if (degrees < 0)
				degrees += 360.0;
			return degrees;
		}

		#endregion

		#region Wave statistics

		/// <summary>
		/// The sample indexes of the time range fromTime .. toTime (seconds from the first
		/// sample); false when the range holds no sample.
		/// </summary>
		private static bool GetSampleRange(float[] wave, int count, float secondsPerSample, float fromTime, float toTime, out int first, out int last)
		{
			first = 0;
			last = -1;
			if (wave == null || count <= 0 || count > wave.Length || secondsPerSample <= 0 || toTime < fromTime)
				return false;
			first = Math.Max(0, (int)Math.Ceiling(fromTime / secondsPerSample - 1e-6));
			last = Math.Min(count - 1, (int)Math.Floor(toTime / secondsPerSample + 1e-6));
			return last >= first;
		}

		/// <summary>Greatest absolute value of the samples of the time range.</summary>
		public static int CalculateWavePeak(float[] wave, int count, float secondsPerSample, float fromTime, float toTime, ref float value)
		{
			int first, last;
			if (!GetSampleRange(wave, count, secondsPerSample, fromTime, toTime, out first, out last))
				return E_INVALIDARG;
			double peak = 0;
			for (int i = first; i <= last; i++)
				peak = Math.Max(peak, Math.Abs(wave[i]));
			value = (float)peak;
			return (int)eRC.RC_SUCCESS;
		}

		/// <summary>Difference between the greatest and the least sample of the time range.</summary>
		public static int CalculateWavePkPk(float[] wave, int count, float secondsPerSample, float fromTime, float toTime, ref float value)
		{
			int first, last;
			if (!GetSampleRange(wave, count, secondsPerSample, fromTime, toTime, out first, out last))
				return E_INVALIDARG;
			float min = wave[first];
			float max = wave[first];
			for (int i = first; i <= last; i++)
			{
				min = Math.Min(min, wave[i]);
				max = Math.Max(max, wave[i]);
			}
			value = max - min;
			return (int)eRC.RC_SUCCESS;
		}

		/// <summary>Root mean square of the samples of the time range.</summary>
		public static int CalculateWaveRMS(float[] wave, int count, float secondsPerSample, float fromTime, float toTime, ref float value)
		{
			int first, last;
			if (!GetSampleRange(wave, count, secondsPerSample, fromTime, toTime, out first, out last))
				return E_INVALIDARG;
			value = (float)Rms(wave, first, last);
			return (int)eRC.RC_SUCCESS;
		}

		/// <summary>Mean of the samples of the time range.</summary>
		public static int CalculateWaveAverage(float[] wave, int count, float secondsPerSample, float fromTime, float toTime, ref float value)
		{
			int first, last;
			if (!GetSampleRange(wave, count, secondsPerSample, fromTime, toTime, out first, out last))
				return E_INVALIDARG;
			value = (float)Mean(wave, first, last);
			return (int)eRC.RC_SUCCESS;
		}

		/// <summary>
		/// Crest factor (peak over RMS) of the samples of the time range; a range with RMS 0 gives
		/// RC_ERROR.
		/// </summary>
		public static int CalculateWaveCrest(float[] wave, int count, float secondsPerSample, float fromTime, float toTime, ref float value)
		{
			int first, last;
			if (!GetSampleRange(wave, count, secondsPerSample, fromTime, toTime, out first, out last))
				return E_INVALIDARG;
			double crest;
			if (!Crest(wave, first, last, out crest))
				return (int)eRC.RC_ERROR;
			value = (float)crest;
			return (int)eRC.RC_SUCCESS;
		}

		/// <summary>
		/// Crest factor of the time range taken block by block (blockSize samples, the last block
		/// may be shorter) and joined as accumulateType says; blocks with RMS 0 are left out.
		/// </summary>
		public static int CalculateWaveCrestAvg(float[] wave, int count, float secondsPerSample, float fromTime, float toTime, int accumulateType, int blockSize, ref float value)
		{
			int first, last;
			if (!GetSampleRange(wave, count, secondsPerSample, fromTime, toTime, out first, out last) || blockSize <= 0 ||
				accumulateType != (int)ACCUMULATE_TYPE.AT_LINEAR)
				return E_INVALIDARG;
			double sum = 0;
			int blocks = 0;
			for (int start = first; start <= last; start += blockSize)
			{
				double crest;
				if (Crest(wave, start, Math.Min(last, start + blockSize - 1), out crest))
				{
					sum += crest;
					blocks++;
				}
			}
			if (blocks == 0)
				return (int)eRC.RC_ERROR;
			value = (float)(sum / blocks);
			return (int)eRC.RC_SUCCESS;
		}

		/// <summary>
		/// Kurtosis (fourth central moment over the squared variance; 3 for a normal
		/// distribution) of the samples of the time range; a constant range gives RC_ERROR.
		/// </summary>
		public static int CalculateWaveKurtosis(float[] wave, int count, float secondsPerSample, float fromTime, float toTime, ref float value)
		{
			int first, last;
			if (!GetSampleRange(wave, count, secondsPerSample, fromTime, toTime, out first, out last))
				return E_INVALIDARG;
			double m2, m3, m4;
			CentralMoments(wave, first, last, out m2, out m3, out m4);
			if (m2 <= 0)
				return (int)eRC.RC_ERROR;
			value = (float)(m4 / (m2 * m2));
			return (int)eRC.RC_SUCCESS;
		}

		/// <summary>
		/// Skewness (third central moment over the variance to the power 1.5) of the samples of
		/// the time range; a constant range gives RC_ERROR.
		/// </summary>
		public static int CalculateWaveSkewness(float[] wave, int count, float secondsPerSample, float fromTime, float toTime, ref float value)
		{
			int first, last;
			if (!GetSampleRange(wave, count, secondsPerSample, fromTime, toTime, out first, out last))
				return E_INVALIDARG;
			double m2, m3, m4;
			CentralMoments(wave, first, last, out m2, out m3, out m4);
			if (m2 <= 0)
				return (int)eRC.RC_ERROR;
			value = (float)(m3 / Math.Pow(m2, 1.5));
			return (int)eRC.RC_SUCCESS;
		}

		private static double Mean(float[] wave, int first, int last)
		{
			double sum = 0;
			for (int i = first; i <= last; i++)
				sum += wave[i];
			return sum / (last - first + 1);
		}

		private static double Rms(float[] wave, int first, int last)
		{
			double sum = 0;
			for (int i = first; i <= last; i++)
				sum += (double)wave[i] * wave[i];
			return Math.Sqrt(sum / (last - first + 1));
		}

		private static bool Crest(float[] wave, int first, int last, out double crest)
		{
			crest = 0;
			double rms = Rms(wave, first, last);
			if (rms <= 0)
				return false;
			double peak = 0;
			for (int i = first; i <= last; i++)
				peak = Math.Max(peak, Math.Abs(wave[i]));
			crest = peak / rms;
			return true;
		}

		private static void CentralMoments(float[] wave, int first, int last, out double m2, out double m3, out double m4)
		{
			double mean = Mean(wave, first, last);
			m2 = m3 = m4 = 0;
			for (int i = first; i <= last; i++)
			{
				double d = wave[i] - mean;
				double d2 = d * d;
				m2 += d2;
				m3 += d2 * d;
				m4 += d2 * d2;
			}
			int n = last - first + 1;
			m2 /= n;
			m3 /= n;
			m4 /= n;
		}

		#endregion

		#region Filtering

		/// <summary>
		/// Number of samples at the start and at the end of a wave that filtering it (and
		/// converting it into outUnitType) leaves unusable: one period of the lowest frequency the
		/// filter keeps. No filter below the first spectrum line and no integration leave 0.
		/// </summary>
		public static int GetWaveCuttingSides(WaveProps waveProps, int outUnitType, float lowFrequency, float highFrequency, WaveFilterType filterType, out int startRemove, out int endRemove)
		{
			startRemove = 0;
			endRemove = 0;
			int order;
			if (waveProps.nSamplesCount <= 0 || waveProps.fHighFrequency <= 0 || !GetIntegrationOrder(waveProps.nUnitType, outUnitType, out order))
				return E_INVALIDARG;
			double sampleRate = SAMPLES_PER_HIGH_FREQUENCY * waveProps.fHighFrequency;
			double lowestFrequency = sampleRate / waveProps.nSamplesCount;
			double cutFrequency = filterType == WaveFilterType.Hi_Pass_10Hz ? HI_PASS_FREQUENCY : lowFrequency;
			if (cutFrequency <= lowestFrequency && order == 0)
				return (int)eRC.RC_SUCCESS;
			int side = (int)Math.Ceiling(sampleRate / Math.Max(cutFrequency, lowestFrequency));
			if (2 * side >= waveProps.nSamplesCount)
				return E_INVALIDARG;
			startRemove = side;
			endRemove = side;
			return (int)eRC.RC_SUCCESS;
		}

		/// <summary>
		/// Tells how many of the samples left after cutting the sides can be used: all of them when
		/// they still hold one period of the lowest frequency of the wave, none otherwise.
		/// </summary>
		public static int IsValidityRemainingSamples(int remainingCount, WaveProps waveProps, ref int remaining)
		{
			if (waveProps.fHighFrequency <= 0)
				return E_INVALIDARG;
			double sampleRate = SAMPLES_PER_HIGH_FREQUENCY * waveProps.fHighFrequency;
			double lowFrequency = Math.Max(waveProps.fLowFrequency, sampleRate / Math.Max(1, waveProps.nSamplesCount));
			remaining = remainingCount > 0 && remainingCount >= sampleRate / lowFrequency ? remainingCount : 0;
			return (int)eRC.RC_SUCCESS;
		}

		/// <summary>
		/// Filters a wave in the frequency domain and converts it into outUnitType: the band
		/// lowFrequency .. highFrequency is kept (for Hi_Pass_10Hz everything from 10 Hz up to
		/// highFrequency), an integration divides each line by i*2*pi*f. The result array (at least
		/// waveProps.nSamplesCount long) receives the filtered samples.
		/// </summary>
		public static int ConvertAndFilterWave(float[] wave, WaveProps waveProps, float lowFrequency, float highFrequency, WaveFilterType filterType, int outUnitType, float[] result)
		{
			int n = waveProps.nSamplesCount;
			int order;
			double unitFactor;
			if (wave == null || result == null || n <= 0 || wave.Length < n || result.Length < n || waveProps.fHighFrequency <= 0 ||
				!GetIntegrationOrder(waveProps.nUnitType, outUnitType, out order) ||
				!GetConversionFactor(waveProps.nUnitType, outUnitType, order == 0 ? -1 : 1.0, out unitFactor))
				return E_INVALIDARG;
			if (filterType == WaveFilterType.Hi_Pass_10Hz)
				lowFrequency = HI_PASS_FREQUENCY;

			int size = 1;
			while (size < n)
				size <<= 1;
			double[] re = new double[size];
			double[] im = new double[size];
			for (int i = 0; i < n; i++)
				re[i] = wave[i];
			Fft(re, im, false);

			double sampleRate = SAMPLES_PER_HIGH_FREQUENCY * waveProps.fHighFrequency;
			for (int k = 0; k <= size / 2; k++)
			{
				double frequency = k * sampleRate / size;
				double gainRe = 0, gainIm = 0;
				if (frequency >= lowFrequency && frequency <= highFrequency && (order == 0 || frequency > 0))
				{
					// unitFactor holds the unit scaling times (1000 / 2pi)^order (taken at 1 Hz); the frequency
					// and the quarter turn of each integration are applied here.
					double magnitude = unitFactor * Math.Pow(frequency, -order);
					double angle = -Math.PI / 2 * order;
					gainRe = magnitude * Math.Cos(angle);
					gainIm = magnitude * Math.Sin(angle);
				}
				MultiplyBin(re, im, k, gainRe, gainIm);
				if (k != 0 && k != size / 2)
					MultiplyBin(re, im, size - k, gainRe, -gainIm);
			}
			Fft(re, im, true);
			for (int i = 0; i < n; i++)
				result[i] = (float)re[i];
			return (int)eRC.RC_SUCCESS;
		}

		private static void MultiplyBin(double[] re, double[] im, int k, double gainRe, double gainIm)
		{
			double r = re[k] * gainRe - im[k] * gainIm;
			im[k] = re[k] * gainIm + im[k] * gainRe;
			re[k] = r;
		}

		#endregion

		#region Spectrum

		/// <summary>
		/// Spectrum of a wave in the unit spectrumProps.nUnitType (see WaveToSpectrumEx). A
		/// spectrum array that is null or shorter than the number of lines gives
		/// E_INCORRECTARRAYLENGTH, with the number of lines already set in spectrumProps.
		/// </summary>
		public static int WaveToSpectrum(float[] wave, WaveProps waveProps, bool removeAverage, ref SpectrumProps spectrumProps, float[] spectrum)
		{
			float average = 0;
			return WaveToSpectrumEx(wave, waveProps, removeAverage, ref spectrumProps, spectrum, ref average);
		}

		/// <summary>
		/// RMS amplitude spectrum of a wave: blocks of 2.56 * nLinesCount samples (nLinesCount 0
		/// takes the largest block the wave holds and writes its number of lines back, setting
		/// setFieldsCorrected), each windowed (nWindowType), up to avgCount blocks overlapping by
		/// avgOverlapPercent and averaged (avgType Max keeps the greatest line, the other types
		/// average the power), then converted into nUnitType. average receives the mean of the
		/// wave, which removeAverage takes out of each block.
		/// </summary>
		public static int WaveToSpectrumEx(float[] wave, WaveProps waveProps, bool removeAverage, ref SpectrumProps spectrumProps, float[] spectrum, ref float average)
		{
			int n = waveProps.nSamplesCount;
			if (wave == null || n <= 0 || wave.Length < n || waveProps.fHighFrequency <= 0)
				return E_INVALIDARG;
			if (spectrumProps.nLinesCount <= 0)
			{
				int largest = 1;
				while (largest * 2 <= n)
					largest *= 2;
				spectrumProps.nLinesCount = (int)(largest / SAMPLES_PER_HIGH_FREQUENCY);
				spectrumProps.setFieldsCorrected = 1;
			}
			int lines = spectrumProps.nLinesCount;
			int blockSize = (int)Math.Round(lines * SAMPLES_PER_HIGH_FREQUENCY);
			if (lines <= 0 || blockSize > n)
				return E_INVALIDARG;
			if (spectrum == null || spectrum.Length < lines)
				return E_INCORRECTARRAYLENGTH;

			double mean = Mean(wave, 0, n - 1);
			average = (float)mean;

			double[] window = Window(spectrumProps.nWindowType, blockSize);
			double coherentGain = 0;
			foreach (double w in window)
				coherentGain += w;
			coherentGain /= blockSize;

			int overlap = Math.Max(0, Math.Min(99, spectrumProps.avgOverlapPercent));
			int step = Math.Max(1, blockSize * (100 - overlap) / 100);
			int blocks = Math.Max(1, Math.Min(Math.Max(1, spectrumProps.avgCount), (n - blockSize) / step + 1));
			bool maxHold = spectrumProps.avgType == (int)AverageTypes.Max;

			double[] accumulated = new double[lines];
			double[] re = new double[blockSize];
			double[] im = new double[blockSize];
			for (int b = 0; b < blocks; b++)
			{
				int start = b * step;
				double blockMean = removeAverage ? Mean(wave, start, start + blockSize - 1) : 0;
				for (int i = 0; i < blockSize; i++)
				{
					re[i] = (wave[start + i] - blockMean) * window[i];
					im[i] = 0;
				}
				Dft(re, im);
				for (int k = 0; k < lines; k++)
				{
					double amplitude = Math.Sqrt(re[k] * re[k] + im[k] * im[k]) / (blockSize * coherentGain);
					// One-sided peak amplitude (twice the bin, except at 0 Hz) as RMS.
					double rms = k == 0 ? amplitude : amplitude * 2 / Math.Sqrt(2);
					if (maxHold)
						accumulated[k] = Math.Max(accumulated[k], rms);
					else
						accumulated[k] += rms * rms;
				}
			}

			double lineStep = waveProps.fHighFrequency / (double)lines;
			int outUnit = spectrumProps.nUnitType <= 0 ? waveProps.nUnitType : spectrumProps.nUnitType;
			for (int k = 0; k < lines; k++)
			{
				double value = maxHold ? accumulated[k] : Math.Sqrt(accumulated[k] / blocks);
				double factor;
				if (!GetConversionFactor(waveProps.nUnitType, outUnit, k * lineStep, out factor))
					return E_INVALIDARG;
				spectrum[k] = (float)(value * factor);
			}
			return (int)eRC.RC_SUCCESS;
		}

		/// <summary>
		/// Level of the band low .. high (Hz) of a spectrum made by WaveToSpectrumEx: the root of
		/// the sum of the squared lines whose frequencies lie in the band (0 when none does).
		/// </summary>
		public static int CalculateSpectrumBand(float[] spectrum, SpectrumProps spectrumProps, float low, float high, out float value)
		{
			return CalculateSpectrumBandSet(spectrum, spectrumProps.nLinesCount,
				spectrumProps.nLinesCount > 0 ? spectrumProps.fHighFrequency / spectrumProps.nLinesCount : 0,
				new float[] { low }, 1, new float[] { high }, 1, out value);
		}

		/// <summary>
		/// Joint level of several bands (lows[i] .. highs[i], Hz) of a spectrum of linesCount lines
		/// lineStep apart: each line lying in at least one band counts once.
		/// </summary>
		public static int CalculateSpectrumBandSet(float[] spectrum, int linesCount, float lineStep, float[] lows, int lowsCount, float[] highs, int highsCount, out float value)
		{
			value = 0;
			if (spectrum == null || linesCount <= 0 || spectrum.Length < linesCount || lineStep <= 0 ||
				lows == null || highs == null || lowsCount != highsCount || lowsCount > lows.Length || highsCount > highs.Length)
				return E_INVALIDARG;
			double sum = 0;
			for (int k = 0; k < linesCount; k++)
			{
				double frequency = k * (double)lineStep;
				for (int b = 0; b < lowsCount; b++)
				{
					if (frequency >= lows[b] && frequency <= highs[b])
					{
						sum += (double)spectrum[k] * spectrum[k];
						break;
					}
				}
			}
			value = (float)Math.Sqrt(sum);
			return (int)eRC.RC_SUCCESS;
		}

		/// <summary>
		/// Modulation factor of an envelope: the level of the band low .. high of its spectrum
		/// over the mean of the envelope; a mean of 0 gives RC_ERROR.
		/// </summary>
		public static int CalculateEnvSpectrumMF(float[] spectrum, int linesCount, float lineStep, float low, float high, float average, ref float value)
		{
			float level;
			int result = CalculateSpectrumBandSet(spectrum, linesCount, lineStep, new float[] { low }, 1, new float[] { high }, 1, out level);
			if (result != (int)eRC.RC_SUCCESS)
				return result;
			if (average == 0)
				return (int)eRC.RC_ERROR;
			value = level / Math.Abs(average);
			return (int)eRC.RC_SUCCESS;
		}

		/// <summary>
		/// Coefficients of a window (WindowTypes): Hanning, flat top, rectangular for any other.
		/// </summary>
		private static double[] Window(int windowType, int size)
		{
			double[] window = new double[size];
			for (int i = 0; i < size; i++)
			{
				double x = 2 * Math.PI * i / size;
				switch ((WindowTypes)windowType)
				{
					case WindowTypes.Hanning:
						window[i] = 0.5 - 0.5 * Math.Cos(x);
						break;
					case WindowTypes.FlatTop:
						window[i] = 0.21557895 - 0.41663158 * Math.Cos(x) + 0.277263158 * Math.Cos(2 * x)
							- 0.083578947 * Math.Cos(3 * x) + 0.006947368 * Math.Cos(4 * x);
						break;
					default:
						window[i] = 1;
						break;
				}
			}
			return window;
		}

		/// <summary>
		/// Discrete Fourier transform in place: the FFT for a power of two, the plain sum
		/// otherwise (block sizes of 2.56 * lines are not always powers of two).
		/// </summary>
		private static void Dft(double[] re, double[] im)
		{
			int n = re.Length;
			if ((n & (n - 1)) == 0)
			{
				Fft(re, im, false);
				return;
			}
			double[] outRe = new double[n];
			double[] outIm = new double[n];
			for (int k = 0; k < n; k++)
			{
				double sumRe = 0, sumIm = 0;
				for (int i = 0; i < n; i++)
				{
					double angle = -2 * Math.PI * (long)k * i / n;
					double c = Math.Cos(angle), s = Math.Sin(angle);
					sumRe += re[i] * c - im[i] * s;
					sumIm += re[i] * s + im[i] * c;
				}
				outRe[k] = sumRe;
				outIm[k] = sumIm;
			}
			Array.Copy(outRe, re, n);
			Array.Copy(outIm, im, n);
		}

		/// <summary>
		/// Radix-2 FFT in place (the length is a power of two); inverse divides by the length.
		/// </summary>
		private static void Fft(double[] re, double[] im, bool inverse)
		{
			int n = re.Length;
			for (int i = 1, j = 0; i < n; i++)
			{
				int bit = n >> 1;
				for (; (j & bit) != 0; bit >>= 1)
					j ^= bit;
				j ^= bit;
				if (i < j)
				{
					double t = re[i]; re[i] = re[j]; re[j] = t;
					t = im[i]; im[i] = im[j]; im[j] = t;
				}
			}
			for (int length = 2; length <= n; length <<= 1)
			{
				double angle = 2 * Math.PI / length * (inverse ? 1 : -1);
				double wRe = Math.Cos(angle), wIm = Math.Sin(angle);
				for (int i = 0; i < n; i += length)
				{
					double curRe = 1, curIm = 0;
					for (int k = 0; k < length / 2; k++)
					{
						int a = i + k, b = i + k + length / 2;
						double tRe = re[b] * curRe - im[b] * curIm;
						double tIm = re[b] * curIm + im[b] * curRe;
						re[b] = re[a] - tRe;
						im[b] = im[a] - tIm;
						re[a] += tRe;
						im[a] += tIm;
						double nextRe = curRe * wRe - curIm * wIm;
						curIm = curRe * wIm + curIm * wRe;
						curRe = nextRe;
					}
				}
			}
			if (inverse)
			{
				for (int i = 0; i < n; i++)
				{
					re[i] /= n;
					im[i] /= n;
				}
			}
		}

		#endregion

		#region Phase and prognosis

		/// <summary>
		/// Phase (degrees, 0..360, as a lag) of the component of a wave at multiplier times the
		/// rotation frequency, taken against the first tacho mark. syncData holds the times of the
		/// marks in ticks of 1 / timePrecision second; the rotation frequency is the mean of their
		/// periods. Fewer than two marks give RC_ERROR.
		/// </summary>
		public static int CalculateRotationPhase(float[] wave, int count, float secondsPerSample, uint[] syncData, int syncCount, uint timePrecision, float multiplier, ref float phase)
		{
			if (wave == null || count <= 0 || count > wave.Length || secondsPerSample <= 0 || syncData == null ||
				syncCount > syncData.Length || timePrecision == 0 || multiplier <= 0)
				return E_INVALIDARG;
			if (syncCount < 2 || syncData[syncCount - 1] <= syncData[0])
				return (int)eRC.RC_ERROR;
			double firstMark = syncData[0] / (double)timePrecision;
			double period = (syncData[syncCount - 1] - syncData[0]) / (double)timePrecision / (syncCount - 1);
			double frequency = multiplier / period;
			double sumRe = 0, sumIm = 0;
			for (int i = 0; i < count; i++)
			{
				double angle = 2 * Math.PI * frequency * (i * (double)secondsPerSample - firstMark);
				sumRe += wave[i] * Math.Cos(angle);
				sumIm -= wave[i] * Math.Sin(angle);
			}
			if (sumRe == 0 && sumIm == 0)
				return (int)eRC.RC_ERROR;
			phase = (float)NormalizeDegrees(-Math.Atan2(sumIm, sumRe) * 180 / Math.PI);
			return (int)eRC.RC_SUCCESS;
		}

		/// <summary>
		/// Fits y = A0 + A1 * x to the first n points by least squares, leaving out points farther
		/// than MaxDataDeviation standard deviations from the line while no more than
		/// MaxDataDiscarded of them are left out. The model is Unknown when fewer than MinN points
		/// remain or the points cover less than MinRealLength of the period, Bad when more points
		/// would have to be left out or the remaining deviation is above MaxModelDeviation of the
		/// alarm level, OK otherwise; CrossAt is the x where the line reaches the alarm level.
		/// False only for arguments that cannot be used.
		/// </summary>
		public static bool LinearRegressionCalculateModel(double[] x, double[] y, uint n, double alarmLevel, double period,
			ref LinearRegressionModelConfiguration configuration, ref LinearRegressionModelResult result)
		{
			if (x == null || y == null || n > x.Length || n > y.Length || period <= 0)
				return false;
			result = new LinearRegressionModelResult();
			result.State = LinRegresModelState.Unknown;
			int count = (int)n;
			if (count < Math.Max(2, (int)configuration.MinN))
				return true;
			double minX = double.MaxValue, maxX = double.MinValue;
			for (int i = 0; i < count; i++)
			{
				minX = Math.Min(minX, x[i]);
				maxX = Math.Max(maxX, x[i]);
			}
			if ((maxX - minX) / period < configuration.MinRealLength)
				return true;

			bool[] used = new bool[count];
			for (int i = 0; i < count; i++)
				used[i] = true;
			int discarded = 0;
			double a0, a1, deviation;
			while (true)
			{
				if (!FitLine(x, y, used, out a0, out a1, out deviation))
					return true;
				int worst = -1;
				// Residuals at rounding level (a line through the points) are no outliers.
				double worstDistance = Math.Max(configuration.MaxDataDeviation * deviation,
					1e-9 * (Math.Abs(a0) + Math.Abs(alarmLevel) + 1));
				for (int i = 0; i < count; i++)
				{
					double distance = Math.Abs(y[i] - (a0 + a1 * x[i]));
					if (used[i] && distance > worstDistance)
					{
						worst = i;
						worstDistance = distance;
					}
				}
				if (worst < 0)
					break;
				if (discarded + 1 > configuration.MaxDataDiscarded * count)
				{
					result.State = LinRegresModelState.Bad;
					return true;
				}
				used[worst] = false;
				discarded++;
				if (count - discarded < Math.Max(2, (int)configuration.MinN))
					return true;
			}

			result.A0 = a0;
			result.A1 = a1;
			result.CrossAt = a1 != 0 ? (alarmLevel - a0) / a1 : double.MaxValue;
			double scale = alarmLevel != 0 ? Math.Abs(alarmLevel) : Math.Max(Math.Abs(a0), double.Epsilon);
			result.State = deviation / scale > configuration.MaxModelDeviation ? LinRegresModelState.Bad : LinRegresModelState.OK;
			return true;
		}

		private static bool FitLine(double[] x, double[] y, bool[] used, out double a0, out double a1, out double deviation)
		{
			a0 = a1 = deviation = 0;
			double sx = 0, sy = 0, sxx = 0, sxy = 0;
			int m = 0;
			for (int i = 0; i < used.Length; i++)
			{
				if (!used[i])
					continue;
				sx += x[i];
				sy += y[i];
				sxx += x[i] * x[i];
				sxy += x[i] * y[i];
				m++;
			}
			double d = m * sxx - sx * sx;
			if (m < 2 || d == 0)
				return false;
			a1 = (m * sxy - sx * sy) / d;
			a0 = (sy - a1 * sx) / m;
			double sum = 0;
			for (int i = 0; i < used.Length; i++)
			{
				if (used[i])
				{
					double r = y[i] - (a0 + a1 * x[i]);
					sum += r * r;
				}
			}
			deviation = Math.Sqrt(sum / m);
			return true;
		}

		#endregion
	}
}
