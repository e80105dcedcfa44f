/*
 * Shows a modal editor for the VBScript formula of a calculated point or of a stand's monitoring,
 * in an editable or read-only mode. The constructor builds the designer controls, localizes them,
 * creates a structure-configuration controller and the Scintilla editor, and then binds commands
 * to the toolbar and context menu. The editor's dirty flag and selection drive which commands are
 * enabled, and the Save command only marks the text as clean. Syntax checks and test runs go
 * through the controller, and the result is shown in a message box and in the bottom message box.
 * On closing, the form asks about unsaved text and sets DialogResult.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Zenledor.VDECommon;
using Zenledor.VDECommonGUI;
using Zenledor.VDEHModel;
using ScintillaNet;
using ScintillaNet.Configuration;
using System.IO;
using Zenledor.AstdGUITools;

namespace Zenledor.VDE
{
	/**
	 * Редактор формул вычисляемых точек и формул мониторинга стенда
	 */
	internal class MonitoringFormulaEditor : Form
	{
		private const int m_constEditorMargin0Width = 48; // ширина левого бордюра редактора с нумераией строк

		/**
		 * Максимальная возможная длина формулы
		 */
		private const int MaxTextLength = 1000000;

		/**
		 * Язык, используемый в редакторе формул
		 */
		private const string c_Language = "vbscript";

		/**
		 * Флаги изменения текста в редакторе
		 */
		private const uint TEXT_MODIFIED_FLAGS = 3075u;

		/// <summary>
		/// Created in CreateInitializeEditorControl rather than by the designer, so it is null
		/// until the constructor reaches that call.
		/// </summary>
		private Scintilla uscEditor;

		/// <summary>
		/// Commands are registered by name, and FormClosing looks up "Save" by that name, so
		/// renaming the command breaks the close prompt.
		/// </summary>
		private readonly CmdController m_CmdController = new CmdController();

		/**
		 * Ссылка на VDEStructureConfigController (часть VDEHierarchicalModel). 
		 * Необходима для проверки и выполнения формулы
		 */
		private readonly VDEStructureConfigController m_StructConfigController;

		/**
		 * Идентификатор вычисляемой точки или стенда
		 */
		private readonly Guid m_ID;

		/**
		 * Тип текущей вычисляемой точки
		 */
		private readonly DomainObjects.SignalTypes m_SignalType;

		/**
		 * Признак просмотра формулы (true) или редактирования формулы (false) 
		 */
		private readonly bool m_ReadOnly;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panEditor;
		private System.Windows.Forms.Panel panButtons;
		private System.Windows.Forms.Button butClose;
		private System.Windows.Forms.ToolStrip tsEditor;
		private System.Windows.Forms.ToolStripButton tsbSave;
		private System.Windows.Forms.ToolStripSeparator tsbVertLine1;
		private System.Windows.Forms.ToolStripButton tsbCut;
		private System.Windows.Forms.ToolStripButton tsbCopy;
		private System.Windows.Forms.ToolStripButton tsbPaste;
		private System.Windows.Forms.ToolStripSeparator tsbVertLine2;
		private System.Windows.Forms.ToolStripButton tsbRunScript;
		private System.Windows.Forms.ToolStripButton tsbUndo;
		private System.Windows.Forms.ToolStripButton tsbRedo;
		private System.Windows.Forms.ToolStripSeparator tsbVertLine3;
		private System.Windows.Forms.ContextMenuStrip cmnuEditor;
		private System.Windows.Forms.ToolStripMenuItem mnuUndo;
		private System.Windows.Forms.ToolStripMenuItem mnuRedo;
		private System.Windows.Forms.ToolStripMenuItem mnuCut;
		private System.Windows.Forms.ToolStripSeparator mnuHLine1;
		private System.Windows.Forms.ToolStripMenuItem mnuCopy;
		private System.Windows.Forms.ToolStripMenuItem mnuPaste;
		private System.Windows.Forms.ToolStripMenuItem mnuDelete;
		private System.Windows.Forms.ToolStripSeparator mnuHLine2;
		private System.Windows.Forms.ToolStripMenuItem mnuSelectAll;
		private System.Windows.Forms.Panel panMessage;
		private System.Windows.Forms.TextBox txtMessage;
		public System.Windows.Forms.ToolStripButton tsbSpellCheck;

		/**
		 * Конструктор формы. 
		 */
		public MonitoringFormulaEditor(Guid id, DomainObjects.SignalTypes signalType, bool readOnly)
		{
			m_ReadOnly = readOnly;
			m_ID = id;
			m_SignalType = signalType;

			InitializeComponent();
			LocalizeAndLoadImages();

			// One controller per editor, disposed in Dispose. It serves the syntax check, the test
			// runs and the editor configuration bytes loaded in the Shown handler.
			m_StructConfigController = new VDEStructureConfigController(MainForm.CurConnectController, VDEHModel.ClientMode.Undefined,
				VDEHModel.CurrentStructure.stCount);

			// Must run before InitializeCommands, which subscribes to uscEditor events and reads
			// its state; in the other order uscEditor would still be null.
			CreateInitializeEditorControl();
			InitializeCommands();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			// Disposed whatever the disposing flag is, unlike the designer container.
			m_StructConfigController.Dispose();
			
			base.Dispose(disposing);
		}

		/**
		 * Текст формулы. Доступ только на чтение/запись
		 */
		public String FormulaText
		{
			get {return uscEditor.Text; }
			set 
			{
				uscEditor.Text = value;
				// Emptying the undo buffer stops Undo from stepping back past the loaded text, and
				// clearing IsDirty keeps Save disabled and skips the close prompt until the user
				// edits.
				uscEditor.UndoRedo.EmptyUndoBuffer();
				uscEditor.IsDirty = false;
				txtMessage.Text = "";

			}
		}

		/**
		 * Локализация текста формы
		 */
		private String GetLocString(String IDS) 
		{
			return ResourceLoaderStr.GetString(IDS);
		}

		/**
		 * Установка текста и загрузка иконок для кнопок
		 */
		private void LocalizeAndLoadImages()
		{
			// Runs after InitializeComponent and overwrites the designer's literal captions with
			// localized resources.
			Text = m_ReadOnly
				? GetLocString("MFormulaEditorReadOnly_Caption")
				: GetLocString("MFormulaEditor_Caption");

			butClose.Text = GetLocString("butCloseText");
			mnuUndo.Text = GetLocString("mnuEditUndoText");
			mnuRedo.Text = GetLocString("mnuRedoText");
			mnuCut.Text = GetLocString("mnuEditCutText");
			mnuCopy.Text = GetLocString("mnuEditCopyText");
			mnuPaste.Text = GetLocString("mnuEditPasteText");
			mnuDelete.Text = GetLocString("mnuEditDeleteText");
			mnuSelectAll.Text = GetLocString("mnuSelectAllText");

			tsbSave.Text = GetLocString("mnuSaveText");
			tsbCut.Text = GetLocString("mnuEditCutText");
			tsbCopy.Text = GetLocString("mnuEditCopyText");
			tsbPaste.Text = GetLocString("mnuEditPasteText");
			tsbUndo.Text = GetLocString("mnuEditUndoText");
			tsbRedo.Text = GetLocString("mnuRedoText");
			tsbSpellCheck.Text = GetLocString("MFormulaEditor_tsbSpellCheckText");
			tsbRunScript.Text = GetLocString("MFormulaEditor_tsbRunScriptText");

			Icon = ResourceLoaderGra.GetIcon("MonitoringFormula");
			tsbSave.Image = ResourceLoaderGra.GetBitmap("Save");
			tsbCut.Image = ResourceLoaderGra.GetBitmap("Cut");
			tsbCopy.Image = ResourceLoaderGra.GetBitmap("Copy_16x16");
			tsbPaste.Image = ResourceLoaderGra.GetBitmap("Paste_16x16");
			tsbUndo.Image = ResourceLoaderGra.GetBitmap("Undo");
			tsbRedo.Image = ResourceLoaderGra.GetBitmap("Redo");
			tsbSpellCheck.Image = ResourceLoaderGra.GetBitmap("SpellCheck");
			tsbRunScript.Image = ResourceLoaderGra.GetBitmap("ScriptPlay");
		}

		/**
		 * Создание и начальная инициализация контрола - редактора формул 
		 */
		private void CreateInitializeEditorControl()
		{
			panEditor.SuspendLayout();

			// BeginInit/EndInit bracket the property setup so the control applies it as one batch.
			// Only the language is set here; the full style configuration is loaded later in the
			// Shown handler.
			uscEditor = new Scintilla();
			((ISupportInitialize)(uscEditor)).BeginInit();

			panEditor.Controls.Add(uscEditor);

			uscEditor.ConfigurationManager.Language = c_Language;
			uscEditor.ContextMenuStrip = cmnuEditor;
			uscEditor.CurrentPos = 0;
			uscEditor.Dock = DockStyle.Fill;
			uscEditor.Location = new System.Drawing.Point(0, 0);
			uscEditor.Margins.Margin0.Width = m_constEditorMargin0Width;
			uscEditor.Name = "Editor";
			uscEditor.Size = new System.Drawing.Size(584, 356);
			uscEditor.TabIndex = 0;

			panEditor.ResumeLayout(false);
			((ISupportInitialize)(uscEditor)).EndInit();
		}

		/**
		 * Инициализация комманд для меню и кнопок формы
		 */
		private void InitializeCommands()
		{
			uscEditor.DocumentChange += delegate(object sender, NativeScintillaEventArgs e)
				{
					// TEXT_MODIFIED_FLAGS is used as a bit mask: any overlap with the
					// notification's modification type counts as a text change and clears a
					// previous error marker and message.
					if ((e.SCNotification.modificationType & TEXT_MODIFIED_FLAGS) != 0)
					{
						// удаление сообщения об ошибке, т.к. формула опять будет перепроверяться
						ClearError();
					}

					// Runs on every notification, so the current length replaces whatever error or
					// result text was in txtMessage.
					txtMessage.Text = String.Format(GetLocString("MFormulaEditor_CurrentLength"),
						uscEditor.TextLength);
				};

			Command cmd = new Command("Save", delegate(Command cmd0)
				{
					// The limit is strict: 1,000,000 characters pass, 1,000,001 show the warning
					// and leave the text dirty, so Save stays enabled.
					if (uscEditor.TextLength > MaxTextLength)
					{
						MessageBox.Show(this, String.Format(GetLocString(
							"MFormulaEditor_MaxLengthError"), MaxTextLength), Text,
							MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
					else
						uscEditor.IsDirty = false;
				},
				delegate(Command cmd0)
				{
					// Save is enabled from the editor's IsDirty state. In read-only mode the text
					// cannot change, so Save stays disabled.
					cmd0.Enabled = uscEditor.IsDirty;
				});
			m_CmdController.Commands.Add(cmd);
			cmd.CommandInstances.Add(tsbSave);

			cmd = new Command("Cut", delegate
					{
						uscEditor.Clipboard.Cut();
					},
					delegate(Command cmd0)
					{
						// Cut needs both a non-empty selection and an editable editor. Copy,
						// further down, needs only the selection.
						cmd0.Enabled = (uscEditor.Selection.Length != 0) && (!m_ReadOnly);
					});
			m_CmdController.Commands.Add(cmd);
			cmd.CommandInstances.Add(tsbCut);
			cmd.CommandInstances.Add(mnuCut);

			cmd = new Command("Copy", delegate
					{
						uscEditor.Clipboard.Copy();
					},
					delegate(Command cmd0)
					{
						cmd0.Enabled = (uscEditor.Selection.Length != 0);
					});
			m_CmdController.Commands.Add(cmd);
			cmd.CommandInstances.Add(tsbCopy);
			cmd.CommandInstances.Add(mnuCopy);

			cmd = new Command("Paste", delegate
					{
						uscEditor.Clipboard.Paste();
					},
					delegate(Command cmd0)
					{
						cmd0.Enabled = uscEditor.Clipboard.CanPaste;
					});
			m_CmdController.Commands.Add(cmd);
			cmd.CommandInstances.Add(tsbPaste);
			cmd.CommandInstances.Add(mnuPaste);

			cmd = new Command("Delete", delegate
					{
						uscEditor.Selection.Clear();
					},
					delegate(Command cmd0)
					{
						cmd0.Enabled = (uscEditor.Selection.Length != 0);
					});
			m_CmdController.Commands.Add(cmd);
			cmd.CommandInstances.Add(mnuDelete);

			cmd = new Command("Undo", delegate
					{
						uscEditor.UndoRedo.Undo();
					},
					delegate(Command cmd0)
					{
						cmd0.Enabled = uscEditor.UndoRedo.CanUndo;
					});
			m_CmdController.Commands.Add(cmd);
			cmd.CommandInstances.Add(tsbUndo);
			cmd.CommandInstances.Add(mnuUndo);

			cmd = new Command("Redo", delegate
					{
						uscEditor.UndoRedo.Redo();
					},
					delegate(Command cmd0)
					{
						cmd0.Enabled = uscEditor.UndoRedo.CanRedo;
					});
			m_CmdController.Commands.Add(cmd);
			cmd.CommandInstances.Add(tsbRedo);
			cmd.CommandInstances.Add(mnuRedo);

			cmd = new Command("SelectAll", delegate
					{
						uscEditor.Selection.SelectAll();
					},
					delegate(Command cmd0)
					{
						// Select All is always enabled, also in read-only mode.
						cmd0.Enabled = true;
					});
			m_CmdController.Commands.Add(cmd);
			cmd.CommandInstances.Add(mnuSelectAll);

			cmd = new Command("SpellCheck", (cmd0) => { FormulaSpellCheck(); },
				(cmd0) => cmd0.Enabled = !m_ReadOnly);
			m_CmdController.Commands.Add(cmd);
			cmd.CommandInstances.Add(tsbSpellCheck);

			cmd = new Command("RunScript", (cmd0) => { FormulaScriptRun(); },
				(cmd0) => cmd0.Enabled = !m_ReadOnly);
			m_CmdController.Commands.Add(cmd);
			cmd.CommandInstances.Add(tsbRunScript);
		}

		/**
		 * Отображение ошибки. Посылается более детальная информация о причине ошибки
		 */
		private void ShowError(ScriptResultInfo res)
		{
			ClearError();

			// Focus is moved to the editor so the caret placed below is visible to the user.
			if (uscEditor.CanFocus)
				uscEditor.Select();

			uscEditor.Markers.DeleteAll();
			// Tags the error line with marker 0, mask 1, whose style is then set to fill the line
			// background.
			uscEditor.Markers.AddInstanceSet(res.ErrorLineNumber, 1);
			uscEditor.Markers[0].BackColor = System.Drawing.Color.FromArgb(0xFF7070);
			uscEditor.Markers[0].Symbol = MarkerSymbol.Background;

			// Converts the reported line and character position into a document position so the
			// caret lands on the error.
			uscEditor.CurrentPos = uscEditor.FindColumn(res.ErrorLineNumber, res.ErrorCharPos);

			// A timeout shows only the message box with the raw message. txtMessage stays empty
			// because ClearError ran above.
			if (res.IsTimedOut)
			{
				MessageBox.Show(this, res.ErrorMsg,
					GetLocString("MFormulaEditor_TestFormulaTitle"),
					MessageBoxButtons.OK, MessageBoxIcon.Warning);

				return;
			}

			txtMessage.Text = GetLocString("MFormulaEditor_TestFormulaError") + "\r\n" +
								res.GetFormattedErrorMsg();

			MessageBox.Show(this, txtMessage.Text,
								GetLocString("MFormulaEditor_TestFormulaTitle"),
								MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}

		/**
		 * Удаление ошибки
		 */
		private void ClearError()
		{
			txtMessage.Clear();
			uscEditor.Markers.DeleteAll();
		}

		/**
		 * Отображение результата вычисления формулы, переданного в res.
		 * Если ошибки нет и isRun - true, то сообщается об успешном вычислении формулы
		 * Если isRun - false то сообщается об отсутсвии ошибок при проверке синтаксиса (компиляции) формулы 
		 */
		private void ShowResult(ScriptResultInfo res, bool isRun)
		{
			// ErrorCode 0 means success. A run appends res.Result to the localized success text,
			// while a syntax check reports success without a value.
			if (res.ErrorCode == 0)
			{
				if (isRun)
					txtMessage.Text = GetLocString("MFormulaEditor_RunScriptSuccess") + res.Result;
				else
					txtMessage.Text = GetLocString("MFormulaEditor_SpellCheckSuccess");

				MessageBox.Show(this, txtMessage.Text,
									GetLocString("MFormulaEditor_TestFormulaTitle"),
									MessageBoxButtons.OK, MessageBoxIcon.Information);

				return;
			}

			ShowError(res);
		}

		/**
		 * Вызов проверки синтаксиса формулы выполняется
		 */
		private void FormulaSpellCheck()
		{
			// Both refreshes repaint the toolbar and form before the synchronous check, and
			// ClearError removes the old marker first.
			tsEditor.Refresh();
			Refresh();
			ClearError();

			ScriptResultInfo res = m_StructConfigController.CheckFormulaSynax(FormulaText);
			ShowResult(res, false);
		}

		/**
		 * Вызов проверки выполнения формулы
		 */
		private ScriptResultInfo CalcFormulaTest(out bool canceled)
		{
			// SignalTypes.Count selects the stand's monitoring formula. Any other type is passed
			// on as the type of the calculated point.
			if (m_SignalType == DomainObjects.SignalTypes.Count)   // формула мониторинга для стенда
				return m_StructConfigController.CalcMachineFormulaTest(m_ID, FormulaText, out canceled);
			
			// формула вычисляемой точки
			return m_StructConfigController.CalcPointFormulaTest(m_ID, m_SignalType, FormulaText, out canceled);
		}

		/**
		 * Вызов выполнения формулы
		 */
		private void FormulaScriptRun()
		{
			tsEditor.Refresh();
			Refresh();
			ClearError();

			bool canceled;

			ScriptResultInfo res = CalcFormulaTest(out canceled);
			// If the test run was canceled, nothing is shown. The earlier ClearError has already
			// removed any previous error.
			if (!canceled)
				ShowResult(res, true);
		}

		private void MonitoringFormulaEditor_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Relies on the Save command's Enabled flag, which its update delegate derives from
			// IsDirty. In read-only mode the text cannot change, so the form closes with OK
			// without asking.
			if (m_CmdController.Commands["Save"].Enabled)
			{
				DialogResult dr = MessageBox.Show(this,
										GetLocString("MFormulaEditor_FormCloseAsk"), Text,
										MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

				switch (dr)
				{
					case DialogResult.Cancel:
						e.Cancel = true;
						break;
					case DialogResult.Yes:
						// Same length limit as the Save command: on too long a text, the close is
						// aborted so the user can shorten it.
						if (uscEditor.TextLength > MaxTextLength)
						{
							MessageBox.Show(this, String.Format(GetLocString("MFormulaEditor_MaxLengthError"),
								MaxTextLength), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
							e.Cancel = true;
						}
						else
							DialogResult = DialogResult.OK;
						break;
					case DialogResult.No:		// только для редактирования - просмотр не имеет кнопки вне "Закрыть"
						// Declining to save closes the form with Cancel, so the edits are
						// discarded.
						DialogResult = DialogResult.Cancel;
						break;
				}
			}
			else
				DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Adapts a non-generic IEnumerable to IEnumerable&lt;String&gt; by wrapping its enumerator
		/// and casting each item as it is read.
		/// </summary>
		private class EnumerableStrings : IEnumerable<String>
		{
			private readonly IEnumerable m_Source;

			public EnumerableStrings(IEnumerable src)
			{
				m_Source = src;
			}

			#region IEnumerable Members

			public IEnumerator<String> GetEnumerator()
			{
				return new StringEnumerator(m_Source.GetEnumerator());
			}

			#endregion

			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}

			private class StringEnumerator : IEnumerator<String>
			{
				private readonly IEnumerator m_Enumerator;

				public StringEnumerator(IEnumerator enumerator)
				{
					m_Enumerator = enumerator;
					// Resets the wrapped enumerator once when the wrapper is built, so enumeration
					// starts before the first item.
					Reset();
				}

				#region IDisposable Members

				/// <summary>
				/// Has nothing to release; the wrapped non-generic enumerator is not disposed.
				/// </summary>
				public void Dispose() {}

				#endregion

				#region IEnumerator<String> Members

				public void Reset()
				{
					m_Enumerator.Reset();
				}

				public bool MoveNext()
				{
					return m_Enumerator.MoveNext();
				}

				public String Current
				{
					// An explicit cast, so a non-string item throws InvalidCastException, while a
					// null item passes through as null.
					get { return (String)m_Enumerator.Current; }
				}

				#endregion

				#region IEnumerator Members

				object IEnumerator.Current
				{
					get { return m_Enumerator.Current; }
				}

				#endregion
			}
		}

		private void MonitoringFormulaEditor_Shown(object sender, EventArgs e)
		{
			// Read-only mode is applied only once the form is shown, and the editor's background
			// is then set to the read-only cell color.
			uscEditor.IsReadOnly = m_ReadOnly;

			if (m_ReadOnly)
			{
				uscEditor.UseBackColor = true;
				uscEditor.BackColor = DataPage.get_ColorReadOnlyCell();
			}

			// The Scintilla configuration comes from the controller as bytes and is read through a
			// MemoryStream for the vbscript language.
			byte[] configuration = m_StructConfigController.GetFormulaEditorConfiguration();
			MemoryStream stream = new MemoryStream(configuration);

			Configuration conf = new Configuration(stream, c_Language, true);
			uscEditor.ConfigurationManager.Configure(conf, true);

			// Set again after Configure, so the line-number margin ends up 48 pixels wide whatever
			// the loaded configuration contains.
			uscEditor.Margins.Margin0.Width = m_constEditorMargin0Width;
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// The Close button has DialogResult OK and is also the CancelButton, so both Esc and Close
		/// go through FormClosing. The placeholder text in txtMessage is replaced at run time.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.panEditor = new System.Windows.Forms.Panel();
			this.cmnuEditor = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuUndo = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuRedo = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuHLine1 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuCut = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuCopy = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuPaste = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuHLine2 = new System.Windows.Forms.ToolStripSeparator();
			this.mnuSelectAll = new System.Windows.Forms.ToolStripMenuItem();
			this.panButtons = new System.Windows.Forms.Panel();
			this.butClose = new System.Windows.Forms.Button();
			this.tsEditor = new System.Windows.Forms.ToolStrip();
			this.tsbSave = new System.Windows.Forms.ToolStripButton();
			this.tsbVertLine1 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbCut = new System.Windows.Forms.ToolStripButton();
			this.tsbCopy = new System.Windows.Forms.ToolStripButton();
			this.tsbPaste = new System.Windows.Forms.ToolStripButton();
			this.tsbVertLine2 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbUndo = new System.Windows.Forms.ToolStripButton();
			this.tsbRedo = new System.Windows.Forms.ToolStripButton();
			this.tsbVertLine3 = new System.Windows.Forms.ToolStripSeparator();
			this.tsbSpellCheck = new System.Windows.Forms.ToolStripButton();
			this.tsbRunScript = new System.Windows.Forms.ToolStripButton();
			this.panMessage = new System.Windows.Forms.Panel();
			this.txtMessage = new System.Windows.Forms.TextBox();
			this.cmnuEditor.SuspendLayout();
			this.panButtons.SuspendLayout();
			this.tsEditor.SuspendLayout();
			this.panMessage.SuspendLayout();
			this.SuspendLayout();
			// 
			// panEditor
			// 
			this.panEditor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panEditor.Location = new System.Drawing.Point(0, 25);
			this.panEditor.Name = "panEditor";
			this.panEditor.Size = new System.Drawing.Size(630, 321);
			this.panEditor.TabIndex = 1;
			// 
			// cmnuEditor
			// 
			this.cmnuEditor.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.mnuUndo,
				this.mnuRedo,
				this.mnuHLine1,
				this.mnuCut,
				this.mnuCopy,
				this.mnuPaste,
				this.mnuDelete,
				this.mnuHLine2,
				this.mnuSelectAll});
			this.cmnuEditor.Name = "contextMenuStrip1";
			this.cmnuEditor.Size = new System.Drawing.Size(211, 170);
			// 
			// mnuUndo
			// 
			this.mnuUndo.Name = "mnuUndo";
			this.mnuUndo.Size = new System.Drawing.Size(210, 22);
			this.mnuUndo.Text = "Undo (&Отменить)";
			// 
			// mnuRedo
			// 
			this.mnuRedo.Name = "mnuRedo";
			this.mnuRedo.Size = new System.Drawing.Size(210, 22);
			this.mnuRedo.Text = "Redo (В&ернуть)";
			// 
			// mnuHLine1
			// 
			this.mnuHLine1.Name = "mnuHLine1";
			this.mnuHLine1.Size = new System.Drawing.Size(207, 6);
			// 
			// mnuCut
			// 
			this.mnuCut.Name = "mnuCut";
			this.mnuCut.Size = new System.Drawing.Size(210, 22);
			this.mnuCut.Text = "Cut (&Вырезать)";
			// 
			// mnuCopy
			// 
			this.mnuCopy.Name = "mnuCopy";
			this.mnuCopy.Size = new System.Drawing.Size(210, 22);
			this.mnuCopy.Text = "Copy (&Копировать)";
			// 
			// mnuPaste
			// 
			this.mnuPaste.Name = "mnuPaste";
			this.mnuPaste.Size = new System.Drawing.Size(210, 22);
			this.mnuPaste.Text = "Paste (Вст&авить)";
			// 
			// mnuDelete
			// 
			this.mnuDelete.Name = "mnuDelete";
			this.mnuDelete.Size = new System.Drawing.Size(210, 22);
			this.mnuDelete.Text = "Delete (&Удалить)";
			// 
			// mnuHLine2
			// 
			this.mnuHLine2.Name = "mnuHLine2";
			this.mnuHLine2.Size = new System.Drawing.Size(207, 6);
			// 
			// mnuSelectAll
			// 
			this.mnuSelectAll.Name = "mnuSelectAll";
			this.mnuSelectAll.Size = new System.Drawing.Size(210, 22);
			this.mnuSelectAll.Text = "Select All (В&ыделить все)";
			// 
			// panButtons
			// 
			this.panButtons.Controls.Add(this.butClose);
			this.panButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panButtons.Location = new System.Drawing.Point(0, 430);
			this.panButtons.Name = "panButtons";
			this.panButtons.Size = new System.Drawing.Size(630, 43);
			this.panButtons.TabIndex = 3;
			// 
			// butClose
			// 
			this.butClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.butClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.butClose.Location = new System.Drawing.Point(534, 10);
			this.butClose.Name = "butClose";
			this.butClose.Size = new System.Drawing.Size(75, 23);
			this.butClose.TabIndex = 0;
			this.butClose.Text = "Закрыть";
			// 
			// tsEditor
			// 
			this.tsEditor.BackColor = System.Drawing.SystemColors.ButtonFace;
			this.tsEditor.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.tsEditor.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.tsbSave,
				this.tsbVertLine1,
				this.tsbCut,
				this.tsbCopy,
				this.tsbPaste,
				this.tsbVertLine2,
				this.tsbUndo,
				this.tsbRedo,
				this.tsbVertLine3,
				this.tsbSpellCheck,
				this.tsbRunScript});
			this.tsEditor.Location = new System.Drawing.Point(0, 0);
			this.tsEditor.Name = "tsEditor";
			this.tsEditor.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.tsEditor.Size = new System.Drawing.Size(630, 25);
			this.tsEditor.TabIndex = 0;
			// 
			// tsbSave
			// 
			this.tsbSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbSave.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbSave.Name = "tsbSave";
			this.tsbSave.Size = new System.Drawing.Size(23, 22);
			this.tsbSave.Text = "&Save";
			// 
			// tsbVertLine1
			// 
			this.tsbVertLine1.Name = "tsbVertLine1";
			this.tsbVertLine1.Size = new System.Drawing.Size(6, 25);
			// 
			// tsbCut
			// 
			this.tsbCut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbCut.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbCut.Name = "tsbCut";
			this.tsbCut.Size = new System.Drawing.Size(23, 22);
			this.tsbCut.Text = "Cu&t";
			// 
			// tsbCopy
			// 
			this.tsbCopy.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbCopy.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbCopy.Name = "tsbCopy";
			this.tsbCopy.Size = new System.Drawing.Size(23, 22);
			this.tsbCopy.Text = "&Copy";
			// 
			// tsbPaste
			// 
			this.tsbPaste.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbPaste.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbPaste.Name = "tsbPaste";
			this.tsbPaste.Size = new System.Drawing.Size(23, 22);
			this.tsbPaste.Text = "&Paste";
			// 
			// tsbVertLine2
			// 
			this.tsbVertLine2.Name = "tsbVertLine2";
			this.tsbVertLine2.Size = new System.Drawing.Size(6, 25);
			// 
			// tsbUndo
			// 
			this.tsbUndo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbUndo.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbUndo.Name = "tsbUndo";
			this.tsbUndo.Size = new System.Drawing.Size(23, 22);
			this.tsbUndo.Text = "&Undo";
			// 
			// tsbRedo
			// 
			this.tsbRedo.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbRedo.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbRedo.Name = "tsbRedo";
			this.tsbRedo.Size = new System.Drawing.Size(23, 22);
			this.tsbRedo.Text = "&Redo";
			// 
			// tsbVertLine3
			// 
			this.tsbVertLine3.Name = "tsbVertLine3";
			this.tsbVertLine3.Size = new System.Drawing.Size(6, 25);
			// 
			// tsbSpellCheck
			// 
			this.tsbSpellCheck.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbSpellCheck.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbSpellCheck.Name = "tsbSpellCheck";
			this.tsbSpellCheck.Size = new System.Drawing.Size(23, 22);
			this.tsbSpellCheck.Text = "Spell C&heck";
			// 
			// tsbRunScript
			// 
			this.tsbRunScript.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tsbRunScript.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tsbRunScript.Name = "tsbRunScript";
			this.tsbRunScript.Size = new System.Drawing.Size(23, 22);
			this.tsbRunScript.Text = "Run Sc&ript";
			// 
			// panMessage
			// 
			this.panMessage.Controls.Add(this.txtMessage);
			this.panMessage.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panMessage.Location = new System.Drawing.Point(0, 346);
			this.panMessage.Name = "panMessage";
			this.panMessage.Size = new System.Drawing.Size(630, 84);
			this.panMessage.TabIndex = 2;
			// 
			// txtMessage
			// 
			this.txtMessage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.txtMessage.Location = new System.Drawing.Point(0, 0);
			this.txtMessage.Multiline = true;
			this.txtMessage.Name = "txtMessage";
			this.txtMessage.ReadOnly = true;
			this.txtMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtMessage.Size = new System.Drawing.Size(630, 84);
			this.txtMessage.TabIndex = 0;
			this.txtMessage.Text = "1\r\n2\r\n3\r\n4\r\n5\r\n6";
			// 
			// MonitoringFormulaEditor
			// 
			this.CancelButton = this.butClose;
			this.ClientSize = new System.Drawing.Size(630, 473);
			this.Controls.Add(this.panEditor);
			this.Controls.Add(this.panMessage);
			this.Controls.Add(this.panButtons);
			this.Controls.Add(this.tsEditor);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(220, 150);
			this.Name = "MonitoringFormulaEditor";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Редактор формул";
			this.Shown += new System.EventHandler(this.MonitoringFormulaEditor_Shown);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MonitoringFormulaEditor_FormClosing);
			this.cmnuEditor.ResumeLayout(false);
			this.panButtons.ResumeLayout(false);
			this.tsEditor.ResumeLayout(false);
			this.tsEditor.PerformLayout();
			this.panMessage.ResumeLayout(false);
			this.panMessage.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
