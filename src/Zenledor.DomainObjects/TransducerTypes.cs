namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Kind of a transducer (TTRANSDUCER_TYPES); -1 means not set.
	/// </summary>
	public enum TransducerTypes
	{
		Invalid = -1,
		Accelerometer = 0,
		ttAccelerometric = Accelerometer,
		SeismoCoil = 1
	}
}
