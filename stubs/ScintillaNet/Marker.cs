// Stand-in for the ScintillaNET editor control (ScintillaNet.dll, version 2 API), which no package
// registry serves: only the members the formula editor uses. The editor is a plain multi-line
// text box; styling, lexing and markers are kept as set but not drawn.
namespace ScintillaNet
{
	using System.Drawing;

	public class Marker
	{
		public Color BackColor { get; set; }

		public MarkerSymbol Symbol { get; set; }
	}
}
