namespace Zenledor.VdeMath
{
	/// <summary>
	/// Line y = A0 + A1 * x fitted by LinearRegressionCalculateModel, the x where it reaches the
	/// alarm level (CrossAt) and the state of the model.
	/// </summary>
	public struct LinearRegressionModelResult
	{
		public LinRegresModelState State;
		public double A0;
		public double A1;
		public double CrossAt;
	}
}
