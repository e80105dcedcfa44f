// Stand-in for the ScintillaNET editor control (ScintillaNet.dll, version 2 API), which no package
// registry serves: only the members the formula editor uses. The editor is a plain multi-line
// text box; styling, lexing and markers are kept as set but not drawn.
namespace ScintillaNet
{
	/// <summary>One level of undo, as the text box keeps it; there is nothing to redo.</summary>
	public class UndoRedo
	{
		private readonly Scintilla m_Owner;

		internal UndoRedo(Scintilla owner)
		{
			m_Owner = owner;
		}

		public bool CanUndo
		{
			get { return m_Owner.CanUndo; }
		}

		public bool CanRedo
		{
			get { return false; }
		}

		public void Undo()
		{
			m_Owner.Undo();
		}

		public void Redo()
		{
		}

		public void EmptyUndoBuffer()
		{
			m_Owner.ClearUndo();
		}
	}
}
