using Zenledor.VDEScripting;
using System.Runtime.InteropServices;

namespace Zenledor.VDEScripting
{
	/// <summary>
	/// Good is 0; the codes run from -1 (undefined) to 5 (no data) in DispId order.
	/// </summary>
	[ClassInterface(ClassInterfaceType.AutoDispatch)]
	[ComVisible(true)]
	public class ValidityDataTypesScriptObject
	{
		/// <summary>
		/// ValidityDataTypeUndefined
		/// </summary>
		[DispId(1)]
		public int ValidityDataTypeUndefined 
		{
			get { return -1; }
		}
		/// <summary>
		/// ValidityDataTypeGood
		/// </summary>
		[DispId(2)]
		public int ValidityDataTypeGood
		{
			get { return 0; }
		}
		/// <summary>
		/// ValidityDataTypeHandmade
		/// </summary>
		[DispId(3)]
		public int ValidityDataTypeHandmade
		{
			get { return 1; }
		}
		/// <summary>
		/// ValidityDataTypeOutdated
		/// </summary>
		[DispId(4)]
		public int ValidityDataTypeOutdated
		{
			get { return 2; }
		}
		/// <summary>
		/// ValidityDataTypeDoubtful
		/// </summary>
		[DispId(5)]
		public int ValidityDataTypeDoubtful
		{
			get { return 3; }
		}
		/// <summary>
		/// ValidityDataTypeError
		/// </summary>
		[DispId(6)]
		public int ValidityDataTypeError
		{
			get { return 4; }
		}
		/// <summary>
		/// ValidityDataTypeNodata
		/// </summary>
		[DispId(7)]
		public int ValidityDataTypeNodata
		{
			get { return 5; }
		}
	}
}
