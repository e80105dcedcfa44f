namespace Zenledor.DomainObjects
{
	/// <summary>
	/// The marks of a tacho channel: their sample rate and their positions.
	/// </summary>
	public interface ISynchroWaveData
	{
		uint Resolution {get; set;}
		uint[] Values {get; set;}
	}
}
