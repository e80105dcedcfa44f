namespace Zenledor.DomainObjects
{
	/// <summary>
	/// Spectrum window (TWINDOW_TYPES); -1 means not set.
	/// </summary>
	public enum WindowTypes
	{
		Undefined = -1,
		Rectangular = 0,
		Hanning = 1,
		Hann = Hanning,
		FlatTop = 2,
		wnd1 = 3
	}
}
