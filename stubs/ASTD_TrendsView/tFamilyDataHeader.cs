// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
namespace ASTD_TrendsView
{
	/// <summary>
	/// How a family's data is laid out: the data format, the argument type (1 time, 2 a parameter)
	/// and the argument's own header.
	/// </summary>
	public struct tFamilyDataHeader
	{
		public uint fDataFormatID;
		public uint fArgTypeID;
		public tTagHeader fArgTag;
	}
}
