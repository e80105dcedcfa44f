/*
 * Exposes synchronization-mode codes to late-bound COM scripts as constant integer properties with
 * no state.
 */
using Zenledor.VDEScripting;
using System.Runtime.InteropServices;

namespace Zenledor.VDEScripting
{
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
	public class SyncTypesScriptObject
	{
		/// <summary>
		/// SyncTypeUndefined
		/// </summary>
		[DispId(1)]
		public int SincTypeUndefined
		{
			// -1 is undefined; the three defined modes use 1 to 3, each one less than its DispId.
			get { return -1; }
		}
		/// <summary>
		/// SyncTypeNone
		/// </summary>
		[DispId(2)]
		public int SyncTypeNone
		{
			get { return 1; }
		}
		/// <summary>
		/// SyncTypeFallingEdge
		/// </summary>
		[DispId(3)]
		public int SyncTypeFallingEdge
		{
			get { return 2; }
		}
		/// <summary>
		/// SyncTypeRisingEdge
		/// </summary>
		[DispId(4)]
		public int SyncTypeRisingEdge
		{
			get { return 3; }
		}		
		
	}
}
