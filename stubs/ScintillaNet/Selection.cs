// Stand-in for the ScintillaNET editor control (ScintillaNet.dll, version 2 API), which no package
// registry serves: only the members the formula editor uses. The editor is a plain multi-line
// text box; styling, lexing and markers are kept as set but not drawn.
namespace ScintillaNet
{
	public class Selection
	{
		private readonly Scintilla m_Owner;

		internal Selection(Scintilla owner)
		{
			m_Owner = owner;
		}

		public int Length
		{
			get { return m_Owner.SelectionLength; }
		}

		/// <summary>Deletes the selected text.</summary>
		public void Clear()
		{
			m_Owner.SelectedText = string.Empty;
		}

		public void SelectAll()
		{
			m_Owner.SelectAll();
		}
	}
}
