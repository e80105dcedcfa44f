// Stand-in for the trends view ActiveX type library (ASTD_TrendsView), whose interop assembly is
// not here: only the members the callers use.
namespace ASTD_TrendsView
{
	public interface IOLETagHeader
	{
		tTagHeader Data { get; set; }
	}
}
