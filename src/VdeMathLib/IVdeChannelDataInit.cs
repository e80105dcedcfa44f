namespace VdeMathLib
{
	/// <summary>
	/// Loads a channel data object (VdeWaveChannelDataClass, VdeEnvelopeChannelDataClass) before
	/// formulas read its parameters: the wave with its unit (a UnitTypes value) and frequency
	/// range, the spectrum settings, the rotations (Hz, by rotation number, with a
	/// ROTATION_VALUE_VALIDITY) and the tacho marks of a rotation. GenerateTest loads a test wave
	/// instead of a measured one; SamplesCount is the length of the loaded wave.
	/// </summary>
	public interface IVdeChannelDataInit
	{
		void SetName(string name);

		void SetLanguage(uint languageID);

		void LoadWave(float[] samples, uint unitType, float lowFrequency, float highFrequency);

		void LoadSpectrumProps(int linesCount, uint windowType, uint averageType, uint averageCount, uint overlapPercent);

		void LoadRotation(int rotationNumber, float frequency, uint validity);

		void LoadSynchro(int rotationNumber, uint[] syncData, uint timePrecision);

		void GenerateTest(uint samplesCount, uint unitType, float lowFrequency, float highFrequency, uint rotationsCount);

		uint SamplesCount { get; }
	}
}
