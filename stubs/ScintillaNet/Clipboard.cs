// Stand-in for the ScintillaNET editor control (ScintillaNet.dll, version 2 API), which no package
// registry serves: only the members the formula editor uses. The editor is a plain multi-line
// text box; styling, lexing and markers are kept as set but not drawn.
namespace ScintillaNet
{
	public class Clipboard
	{
		private readonly Scintilla m_Owner;

		internal Clipboard(Scintilla owner)
		{
			m_Owner = owner;
		}

		public bool CanPaste
		{
			get { return !m_Owner.ReadOnly && System.Windows.Forms.Clipboard.ContainsText(); }
		}

		public void Cut()
		{
			m_Owner.Cut();
		}

		public void Copy()
		{
			m_Owner.Copy();
		}

		public void Paste()
		{
			m_Owner.Paste();
		}
	}
}
