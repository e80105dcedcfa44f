/*
 * Publishes band-kind codes as constant integer properties for late-bound COM scripts. The DispId
 * on each member fixes the dispatch ID that scripts bind to, whatever the member order.
 */
using Zenledor.VDEScripting;
using System.Runtime.InteropServices;

namespace Zenledor.VDEScripting
{
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
	public class BandTypesScriptObject
	{
		/// <summary>
		/// BandTypeUndefined
		/// </summary>
		[DispId(1)]
		public int BandTypeUndefined 
		{
			// Undefined is -1, outside the 1 to 4 range of the defined kinds.
			get { return -1; }
		}
		/// <summary>
		/// BandTypeAbsolute
		/// </summary>
		[DispId(2)]
		public int BandTypeAbsolute
		{
			get { return 1; }
		}
		/// <summary>
		/// BandTypeRelative
		/// </summary>
		[DispId(3)]
		public int BandTypeRelative
		{
			get { return 2; }
		}
		/// <summary>
		/// BandTypeRelativePercent
		/// </summary>
		[DispId(4)]
		public int BandTypeRelativePercent
		{
			get { return 3; }
		}
		/// <summary>
		/// BandTypeRemainder
		/// </summary>
		[DispId(5)]
		public int BandTypeRemainder
		{
			get { return 4; }
		}	
	}
}
