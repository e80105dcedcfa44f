using System;
using Zenledor.DomainObjects;

namespace Zenledor.VdeMath
{
	/// <summary>
	/// Signal and trend calculations of the vibration math library. The arrays are passed as a
	/// reference to their first element and a count; the result goes to the last argument and the
	/// return value is an eRC code.
	/// </summary>
	public static partial class FunctionCallWrapper
	{
		/// <summary>
		/// Pearson correlation coefficient of the series x[0..count-1] and y[0..count-1]. Fewer
		/// than two values, or a series with no spread, give RC_ERROR and leave coef unchanged.
		/// </summary>
		public static unsafe int CalculateCorrelationCoeff(ref float x, ref float y, int count, ref float coef)
		{
			if (count < 2)
				return (int)eRC.RC_ERROR;

			fixed (float* px = &x)
			fixed (float* py = &y)
			{
				double meanX = 0;
				double meanY = 0;
				for (int i = 0; i < count; i++)
				{
					meanX += px[i];
					meanY += py[i];
				}
				meanX /= count;
				meanY /= count;

				double sxy = 0;
				double sxx = 0;
				double syy = 0;
				for (int i = 0; i < count; i++)
				{
					double dx = px[i] - meanX;
					double dy = py[i] - meanY;
					sxy += dx * dy;
					sxx += dx * dx;
					syy += dy * dy;
				}

				if (sxx == 0 || syy == 0)
					return (int)eRC.RC_ERROR;

				coef = (float)(sxy / Math.Sqrt(sxx * syy));
			}
			return (int)eRC.RC_SUCCESS;
		}

		/// <summary>
		/// Converts value from the unit inUnit to the unit outUnit (codes of
		/// Zenledor.DomainObjects.UnitTypes). Units convert within one quantity: acceleration
		/// (m/s2, g, cm/s2, mm/s2), velocity (mm/s, in/s, m/s, cm/s, um/s), displacement and length
		/// (um, mils, mm, cm, m, inch), frequency (Hz, rpm, cpm, rps), temperature (C, K, F),
		/// angle (rad, degree), time (ms, s), voltage (mV, V), and a discrete value (fraction) to
		/// percent. Equal units give the value unchanged. Any other pair gives RC_ERROR and
		/// outValue equal to value.
		/// </summary>
		public static int ConvertUnitValue(float value, int inUnit, int outUnit, out float outValue)
		{
			outValue = value;
			if (inUnit == outUnit)
				return (int)eRC.RC_SUCCESS;

			if (IsTemperature(inUnit) && IsTemperature(outUnit))
			{
				outValue = (float)KelvinToTemperature(TemperatureToKelvin(value, inUnit), outUnit);
				return (int)eRC.RC_SUCCESS;
			}

			int inQuantity, outQuantity;
			double inFactor, outFactor;
			if (!GetUnitFactor(inUnit, out inQuantity, out inFactor) ||
				!GetUnitFactor(outUnit, out outQuantity, out outFactor) ||
				inQuantity != outQuantity)
				return (int)eRC.RC_ERROR;

			outValue = (float)(value * inFactor / outFactor);
			return (int)eRC.RC_SUCCESS;
		}

		private const double MM_PER_INCH = 25.4;
		private const double G = 9.80665;

		/// <summary>
		/// The quantity of a unit and the factor that takes a value of the unit to the base unit
		/// of the quantity (m/s2, mm/s, um, Hz, rad, s, V, percent).
		/// </summary>
		private static bool GetUnitFactor(int unit, out int quantity, out double factor)
		{
			switch ((UnitTypes)unit)
			{
				case UnitTypes.UnitTypeMPerSecond2: quantity = 1; factor = 1; return true;
				case UnitTypes.UnitTypeG: quantity = 1; factor = G; return true;
				case UnitTypes.cm_s2: quantity = 1; factor = 0.01; return true;
				case UnitTypes.mm_s2: quantity = 1; factor = 0.001; return true;

				case UnitTypes.UnitTypeMMPerSecond: quantity = 2; factor = 1; return true;
				case UnitTypes.UnitTypeInch: quantity = 2; factor = MM_PER_INCH; return true;
				case UnitTypes.m_s: quantity = 2; factor = 1000; return true;
				case UnitTypes.cm_s: quantity = 2; factor = 10; return true;
				case UnitTypes.VelMicronSec: quantity = 2; factor = 0.001; return true;

				case UnitTypes.UnitTypeMicron: quantity = 3; factor = 1; return true;
				case UnitTypes.UnitTypeMil: quantity = 3; factor = MM_PER_INCH; return true;
				case UnitTypes.UnitTypeMM: quantity = 3; factor = 1000; return true;
				case UnitTypes.centimeter: quantity = 3; factor = 10000; return true;
				case UnitTypes.m: quantity = 3; factor = 1000000; return true;
				case UnitTypes.inch: quantity = 3; factor = MM_PER_INCH * 1000; return true;

				case UnitTypes.Hertz: quantity = 4; factor = 1; return true;
				case UnitTypes.RPM: quantity = 4; factor = 1.0 / 60; return true;
				case UnitTypes.CPM: quantity = 4; factor = 1.0 / 60; return true;
				case UnitTypes.RPS: quantity = 4; factor = 1; return true;

				case UnitTypes.UnitTypeRad: quantity = 5; factor = 1; return true;
				case UnitTypes.UnitTypeDegree: quantity = 5; factor = Math.PI / 180; return true;

				case UnitTypes.MilliSeconds: quantity = 6; factor = 0.001; return true;
				case UnitTypes.UnitTypeSecond: quantity = 6; factor = 1; return true;

				case UnitTypes.Millivolt: quantity = 7; factor = 0.001; return true;
				case UnitTypes.UnitTypeV: quantity = 7; factor = 1; return true;

				case UnitTypes.UnitTypePercent: quantity = 8; factor = 1; return true;
				case UnitTypes.Discret: quantity = 8; factor = 100; return true;
			}
			quantity = 0;
			factor = 0;
			return false;
		}

		private static bool IsTemperature(int unit)
		{
			return unit == (int)UnitTypes.UnitTypeDegreeC || unit == (int)UnitTypes.UnitTypeDegreeK || unit == (int)UnitTypes.UnitTypeDegreeF;
		}

		private static double TemperatureToKelvin(double value, int unit)
		{
			if (unit == (int)UnitTypes.UnitTypeDegreeC)
				return value + 273.15;
			if (unit == (int)UnitTypes.UnitTypeDegreeF)
				return (value - 32) / 1.8 + 273.15;
			return value;
		}

		private static double KelvinToTemperature(double kelvin, int unit)
		{
			if (unit == (int)UnitTypes.UnitTypeDegreeC)
				return kelvin - 273.15;
			if (unit == (int)UnitTypes.UnitTypeDegreeF)
				return (kelvin - 273.15) * 1.8 + 32;
			return kelvin;
		}
	}
}
