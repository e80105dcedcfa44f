namespace Zenledor.VdeMath
{
	/// <summary>
	/// Limits of LinearRegressionCalculateModel: the least part of the prognosis period the data
	/// must cover (MinRealLength), the greatest part of the points that may be discarded as
	/// outliers (MaxDataDiscarded), the distance in standard deviations beyond which a point is an
	/// outlier (MaxDataDeviation), the greatest residual deviation relative to the alarm level a
	/// good model may keep (MaxModelDeviation) and the least number of points (MinN).
	/// </summary>
	public struct LinearRegressionModelConfiguration
	{
		public double MinRealLength;
		public double MaxDataDiscarded;
		public double MaxDataDeviation;
		public double MaxModelDeviation;
		public uint MinN;
	}
}
