/*
 * Supplies integer unit codes to COM scripts as constant read-only properties.
 */
using Zenledor.VDEScripting;
using System.Runtime.InteropServices;

namespace Zenledor.VDEScripting
{
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
	public class SiUnitTypesScriptObject
	{
		[DispId(1)]
		public int V 
		{
			// 324 matches the V code in FpsUnitTypesScriptObject; the other codes here are 101 to
			// 103.
			get { return 324; }
		}
		/// <summary>
		/// SiUnitTypeMkm
		/// </summary>
		[DispId(2)]
		public int mkm
		{
			get { return 103; }
		}
		/// <summary>
		/// SiUnitTypeMms
		/// </summary>
		[DispId(3)]
		public int mm_s
		{
			get { return 102; }
		}
		/// <summary>
		/// SiUnitTypeMs2
		/// </summary>
		[DispId(4)]
		public int m_s2
		{
			get { return 101; }
		}
	}
}
