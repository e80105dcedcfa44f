namespace VdeMathLib
{
	/// <summary>
	/// The parameters of one vibration channel as a formula script reads them: the raw average,
	/// the value over the whole band, over an absolute band, over a band relative to a rotation
	/// (in Hz or in percent of the rotation frequency) and over the remainder band.
	/// dwParameterType is a ValueTypes value and dwUnitType a UnitTypes value.
	/// </summary>
	public interface IVdeCalculatedParameters
	{
		float RawAverage { get; }

		float AbsBandParameter(uint dwParameterType, uint dwUnitType, float fLowerFreq, float fUpperFreq);

		float BandWidthParameter(uint dwParameterType, uint dwUnitType);

		float RelBandHzParameter(uint dwParameterType, uint dwUnitType, float fLowerBand,
			float fUpperBand, int lRotationNumber, float fRotationCoeff);

		float RelBandPercentParameter(uint dwParameterType, uint dwUnitType, float fLowerBand,
			float fUpperBand, int lRotationNumber, float fRotationCoeff);

		float RemainderBandParameter(uint dwParameterType, uint dwUnitType, float fLowerFreq,
			float fUpperFreq, object dispBands);
	}
}
