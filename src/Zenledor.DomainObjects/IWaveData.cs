namespace Zenledor.DomainObjects
{
	/// <summary>
	/// The samples of a wave, as raw words or as values (word * A + B), and the two coefficients.
	/// The compare window's transfer objects hold it, and the data-file libraries implement it.
	/// </summary>
	public interface IWaveData
	{
		ushort[] AsWord {get; set;}
		float[] AsFloat {get; set;}
		float A {get; set;}
		float B {get; set;}
	}
}
