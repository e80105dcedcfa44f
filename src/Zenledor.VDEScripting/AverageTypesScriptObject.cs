/*
 * Exposes averaging-mode codes to COM script clients as read-only integer properties. AutoDispatch
 * gives late-bound IDispatch access only, and each getter returns a fixed constant with no
 * instance state, so every instance yields the same values.
 */
using Zenledor.VDEScripting;
using System.Runtime.InteropServices;

namespace Zenledor.VDEScripting
{
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
	public class AverageTypesScriptObject
	{
		/// <summary>
		/// AverageTypeUndefined
		/// </summary>
		[DispId(1)]
		public int AverageTypeUndefined 
		{
			// -1 marks no mode chosen; the defined modes use 1 to 4.
			get { return -1; }
		}
		/// <summary>
		/// AverageTypeLin
		/// </summary>
		[DispId(2)]
		public int AverageTypeLin
		{
			get { return 1; }
		}
		/// <summary>
		/// AverageTypeExp
		/// </summary>
		[DispId(3)]
		public int AverageTypeExp
		{
			get { return 2; }
		}
		/// <summary>
		/// AverageTypePeakHold
		/// </summary>
		[DispId(4)]
		public int AverageTypePeakHold
		{
			get { return 3; }
		}
		/// <summary>
		/// AverageTypeNegative
		/// </summary>
		[DispId(5)]
		public int AverageTypeNegative
		{
			get { return 4; }
		}	
	}
}
