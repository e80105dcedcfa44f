// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
namespace ASTD_TrendsView
{
	/// <summary>
	/// Keeps the header and data set on it; until the header is set it holds an empty one.
	/// </summary>
	public class TrendClass : Stubs.ComObject, Trend
	{
		static TrendClass()
		{
			System.Runtime.InteropServices.ExtensibleClassFactory.RegisterObjectCreationCallback(Stubs.ComObject.NewIdentity);
		}

		public TrendClass()
		{
			Header = new TagHeaderClass();
		}

		public TagHeader Header { get; set; }
		public object Data { get; set; }
	}
}
