namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Size in bytes of one stored value of a parameter (TPARAMETER_SETTINGS.DATA_SIZE_ID).
	/// </summary>
	public enum DataSizes
	{
		/// <summary>One byte.</summary>
		One = 1,
		INT8 = One,
		SingleByte = One,
		EightBits = One,
		_8bitSize = One,
		/// <summary>Two bytes.</summary>
		INT16 = 2,
		/// <summary>Four bytes.</summary>
		r4byte = 4,
		D4 = r4byte,
		B32 = r4byte,
		dsReal4 = r4byte,
		Float = r4byte,
		Single = r4byte,
		DS_FLOAT = r4byte
	}
}
