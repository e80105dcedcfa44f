using System;
using System.Runtime.InteropServices;

namespace Zenledor.AstdFilesCommon
{
	/// <summary>
	/// The samples of a wave, as raw words or as values (word * A + B), and the two coefficients.
	/// </summary>
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface IWaveData
	{
		ushort[] AsWord {get; set;}
		float[] AsFloat {get; set;}
		float A {get; set;}
		float B {get; set;}
	}
}
