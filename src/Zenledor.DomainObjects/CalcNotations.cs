namespace Zenledor.DomainObjects
{
	/// <summary>
	/// System of units (TNOTATION_TYPES): 1 metric, 2 English; and the scales the viewers offer.
	/// </summary>
	public enum CalcNotations
	{
		/// <summary>Not set.</summary>
		Undefined = -1,
		/// <summary>Metric units.</summary>
		Metric = 1,
		SI = Metric,
		Si = Metric,
		MSC = Metric,
		NotationMetrical = Metric,
		New = Metric,
		/// <summary>English units.</summary>
		English = 2,
		Imperial = English,
		FPS = English,
		Ft = English,
		CN_USA = English,
		Dimensionless = English,
		NotationZ = English,
		Old = English,
		/// <summary>Linear amplitude scale.</summary>
		Linear = 3,
		/// <summary>Logarithmic (dB) amplitude scale.</summary>
		dB = 4,
		/// <summary>Amplitude and phase (polar) presentation.</summary>
		CalcAmplitudePhase = 5
	}
}
