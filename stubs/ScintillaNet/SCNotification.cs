// Stand-in for the ScintillaNET editor control (ScintillaNet.dll, version 2 API), which no package
// registry serves: only the members the formula editor uses. The editor is a plain multi-line
// text box; styling, lexing and markers are kept as set but not drawn.
namespace ScintillaNet
{
	public struct SCNotification
	{
		public const uint SC_MOD_INSERTTEXT = 0x1;
		public const uint SC_MOD_DELETETEXT = 0x2;

		public uint modificationType;
	}
}
