/*
 * Exposes machine-regime codes to late-bound COM scripts as constant integer properties with no
 * state. Every member's code equals its DispId minus two, from Undefined at -1 up to Unknown at 6.
 * For example, Stopped has DispId 3 and returns 1.
 */
using Zenledor.VDEScripting;
using System.Runtime.InteropServices;

namespace Zenledor.VDEScripting
{
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
	public class MachineRegimeTypesScriptObject
	{
		/// <summary>
		/// MachineRegimeTypeUndefined
		/// </summary>
		[DispId(1)]
		public int MachineRegimeTypeUndefined 
		{
			get { return -1; }
		}
		/// <summary>
		/// MachineRegimeTypeRunning
		/// </summary>
		[DispId(2)]
		public int MachineRegimeTypeRunning
		{
            // 0 is a real regime here, so a caller must not read 0 as unset; -1 is the undefined
            // value.
            get { return 0; }
		}
		/// <summary>
		/// MachineRegimeTypeStopped
		/// </summary>
		[DispId(3)]
		public int MachineRegimeTypeStopped
		{
			get { return 1; }
		}
		/// <summary>
		/// MachineRegimeTypeRunDown
		/// </summary>
		[DispId(4)]
		public int MachineRegimeTypeRunDown
		{
			get { return 2; }
		}
		/// <summary>
		/// MachineRegimeTypeStartInProgress
		/// </summary>
		[DispId(5)]
		public int MachineRegimeTypeStartInProgress
		{
			get { return 3; }
		}		
		/// <summary>
		/// MachineRegimeTypeVarOpDuty
		/// </summary>
		[DispId(6)]
		public int MachineRegimeTypeVarOpDuty
		{
			get { return 4; }
		}
		/// <summary>
		/// MachineRegimeTypeStatOpDuty
		/// </summary>
		[DispId(7)]
		public int MachineRegimeTypeStatOpDuty
		{
			get { return 5; }
		}
		/// <summary>
		/// MachineRegimeTypeUnknown
		/// </summary>
		[DispId(8)]
		public int MachineRegimeTypeUnknown
		{
			// Unknown (6) is a code distinct from Undefined (-1).
			get { return 6; }
		}
	}
}
