namespace VdeMathLib
{
	/// <summary>
	/// Whether a rotation value given to the calculations can be used: OK, not measured (no
	/// data), no reference (tacho) channel for the point, or an error of the device or of the
	/// system while it was measured.
	/// </summary>
	public enum ROTATION_VALUE_VALIDITY
	{
		ROTATION_VALUE_OK = 0,
		ROTATION_VALUE_NO_DATA = 1,
		ROTATION_VALUE_NO_REFERENCE = 2,
		erotVALIDATY_DEVICE_ERROR = 3,
		erotVALIDATY_SYSTEM_ERROR = 4,
		erotVALIDATY_OK = ROTATION_VALUE_OK,
		erotVALIDATY_NOT_PRESENT = ROTATION_VALUE_NO_DATA,
		DIA_InvalidLink = ROTATION_VALUE_NO_REFERENCE,
		DIA_InvalidLinkFreq = ROTATION_VALUE_NO_DATA
	}
}
