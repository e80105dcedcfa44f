// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
namespace ASTD_TrendsView
{
	/// <summary>
	/// One trend value against a time argument.
	/// </summary>
	public struct tData1_1
	{
		public float fData;
		public _FILETIME fArg;
	}
}
