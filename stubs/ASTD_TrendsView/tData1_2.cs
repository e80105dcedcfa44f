// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
namespace ASTD_TrendsView
{
	/// <summary>
	/// One trend value against a value argument.
	/// </summary>
	public struct tData1_2
	{
		public float fData;
		public float fArg;
	}
}
