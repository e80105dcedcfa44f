// Stand-in for the ScintillaNET editor control (ScintillaNet.dll, version 2 API), which no package
// registry serves: only the members the formula editor uses. The editor is a plain multi-line
// text box; styling, lexing and markers are kept as set but not drawn.
namespace ScintillaNet
{
	public class MarginCollection
	{
		private readonly Margin m_Margin0 = new Margin();

		public Margin Margin0
		{
			get { return m_Margin0; }
		}
	}
}
