// Stand-in for the ScintillaNET editor control (ScintillaNet.dll, version 2 API), which no package
// registry serves: only the members the formula editor uses. The editor is a plain multi-line
// text box; styling, lexing and markers are kept as set but not drawn.
namespace ScintillaNet
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class Scintilla : TextBox, ISupportInitialize
	{
		private readonly MarginCollection m_Margins = new MarginCollection();
		private readonly ConfigurationManager m_ConfigurationManager = new ConfigurationManager();
		private readonly Selection m_Selection;
		private readonly Clipboard m_Clipboard;
		private readonly UndoRedo m_UndoRedo;
		private readonly MarkerCollection m_Markers = new MarkerCollection();
		private int m_LastTextLength;

		public event EventHandler<NativeScintillaEventArgs> DocumentChange;

		public Scintilla()
		{
			Multiline = true;
			AcceptsReturn = true;
			AcceptsTab = true;
			ScrollBars = ScrollBars.Both;
			WordWrap = false;
			m_Selection = new Selection(this);
			m_Clipboard = new Clipboard(this);
			m_UndoRedo = new UndoRedo(this);
		}

		public MarginCollection Margins
		{
			get { return m_Margins; }
		}

		public ConfigurationManager ConfigurationManager
		{
			get { return m_ConfigurationManager; }
		}

		public Selection Selection
		{
			get { return m_Selection; }
		}

		public new Clipboard Clipboard
		{
			get { return m_Clipboard; }
		}

		public UndoRedo UndoRedo
		{
			get { return m_UndoRedo; }
		}

		public MarkerCollection Markers
		{
			get { return m_Markers; }
		}

		/// <summary>True while the text differs from what was last saved.</summary>
		public bool IsDirty
		{
			get { return Modified; }
			set { Modified = value; }
		}

		public bool IsReadOnly
		{
			get { return ReadOnly; }
			set { ReadOnly = value; }
		}

		public bool UseBackColor { get; set; }

		/// <summary>The caret position, counted in characters from the start.</summary>
		public int CurrentPos
		{
			get { return SelectionStart; }
			set
			{
				SelectionStart = value;
				SelectionLength = 0;
			}
		}

		/// <summary>The position of a column of a line (both counted from 0).</summary>
		public int FindColumn(int line, int column)
		{
			int lineStart = GetFirstCharIndexFromLine(line);
			if (lineStart < 0)
			{
				return TextLength;
			}
			return Math.Min(lineStart + column, TextLength);
		}

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			SCNotification notification = new SCNotification();
			notification.modificationType = TextLength >= m_LastTextLength
				? SCNotification.SC_MOD_INSERTTEXT
				: SCNotification.SC_MOD_DELETETEXT;
			m_LastTextLength = TextLength;
			EventHandler<NativeScintillaEventArgs> handler = DocumentChange;
			if (handler != null)
			{
				handler(this, new NativeScintillaEventArgs(notification));
			}
		}
	}
}
