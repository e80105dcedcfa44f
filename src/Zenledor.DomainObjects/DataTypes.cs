namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Type of the stored values of a parameter (TPARAMETER_SETTINGS.DATA_TYPE_ID, trend files); -1
	/// means not set.
	/// </summary>
	public enum DataTypes
	{
		/// <summary>Data type not set.</summary>
		Undefined = -1,
		eNone = Undefined,
		/// <summary>32-bit floating point.</summary>
		Float = 0,
		FLOAT = Float,
		REAL = Float,
		REAL32 = Float,
		DT_REAL = Float,
		SingleType = Float,
		FloatValue = Float,
		FloatingPoint = Float,
		ValueType_Float = Float,
		esingle = Float,
		eSingle = Float,
		/// <summary>64-bit floating point.</summary>
		Double = 1,
		eDouble = Double,
		/// <summary>Signed byte.</summary>
		INT8 = 2,
		SIGNED_BYTE = INT8,
		esignedbyte = INT8,
		ValueType_Int8 = INT8,
		/// <summary>Unsigned byte.</summary>
		UINT8 = 3,
		BYTE = UINT8,
		Byte = UINT8,
		eunsignedbyte = UINT8,
		ValueType_UInt8 = UINT8,
		/// <summary>16-bit signed integer.</summary>
		INT16 = 4,
		SHORT = INT16,
		eshortint = INT16,
		ValueType_Int16 = INT16,
		SIGNED_INTEGER = INT16,
		/// <summary>16-bit unsigned integer.</summary>
		UINT16 = 5,
		eunsignedshortint = UINT16,
		ValueType_UInt16 = UINT16,
		UNSIGNED_INTEGER = UINT16,
		/// <summary>32-bit signed integer.</summary>
		INT32 = 6,
		eint = INT32,
		INTEGER = INT32,
		Integer = INT32,
		ValueType_Int32 = INT32,
		/// <summary>32-bit unsigned integer.</summary>
		UINT32 = 7,
		UINT = UINT32,
		eunsignedint = UINT32,
		UNSIGNED_LONGINT = UINT32,
		ValueType_UInt32 = UINT32,
		/// <summary>32-bit signed integer (long integer code).</summary>
		LONG = 8,
		elongint = LONG,
		SIGNED_LONGINT = LONG,
		ValueType_Int = LONG,
		/// <summary>32-bit unsigned integer (long integer code).</summary>
		eunsignedlongint = 9,
		/// <summary>64-bit unsigned integer.</summary>
		UINT64 = 10,
		/// <summary>Boolean.</summary>
		BOOLEAN = 11,
		/// <summary>String.</summary>
		STRING = 12,
		/// <summary>Date and time.</summary>
		STD_DATE_TIME = 13,
		edatetime = STD_DATE_TIME,
		ValueType_Date = STD_DATE_TIME,
		/// <summary>Complex number.</summary>
		COMPLEX = 14,
		/// <summary>Digital (raw integer) samples.</summary>
		DIGITAL = 15,
		/// <summary>32-bit signed integer (int code).</summary>
		INT = 16,
		Amount = 17,
		BoolValues = 18,
		FloatIntValues = 19,
		FloatUIntValues = 20,
		FloatValues = 21,
		IEC104Values = 22,
		Int16Values = 23,
		Int8Values = 24,
		IntValues = 25,
		UIntValues = 26,
		TrendData = 27,
		dtFRF = 28
	}
}
