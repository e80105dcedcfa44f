/*
 * Publishes window-function codes to COM scripts as fixed integer properties. The getters hold no
 * state, so every instance returns the same codes.
 */
using Zenledor.VDEScripting;
using System.Runtime.InteropServices;

namespace Zenledor.VDEScripting
{
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
	public class WindowTypesScriptObject
	{
		/// <summary>Undefind</summary>
		[DispId(1)]
		public int WindowTypeUndefined 
		{
			// -1 means no window chosen; the five defined windows use 1 to 5, each one less than
			// its DispId.
			get { return -1; }
		}
		/// <summary>Rectangual</summary>
		[DispId(2)]
		public int WindowTypeRect
		{
			get { return 1; }
		}
		/// <summary>Cosinus2</summary>
		[DispId(3)]
		public int WindowTypeCos2
		{
			get { return 2; }
		}
		/// <summary>Hamming</summary>
		[DispId(4)]
		public int WindowTypeHamming
		{
			get { return 3; }
		}
		/// <summary>Flat Top</summary>
		[DispId(5)]
		public int WindowTypeFlatTop
		{
			get { return 4; }
		}
		/// <summary>Kaiser Bessel</summary>
		[DispId(6)]
		public int WindowTypeKaiserBessel
		{
			get { return 5; }
		}		
	}
}
