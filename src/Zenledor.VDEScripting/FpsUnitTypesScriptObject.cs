/*
 * Gives COM scripts integer unit codes as constant properties, with each getter returning a fixed
 * value.
 */
using Zenledor.VDEScripting;
using System.Runtime.InteropServices;

namespace Zenledor.VDEScripting
{
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
	public class FpsUnitTypesScriptObject
	{
		[DispId(1)]
		public int V 
		{
			// Same code, 324, as the V property of SiUnitTypesScriptObject.
			get { return 324; }
		}
		/// <summary>
		/// FpsUnitTypeMils
		/// </summary>
		[DispId(2)]
		public int mils
		{
			get { return 113; }
		}
		/// <summary>
		/// FpsUnitTypeInch_s
		/// </summary>
		[DispId(3)]
		public int inch_s
		{
			get { return 112; }
		}
		/// <summary>
		/// FpsUnitTypeInch_s2
		/// </summary>
		[DispId(4)]
		public int inch_s2
		{
			get { return 121; }
		}
	}
}
