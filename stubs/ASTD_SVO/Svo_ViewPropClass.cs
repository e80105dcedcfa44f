// Stand-in for the signal and spectrum view ActiveX type library (ASTD_SVO), whose interop
// assembly is not here: only the members the callers use.
namespace ASTD_SVO
{
	/// <summary>
	/// The view's screen settings; the line settings are this object too.
	/// </summary>
	public class Svo_ViewPropClass : ISvo_ViewProp, ISvo_LineProp
	{
		public ISvo_LineProp LineProp
		{
			get { return this; }
		}

		public uint ActiveSignalColor { get; set; }
	}
}
