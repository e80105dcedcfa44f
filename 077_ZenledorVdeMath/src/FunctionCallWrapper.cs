using System;

namespace Zenledor.VdeMath
{
	/// <summary>
	/// Signal and trend calculations of the vibration math library. The arrays are passed as a
	/// reference to their first element and a count; the result goes to the last argument and the
	/// return value is an eRC code.
	/// </summary>
	public static class FunctionCallWrapper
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
	}
}
