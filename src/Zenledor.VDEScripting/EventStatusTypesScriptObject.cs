/*
 * Supplies event-status codes to COM scripts as stateless read-only integer properties, reachable
 * only through IDispatch. Undefined is -1, and for each defined status the code equals its DispId
 * minus one: HighDanger, for example, has DispId 9 and returns 8.
 */
using Zenledor.VDEScripting;
using System.Runtime.InteropServices;

namespace Zenledor.VDEScripting
{
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
	[ComVisible(true)]
	public class EventStatusTypesScriptObject
	{
		/// <summary>
		/// EventStatusTypeUndefined
		/// </summary>
		[DispId(1)]
		public int EventStatusTypeUndefined 
		{
			get { return -1; }
		}
		/// <summary>
		/// EventStatusTypeInvalid
		/// </summary>
		[DispId(2)]
		public int EventStatusTypeInvalid
		{
			// Invalid (1) and Passive (2) come before the warning, alarm and danger levels, which
			// each take a low code and then a high code.
			get { return 1; }
		}
		/// <summary>
		/// EventStatusTypePassive
		/// </summary>
		[DispId(3)]
		public int EventStatusTypePassive
		{
			get { return 2; }
		}
		/// <summary>
		/// EventStatusTypeLowWarning
		/// </summary>
		[DispId(4)]
		public int EventStatusTypeLowWarning
		{
			get { return 3; }
		}
		/// <summary>
		/// EventStatusTypeHighWarning
		/// </summary>
		[DispId(5)]
		public int EventStatusTypeHighWarning
		{
			get { return 4; }
		}
		/// <summary>
		/// EventStatusTypeLowAlarm
		/// </summary>
		[DispId(6)]
		public int EventStatusTypeLowAlarm
		{
			// Codes rise with the level, so LowAlarm is 5, three above LowWarning at 3 once
			// HighWarning (4) sits between them.
			get { return 5; }
		}
		/// <summary>
		/// EventStatusTypeHighAlarm
		/// </summary>
		[DispId(7)]
		public int EventStatusTypeHighAlarm
		{
			get { return 6; }
		}
		/// <summary>
		/// EventStatusTypeLowDanger
		/// </summary>
		[DispId(8)]
		public int EventStatusTypeLowDanger
		{
			get { return 7; }
		}
		/// <summary>
		/// EventStatusTypeHighDanger
		/// </summary>
		[DispId(9)]
		public int EventStatusTypeHighDanger
		{
			get { return 8; }
		}		
	}
}
