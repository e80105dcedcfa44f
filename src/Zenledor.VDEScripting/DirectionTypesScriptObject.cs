using Zenledor.VDEScripting;
using System.Runtime.InteropServices;

namespace Zenledor.VDEScripting
{
	/// <summary>
	/// The direction codes skip values (12 to 15), so a range check from 9 to 16 would accept codes
	/// that are not defined here.
	/// </summary>
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
	public class DirectionTypesScriptObject
	{
		/// <summary>
		/// DirectionUndefined
		/// </summary>
		[DispId(1)]
		public int DirectionUndefined
		{
			get { return -1; }
		}
		/// <summary>
		/// DirectionHor
		/// </summary>
		[DispId(2)]
		public int DirectionHor
		{
			get { return 9; }
		}
		/// <summary>
		/// DirectionVert
		/// </summary>
		[DispId(3)]
		public int DirectionVert
		{
			get { return 10; }
		}
		/// <summary>
		/// DirectionAxial
		/// </summary>
		[DispId(4)]
		public int DirectionAxial
		{
			get { return 11; }
		}
		/// <summary>
		/// DirectionNone
		/// </summary>
		[DispId(5)]
		public int DirectionNone
		{
			// None (12) is a real code, not the -1 Undefined value.
			get { return 12; }
		}
		/// <summary>
		/// DirectionRadX
		/// </summary>
		[DispId(6)]
		public int DirectionRadX
		{
			get { return 15; }
		}
		/// <summary>
		/// DirectionRadY
		/// </summary>
		[DispId(7)]
		public int DirectionRadY
		{
			get { return 16; }
		}		
		
	}
}
