/*
 * Implements a route editor control: a virtual-mode grid that lists measurement points and fills
 * each row on demand from m_Points in dataGridView_CellValueNeeded, with a fixed block of columns
 * plus three tabs that each show their own column range. Host code loads reference tables,
 * transducer models, rotations and points through the public interface methods. Edits come back
 * through sub-cell validation, the context-menu commands and Ctrl+click sync creation, and are
 * recorded as undo/redo operations on m_UndoRedo before DataChangedEvent is raised. A
 * same-transducer mode, held in m_SameTransdusersStateOn, spreads transducer edits over every
 * point and checks unit compatibility when points are added. AjustColumnsWidth and AjustControls
 * keep the column widths, tab strip and header grid in step.
 */
using Zenledor.AstdGUITools;
using Zenledor.DomainObjects;
namespace Zenledor.RouteEditor
{
	using System;
	using System.Drawing;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Text;
	#region class RouteEditor
	public class RouteEditor : UserControl, 
		IREData, IRERefTables, IRETransducers, IREUISetup, IREConfig, IREEvents

	{
		#region Private data
		/// <summary>
		/// Caps how many offending points a mismatch message names. GetMismatchPointIndexes and the
		/// transducer-list overload of GetMismatchIndexesInRoute stop collecting once they hold one
		/// more index than this.
		/// </summary>
		private const int MAX_MISMATCH_POINTS_FOR_MESSAGE = 3;

		/// <summary>
		/// Reference dictionaries supplied through the Load* methods of IRERefTables and kept by
		/// reference. The grid turns enum values into short display names with
		/// DataHelper.GetShortNameFromDictionary over these arrays.
		/// </summary>
		private RERefTItem[] m_UnitsDic;
		private RERefTItem[] m_DirectionsDic;

		private RERefTItem[] m_AverageTypesDic;
		private RERefTItem[] m_SyncTypesDic;

		/// <summary>
		/// Delegate slots behind the event properties. They are invoked directly after a null
		/// check, so an unassigned slot just means nobody is notified.
		/// </summary>
		private REExceptionHandler m_UnhandledExceptionEvent;
		private REDataChangedHandler m_DataChangedEvent;
		private RESameTransduserStateChangedHandler m_SameTransduserStateChanged;

		/// <summary>
		/// Maps each REUserAction name to one Command. Every menu item or external button bound to
		/// that name shares the command's Enabled state and execute handler.
		/// </summary>
		private CmdController m_CmdController = new CmdController();
		/// <summary>
		/// Buttons bound from outside through BindToAction. UnbindFromAction uses this list to
		/// detach only these, leaving the built-in menu items attached.
		/// </summary>
		private List<ExtActionData> m_ExtActionsList = new List<ExtActionData>();

		/// <summary>
		/// Icons supplied by LoadImage and placed into cell values by CellValueNeeded. They stay
		/// null until LoadImage sets them.
		/// </summary>
		private Image m_ImagePoint1C;
		private Image m_ImagePoint2C;
		private Image m_ImageWave;
		private Image m_ImageEnvelope;
		private Image m_ImageTransducer;
		private Image m_ImageRotation;

		/// <summary>
		/// The route itself: grid row i shows m_Points[i], and list order is the route order that
		/// GetPoints numbers. The list is null until the first AddPoints call and again after
		/// ClearData.
		/// </summary>
		private List<REPointDO> m_Points;
		/// <summary>
		/// Rotations and transducer models are stored as clones taken at load time. The points'
		/// channels are re-pointed at models from m_Transducers by ReloadTransducerModels.
		/// </summary>
		private List<RERotationDO> m_Rotations;
		private List<TransducerModel> m_Transducers;

		/// <summary>
		/// m_EnableEditing gates every edit command and both context menus. m_EnableSyncMaking
		/// additionally gates Ctrl+click sync creation.
		/// </summary>
		private bool m_EnableEditing = true;
		private bool m_EnableSyncMaking = true;

		/// <summary>
		/// One entry per tab, in the fixed order tabPage1 to tabPage3. Each entry keeps its page
		/// and a visibility flag even while the page is removed from tabControl.
		/// </summary>
		private TabPageData[] m_TabPages;
		/// <summary>
		/// User visibility flag per grid column, indexed by REColumns value. A column's actual
		/// Visible value also depends on which tab is selected.
		/// </summary>
		private bool[] m_ShowedColumns;
		/// <summary>
		/// Set while code resizes several columns itself. This stops
		/// dataGridView_ColumnWidthChanged from re-running AjustControls after every single width
		/// change.
		/// </summary>
		private bool m_DisableColumnsWidthChangedEvent = false;
		/// <summary>
		/// Set while ShowHidePages rebuilds the tab collection, so the selection changes caused by
		/// Clear and Add are ignored by tabControl_SelectedIndexChanged.
		/// </summary>
		private bool m_DisableSelectTabPageEvent = false; 

		/// <summary>
		/// Undo/redo history. LoadTransducers and ClearData empty it.
		/// </summary>
		private UndoRedoOpList m_UndoRedo = new UndoRedoOpList();
		/// <summary>
		/// Tab selected at the previous selection change. Its column total is the width
		/// AjustColumnsWidth scales the newly selected tab to.
		/// </summary>
		private TabPage m_SelectedTabPage = null;

		/// <summary>
		/// When true, transducer edits go to the same channel index on every point, and AddPoints
		/// checks unit compatibility. Only the SetSame/SetDifferent mode methods and ClearData
		/// change it.
		/// </summary>
		private bool m_SameTransdusersStateOn = false; 
		#endregion
		#region Component Designer generated code
		private System.ComponentModel.IContainer components = null;
		private Panel panel2;
		private Panel panelGrid;
		private TabControl tabControl;
		private TabPage tabPage1;
		private TabPage tabPage2;
		private TabPage tabPage3;
		private REDataGridView dataGridView;
		private DataGridView dataGridViewHeader;
		private Panel panel3;
		private ContextMenuStrip cmnuCell;
		private ToolStripMenuItem deletePointMenuItem;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripMenuItem moveUpMenuItem;
		private ToolStripMenuItem moveDownMenuItem;
		private ToolStripSeparator toolStripMenuItem2;
		private ToolStripMenuItem undoMenuItem;
		private ToolStripMenuItem redoMenuItem;
		private Label labelColumnHelpText;
		private Label label1;
		private ToolStripSeparator toolStripMenuItem3;
		private ToolStripMenuItem breakSyncMenuItem;
		private ContextMenuStrip cmnuGrid;
		private ToolStripMenuItem undoMenuItem2;
		private ToolStripMenuItem redoMenuItem2;

		/// <summary>
		/// Disposing the designer container also disposes the two context menus, which were created
		/// with it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. dataGridViewHeader is a strip without scroll bars that AjustControls
		/// moves along with the main grid's horizontal scroll. dataGridView runs in virtual mode,
		/// so cell values and row heights come from the CellValueNeeded and RowHeightInfoNeeded
		/// handlers. Both context menus use Ctrl+Z and Ctrl+Shift+Z for undo and redo.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			DataGridViewCellStyle headerColumnsStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle gridColumnsStyle = new DataGridViewCellStyle();
			this.panel2 = new Panel();
			this.panelGrid = new Panel();
			this.tabControl = new TabControl();
			this.tabPage1 = new TabPage();
			this.tabPage2 = new TabPage();
			this.tabPage3 = new TabPage();
			this.dataGridViewHeader = new DataGridView();
			this.panel3 = new Panel();
			this.label1 = new Label();
			this.labelColumnHelpText = new Label();
			this.cmnuGrid = new ContextMenuStrip(this.components);
			this.undoMenuItem2 = new ToolStripMenuItem();
			this.redoMenuItem2 = new ToolStripMenuItem();
			this.cmnuCell = new ContextMenuStrip(this.components);
			this.deletePointMenuItem = new ToolStripMenuItem();
			this.toolStripMenuItem1 = new ToolStripSeparator();
			this.breakSyncMenuItem = new ToolStripMenuItem();
			this.toolStripMenuItem3 = new ToolStripSeparator();
			this.moveUpMenuItem = new ToolStripMenuItem();
			this.moveDownMenuItem = new ToolStripMenuItem();
			this.toolStripMenuItem2 = new ToolStripSeparator();
			this.undoMenuItem = new ToolStripMenuItem();
			this.redoMenuItem = new ToolStripMenuItem();
			this.dataGridView = new REDataGridView();
			this.panel2.SuspendLayout();
			this.panelGrid.SuspendLayout();
			this.tabControl.SuspendLayout();
			((ISupportInitialize)(this.dataGridViewHeader)).BeginInit();
			this.panel3.SuspendLayout();
			this.cmnuGrid.SuspendLayout();
			this.cmnuCell.SuspendLayout();
			((ISupportInitialize)(this.dataGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.panelGrid);
			this.panel2.Controls.Add(this.panel3);
			this.panel2.Dock = DockStyle.Fill;
			this.panel2.Location = new Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new Size(725, 377);
			this.panel2.TabIndex = 4;
			// 
			// panelGrid
			// 
			this.panelGrid.BackColor = SystemColors.Control;
			this.panelGrid.Controls.Add(this.tabControl);
			this.panelGrid.Controls.Add(this.dataGridView);
			this.panelGrid.Controls.Add(this.dataGridViewHeader);
			this.panelGrid.Dock = DockStyle.Fill;
			this.panelGrid.ForeColor = SystemColors.ControlText;
			this.panelGrid.Location = new Point(0, 0);
			this.panelGrid.Name = "panelGrid";
			this.panelGrid.Size = new Size(725, 326);
			this.panelGrid.TabIndex = 2;
			this.panelGrid.Resize += new EventHandler(this.panelGrid_Resize);
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tabPage1);
			this.tabControl.Controls.Add(this.tabPage2);
			this.tabControl.Controls.Add(this.tabPage3);
			this.tabControl.ItemSize = new Size(100, 35);
			this.tabControl.Location = new Point(237, 32);
			this.tabControl.Name = "tabControl";
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new Size(456, 53);
			this.tabControl.SizeMode = TabSizeMode.Fixed;
			this.tabControl.TabIndex = 9;
			this.tabControl.SelectedIndexChanged += new EventHandler(this.tabControl_SelectedIndexChanged);
			// 
			// tabPage1
			// 
			this.tabPage1.Location = new Point(4, 39);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new Padding(3);
			this.tabPage1.Size = new Size(448, 10);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "tabPage1";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// tabPage2
			// 
			this.tabPage2.Location = new Point(4, 39);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Padding = new Padding(3);
			this.tabPage2.Size = new Size(448, 10);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "tabPage2";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// tabPage3
			// 
			this.tabPage3.Location = new Point(4, 39);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Padding = new Padding(3);
			this.tabPage3.Size = new Size(448, 10);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = "tabPage3";
			this.tabPage3.UseVisualStyleBackColor = true;
			// 
			// dataGridViewHeader
			// 
			this.dataGridViewHeader.AllowUserToAddRows = false;
			this.dataGridViewHeader.AllowUserToDeleteRows = false;
			this.dataGridViewHeader.AllowUserToResizeColumns = false;
			this.dataGridViewHeader.AllowUserToResizeRows = false;
			this.dataGridViewHeader.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
			this.dataGridViewHeader.BorderStyle = BorderStyle.None;
			this.dataGridViewHeader.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
			headerColumnsStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			headerColumnsStyle.BackColor = SystemColors.Control;
			headerColumnsStyle.WrapMode = DataGridViewTriState.True;
			this.dataGridViewHeader.ColumnHeadersDefaultCellStyle = headerColumnsStyle;
			this.dataGridViewHeader.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.dataGridViewHeader.EditMode = DataGridViewEditMode.EditOnKeystroke;
			this.dataGridViewHeader.Location = new Point(12, 32);
			this.dataGridViewHeader.MultiSelect = false;
			this.dataGridViewHeader.Name = "dataGridViewHeader";
			this.dataGridViewHeader.RowHeadersVisible = false;
			this.dataGridViewHeader.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.dataGridViewHeader.ScrollBars = ScrollBars.None;
			this.dataGridViewHeader.SelectionMode = DataGridViewSelectionMode.CellSelect;
			this.dataGridViewHeader.ShowCellErrors = false;
			this.dataGridViewHeader.ShowEditingIcon = false;
			this.dataGridViewHeader.ShowRowErrors = false;
			this.dataGridViewHeader.Size = new Size(210, 35);
			this.dataGridViewHeader.TabIndex = 4;
			this.dataGridViewHeader.TabStop = false;
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.label1);
			this.panel3.Controls.Add(this.labelColumnHelpText);
			this.panel3.Dock = DockStyle.Bottom;
			this.panel3.Location = new Point(0, 326);
			this.panel3.Name = "panel3";
			this.panel3.Size = new Size(725, 51);
			this.panel3.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.BorderStyle = BorderStyle.Fixed3D;
			this.label1.Dock = DockStyle.Top;
			this.label1.Location = new Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new Size(725, 2);
			this.label1.TabIndex = 1;
			// 
			// labelColumnHelpText
			// 
			this.labelColumnHelpText.AutoEllipsis = true;
			this.labelColumnHelpText.Dock = DockStyle.Fill;
			this.labelColumnHelpText.Location = new Point(0, 0);
			this.labelColumnHelpText.Name = "labelColumnHelpText";
			this.labelColumnHelpText.Padding = new Padding(4, 6, 4, 4);
			this.labelColumnHelpText.Size = new Size(725, 51);
			this.labelColumnHelpText.TabIndex = 0;
			this.labelColumnHelpText.Text = "labelColumnHelpText";
			// 
			// cmnuGrid
			// 
			this.cmnuGrid.Items.AddRange(new ToolStripItem[] {
				this.undoMenuItem2,
				this.redoMenuItem2});
			this.cmnuGrid.Name = "cmnuCell";
			this.cmnuGrid.Size = new Size(257, 48);
			// 
			// undoMenuItem2
			// 
			this.undoMenuItem2.Name = "undoMenuItem2";
			this.undoMenuItem2.ShortcutKeys = Keys.Control | Keys.Z;
			this.undoMenuItem2.Size = new Size(256, 22);
			this.undoMenuItem2.Text = "undoMenuItem2";
			// 
			// redoMenuItem2
			// 
			this.redoMenuItem2.Name = "redoMenuItem2";
			this.redoMenuItem2.ShortcutKeys = Keys.Control | Keys.Shift | Keys.Z;
			this.redoMenuItem2.Size = new Size(256, 22);
			this.redoMenuItem2.Text = "redoMenuItem2";
			// 
			// cmnuCell
			// 
			this.cmnuCell.Items.AddRange(new ToolStripItem[] {
				this.deletePointMenuItem,
				this.toolStripMenuItem1,
				this.breakSyncMenuItem,
				this.toolStripMenuItem3,
				this.moveUpMenuItem,
				this.moveDownMenuItem,
				this.toolStripMenuItem2,
				this.undoMenuItem,
				this.redoMenuItem});
			this.cmnuCell.Name = "cmnu";
			this.cmnuCell.Size = new Size(278, 176);
			// 
			// deletePointMenuItem
			// 
			this.deletePointMenuItem.Name = "deletePointMenuItem";
			this.deletePointMenuItem.ShortcutKeys = Keys.Control | Keys.Delete;
			this.deletePointMenuItem.Size = new Size(277, 22);
			this.deletePointMenuItem.Text = "deletePointMenuItem";
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new Size(274, 6);
			// 
			// breakSyncMenuItem
			// 
			this.breakSyncMenuItem.Name = "breakSyncMenuItem";
			this.breakSyncMenuItem.Size = new Size(277, 22);
			this.breakSyncMenuItem.Text = "breakSyncMenuItem";
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Size = new Size(274, 6);
			// 
			// moveUpMenuItem
			// 
			this.moveUpMenuItem.Name = "moveUpMenuItem";
			this.moveUpMenuItem.ShortcutKeys = Keys.Control | Keys.Up;
			this.moveUpMenuItem.Size = new Size(277, 22);
			this.moveUpMenuItem.Text = "moveUpMenuItem";
			// 
			// moveDownMenuItem
			// 
			this.moveDownMenuItem.Name = "moveDownMenuItem";
			this.moveDownMenuItem.ShortcutKeys = Keys.Control | Keys.Down;
			this.moveDownMenuItem.Size = new Size(277, 22);
			this.moveDownMenuItem.Text = "moveDownMenuItem";
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new Size(274, 6);
			// 
			// undoMenuItem
			// 
			this.undoMenuItem.Name = "undoMenuItem";
			this.undoMenuItem.ShortcutKeys = Keys.Control | Keys.Z;
			this.undoMenuItem.Size = new Size(277, 22);
			this.undoMenuItem.Text = "undoMenuItem";
			// 
			// redoMenuItem
			// 
			this.redoMenuItem.Name = "redoMenuItem";
			this.redoMenuItem.ShortcutKeys = Keys.Control | Keys.Shift | Keys.Z;
			this.redoMenuItem.Size = new Size(277, 22);
			this.redoMenuItem.Text = "redoMenuItem";
			// 
			// dataGridView
			// 
			this.dataGridView.AllowUserToAddRows = false;
			this.dataGridView.AllowUserToDeleteRows = false;
			this.dataGridView.AllowUserToResizeRows = false;
			this.dataGridView.BorderStyle = BorderStyle.None;
			this.dataGridView.ClipboardCopyMode = DataGridViewClipboardCopyMode.Disable;
			gridColumnsStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
			gridColumnsStyle.BackColor = SystemColors.Control;
			gridColumnsStyle.WrapMode = DataGridViewTriState.True;
			this.dataGridView.ColumnHeadersDefaultCellStyle = gridColumnsStyle;
			this.dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.dataGridView.Location = new Point(12, 91);
			this.dataGridView.MultiSelect = false;
			this.dataGridView.Name = "dataGridView";
			this.dataGridView.RowHeadersVisible = false;
			this.dataGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.dataGridView.ShowCellErrors = false;
			this.dataGridView.ShowEditingIcon = false;
			this.dataGridView.ShowRowErrors = false;
			this.dataGridView.Size = new Size(529, 116);
			this.dataGridView.TabIndex = 8;
			this.dataGridView.TabStop = false;
			this.dataGridView.VirtualMode = true;
			this.dataGridView.CellMouseDown += new DataGridViewCellMouseEventHandler(this.dataGridView_CellMouseDown);
			this.dataGridView.KeyDown += new KeyEventHandler(this.dataGridView_KeyDown);
			this.dataGridView.CurrentSubCellChanged += new EventHandler(this.dataGridView_CurrentSubCellChanged);
			this.dataGridView.CellValueNeeded += new DataGridViewCellValueEventHandler(this.dataGridView_CellValueNeeded);
			this.dataGridView.CellMouseUp += new DataGridViewCellMouseEventHandler(this.dataGridView_CellMouseUp);
			this.dataGridView.CellValidating += new DataGridViewCellValidatingEventHandler(this.dataGridView_CellValidating);
			this.dataGridView.RowHeightInfoNeeded += new DataGridViewRowHeightInfoNeededEventHandler(this.dataGridView_RowHeightInfoNeeded);
			this.dataGridView.SubCellKeyDown += new DataGridViewSubCellKeyEventHandler(this.dataGridView_SubCellKeyDown);
			this.dataGridView.Scroll += new ScrollEventHandler(this.dataGridView_Scroll);
			this.dataGridView.SubCellValidating += new DataGridViewSubCellValidatingEventHandler(this.dataGridView_SubCellValidating);
			this.dataGridView.CurrentCellChanged += new EventHandler(this.dataGridView_CurrentCellChanged);
			this.dataGridView.MouseUp += new MouseEventHandler(this.dataGridView_MouseUp);
			this.dataGridView.ColumnWidthChanged += new DataGridViewColumnEventHandler(this.dataGridView_ColumnWidthChanged);
			this.dataGridView.CellToolTipTextNeeded += new DataGridViewCellToolTipTextNeededEventHandler(this.dataGridView_CellToolTipTextNeeded);
			// 
			// RouteEditor
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.panel2);
			this.Name = "RouteEditor";
			this.Size = new Size(725, 377);
			this.panel2.ResumeLayout(false);
			this.panelGrid.ResumeLayout(false);
			this.tabControl.ResumeLayout(false);
			((ISupportInitialize)(this.dataGridViewHeader)).EndInit();
			this.panel3.ResumeLayout(false);
			this.cmnuGrid.ResumeLayout(false);
			this.cmnuCell.ResumeLayout(false);
			((ISupportInitialize)(this.dataGridView)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
		/// <summary>
		/// Builds the columns, registers the commands, sets up column and tab state, loads texts
		/// and lays out the control, in that order.
		/// </summary>
		public RouteEditor()
		{
			// Columns are added right after the layout so that each grid column index equals its
			// REColumns value. The widths are starting values until SetConfig or the user changes
			// them.
			InitializeComponent();

			// Columns list sets in the same order as it is in REColumns.

			// headers columns sets as a first (static columns)

			DataGridViewBehavior.AddTextBoxColumn(dataGridViewHeader, 30);

			// main grid columns
			DataGridViewBehavior.AddTextBoxColumn(dataGridView, 35);
			DataGridViewBehavior.AddTextBoxColumn(dataGridView, 110);
			DataGridViewBehavior.AddTextBoxColumn(dataGridView, 220);
			DataGridViewBehavior.AddTextBoxColumn(dataGridView, 70);
			DataGridViewBehavior.AddTextBoxColumn(dataGridView, 60);
			DataGridViewBehavior.AddTextBoxColumn(dataGridView, 60);
			DataGridViewBehavior.AddTextBoxColumn(dataGridView, 60);
			DataGridViewBehavior.AddTextBoxColumn(dataGridView, 60);
			DataGridViewBehavior.AddTextBoxColumn(dataGridView, 60);
			DataGridViewBehavior.AddTextBoxColumn(dataGridView, 100);
			DataGridViewBehavior.AddTextBoxColumn(dataGridView, 100);
			// The last five columns are grid columns that hold sub-values: one per channel in the
			// four transducer columns, and a single one in the rotation column.
			DataGridViewBehavior.AddGridColumn(dataGridView, 90);
			DataGridViewBehavior.AddGridColumn(dataGridView, 90);
			DataGridViewBehavior.AddGridColumn(dataGridView, 90);
			DataGridViewBehavior.AddGridColumn(dataGridView, 90);
			DataGridViewBehavior.AddGridColumn(dataGridView, 360);

			// The grid backgrounds take the parent panel's colour, so the empty area below the
			// rows matches the panel.
			dataGridView.BackgroundColor = dataGridView.Parent.BackColor;
			dataGridViewHeader.BackgroundColor = dataGridViewHeader.Parent.BackColor;

			// Each registration ties an action name to a menu item and to handlers: the update
			// handler sets Enabled and the execute handler performs the edit.
			this.AddCommand( REUserAction.EditDelete, deletePointMenuItem,
				new Command.ExecuteHandler( DeletePointExecuteHandler ),
				new Command.UpdateHandler( DeletePointUpdateHandler ) );

			this.AddCommand( REUserAction.EditMoveUp, moveUpMenuItem,
				new Command.ExecuteHandler( MoveUpExecuteHandler ),
				new Command.UpdateHandler( MoveUpUpdateHandler ) );

			this.AddCommand( REUserAction.EditMoveDown, moveDownMenuItem,
				new Command.ExecuteHandler( MoveDownExecuteHandler ),
				new Command.UpdateHandler( MoveDownUpdateHandler ) );

			this.AddCommand( REUserAction.BreakSync, breakSyncMenuItem,
				new Command.ExecuteHandler( BreakSyncExecuteHandler ),
				new Command.UpdateHandler( BreakSyncUpdateHandler ) );

			this.AddCommand( REUserAction.EditUndo, undoMenuItem,
				new Command.ExecuteHandler( EditUndoExecuteHandler ),
				new Command.UpdateHandler( EditUndoUpdateHandler ) );

			// The two-argument overload only attaches a second menu item to a command that already
			// exists, so it must follow the EditUndo registration above. The redo pair below
			// follows the same rule.
			this.AddCommand( REUserAction.EditUndo, undoMenuItem2 );
		
			this.AddCommand( REUserAction.EditRedo, redoMenuItem,
				new Command.ExecuteHandler( EditRedoExecuteHandler ),
				new Command.UpdateHandler( EditRedoUpdateHandler ) );

			this.AddCommand( REUserAction.EditRedo, redoMenuItem2 );

			// Every column starts visible. The array is sized from the columns just added, so it
			// must be created after them.
			m_ShowedColumns = new bool[dataGridView.ColumnCount];
			for (int i = 0; i < m_ShowedColumns.Length; i++)
			{
				m_ShowedColumns[i] = true;
			}

			// Page order here must match GetColumnsRange, and ShowHidePages indexes this array by
			// REPages value.
			m_TabPages = new TabPageData[3];
			m_TabPages[0] = new TabPageData();
			m_TabPages[0].Page = tabPage1;
			m_TabPages[1] = new TabPageData();
			m_TabPages[1].Page = tabPage2;
			m_TabPages[2] = new TabPageData();
			m_TabPages[2].Page = tabPage3;

			// Clears the designer's placeholder text until a cell becomes current.
			labelColumnHelpText.Text = null;

			EnableEditing(true);
			EnableSyncMaking(true);
			SetupMenu(true, true);
			UpdateLanguageStrings();

			// Calling the tab handler with null arguments applies the initial column visibility.
			// m_SelectedTabPage is still null at this point, so no width transfer happens.
			tabControl_SelectedIndexChanged(
				null, null);
			AjustControls();
		}
		
		/// <summary>
		/// Looks up the command by the enum name of the action and creates it on first use. If the
		/// action is registered again, the handlers passed later are ignored and only the new
		/// instance is attached.
		/// </summary>
		private void AddCommand(REUserAction actionID, object instance, 
			Command.ExecuteHandler handlerExecute, 
			Command.UpdateHandler handlerUpdate)
		{
			Command cmd = m_CmdController.Commands[actionID.ToString()];
			if (cmd == null)
			{
				cmd = new Command(actionID.ToString(), handlerExecute, handlerUpdate);
				m_CmdController.Commands.Add(cmd);
			}

			cmd.CommandInstances.Add(instance);
		}

		/// <summary>
		/// Attaches one more UI instance to a registered command. The lookup yields null for an
		/// unregistered action, so this overload needs an earlier four-argument call for the same
		/// action.
		/// </summary>
		private void AddCommand(REUserAction actionID, object instance) 
		{
			Command cmd = m_CmdController.Commands[actionID.ToString()];
			cmd.CommandInstances.Add(instance);
		}
		#region Initialize UI functions
		/// <summary>
		/// Loads localized tab, column and menu texts by resource key. Undo and redo appear in both
		/// menus and get the same texts.
		/// </summary>
		private void UpdateLanguageStrings()
		{
			tabPage1.Text = ResourceLoaderStr.GetString("PageNameMeasure");
			tabPage2.Text = ResourceLoaderStr.GetString("PageNameTransducers");
			tabPage3.Text = ResourceLoaderStr.GetString("PageNameRotations");

			dataGridViewHeader.Columns[(int) REHeaderColumns.RoutePoints].Name =
				ResourceLoaderStr.GetString("ColNameRoutePoints");

			dataGridView.Columns[(int)REColumns.PointNumber].Name =
				ResourceLoaderStr.GetString("ColNameNumber");
			
			dataGridView.Columns[(int)REColumns.MachineName].Name =
				ResourceLoaderStr.GetString("ColNameMachine");
			dataGridView.Columns[(int)REColumns.PointName].Name =
				ResourceLoaderStr.GetString("ColNamePoint");

			dataGridView.Columns[(int)REColumns.PointType].Name =
				ResourceLoaderStr.GetString("ColNamePointType");

			dataGridView.Columns[(int)REColumns.Direction].Name =
				ResourceLoaderStr.GetString("ColNameDirection");
			dataGridView.Columns[(int)REColumns.UnitType].Name =
				ResourceLoaderStr.GetString("ColNameUnitType");

			dataGridView.Columns[(int)REColumns.MeasSamples].Name =
				ResourceLoaderStr.GetString("ColNameMeasSamples");
			dataGridView.Columns[(int)REColumns.MeasLowFreq].Name =
				ResourceLoaderStr.GetString("ColNameMeasLowFreq");
			dataGridView.Columns[(int)REColumns.MeasHighFreq].Name =
				ResourceLoaderStr.GetString("ColNameMeasHighFreq");
			dataGridView.Columns[(int)REColumns.MeasSyncType].Name =
				ResourceLoaderStr.GetString("ColNameMeasSyncType");
			dataGridView.Columns[(int)REColumns.MeasAdd].Name =
				ResourceLoaderStr.GetString("ColNameMeasAdd");

			dataGridView.Columns[(int)REColumns.TrnModel].Name =
				ResourceLoaderStr.GetString("ColNameTrnModel");
			dataGridView.Columns[(int)REColumns.TrnSensitivity].Name =
				ResourceLoaderStr.GetString("ColNameTrnSensitivity");
			dataGridView.Columns[(int)REColumns.TrnOffset].Name =
				ResourceLoaderStr.GetString("ColNameTrnOffset");
			dataGridView.Columns[(int)REColumns.TrnSN].Name =
				ResourceLoaderStr.GetString("ColNameTrnSN");

			dataGridView.Columns[(int)REColumns.Rotation].Name =
				ResourceLoaderStr.GetString("ColNameRotation");

			deletePointMenuItem.Text = ResourceLoaderStr.GetString("DeletePoint");
			moveUpMenuItem.Text = ResourceLoaderStr.GetString("MoveUp");
			moveDownMenuItem.Text = ResourceLoaderStr.GetString("MoveDown");
			breakSyncMenuItem.Text = ResourceLoaderStr.GetString("BreakSync");
			undoMenuItem.Text = ResourceLoaderStr.GetString("Undo");
			undoMenuItem2.Text = ResourceLoaderStr.GetString("Undo");
			redoMenuItem.Text = ResourceLoaderStr.GetString("Redo");
			redoMenuItem2.Text = ResourceLoaderStr.GetString("Redo");
		}
		#endregion
		#region IREUISetup implement
		/// <summary>
		/// The informational columns PointNumber to MeasAdd are read-only with a tinted background
		/// whatever the flag says; only TrnModel to Rotation follow it. Both loops rely on
		/// REColumns keeping these two blocks contiguous and in this order.
		/// </summary>
		public void EnableEditing(bool enable)
		{
			m_EnableEditing = enable;

			for (int i = (int) REColumns.PointNumber;
				i <= (int) REColumns.MeasAdd; i++)
			{
				dataGridView.Columns[i].DefaultCellStyle.BackColor =
					Color.FromArgb(254, 248, 236);
				dataGridView.Columns[i].ReadOnly = true;
			}

			for (int i = (int) REColumns.TrnModel;
				i <= (int) REColumns.Rotation; i++)
			{
				// Editable columns go back to the grid's default background, so the tint marks
				// exactly the read-only cells.
				dataGridView.Columns[i].DefaultCellStyle.BackColor = 
					(enable ?
					dataGridView.DefaultCellStyle.BackColor :
					Color.FromArgb(254, 248, 236));
				dataGridView.Columns[i].ReadOnly = !enable;
			}
		}

		/// <summary>
		/// Only records the flag. dataGridView_CellMouseDown reads it together with m_EnableEditing
		/// before trying Ctrl+click sync creation.
		/// </summary>
		public void EnableSyncMaking(bool enable)
		{
			m_EnableSyncMaking = enable;
		}

		/// <summary>
		/// Sets one column's width directly. The suppress flag is not set here, so the
		/// width-changed handler re-runs AjustControls.
		/// </summary>
		public void SetColumnsWidh(REColumns columns, int width)
		{
			dataGridView.Columns[(int)columns].Width = width;
		}

		/// <summary>
		/// PointNumber is the first fixed column, and MeasSamples, TrnModel and Rotation each open
		/// a tab range in GetColumnsRange. Refusing to hide these four keeps every range with at
		/// least one visible column. Any other column just flips its flag, and the tab handler then
		/// reapplies visibility.
		/// </summary>
		public void ShowHideColumns(REColumns columns, bool show)
		{
			switch (columns)
			{
				case REColumns.PointNumber:
				case REColumns.MeasSamples:
				case REColumns.TrnModel:
				case REColumns.Rotation:
					if (!show) 
						throw new ArgumentException(
							"Недопускается скрывать колонку " + columns.ToString());
					break;
			}

			m_ShowedColumns[(int)columns] = show;

			tabControl_SelectedIndexChanged(null, null);
		}

		/// <summary>
		/// TabControl cannot hide a page, so the page list is rebuilt from m_TabPages in fixed
		/// order and the old selected index is clamped to the new count. For example, with index 2
		/// selected and the third page hidden, two pages remain and the index becomes 1. If every
		/// page is hidden, the index ends at -1 and no selection is set.
		/// </summary>
		public void ShowHidePages(REPages pages, bool show)
		{
			m_TabPages[(int)pages].Visible = show;

			int index = tabControl.SelectedIndex;
			if (index < 0) index = 0;

			// With the handler suppressed, Clear and Add do not trigger it midway through the
			// rebuild; it is called once afterwards instead.
			m_DisableSelectTabPageEvent = true;
			tabControl.TabPages.Clear();
			for (int i = 0; i < m_TabPages.Length; i++)
			{
				if (m_TabPages[i].Visible)
					tabControl.TabPages.Add(m_TabPages[i].Page);
			}
			if (index >= tabControl.TabCount) index = tabControl.TabCount - 1;
			if (index >= 0) tabControl.SelectedIndex = index;
			m_DisableSelectTabPageEvent = false;

			tabControl_SelectedIndexChanged(null, null);
			AjustControls();
		}

		/// <summary>
		/// Removing before adding keeps a button from being attached to the same command twice. The
		/// binding is also logged for UnbindFromAction. An unregistered action throws
		/// ArgumentException carrying the action name.
		/// </summary>
		public void BindToAction(REUserAction ActionID, object button)
		{
			Command cmd = m_CmdController.Commands[ActionID.ToString()];
			if (cmd == null) throw new ArgumentException( ActionID.ToString() );

			cmd.CommandInstances.Remove(button);
			cmd.CommandInstances.Add(button);

			ExtActionData ad;
			ad.ActionID = ActionID;
			ad.Instance = button;
			m_ExtActionsList.Add(ad);
		}

		/// <summary>
		/// Walks the list backwards so that RemoveAt does not shift entries not yet visited. Every
		/// external instance bound to this action is detached, while the built-in menu items stay
		/// attached.
		/// </summary>
		public void UnbindFromAction(REUserAction ActionID)
		{
			Command cmd = m_CmdController.Commands[ActionID.ToString()];
			if (cmd == null) throw new ArgumentException( ActionID.ToString() );

			for (int i = m_ExtActionsList.Count - 1; i >= 0; i--)
			{
				if (m_ExtActionsList[i].ActionID == ActionID)
				{
					cmd.CommandInstances.Remove(m_ExtActionsList[i].Instance);
					m_ExtActionsList.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Row-level images are stored for CellValueNeeded to place into cell values, while menu
		/// images go straight onto the menu items; undo and redo images go to both menus. Unknown
		/// ids are ignored.
		/// </summary>
		public void LoadImage(REImage imageID, System.Drawing.Image img)
		{
			switch (imageID)
			{
				case REImage.Point1C: m_ImagePoint1C = img; break;
				case REImage.Point2C: m_ImagePoint2C = img; break;
				case REImage.Wave: m_ImageWave = img; break;
				case REImage.Envelope: m_ImageEnvelope = img; break;
				case REImage.Transducer: m_ImageTransducer = img; break;
				case REImage.Rotation: m_ImageRotation = img; break;

				case REImage.BreakSync: 
					breakSyncMenuItem.Image = img; break;
				case REImage.EditDelete: 
					deletePointMenuItem.Image = img; break;
				case REImage.EditMoveUp: 
					moveUpMenuItem.Image = img; break;
				case REImage.EditMoveDown: 
					moveDownMenuItem.Image = img; break;
				case REImage.EditUndo:
					undoMenuItem.Image = img;
					undoMenuItem2.Image = img;
					break;
				case REImage.EditRedo:
					redoMenuItem.Image = img;
					redoMenuItem2.Image = img;
					break;
			}
		}

		/// <summary>
		/// showImages toggles the image margin of both context menus. Whether shortcut keys are
		/// shown is left to CtrlHelper, for the items of both menus.
		/// </summary>
		public void SetupMenu(bool showImages, bool showHotkeys)
		{
			cmnuCell.ShowImageMargin = showImages;
			cmnuGrid.ShowImageMargin = showImages;

			CtrlHelper.ShowShortcutKeys(cmnuCell.Items, showHotkeys);
			CtrlHelper.ShowShortcutKeys(cmnuGrid.Items, showHotkeys);
		}

		/// <summary>
		/// Reads the XML written by GetConfig: a Columns node holding Column nodes, each with a
		/// Name and a Width. Each name is parsed as an REColumns name. A name that does not parse,
		/// or any other failure for that column, is swallowed and the column keeps its width.
		/// Without a Columns node nothing changes.
		/// </summary>
		public void SetConfig(string ConfigXML) 
		{
			XMLConfigHelper xmlHelp = new XMLConfigHelper();
			xmlHelp.SetConfig(ConfigXML);

			int width;
			string columnName;

			System.Xml.XmlNode columnsNode = xmlHelp.GetNodeByName(
				xmlHelp.DocumentElement.ChildNodes, "Columns", (int)0);
			if (columnsNode != null) 
			{
				// Width events are muted while the widths are applied, so the layout is recomputed
				// once by AjustControls at the end.
				m_DisableColumnsWidthChangedEvent = true;
				for (int i = 0; i < columnsNode.ChildNodes.Count; i++)
				{
					System.Xml.XmlNode ColumnNode = xmlHelp.GetNodeByName(
						columnsNode.ChildNodes, "Column", (int) i);

					if (xmlHelp.GetNodeValue(ColumnNode, ("Name"), out columnName))
					{
						try
						{
							REColumns column = (REColumns)System.Enum.Parse(
								typeof(REColumns), 
								columnName);

							if (xmlHelp.GetNodeValue(ColumnNode, ("Width"), out width)) 
							{
								dataGridView.Columns[(int)column].Width = width;
							}
						}
						catch (Exception) {}
					}
				}
				m_DisableColumnsWidthChangedEvent = false;
				AjustControls();
			}
		}
			   
		/// <summary>
		/// Before saving, every other tab's columns are rescaled to the selected tab's total width,
		/// including pages that are currently hidden, so all tabs are stored with equal totals.
		/// Then one Column entry per REColumns value is written with its enum name and current
		/// width, which SetConfig reads back.
		/// </summary>
		public string GetConfig()
		{
			int i;
			for (i = 0; i < m_TabPages.Length; i++)
			{
				if (m_TabPages[i].Page != tabControl.SelectedTab)
				{
					AjustColumnsWidth(tabControl.SelectedTab, m_TabPages[i].Page);
				}
			}

			XMLConfigHelper xmlHelp = new XMLConfigHelper();
			xmlHelp.CreateConfig();

			System.Xml.XmlNode columnsNode = xmlHelp.AppendNode(xmlHelp.DocumentElement, "Columns");
			// Iterates by index up to the enum's value count, so REColumns values must run from
			// zero without gaps to line up with grid column indexes.
			for (i = 0; i < (int)Enum.GetValues(typeof(REColumns)).Length; i++)
			{
				System.Xml.XmlNode ColumnNode = xmlHelp.AppendNode(columnsNode, "Column");

				xmlHelp.SetNodeValue(ColumnNode, ("Name"), ((REColumns)i).ToString());
				xmlHelp.SetNodeValue(ColumnNode, ("Width"), dataGridView.Columns[i].Width);
			}

			return xmlHelp.GetConfig();
		}
		#endregion
		#region IRERefTables implement
		/// <summary>
		/// Reference tables are stored by reference. Nothing is invalidated here, so cells show the
		/// new names the next time they are painted.
		/// </summary>
		public void LoadUnits(RERefTItem[] items)
		{
			m_UnitsDic = items;
		}

		public void LoadDirections(RERefTItem[] items)
		{
			m_DirectionsDic = items;
		}

		public void LoadAverageTypes(RERefTItem[] items)
		{
			m_AverageTypesDic = items;
		}

		public void LoadSyncTypes(RERefTItem[] items)
		{
			m_SyncTypesDic = items;
		}
		#endregion
		#region IRETransducers implement
		/// <summary>
		/// Replaces the transducer model catalogue. The undo history is cleared, and the current
		/// cell moves to column 0 of its row, so no transducer cell stays current while the models
		/// change. Null entries are dropped and the rest are cloned. Passing null clears the
		/// catalogue and returns without touching the points.
		/// </summary>
		public void LoadTransducers(List<TransducerModel> items) 
		{
			m_UndoRedo.Clear();
			if (dataGridView.CurrentCell != null)
			{
				dataGridView.CurrentCell = dataGridView[0, 
					dataGridView.CurrentCell.RowIndex];
			}

			if (items == null)
			{
				m_Transducers = null;
				return;
			}

			m_Transducers = new List<TransducerModel>(items.Count);
			foreach (TransducerModel item in items)
			{
				if (item != null)
				{
					m_Transducers.Add(item.Clone() as TransducerModel);
				}
			}

			// Every existing point has its channel models looked up again in the new clones. A
			// transducer whose model is no longer in the list, or whose model does not fit the
			// channel's unit, is removed. A null m_Points is ignored.
			ReloadTransducerModels(m_Points);

			// EndEdit and Invalidate make the grid redraw with the models just looked up.
			dataGridView.EndEdit();
			dataGridView.Invalidate();
		}
		#endregion
		#region IREData implement
		/// <summary>
		/// Appends clones of the given points and returns how many were added, skipping null
		/// entries and points that are already present. A point counts as present when an existing
		/// point on the same machine has the same PointID or is a sync point, and the two share a
		/// channel identifier, either directly or through a sync channel. A point with a null
		/// ParentMachine, ParentMachineModelElement or PointChannels throws ArgumentException when
		/// the loop reaches it.
		/// </summary>
		public int AddPoints(List<REPointDO> points)
		{
			int addedCount = 0;
			
			if (points == null) return addedCount;

			List<REPointDO> addPointsList = null;
			Cloner cloner = new Cloner();

			// When the route is still null, this call starts it and addPointsList stays null. The
			// first load therefore creates no undo step and raises no DataChangedEvent, while
			// later additions are undoable.
			if (m_Points == null)
			{
				m_Points = new List<REPointDO>(points.Count);
			}
			else
			{
				m_Points.Capacity = m_Points.Count + points.Count;
				addPointsList = new List<REPointDO>(points.Count);
			}

			// In same-transducer mode the new points must fit both the existing route and the new
			// batch itself, and either mismatch throws InvalidOperationException before anything
			// is added. Against an empty route the first check yields Unknown rather than
			// NotMatched, so it passes.
			if (IsSameTransdusersStateOn())
			{
				List<int> mismatchPointIndexes = GetMismatchPointIndexes(points, m_Points);
				if (mismatchPointIndexes.Count > 0)
				{
					throw new	InvalidOperationException(GetMismatchMessageForAdd(
						mismatchPointIndexes, points, "MismatchPointsForRouteText"));
				}

				mismatchPointIndexes = GetMismatchPointIndexes(points, points);
				if (mismatchPointIndexes.Count > 0)
				{
					throw new InvalidOperationException(GetMismatchMessageForAdd(
						mismatchPointIndexes, points, "MismatchPointsForAddText")); 
				}

				// The route's sample transducers are written onto the caller's point objects,
				// before the cloning below, so the clones carry them. An empty route gives an
				// empty sample list, and nothing is set.
				List<Transducer> sampleTrs = GetMaxSampleTransdusers(m_Points);
				SetTransdusers(points, sampleTrs);
			}
				  
			foreach (REPointDO point in points)
			{
				if (point != null)
				{
					if (point.ParentMachine == null) throw new ArgumentException(
						"REPointDO.ParentMachine == null");

					if (point.ParentMachineModelElement == null) throw new ArgumentException(
						"REPointDO.ParentMachineModelElement == null");
					
					if (point.PointChannels == null) throw new ArgumentException(
						"REPointDO.PointChannels == null");

					bool isPresent = false;
					// Only points on the same machine are compared. The channel test runs when
					// PointIDs match, or when the existing point's first channel carries a sync
					// channel, whose identifier IsPresentSameChannels also checks. m_Points
					// already holds points added earlier in this loop, so duplicates within the
					// batch are skipped as well.
					foreach (REPointDO checkPoint in m_Points)
					{
						if (checkPoint.ParentMachine.Identifier == point.ParentMachine.Identifier)
						{
							if (checkPoint.PointID == point.PointID || 
								(checkPoint.PointChannels != null &&
								checkPoint.PointChannels.Count > 0 &&
								checkPoint.PointChannels[0] != null &&
								checkPoint.PointChannels[0].SyncChannelDO != null))
							{
								isPresent = IsPresentSameChannels(
									checkPoint.PointChannels, point.PointChannels);
								if (isPresent) 
								{
									break;
								}
							}
						}
					}

					if (!isPresent)
					{
						// The clone's transducer models are looked up in the loaded catalogue,
						// which drops transducers whose model is not loaded or does not fit the
						// unit.
						REPointDO addPoint = point.Clone(cloner) as REPointDO;
						m_Points.Add(addPoint);
						ReloadTransducerModels(addPoint);
						if (addPointsList != null) addPointsList.Add(addPoint);
						addedCount++;
					}
				}
			}
			// Setting RowCount makes the virtual grid request values for the new rows.
			dataGridView.RowCount = m_Points.Count;

			if (addPointsList != null && addPointsList.Count > 0)
			{
				// Clearing the dirty flag lets the current-cell change below get past
				// dataGridView_CellValidating, which cancels while the current cell is dirty.
				dataGridView.NotifyCurrentCellDirty(false);

				UndoRedoAddOp op = new UndoRedoAddOp(dataGridView, m_Points, addPointsList);
				m_UndoRedo.AddUndo(op);

				if (DataChangedEvent != null) DataChangedEvent(this, new EventArgs());
			}

			// Selects the first added row. With 5 rows before and 3 added, RowCount is 8 and row 8
			// - 3 = 5 becomes current.
			if (addedCount > 0)
			{
				dataGridView.CurrentCell = dataGridView[0, 
					dataGridView.RowCount - addedCount];
			}
			return addedCount;
		}

		/// <summary>
		/// Renumbers RoutePointNumber from 1 in list order, so it matches the grid's number column,
		/// then returns the editor's own list rather than a copy. An empty editor returns a new
		/// empty list.
		/// </summary>
		public List<REPointDO> GetPoints()
		{
			if (m_Points != null)
			{
				for (int i = 0; i < m_Points.Count; i++) 
				{
					if (m_Points[i] != null)
					{
						m_Points[i].RoutePointNumber = i + 1;
					}
				}
			}

            if (m_Points == null)
            {
                return new List<REPointDO>();
            }

			return m_Points;
		}

		/// <summary>
		/// Adds clones of rotations not already known. A rotation is known when both RotationID and
		/// ParentMachineID match, so the same id may exist for different machines, and repeats
		/// within the batch are skipped. The current cell first moves to column 0, off any rotation
		/// cell.
		/// </summary>
		public void AddRotations(List<RERotationDO> rotations)
		{
			if (rotations == null) return;

			if(dataGridView.CurrentCell != null)
			{
					dataGridView.CurrentCell = dataGridView[0, 
						dataGridView.CurrentCell.RowIndex];
			}

			if (m_Rotations == null) 
			{
				m_Rotations = new List<RERotationDO>(rotations.Count);
			}

			foreach (RERotationDO rotation in rotations)
			{
				if (rotation != null && GetRotation(rotation.RotationID, 
                    rotation.ParentMachineID) == null)
				{
					m_Rotations.Add(rotation.Clone() as RERotationDO);
				}
			}

			dataGridView.Invalidate();
		}

		/// <summary>
		/// Drops points, rotations, the model catalogue and the history, and returns to
		/// different-transducer mode. The flag is reset directly, so
		/// SameTransduserStateChangedEvent is not raised. Reference tables, images and column
		/// settings are kept.
		/// </summary>
		public void ClearData()
		{
			m_UndoRedo.Clear();
			m_Points = null;
			m_Rotations = null;
			m_Transducers = null;

			dataGridView.RowCount = 0;
			m_SameTransdusersStateOn = false;
		}
		#endregion
		#region IREEvents implement
		/// <summary>
		/// Exposed as settable delegates rather than C# events, so assigning a handler replaces the
		/// previous one.
		/// </summary>
		public REExceptionHandler UnhandledExceptionEvent
		{
			get { return m_UnhandledExceptionEvent;	}
			set { m_UnhandledExceptionEvent = value; }
		}

		/// <summary>
		/// Invoked with empty EventArgs by the edit commands, undo and redo, sub-cell edits, sync
		/// creation, undoable point additions and the undoable switch to same-transducer mode.
		/// </summary>
		public REDataChangedHandler DataChangedEvent
		{
			get { return m_DataChangedEvent; }
			set { m_DataChangedEvent = value; }
		}
		/// <summary>
		/// Invoked whenever SetSameTransdusersMode or SetDifferentTransdusersMode runs, including
		/// when undo or redo of a mode operation calls them.
		/// </summary>
		public RESameTransduserStateChangedHandler SameTransduserStateChangedEvent
		{
			get { return m_SameTransduserStateChanged; }
			set { m_SameTransduserStateChanged = value; }
		}
		#endregion
		#region Commands handlers
		/// <summary>
		/// Update handlers only set Enabled; dataGridView_KeyDown refreshes them through
		/// ProcessUpdates before executing a command. Delete needs editing allowed and a current
		/// cell.
		/// </summary>
		private void DeletePointUpdateHandler(Command cmd)
		{
			cmd.Enabled = m_EnableEditing &&
				dataGridView.CurrentCell != null;
		}

		/// <summary>
		/// Each execute handler first commits any pending cell edit, and does nothing if EndEdit
		/// fails. The operation is executed here, pushed onto the history, and then
		/// DataChangedEvent is raised.
		/// </summary>
		private void DeletePointExecuteHandler(Command cmd)
		{
			if (!dataGridView.EndEdit()) return;

			UndoRedoDeleteOp op = new UndoRedoDeleteOp(dataGridView, 
				m_Points, 
				dataGridView.CurrentCell.RowIndex);
			op.Execute();

			m_UndoRedo.AddUndo(op);

			if (DataChangedEvent != null) DataChangedEvent(this, new EventArgs());
		}

		/// <summary>
		/// Moving up needs a row above the current one, so row 0 disables the command.
		/// </summary>
		private void MoveUpUpdateHandler(Command cmd)
		{
			cmd.Enabled = m_EnableEditing &&
				dataGridView.CurrentCell != null &&
				dataGridView.CurrentCell.RowIndex > 0;
		}

		/// <summary>
		/// UndoRedoMoveOp moves the current row from sourceIndex to the row above. For example, row
		/// 4 goes to index 3.
		/// </summary>
		private void MoveUpExecuteHandler(Command cmd)
		{
			if (!dataGridView.EndEdit()) return;
			
			int sourceIndex = dataGridView.CurrentCell.RowIndex;
			int destinationIndex = sourceIndex - 1;

			UndoRedoMoveOp op = new UndoRedoMoveOp(dataGridView, 
				m_Points, sourceIndex, destinationIndex);
			op.Execute();

			m_UndoRedo.AddUndo(op);

			if (DataChangedEvent != null) DataChangedEvent(this, new EventArgs());
		}

		/// <summary>
		/// Moving down is disabled on the last row, RowCount - 1.
		/// </summary>
		private void MoveDownUpdateHandler(Command cmd)
		{
			cmd.Enabled = m_EnableEditing &&
				dataGridView.CurrentCell != null &&
				dataGridView.CurrentCell.RowIndex < dataGridView.RowCount - 1;
		}

		private void MoveDownExecuteHandler(Command cmd)
		{
			if (!dataGridView.EndEdit()) return;		

			int sourceIndex = dataGridView.CurrentCell.RowIndex;
			int destinationIndex = sourceIndex + 1;

			UndoRedoMoveOp op = new UndoRedoMoveOp(dataGridView, 
				m_Points, sourceIndex, destinationIndex);
			op.Execute();

			m_UndoRedo.AddUndo(op);

			if (DataChangedEvent != null) DataChangedEvent(this, new EventArgs());
		}

		/// <summary>
		/// Breaking a sync applies only to a point stored with exactly one channel that carries a
		/// SyncChannelDO, that is, a point shown as two logical channels.
		/// </summary>
		private void BreakSyncUpdateHandler(Command cmd)
		{
			bool isSynchroPoint = false;

			if (m_EnableEditing && dataGridView.CurrentCell != null)
			{
				REPointDO row = m_Points[dataGridView.CurrentCell.RowIndex];

				if (row != null && row.PointChannels != null && 
					row.PointChannels.Count == 1  &&
					row.PointChannels[0].SyncChannelDO != null)
				{
					isSynchroPoint = true;
				}
			}

			cmd.Enabled = isSynchroPoint;
		}

		/// <summary>
		/// The separated half gets index oldPointIndex + 1, directly below the current row. The
		/// current same-transducer state is passed to the operation.
		/// </summary>
		private void BreakSyncExecuteHandler(Command cmd)
		{
			if (!dataGridView.EndEdit()) return;

			int oldPointIndex = dataGridView.CurrentCell.RowIndex;
			int newPointIndex = oldPointIndex + 1;
		
			UndoRedoBreakSyncOp op = new UndoRedoBreakSyncOp(dataGridView, 
				m_Points, oldPointIndex, newPointIndex, IsSameTransdusersStateOn());
			op.Execute();

			m_UndoRedo.AddUndo(op);

			if (DataChangedEvent != null) DataChangedEvent(this, new EventArgs());
		}

		/// <summary>
		/// Undo and redo need editing enabled and something on the matching side of the history.
		/// </summary>
		private void EditUndoUpdateHandler(Command cmd)
		{
			cmd.Enabled = m_EnableEditing && m_UndoRedo.CanUndo;
		}

		private void EditUndoExecuteHandler(Command cmd)
		{
			if (!dataGridView.EndEdit()) return;

			m_UndoRedo.Undo();

			if (DataChangedEvent != null) DataChangedEvent(this, new EventArgs());
		}

		private void EditRedoUpdateHandler(Command cmd)
		{
			cmd.Enabled = m_EnableEditing && m_UndoRedo.CanRedo;
		}

		private void EditRedoExecuteHandler(Command cmd)
		{
			if (!dataGridView.EndEdit()) return;

			m_UndoRedo.Redo();

			if (DataChangedEvent != null) DataChangedEvent(this, new EventArgs());
		}
		#endregion
		#region Utility functions
		/// <summary>
		/// Returns clones of the transducers on each logical channel, in channel order. A channel
		/// without a transducer contributes a null entry, and a channel that resolves to null is
		/// skipped. Since GetChannelOfPoint resolves only indexes 0 and 1, the list has at most two
		/// entries.
		/// </summary>
		internal static List<Transducer> GetTransdusersFrom(REPointDO point)
		{
			List<Transducer> result = new List<Transducer>();

			if (point == null || point.PointChannels == null ||
				point.PointChannels.Count == 0) return result;
			
			int curCount = GetCountChannelsOfPoint(point);
			for (int i = 0; i < curCount; i++)
			{
				REChannelDO curChannel = GetChannelOfPoint(point, i);
				if (curChannel != null)
				{
					result.Add(GetTransduserClone(curChannel.TransducerProps));
				}
			}

			return result;
		}

		internal static Transducer GetTransduserClone(Transducer trs)
		{
			if (trs == null) return null;

			return (Transducer)(trs.Clone());
		}

		/// <summary>
		/// Returns one inner list per point, in route order. A null point yields an empty inner
		/// list.
		/// </summary>
		internal static List<List<Transducer>> GetTransdusersFrom(List<REPointDO> points)
		{
			List<List<Transducer>> result = new List<List<Transducer>>();

			foreach (REPointDO point in points)
			{
				result.Add(GetTransdusersFrom(point));
			}

			return result;
		}

		internal static void SetTransdusers(List<REPointDO> points, List<Transducer> sampleTrs)
		{
			foreach (REPointDO point in points)
			{
				SetTransdusers(point, sampleTrs);
			}
		}

		/// <summary>
		/// Copies clones of the sample transducers, by position, onto the first min(channel count,
		/// sample count) logical channels. For example, a sync point (two logical channels) with
		/// one sample only gets channel 0 set, and its sync half keeps its own transducer. A null
		/// or empty sample list leaves the point unchanged.
		/// </summary>
		internal static void SetTransdusers(REPointDO point, List<Transducer> sampleTrs)
		{
			if (point == null || sampleTrs ==null || sampleTrs.Count == 0) return;

			int min = Math.Min(GetCountChannelsOfPoint(point), sampleTrs.Count);

			for (int i = 0; i < min; i++) 
			{
				REChannelDO curChannel = GetChannelOfPoint(point, i);
				if (curChannel != null)
				{
					curChannel.TransducerProps = GetTransduserClone(sampleTrs[i]);
				}
			}
		}

		/// <summary>
		/// Maps a logical channel index to a channel object. Index 0 is the first stored channel.
		/// Index 1 is the sync half wrapped in RESyncChannelDOCover when the first channel has a
		/// sync channel, and otherwise the second stored channel. Any other index, and any index
		/// past the logical count, gives null.
		/// </summary>
		internal static REChannelDO GetChannelOfPoint(REPointDO point, int index)
		{
			if (point == null || point.PointChannels == null) return null;

			int actualCountChannels = GetCountChannelsOfPoint(point);

			if (actualCountChannels < index + 1) return null;

			REChannelDO result = null;
			switch (index)
			{
				case 0: 
					result = point.PointChannels[0]; break;
				case 1: 
					REChannelDO main = point.PointChannels[0];
					if (main != null && main.SyncChannelDO != null)
					{
						RESyncChannelDOCover cover =
							new RESyncChannelDOCover(main.SignalType, main.SyncChannelDO);
						result = cover;
					}
					else
					{
						result = point.PointChannels[1];
					}
					break;
			}
			return result;
		}

		/// <summary>
		/// A point stored as one channel with a SyncChannelDO counts as two logical channels;
		/// otherwise the stored count is used. A null point or channel list gives 0.
		/// </summary>
		internal static int GetCountChannelsOfPoint(REPointDO point)
		{
			if (point == null || point.PointChannels == null) return 0;

			if (point.PointChannels.Count > 0)
			{
				REChannelDO main = point.PointChannels[0];
				if (main != null && main.SyncChannelDO != null) return 2;
			}

			return point.PointChannels.Count;
		}

		/// <summary>
		/// Repaints only the four transducer columns after transducer data changes.
		/// </summary>
		internal static void InvalidateTransduserData(DataGridView grid)
		{
			grid.InvalidateColumn((int)REColumns.TrnModel);
			grid.InvalidateColumn((int)REColumns.TrnSensitivity);
			grid.InvalidateColumn((int)REColumns.TrnOffset);
			grid.InvalidateColumn((int)REColumns.TrnSN);
		}

		/// <summary>
		/// Picks the transducers that new points receive in same-transducer mode. The first point
		/// with two logical channels wins at once; otherwise the first point with the highest
		/// channel count is used. For example, counts 1, 3, 3 select the second point, and counts
		/// 1, 2 stop at the second point. If no point has a channel, the result is empty.
		/// </summary>
		internal static List<Transducer> GetMaxSampleTransdusers(List<REPointDO> points)
		{
			if (points == null || points.Count == 0)
				return new List<Transducer>();

			List<Transducer> sampleTrs = null;
			int maxTrsCount = 0;
			REPointDO sourceForSample = null;
			foreach (REPointDO point in points)
			{
				int curCount = GetCountChannelsOfPoint(point);

				if (curCount == 2)
				{
					sampleTrs = GetTransdusersFrom(point);
					break;
				}
				else if (curCount > maxTrsCount)
				{
					maxTrsCount = curCount;
					sourceForSample = point;
				}
			}

			if (sampleTrs == null) sampleTrs = GetTransdusersFrom(sourceForSample);
			return sampleTrs;
		}

		/// <summary>
		/// Compares every point's transducers with those of the first point. An empty or null list
		/// counts as uniform.
		/// </summary>
		private static bool IsSameTransdusers(List<REPointDO> points)
		{
			if (points == null || points.Count == 0) return true;

			List<Transducer> headTrs = GetTransdusersFrom(points[0]);
			List<Transducer> curTrs;
			foreach (REPointDO point in points)
			{
				curTrs = GetTransdusersFrom(point);

				if (!IsSameTransdusers(curTrs, headTrs)) return false;
			}

			return true;
		}

		/// <summary>
		/// Compares position by position over the shorter length only, so a one-channel point can
		/// match a two-channel point whose first transducer is equal.
		/// </summary>
		private static bool IsSameTransdusers(List<Transducer> pointTrs, List<Transducer> sampleTrs)
		{
			if (pointTrs == null) 
			{
				if (sampleTrs == null)  return true;
				return false;
			}

			if (sampleTrs == null) return false;

			int maxCount = Math.Max(
				pointTrs.Count, sampleTrs.Count);
			for (int i = 0; i < maxCount; i++) 
			{
				if (i < pointTrs.Count && i < sampleTrs.Count)
				{
					if (!IsSameTransdusers(pointTrs[i], sampleTrs[i])) return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Two transducers are equal when model identifier, sensitivity, offset and serial number
		/// all match. Two nulls are equal; a null and a non-null are not.
		/// </summary>
		private static bool IsSameTransdusers(Transducer pointTrs, Transducer sampleTrs)
		{
			if (pointTrs == null) 
			{
				if (sampleTrs == null)  return true;
				return false;
			}

			if (sampleTrs == null) return false;

			if (pointTrs.Model.Identifier != sampleTrs.Model.Identifier ||
				pointTrs.Sensitivity != sampleTrs.Sensitivity ||
				pointTrs.Offset != sampleTrs.Offset ||
				pointTrs.SerialNumber != sampleTrs.SerialNumber) return false;

			return true;
		}

		/// <summary>
		/// A three-valued compatibility result. NotMatched wins when results are merged, and
		/// Unknown marks a channel that has had no partner to compare with yet.
		/// </summary>
		private enum MatchForSetSameTransdusers
		{
			Matched,
			NotMatched,
			Unknown,
		}

		/// <summary>
		/// Decides in two passes whether a new point fits the route. First its channels are checked
		/// against the transducers installed on each route point, merging the per-channel results,
		/// and any NotMatched ends the check at once. If no channel is left Unknown, the point
		/// matches. An empty route gives Unknown.
		/// </summary>
		private static MatchForSetSameTransdusers GetMatchForSetSameTransdusers(
			REPointDO addPoint, List<REPointDO> basePoints)
		{
			if (basePoints == null || basePoints.Count == 0) 
				return MatchForSetSameTransdusers.Unknown;

			List<MatchForSetSameTransdusers> baseMatchResult = 
				new List<MatchForSetSameTransdusers>();

			for (int i = 0; i < basePoints.Count; i++)
			{
				List<Transducer> sampleTrs = GetTransdusersFrom(basePoints[i]);
				List<MatchForSetSameTransdusers> result = 
					GetMatchForSetSameTransdusers(addPoint, sampleTrs);

				UnionMatch(baseMatchResult, result);
				if (HasNotMatched(baseMatchResult))
				{
					return MatchForSetSameTransdusers.NotMatched;
				}
			}

			if (!HasUnknown(baseMatchResult)) return MatchForSetSameTransdusers.Matched;

			// Second pass: channels still Unknown, for example because the route points carry no
			// transducers, are compared by signal unit with each route point's channels. If any
			// stay Unknown after this, the result is Unknown.
			for (int i = 0; i < basePoints.Count; i++)
			{
				List<MatchForSetSameTransdusers> result = 
					GetMatchForSetSameTransdusers(addPoint, basePoints[i]);

				UnionMatch(baseMatchResult, result);
				if (HasNotMatched(baseMatchResult))
				{
					return MatchForSetSameTransdusers.NotMatched;
				}
			}

			if (HasUnknown(baseMatchResult)) return MatchForSetSameTransdusers.Unknown;
			return MatchForSetSameTransdusers.Matched;
		}

		/// <summary>
		/// A missing channel, or one without signal data, on the new side leaves nothing to check
		/// and gives Matched. Missing data on the sample side gives Unknown. Otherwise the two
		/// signal units must fit according to IsTransducerModelFit.
		/// </summary>
		private static MatchForSetSameTransdusers GetMatchForSetSameTransdusers(
		  REChannelDO addPointChannel, REChannelDO samplePointChannel)
		{ 
			if (addPointChannel == null) return MatchForSetSameTransdusers.Matched;
			if (samplePointChannel == null) return MatchForSetSameTransdusers.Unknown;

			SignalProps addPointSignalProps = new SignalProps(addPointChannel);
			SignalProps samplePointProps = new SignalProps(samplePointChannel);

			if (SignalProps.IsNullOrEmpty(addPointSignalProps)) 
				return MatchForSetSameTransdusers.Matched;

			if (SignalProps.IsNullOrEmpty(samplePointProps)) 
				return MatchForSetSameTransdusers.Unknown;
				
			if (IsTransducerModelFit(
				addPointSignalProps.Signal.UnitType, 
				samplePointProps.Signal.UnitType))
			{
				return MatchForSetSameTransdusers.Matched;
			}
			else
			{
				return MatchForSetSameTransdusers.NotMatched;
			}
		}

		/// <summary>
		/// Produces one result per logical channel, up to the larger count of the two points. The
		/// loop bound is the capacity set in the constructor, which adding that many items never
		/// grows.
		/// </summary>
		private static List<MatchForSetSameTransdusers> GetMatchForSetSameTransdusers(
			REPointDO addPoint, REPointDO samplePoint)
		{
			int countAddPoint = GetCountChannelsOfPoint(addPoint);
			int countSamplePoint = GetCountChannelsOfPoint(samplePoint);

			List<MatchForSetSameTransdusers> result =  
				new List<MatchForSetSameTransdusers>(
				Math.Max(countAddPoint, countSamplePoint));

			for (int i = 0; i < result.Capacity; i++)
			{
				REChannelDO addPointChannel = GetChannelOfPoint(addPoint, i);
				REChannelDO samplePointChannel = GetChannelOfPoint(samplePoint, i);

				result.Add(
					GetMatchForSetSameTransdusers(addPointChannel, samplePointChannel));
			}

			return result;
		}

		/// <summary>
		/// Same rules as the channel-pair overload, but the new channel's unit is tested against
		/// the transducer model's SensorUnitType.
		/// </summary>
		private static MatchForSetSameTransdusers GetMatchForSetSameTransdusers(
			REChannelDO channel, Transducer trs)
		{
			if (channel == null) return MatchForSetSameTransdusers.Matched;
			if (trs == null) return MatchForSetSameTransdusers.Unknown;

			SignalProps addPointSignalProps = new SignalProps(channel);

			if (SignalProps.IsNullOrEmpty(addPointSignalProps)) 
				return MatchForSetSameTransdusers.Matched;
				
			if (IsTransducerModelFit(
				addPointSignalProps.Signal.UnitType, 
				trs.Model.SensorUnitType))
			{
				return MatchForSetSameTransdusers.Matched;
			}
			else
			{
				return MatchForSetSameTransdusers.NotMatched;
			}
		}

		/// <summary>
		/// Produces one result per position, up to the larger of channel count and transducer
		/// count. A position without a transducer gives Unknown unless the channel side is missing.
		/// </summary>
		private static List<MatchForSetSameTransdusers> GetMatchForSetSameTransdusers(
			REPointDO point, List<Transducer> trsList)
		{
			int countAddPoint = GetCountChannelsOfPoint(point);

			List<MatchForSetSameTransdusers> result =  
				new List<MatchForSetSameTransdusers>(
				Math.Max(GetCountChannelsOfPoint(point), trsList.Count));

			for (int i = 0; i < result.Capacity; i++)
			{
				REChannelDO channel = GetChannelOfPoint(point, i);
				Transducer trs = null;
				if (i < trsList.Count)
				{
					trs = trsList[i];
				}

				result.Add(
					GetMatchForSetSameTransdusers(channel, trs));
			}

			return result;
		}

		/// <summary>
		/// True unless some entry is NotMatched; a null list counts as matching.
		/// </summary>
		private static bool IsMatch(List<MatchForSetSameTransdusers> matchValues)
		{
			if (matchValues == null) return true;

			foreach (MatchForSetSameTransdusers mv in matchValues)
			{
				if (mv == MatchForSetSameTransdusers.NotMatched) return false;
			}

			return true;
		}

		private static bool HasNotMatched(List<MatchForSetSameTransdusers> matchValues)
		{
			if (matchValues == null) return false;

			foreach (MatchForSetSameTransdusers mv in matchValues)
			{
				if (mv == MatchForSetSameTransdusers.NotMatched) return true;
			}

			return false;
		}

		/// <summary>
		/// A null list counts as still unknown, while HasNotMatched counts a null list as having no
		/// NotMatched entry.
		/// </summary>
		private static bool HasUnknown(List<MatchForSetSameTransdusers> matchValues)
		{
			if (matchValues == null) return true;

			foreach (MatchForSetSameTransdusers mv in matchValues)
			{
				if (mv == MatchForSetSameTransdusers.Unknown) return true;
			}

			return false;
		}

		/// <summary>
		/// Merges addingMatchList into baseMatchList in place, by position. Extra adding entries
		/// are appended and extra base entries are kept. For example, base [Unknown] with adding
		/// [Matched, NotMatched] becomes [Matched, NotMatched].
		/// </summary>
		private static void UnionMatch(List<MatchForSetSameTransdusers> baseMatchList, 
			List<MatchForSetSameTransdusers> addingMatchList)
		{
			if (addingMatchList == null) return;

			if (baseMatchList == null)
			{
				baseMatchList = new List<MatchForSetSameTransdusers>();
			}

			int maxCount = Math.Max(baseMatchList.Count, addingMatchList.Count);
			for (int i = 0; i < maxCount; i++)
			{
				if (i >= baseMatchList.Count)
				{
					baseMatchList.Add(addingMatchList[i]);
				}
				else if (i >= addingMatchList.Count)
				{
					return;
				} 
				else
				{
					baseMatchList[i] = UnionMatch(baseMatchList[i], addingMatchList[i]);
				}
			}
		}

		/// <summary>
		/// NotMatched wins over everything, and Unknown survives only when both sides are Unknown;
		/// every other pair gives Matched. For example, Unknown merged with Matched gives Matched.
		/// </summary>
		private static MatchForSetSameTransdusers UnionMatch(
			MatchForSetSameTransdusers baseMatch, 
			MatchForSetSameTransdusers addingMatch)
		{
			if (baseMatch == MatchForSetSameTransdusers.NotMatched ||
				addingMatch == MatchForSetSameTransdusers.NotMatched)
				return MatchForSetSameTransdusers.NotMatched;

			if (baseMatch == MatchForSetSameTransdusers.Unknown &&
				addingMatch == MatchForSetSameTransdusers.Unknown)
				return MatchForSetSameTransdusers.Unknown;

			return MatchForSetSameTransdusers.Matched;
		}

		/// <summary>
		/// Builds a label from the machine, model element and point names, each preceded by a
		/// backslash.
		/// </summary>
		private static string GetExtendedName(REPointDO point)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append('\\');
			sb.Append(point.ParentMachine.Name);
			sb.Append('\\');
			sb.Append(point.ParentMachineModelElement.Name);
			sb.Append('\\');
			sb.Append(point.ModelPointProps.Name);
			return sb.ToString();
		}

		/// <summary>
		/// Lists up to MAX_MISMATCH_POINTS_FOR_MESSAGE point labels, each separated by a comma and
		/// a line break, and adds " ..." once the index count reaches that limit. The list is then
		/// inserted into the localized format string named by ids. With a limit of 3 and four
		/// indexes, the text is three labels followed by a comma, a line break and " ...". The
		/// index list must not be empty.
		/// </summary>
		private static string GetMismatchMessageForAdd(List<int> mismatchPointIndexes,
			List<REPointDO> addPoints, string ids)
		{
			StringBuilder mismatchPoints = new StringBuilder();

			mismatchPoints.AppendFormat("{0}", 
				GetExtendedName(addPoints[mismatchPointIndexes[0]]));
			for (int i = 1; i < Math.Min(mismatchPointIndexes.Count, MAX_MISMATCH_POINTS_FOR_MESSAGE); i++)
			{
				mismatchPoints.AppendLine(",");
				mismatchPoints.AppendFormat("{0}", 
					GetExtendedName(addPoints[mismatchPointIndexes[i]]));
			}

			if (mismatchPointIndexes.Count >= MAX_MISMATCH_POINTS_FOR_MESSAGE) 
			{
				mismatchPoints.AppendLine(",");
				mismatchPoints.Append(" ...");
			}

			string message = ResourceLoaderStr.GetString(ids);
			return String.Format(message, mismatchPoints.ToString());
		}

		/// <summary>
		/// Works like the add variant, but lists the 1-based row numbers from
		/// GetMismatchIndexesInRoute joined by ", ". For example, [2, 5] gives "2, 5".
		/// </summary>
		private static string GetMismatchMessageForSet(List<int> mismatchPointIndexes, string ids)
		{
			StringBuilder mismatchPoints = new StringBuilder();

			mismatchPoints.AppendFormat("{0}", mismatchPointIndexes[0]);
			for (int i = 1; i < Math.Min(mismatchPointIndexes.Count, MAX_MISMATCH_POINTS_FOR_MESSAGE); i++)
			{
				mismatchPoints.AppendFormat(", {0}", mismatchPointIndexes[i]);
			}

			if (mismatchPointIndexes.Count >= MAX_MISMATCH_POINTS_FOR_MESSAGE) 
				mismatchPoints.Append(" ...");

			string message = ResourceLoaderStr.GetString(ids);
			return String.Format(message, mismatchPoints.ToString());
		}

		/// <summary>
		/// Gives uniform access to a channel's WaveProps or EnvelopeProps. Any other channel type,
		/// or null, leaves Signal null, which IsNullOrEmpty reports and callers treat as "no signal
		/// data".
		/// </summary>
		private class SignalProps
		{
			public SignalProperties Signal;

			public SignalProps(REChannelDO channelDO)
			{
				if (channelDO != null)
				{
					if (channelDO is REWaveChannelDO)
					{
						Signal = ((REWaveChannelDO)channelDO).WaveProps;
					}
					else if (channelDO is REEnvelopeChannelDO)
					{
						Signal = ((REEnvelopeChannelDO)channelDO).EnvelopeProps;
					}
				}
			}

			public SignalProps(SignalProperties signal)
			{
				Signal = signal;
			}

			public static bool IsNullOrEmpty(SignalProps obj)
			{
				if (obj == null) return true;
				if (obj.Signal == null) return true;
				return false;
			}

			/// <summary>
			/// Each property dispatches on the runtime type of Signal. When Signal is neither wave
			/// nor envelope, getters return a neutral default (0, STEACH, ATLINEAR or null) and
			/// setters do nothing.
			/// </summary>
			public float AverageAttenuation
			{
				get
				{
					if (Signal is WaveProperties)
					{
						return (Signal as WaveProperties).AverageAttenuation;
					}
					else if (Signal is EnvelopeProperties)
					{
						return (Signal as EnvelopeProperties).AverageAttenuation;
					}

					return 0f;
				}
				set
				{
					if (Signal is WaveProperties)
					{
						(Signal as WaveProperties).AverageAttenuation = value;
					}
					else if (Signal is EnvelopeProperties)
					{
						(Signal as EnvelopeProperties).AverageAttenuation = value;
					}
				}
			}
			
			public int AverageNumber
			{
				get
				{
					if (Signal is WaveProperties)
					{
						return (Signal as WaveProperties).AverageNumber;
					}
					else if (Signal is EnvelopeProperties)
					{
						return (Signal as EnvelopeProperties).AverageNumber;
					}

					return 0;
				}
				set
				{
					if (Signal is WaveProperties)
					{
						(Signal as WaveProperties).AverageNumber = value;
					}
					else if (Signal is EnvelopeProperties)
					{
						(Signal as EnvelopeProperties).AverageNumber = value;
					}
				}
			}

			public SyncTypes AverageSyncType
			{
				get
				{
					if (Signal is WaveProperties)
					{
						return (Signal as WaveProperties).AverageSyncType;
					}
					else if (Signal is EnvelopeProperties)
					{
						return (Signal as EnvelopeProperties).AverageSyncType;
					}

					return SyncTypes.STEACH;
				}
				set
				{
					if (Signal is WaveProperties)
					{
						(Signal as WaveProperties).AverageSyncType = value;
					}
					else if (Signal is EnvelopeProperties)
					{
						(Signal as EnvelopeProperties).AverageSyncType = value;
					}
				}
			}

			public AverageTypes AverageType
			{
				get
				{
					if (Signal is WaveProperties)
					{
						return (Signal as WaveProperties).AverageType;
					}
					else if (Signal is EnvelopeProperties)
					{
						return (Signal as EnvelopeProperties).AverageType;
					}

					return AverageTypes.ATLINEAR;
				}
				set
				{
					if (Signal is WaveProperties)
					{
						(Signal as WaveProperties).AverageType = value;
					}
					else if (Signal is EnvelopeProperties)
					{
						(Signal as EnvelopeProperties).AverageType = value;
					}
				}
			}

			public float HighFrequency
			{
				get
				{
					if (Signal is WaveProperties)
					{
						return (Signal as WaveProperties).HighFrequency;
					}
					else if (Signal is EnvelopeProperties)
					{
						return (Signal as EnvelopeProperties).HighFrequency;
					}

					return 0f;
				}
				set
				{
					if (Signal is WaveProperties)
					{
						(Signal as WaveProperties).HighFrequency = value;
					}
					else if (Signal is EnvelopeProperties)
					{
						(Signal as EnvelopeProperties).HighFrequency = value;
					}
				}
			}

			public float LowFrequency
			{
				get
				{
					if (Signal is WaveProperties)
					{
						return (Signal as WaveProperties).LowFrequency;
					}
					else if (Signal is EnvelopeProperties)
					{
						return (Signal as EnvelopeProperties).LowFrequency;
					}

					return 0f;
				}
				set
				{
					if (Signal is WaveProperties)
					{
						(Signal as WaveProperties).LowFrequency = value;
					}
					else if (Signal is EnvelopeProperties)
					{
						(Signal as EnvelopeProperties).LowFrequency = value;
					}
				}
			}

			public int Samples
			{
				get
				{
					if (Signal is WaveProperties)
					{
						return (Signal as WaveProperties).Samples;
					}
					else if (Signal is EnvelopeProperties)
					{
						return (Signal as EnvelopeProperties).Samples;
					}

					return 0;
				}
				set
				{
					if (Signal is WaveProperties)
					{
						(Signal as WaveProperties).Samples = value;
					}
					else if (Signal is EnvelopeProperties)
					{
						(Signal as EnvelopeProperties).Samples = value;
					}
				}
			}

			/// <summary>
			/// Envelope signals expose their spectrum as EnvelopeSpectrum. This property is
			/// read-only.
			/// </summary>
			public ParameterProperties Spectrum
			{
				get
				{
					if (Signal is WaveProperties)
					{
						return (Signal as WaveProperties).Spectrum;
					}
					else if (Signal is EnvelopeProperties)
					{
						return (Signal as EnvelopeProperties).EnvelopeSpectrum;
					}

					return null;
				}
			}
		}

		/// <summary>
		/// Combo-box item for the transducer model column, whose ToString supplies the shown text.
		/// A wrapper around null shows "-" and serves as the "no transducer" entry.
		/// </summary>
		private class TransducerModelName
		{
			private TransducerModel m_Model;

			public TransducerModelName(TransducerModel model)
			{
				m_Model = model;
			}

			public TransducerModel Model
			{
				get { return m_Model; }
			}

			public Guid Identifier
			{
				get
				{
					if (m_Model == null) return Guid.Empty;
					return m_Model.Identifier;
				}
			}

			public override string ToString()
			{
				if (m_Model != null)
				{
					return m_Model.Name;
				}

				return "-";
			}
		}

		/// <summary>
		/// Combo-box item for the rotation column, with the same convention that a null rotation
		/// shows "-".
		/// </summary>
		private class RotationName
		{
			private RERotationDO m_Rotation;

			public RotationName(RERotationDO rotation)
			{
				m_Rotation = rotation;
			}

			public RERotationDO Rotation
			{
				get { return m_Rotation; }
			}

			public Guid Identifier
			{
				get
				{
					if (m_Rotation == null) return Guid.Empty;
					return m_Rotation.RotationID;
				}
			}

			public override string ToString()
			{
				if (m_Rotation != null)
				{
					return m_Rotation.RotationName;
				}

				return "-";
			}
		}

		/// <summary>
		/// Presents a sync channel as an REChannelDO, so the second logical channel of a sync point
		/// can be read and edited like a stored channel. ChannelProps and TransducerProps forward
		/// to the wrapped RESyncChannelDO, so assignments land on it. A new wrapper is made on each
		/// lookup, and both Clone overloads throw NotSupportedException.
		/// </summary>
		private class RESyncChannelDOCover : REChannelDO
		{
			private RESyncChannelDO m_Obj;

			public RESyncChannelDOCover(SignalTypes signalType, RESyncChannelDO obj)
				: base(signalType)
			{
				m_Obj = obj;
			}

			internal override object Clone(Cloner cloner)
			{
				throw new	NotSupportedException();
			}

			public override object Clone()
			{
				throw new	NotSupportedException();
			}

			public override ChannelProperties ChannelProps
			{
				get {	return m_Obj.ChannelProps; }
				set { m_Obj.ChannelProps = value;	}
			}
			public override Transducer TransducerProps
			{
				get { return m_Obj.TransducerProps;	}
				set { m_Obj.TransducerProps = value; }
			}
		}

		/// <summary>
		/// TabControl has no per-page visibility, so each page's flag lives here and ShowHidePages
		/// rebuilds the page list from it.
		/// </summary>
		private class TabPageData
		{
			public TabPage Page;
			public bool Visible = true;
		}

		/// <summary>
		/// One binding made from outside through BindToAction, kept so it can be undone by action
		/// id.
		/// </summary>
		private struct ExtActionData
		{
			public REUserAction ActionID;
			public object Instance;
		}

		#endregion
		#region EventHandlers
		/// <summary>
		/// Keeps the header, tab strip and grid laid out when the panel resizes.
		/// </summary>
		private void panelGrid_Resize(object sender, EventArgs e)
		{
			AjustControls();
		} 
		#endregion
		#region EventHandlers dataGridView

		/// <summary>
		/// Width changes made by the user re-run the layout. Code that resizes many columns sets
		/// the suppress flag and lays out once at the end.
		/// </summary>
		private void dataGridView_ColumnWidthChanged(
			object sender, DataGridViewColumnEventArgs e)
		{
			if (!m_DisableColumnsWidthChangedEvent)
			{
				AjustControls();
			}
		}

		/// <summary>
		/// Row height is the template height times the logical channel count, so a sync point (two
		/// channels) gets double height. Points with no channels keep one template height.
		/// </summary>
		private void dataGridView_RowHeightInfoNeeded(object sender,
			DataGridViewRowHeightInfoNeededEventArgs e)
		{
			if (m_Points == null || e.RowIndex >= m_Points.Count) return;
			REPointDO point = m_Points[e.RowIndex];

			if (GetPointChannelsCount(point) < 1)
			{
				e.Height = dataGridView.RowTemplate.Height;
			}
			else
			{
				e.Height = dataGridView.RowTemplate.Height * GetPointChannelsCount(point);
			}
		}

		/// <summary>
		/// Virtual-mode source of every displayed value, built fresh from m_Points on each request.
		/// Rows beyond the list, and null points, show the column's NullValue. Signal settings come
		/// from logical channel 0 only, read through SignalProps.
		/// </summary>
		private void dataGridView_CellValueNeeded( 
			object sender, DataGridViewCellValueEventArgs e)
		{
			if (m_Points == null || e.RowIndex >= m_Points.Count)
			{
				e.Value = dataGridView.Columns[e.ColumnIndex].DefaultCellStyle.NullValue;
				return;
			}

			REPointDO point = m_Points[e.RowIndex];

			if (point == null)
			{
				e.Value = dataGridView.Columns[e.ColumnIndex].DefaultCellStyle.NullValue;
				return;
			}

			SignalProps signalProps = null;
			if (GetPointChannelsCount(point) > 0)
			{
				signalProps = new SignalProps(GetPointChannel(point, 0));
			}

			DataGridViewCell cell = dataGridView[e.ColumnIndex, e.RowIndex];

			switch ((REColumns)e.ColumnIndex)
			{
				case REColumns.PointNumber:
					// The number column shows the 1-based row position, which matches the
					// RoutePointNumber that GetPoints assigns.
					e.Value = e.RowIndex + 1;
					break;
				case REColumns.MachineName:
					if (point.ParentMachine != null)
					{
						e.Value = point.ParentMachine.Name;
					}
					break;
				// The main point is formatted with ColPointTemplate from the element and point
				// names. For a sync point, a second line after " +" is formatted the same way from
				// the sync channel's point. Points with more than one logical channel get the
				// two-channel icon.
				case REColumns.PointName:
					DataGridViewExtValue viewPointVal = 
						new DataGridViewExtValue();

					string mainPointName = "";
					if (point.ParentMachineModelElement != null
						&& point.ModelPointProps != null)
					{
						mainPointName = string.Format(
							ResourceLoaderStr.GetString("ColPointTemplate"),
							point.ParentMachineModelElement.Name,
							point.ModelPointProps.Name);
					}

					string syncPointName = "";
					if (point.PointChannels != null && point.PointChannels.Count > 0)
					{
						REChannelDO mainChannel = point.PointChannels[0];
						if (mainChannel != null && mainChannel.SyncChannelDO != null)
						{
							if (mainChannel.SyncChannelDO.ParentModelPoint != null && 
								mainChannel.SyncChannelDO.ParentMachineModelElement != null)
							{
								syncPointName = " +\r\n" + string.Format(
									ResourceLoaderStr.GetString("ColPointTemplate"),
									mainChannel.SyncChannelDO.ParentMachineModelElement.Name,
									mainChannel.SyncChannelDO.ParentModelPoint.Name);
							}
						}
					}

					viewPointVal.ViewValue = mainPointName + syncPointName;

					if (GetPointChannelsCount(point) > 1)
					{
						viewPointVal.Picture = m_ImagePoint2C;
					}
					else
					{	
						viewPointVal.Picture = m_ImagePoint1C;
					}

					e.Value = viewPointVal;
					break;
				case REColumns.PointType:
					// The type comes from the first channel's SignalType. Types other than wave
					// and envelope leave the value empty apart from its container.
					if (GetPointChannelsCount(point) > 0)
					{
						DataGridViewGridCell.ExtGridValue data =
							new DataGridViewGridCell.ExtGridValue();

						REChannelDO ch = GetPointChannel(point, 0);
						if (ch != null)
						{
							switch (ch.SignalType)
							{
								case SignalTypes.STWAVE:
									data.ViewValue = ResourceLoaderStr.GetString("Waveform");
									data.Picture = m_ImageWave;
									break;
								case SignalTypes.STENVELOPE:
									data.ViewValue = ResourceLoaderStr.GetString("Envelope");
									data.Picture = m_ImageEnvelope;
									break;
							}
						}

						e.Value = data;
					}

					break;
				case REColumns.Direction:
					// Builds one direction string per logical channel; a channel without
					// properties shows "-". An undefined direction fills ColDirectionTemplate1
					// with "-" in place of the angle, and any other direction fills
					// ColDirectionTemplate2 with its angle.
					object[] directionArray = new object[GetPointChannelsCount(point)];
					for (int iCh = 0; iCh < directionArray.Length; iCh++)
					{
						REChannelDO ch = GetPointChannel(point, iCh);
						if (ch == null || ch.ChannelProps == null)
						{
							directionArray[iCh] = "-";
						}
						else
						{
							string directionName =
								DataHelper.GetShortNameFromDictionary(m_DirectionsDic,
								(int)ch.ChannelProps.Direction);
							if (ch.ChannelProps.Direction == DirectionTypes.DT_UNDEFINED)
							{
								directionArray[iCh] = string.Format(
									ResourceLoaderStr.GetString("ColDirectionTemplate1"),
									directionName, "-");
							}
							else
							{
								directionArray[iCh] = string.Format(
									ResourceLoaderStr.GetString("ColDirectionTemplate2"),
									directionName, ch.ChannelProps.Angle);
							}
						}
					}

					e.Value = directionArray;
					break;
				// The unit and measurement columns stay empty for points whose first channel has
				// no wave or envelope data.
				case REColumns.UnitType:
					if (!SignalProps.IsNullOrEmpty(signalProps))
					{
						e.Value = DataHelper.GetShortNameFromDictionary(m_UnitsDic, 
							(int)signalProps.Signal.UnitType);
					}
					break;
				case REColumns.MeasSamples:
					if (!SignalProps.IsNullOrEmpty(signalProps))
					{
						e.Value = signalProps.Samples;
					}
					break;
				case REColumns.MeasLowFreq:
					if (!SignalProps.IsNullOrEmpty(signalProps))
					{
						e.Value = signalProps.LowFrequency;
					}
					break;
				case REColumns.MeasHighFreq:
					if (!SignalProps.IsNullOrEmpty(signalProps))
					{
						e.Value = signalProps.HighFrequency;
					}
					break;
				case REColumns.MeasSyncType:
					if (!SignalProps.IsNullOrEmpty(signalProps))
					{
						e.Value = DataHelper.GetShortNameFromDictionary(m_SyncTypesDic,
							(int)signalProps.AverageSyncType);
					}

					break;
				case REColumns.MeasAdd:
					// Wave channels show their averaging count only when it exceeds 1; envelope
					// channels show the band of their first filter. For example, AverageNumber 4
					// fills WaveAverageTemplate with 4, while 1 leaves the cell empty.
					if (GetPointChannelsCount(point) > 0)
					{
						REChannelDO ch = GetPointChannel(point, 0);
						
						REWaveChannelDO wvCh = ch as REWaveChannelDO;
						if (wvCh != null && wvCh.WaveProps != null &&
							wvCh.WaveProps.AverageNumber > 1)
						{
							e.Value = string.Format(
								ResourceLoaderStr.GetString("WaveAverageTemplate"),
								wvCh.WaveProps.AverageNumber);
						}

						REEnvelopeChannelDO evCh = ch as REEnvelopeChannelDO;
						if (evCh != null && evCh.EnvelopeProps != null && 
							evCh.EnvelopeProps.FiltersCount > 0)
						{
							PassBand ef = evCh.EnvelopeProps.GetFilter(0);
							e.Value = string.Format(
								ResourceLoaderStr.GetString("EnvelopeFilterTemplate"),
								ef.LowFrequency, ef.HighFrequency);
						}
					}

					break;
				case REColumns.TrnModel:
				case REColumns.TrnSensitivity:
				case REColumns.TrnOffset:
				case REColumns.TrnSN:
					// The transducer columns hold one sub-value per logical channel, and only the
					// model column is a combo box.
					DataGridViewGridCell.ExtGridValue trsModels =
						new DataGridViewGridCell.ExtGridValue();

					trsModels.Values =
						new DataGridViewExtValue[GetPointChannelsCount(point)];

					if (e.ColumnIndex == (int)REColumns.TrnModel)
					{
						trsModels.Type = DataGridViewGridCell.CellsType.ComboBox;
					}

					// The drop-down is built only while the model cell is being edited. It lists
					// the models whose sensor unit fits the first channel's signal unit, with the
					// "-" entry put first when any model fits.
					TransducerModelName seporatorTrsModelName = new TransducerModelName(null);
					if (e.ColumnIndex == (int)REColumns.TrnModel && cell.IsInEditMode &&
						!SignalProps.IsNullOrEmpty(signalProps))
					{
						trsModels.DropDownList = GetTransducerModels(
							signalProps.Signal.UnitType);
						if (trsModels.DropDownList.Count > 0)
						{
							trsModels.DropDownList.Insert(0, seporatorTrsModelName);
						}
					}

					for (int iCh = 0; iCh < trsModels.Values.Length; iCh++)
					{
						DataGridViewExtValue trsModel = new DataGridViewExtValue();
						trsModels.Values[iCh] = trsModel;

						REChannelDO ch = GetPointChannel(point, iCh);
						if (ch == null || ch.TransducerProps == null
							|| ch.TransducerProps.Model == null)
						{
							trsModel.ViewValue = seporatorTrsModelName;
						}
						else
						{
							TransducerModel trs = ch.TransducerProps.Model;

							switch ((REColumns)e.ColumnIndex)
							{
								case REColumns.TrnModel:
									// While editing, the shown value is the matching item from the
									// drop-down list, found by identifier; this gives null if the
									// model is not in the filtered list. Outside editing a fresh
									// wrapper is shown.
									if (trsModels.DropDownList != null)
									{
										trsModel.ViewValue = GetTransducerModelName(
											trsModels.DropDownList, (trs.Identifier));
									}
									else
									{
										trsModel.ViewValue = new TransducerModelName(trs);
									}

									trsModel.Picture = m_ImageTransducer;
									break;
								case REColumns.TrnSensitivity:
									// A negative sensitivity shows the
									// ColTextTransduserPlugAndPlay text, and both the sensitivity
									// and offset sub-cells become read-only. Otherwise the text is
									// the value, the sensitivity unit, a slash and the sensor
									// unit; for example, 100 with short names X and Y shows "100 X
									// / Y".
									if (ch.TransducerProps.Sensitivity < 0f)
									{
										trsModel.ViewValue = 
											ResourceLoaderStr.GetString("ColTextTransduserPlugAndPlay");
										trsModel.ReadOnly = true;
									}
									else
									{
										trsModel.ReadOnly = false;
										trsModel.ViewValue = string.Format(
												"{0} {1} / {2}",
												ch.TransducerProps.Sensitivity,
												DataHelper.GetShortNameFromDictionary(m_UnitsDic, 
												(int)trs.SensitivityUnitType),
												DataHelper.GetShortNameFromDictionary(m_UnitsDic, 
												(int)trs.SensorUnitType));
									}
									// EditValue carries the raw number alongside the formatted
									// ViewValue.
									trsModel.EditValue = ch.TransducerProps.Sensitivity;
									break;
								case REColumns.TrnOffset:
									if (ch.TransducerProps.Sensitivity < 0f)
									{
										trsModel.ViewValue = 
											ResourceLoaderStr.GetString("ColTextTransduserPlugAndPlay");
										trsModel.ReadOnly = true;
									}
									else
									{
										trsModel.ReadOnly = false;
										trsModel.ViewValue = string.Format(
											"{0} {1}",
											ch.TransducerProps.Offset,
											DataHelper.GetShortNameFromDictionary(m_UnitsDic, 
											(int)trs.SensitivityUnitType));
									}
									trsModel.EditValue = ch.TransducerProps.Offset;
									break;
								case REColumns.TrnSN:
									trsModel.ViewValue = ch.TransducerProps.SerialNumber;
									break;
							}
						}
					}

					e.Value = trsModels;

					break;
				case REColumns.Rotation:
					DataGridViewGridCell.ExtGridValue rotationModels =
						new DataGridViewGridCell.ExtGridValue();

					// Rotation needs a machine. Its single combo sub-value lists only that
					// machine's rotations while editing, and a point whose RotationID matches no
					// rotation of its machine shows "-".
					if (point.ParentMachine != null)
					{
						rotationModels.Values = new DataGridViewExtValue[1];
						rotationModels.Type = DataGridViewGridCell.CellsType.ComboBox;

						RotationName seporatorRotationName = new RotationName(null);

						DataGridViewExtValue rotationModel = new DataGridViewExtValue();
						rotationModels.Values[0] = rotationModel;

						if (cell.IsInEditMode && !SignalProps.IsNullOrEmpty(signalProps))
						{
							rotationModels.DropDownList = GetRotations(
								point.ParentMachine.Identifier);
							if (rotationModels.DropDownList.Count > 0)
							{
								rotationModels.DropDownList.Insert(0, 
									seporatorRotationName);
							}
						}

						RERotationDO rotationLink = GetRotation(point.RotationID,
							point.ParentMachine.Identifier);
						if (rotationLink != null)
						{
							if (rotationModels.DropDownList != null)
							{
								rotationModel.ViewValue = GetRotationName(
									rotationModels.DropDownList, rotationLink.RotationID);
							}
							else
							{
								rotationModel.ViewValue = new RotationName(rotationLink);
							}

							rotationModel.Picture = m_ImageRotation;
						}
						else
						{
							rotationModel.ViewValue = seporatorRotationName;
						}

					}

					e.Value = rotationModels;
					break;
			}
		}
		
		/// <summary>
		/// Tool tips appear only on the point name column. They show the point's comments and, for
		/// a sync point, a blank line followed by the sync point's comments.
		/// </summary>
		private void dataGridView_CellToolTipTextNeeded(object sender,
			DataGridViewCellToolTipTextNeededEventArgs e)
		{ 
			e.ToolTipText = null;

			if (m_Points == null || e.RowIndex < 0 || e.RowIndex >= m_Points.Count)
				return;

			REPointDO point = m_Points[e.RowIndex];
			
			if (point == null || point.ModelPointProps == null) return;

			if (e.ColumnIndex == (int)REColumns.PointName)
			{
				e.ToolTipText = point.ModelPointProps.Comments;

				if (point.PointChannels != null && point.PointChannels.Count > 0)
				{
					REChannelDO ch = point.PointChannels[0];
					if (ch != null && ch.SyncChannelDO != null && 
						ch.SyncChannelDO.ParentModelPoint != null)
					{
						if (!String.IsNullOrEmpty(e.ToolTipText))
						{
							e.ToolTipText += "\r\n\r\n";
						}
							
						e.ToolTipText += ch.SyncChannelDO.ParentModelPoint.Comments;
					}
				}
			}
		}

		/// <summary>
		/// If the current cell is dirty, this validation is cancelled and the flag is then cleared,
		/// so the next attempt passes. This is why other handlers clear the flag before moving the
		/// current cell.
		/// </summary>
		private void dataGridView_CellValidating(
			object sender, DataGridViewCellValidatingEventArgs e)
		{
			e.Cancel = dataGridView.IsCurrentCellDirty;
			dataGridView.NotifyCurrentCellDirty(false);
		}

		/// <summary>
		/// Applies an edited sub-cell value to the point's data, and records an undo step only when
		/// a change was actually applied. The operation object is created before the change.
		/// Conversion errors show a warning titled with the column header and cancel validation; op
		/// then stays null, so nothing is recorded.
		/// </summary>
		private void dataGridView_SubCellValidating(object sender,
			DataGridViewSubCellValidatingEventArgs e)
		{
			if (m_Points == null || e.RowIndex >= m_Points.Count) return;
			REPointDO point = m_Points[e.RowIndex];
			if (point == null) return;

			BaseUndoRedoOp op = null;

			switch ((REColumns)e.ColumnIndex)
			{
				case REColumns.TrnModel:
				case REColumns.TrnSensitivity:
				case REColumns.TrnOffset:
				case REColumns.TrnSN:
					if (point.PointChannels != null)
					{
						REChannelDO curChannel = GetPointChannel(point, e.SubRowIndex);
						if (curChannel != null)
						{
							UndoRedoEditDataOp editTrsOp;
							// The operation type depends on the mode. The same-transducer variant
							// also receives the sub-row index, because in that mode the edit
							// reaches that channel on every point.
							if (IsSameTransdusersStateOn()) 
							{
								editTrsOp = new UndoRedoEditSameTransducerOp(dataGridView, 
									m_Points, e.RowIndex, curChannel, e.SubRowIndex);
							}
							else 
							{
								editTrsOp = new UndoRedoEditTransducerOp(dataGridView, 
									m_Points, e.RowIndex, curChannel);
							}

							try
							{
								switch ((REColumns)e.ColumnIndex)
								{
									case REColumns.TrnModel:
										// A model chosen in the combo box arrives as a
										// TransducerModelName. The "-" entry carries a null model
										// and removes the transducer.
										TransducerModelName tmn =
											e.FormattedValue as TransducerModelName;

										if (tmn != null)
										{
											if (IsSameTransdusersStateOn()) 
											{
												ChangeTransduserModelNameForAllPoints(e.SubRowIndex, tmn);
												dataGridView.InvalidateColumn((int)REColumns.TrnModel);
												dataGridView.InvalidateColumn((int)REColumns.TrnSensitivity);
												dataGridView.InvalidateColumn((int)REColumns.TrnOffset);
												dataGridView.InvalidateColumn((int)REColumns.TrnSN);
											}
											else
											{
												ChangeTransduserModelName(curChannel, tmn);
											}

											op = editTrsOp;
										}

										break;
									case REColumns.TrnSensitivity:
										// Sensitivity, offset and serial number can only be set on
										// a channel that already has a transducer with a model;
										// otherwise op stays null and nothing is recorded.
										if (curChannel.TransducerProps != null && 
											curChannel.TransducerProps.Model != null)
										{
											if (IsSameTransdusersStateOn()) 
											{
												ChangeTransduserSensitivityForAllPoints(e.SubRowIndex, e.FormattedValue);
												dataGridView.InvalidateColumn((int)REColumns.TrnSensitivity);
											}
											else
											{
												ChangeTransduserSensitivity(curChannel, e.FormattedValue);
											}

											op = editTrsOp;
										}
									
										break;
									case REColumns.TrnOffset:
										if ( curChannel.TransducerProps != null && 
											curChannel.TransducerProps.Model != null)
										{
											if (IsSameTransdusersStateOn()) 
											{
												ChangeTransduserOffsetForAllPoints(e.SubRowIndex, e.FormattedValue);
												dataGridView.InvalidateColumn((int)REColumns.TrnOffset);
											}
											else
											{
												ChangeTransduserOffset(curChannel, e.FormattedValue);
											}

											op = editTrsOp;
										}

										break;
									case REColumns.TrnSN:
										if ( curChannel.TransducerProps != null && 
											curChannel.TransducerProps.Model != null)
										{
											if (IsSameTransdusersStateOn()) 
											{
												ChangeTransduserSerialNumberForAllPoints(e.SubRowIndex, e.FormattedValue);
												dataGridView.InvalidateColumn((int)REColumns.TrnSN);
											}
											else
											{
												ChangeTransduserSerialNumber(curChannel, e.FormattedValue);
											}

											op = editTrsOp;
										}

										break;
								}
							}
							catch (Exception ex) 
							{
								MessageBox.Show(ex.Message, 
									dataGridView.Columns[e.ColumnIndex].HeaderText, 
									MessageBoxButtons.OK, 
									MessageBoxIcon.Warning);	
								e.Cancel = true;
							}
						}
					}
					break;
				case REColumns.Rotation:
					// Choosing a rotation asks whether it should apply to every point on the same
					// machine. Yes updates all of them and repaints the column, and any other
					// answer sets only this point. The flag passed to UndoRedoEditRotationOp
					// records which case was taken.
					RotationName rn = e.FormattedValue as RotationName;
					if (rn != null)
					{
						DialogResult dialogRes = MessageBox.Show(
							ResourceLoaderStr.GetString("AskToSetRotationToAllMachinePoints"),
							dataGridView.Columns[e.ColumnIndex].HeaderText, 
							MessageBoxButtons.YesNo, 
							MessageBoxIcon.Question);

						if (dialogRes != DialogResult.Yes)
						{
							op = new UndoRedoEditRotationOp(dataGridView,
								m_Points, e.RowIndex, false);

							point.RotationID = rn.Identifier;
						}
						else
						{
							op = new UndoRedoEditRotationOp(dataGridView,
								m_Points, e.RowIndex, true);
							
							foreach(REPointDO curPoint in m_Points)
							{
								if (curPoint.ParentMachine.Identifier ==
									point.ParentMachine.Identifier)
								{
									curPoint.RotationID = rn.Identifier; 
								}
							}

							dataGridView.InvalidateColumn((int)REColumns.Rotation);
						}

					}
					break;
			}

			// Once a valid point is found, the dirty flag is cleared and the row repainted, even
			// when nothing changed.
			dataGridView.NotifyCurrentCellDirty(false);
			dataGridView.InvalidateRow(e.RowIndex);

			if (op != null)
			{
				m_UndoRedo.AddUndo(op);
				if (DataChangedEvent != null) DataChangedEvent(this, new EventArgs());
			}
		}

		/// <summary>
		/// Wrappers with event-handler signatures, so the undo and redo of mode operations can
		/// switch the mode.
		/// </summary>
		private void OnSetSameTransdusersModeEventHandler(object sender, EventArgs e)
		{
			SetSameTransdusersMode();
		}

		private void OnSetDifferentTransdusersModeEventHandler(object sender, EventArgs e)
		{
			SetDifferentTransdusersMode();
		}

		/// <summary>
		/// Collects zero-based indexes of new points that do not fit basePoints, counting each
		/// PointID only once, and stops after MAX_MISMATCH_POINTS_FOR_MESSAGE + 1 entries. With a
		/// limit of 3, six mismatching points with distinct ids give the indexes of the first four.
		/// </summary>
		private List<int> GetMismatchPointIndexes(List<REPointDO> addPoints,
			List<REPointDO> basePoints)
		{
			List<int> result = new List<int>();

			for (int i = 0; i < addPoints.Count; i++)
			{
				if (GetMatchForSetSameTransdusers(addPoints[i], basePoints) ==
					MatchForSetSameTransdusers.NotMatched)
				{
					bool isPresentSameId = false;
					for (int j = 0; j < result.Count; j++)
					{
						if (addPoints[result[j]].PointID == addPoints[i].PointID)
						{
							isPresentSameId = true;
						}
					}

					if (!isPresentSameId)
					{
						result.Add(i);

						if (result.Count > MAX_MISMATCH_POINTS_FOR_MESSAGE) break;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Collects 1-based row numbers for messages. A point mismatches when any of its channels
		/// does not fit the transducer at the same position.
		/// </summary>
		private List<int> GetMismatchIndexesInRoute(List<REPointDO> basePoints, 
			List<Transducer> trsList)
		{
			List<int> result = new List<int>();

			for (int i = 0; i < basePoints.Count; i++)
			{
				if (HasNotMatched(GetMatchForSetSameTransdusers(basePoints[i], trsList)))
				{
					result.Add(i + 1);

					if (result.Count > MAX_MISMATCH_POINTS_FOR_MESSAGE) break;
				}
			}

			return result;
		}

		/// <summary>
		/// Checks the route against itself: each point is tested against all points with
		/// GetMatchForSetSameTransdusers, and collection stops after four 1-based rows.
		/// </summary>
		private List<int> GetMismatchIndexesInRoute(List<REPointDO> addPoints, 
			List<REPointDO> basePoints)
		{
			List<int> result = new List<int>();

			for (int i = 0; i < addPoints.Count; i++)
			{
				if (GetMatchForSetSameTransdusers(addPoints[i], basePoints) ==
					MatchForSetSameTransdusers.NotMatched)
				{
					result.Add(i + 1);

					if (result.Count > 3) break;
				}
			}

			return result;
		}

		/// <summary>
		/// With a page, that page's range is visible only while it is the selected tab. With null,
		/// the fixed range MachineName to UnitType follows the user flags alone.
		/// </summary>
		private void ShowHideColumns(TabPage tabPage)
		{
			REColumns beginColumn, endColumn;
			GetColumnsRange(tabPage, out beginColumn, out endColumn);

			if (tabPage != null)
			{
				for (int i = (int)beginColumn; i <= (int)endColumn; i++)
				{
					dataGridView.Columns[i].Visible = m_ShowedColumns[i] && 
						tabControl.SelectedTab == tabPage; 
				}
			}
			else
			{
				for (int i = (int)beginColumn; i <= (int)endColumn; i++)
				{
					dataGridView.Columns[i].Visible = m_ShowedColumns[i];
				}
			}
		}

		/// <summary>
		/// Rescales the visible columns of page so their total equals that of basePage. The
		/// difference is spread in proportion to each column's width, and the rounding remainder
		/// goes to the range's last column. For example, with a base total of 300 and page columns
		/// of 100 and 50, delta is 150, the shares are 66.7% and 33.3%, and the widths become 200
		/// and 100.
		/// </summary>
		private void AjustColumnsWidth(TabPage basePage, TabPage page)
		{
			REColumns baseBeginRange, baseEndRange;
			GetColumnsRange(basePage, out baseBeginRange, out baseEndRange);

			REColumns pageBeginRange, pageEndRange;
			GetColumnsRange(page, out pageBeginRange, out pageEndRange);

			int baseSum = 0;
			for (int i = (int)baseBeginRange; i <= (int)baseEndRange; i++)
			{
				if (m_ShowedColumns[i])
				{
					baseSum += dataGridView.Columns[i].Width;
				}
			}
		
			int pageSum = 0;
			for (int i = (int)pageBeginRange; i <= (int)pageEndRange; i++)
			{
				if (m_ShowedColumns[i])
				{
					pageSum += dataGridView.Columns[i].Width;
				}
			}

			// If either side totals zero, the widths are left as they are; this also keeps the
			// share calculation from dividing by a zero total.
			if (baseSum == 0 || pageSum == 0) return;

			m_DisableColumnsWidthChangedEvent = true;

			int delta = baseSum - pageSum;

			int sum = 0;
			for (int i = (int)pageBeginRange; i <= (int)pageEndRange; i++)
			{
				if (m_ShowedColumns[i])
				{
					DataGridViewColumn column = dataGridView.Columns[i];
					double percentInSum = (100.0 / ((double)pageSum / 
						(double)dataGridView.Columns[i].Width));
					double devDelta = Math.Round((delta / 100.0) * percentInSum, 0);
					column.Width = dataGridView.Columns[i].Width + (int)devDelta;
					sum += column.Width;
				}
			}
			// Adds whatever rounding left over to the range's last column, so the two totals agree
			// exactly.
			dataGridView.Columns[(int) pageEndRange].Width += baseSum - sum;

			m_DisableColumnsWidthChangedEvent = false;
		}

		/// <summary>
		/// Instance twin of GetCountChannelsOfPoint, with the same rules.
		/// </summary>
		private int GetPointChannelsCount(REPointDO point)
		{
			if (point == null || point.PointChannels == null) return 0;

			if (point.PointChannels.Count > 0)
			{
				REChannelDO main = point.PointChannels[0];
				if (main != null && main.SyncChannelDO != null) return 2;
			}

			return point.PointChannels.Count;
		}

		/// <summary>
		/// Matches GetChannelOfPoint for index 1 of a sync point, but any other non-negative index
		/// reads PointChannels directly. The index must therefore stay below the stored count.
		/// </summary>
		private REChannelDO GetPointChannel(REPointDO point, int index)
		{
			if (point == null || point.PointChannels == null) return null;

			if (index == 1)
			{
				REChannelDO main = point.PointChannels[0];
				if (main != null && main.SyncChannelDO != null)
				{
					RESyncChannelDOCover cover =
						new RESyncChannelDOCover(main.SignalType, main.SyncChannelDO);
					return cover;
				}
			}

			if (index >= 0) return point.PointChannels[index];

			return null;
		}

		/// <summary>
		/// True when any pair of channels shares an identifier: directly, one side's sync channel
		/// against the other side's channel, or both sync channels against each other. A null
		/// channel or null ChannelProps on either side throws ArgumentException.
		/// </summary>
		private bool IsPresentSameChannels(List<REChannelDO> channels1, 
			List<REChannelDO> channels2)
		{
			foreach (REChannelDO ch1 in channels1)
			{
				if (ch1 == null) throw new ArgumentException("REChannelDO == null");
				if (ch1.ChannelProps == null) throw new ArgumentException(
					"REPointDO.ChannelProps == null");

				foreach (REChannelDO ch2 in channels2)
				{
					if (ch2 == null) throw new ArgumentException("REChannelDO == null");
					if (ch2.ChannelProps == null) throw new ArgumentException(
						"REPointDO.ChannelProps == null");

					if (ch1.ChannelProps.Identifier == ch2.ChannelProps.Identifier) return true;
					if (ch1.SyncChannelDO != null && 
						ch1.SyncChannelDO.ChannelProps != null && 
						ch1.SyncChannelDO.ChannelProps.Identifier == ch2.ChannelProps.Identifier)
					{
						return true;
					}else if (ch2.SyncChannelDO != null && 
						ch2.SyncChannelDO.ChannelProps != null && 
						ch2.SyncChannelDO.ChannelProps.Identifier == ch1.ChannelProps.Identifier)
					{
						return true;
					}else if (ch1.SyncChannelDO != null && ch2.SyncChannelDO != null && 
						ch1.SyncChannelDO.ChannelProps != null && 
						ch2.SyncChannelDO.ChannelProps != null && 
						ch1.SyncChannelDO.ChannelProps.Identifier == 
						ch2.SyncChannelDO.ChannelProps.Identifier)
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Units fit when they are equal, and also across the pairs MMPS/IPS and ACCEL/ACCELGRAYLOG
		/// in either direction. For example, an MMPS signal fits an ACCEL sensor, but MMPS does not
		/// fit IPS.
		/// </summary>
		private static bool IsTransducerModelFit(UnitTypes signalUnit, UnitTypes tmodelUnit)
		{
			if (signalUnit == tmodelUnit) return true;

			if (signalUnit == UnitTypes.MMPS || signalUnit == UnitTypes.IPS)
				return tmodelUnit == UnitTypes.ACCEL || tmodelUnit == UnitTypes.ACCELGRAYLOG;

			if (signalUnit == UnitTypes.ACCEL || signalUnit == UnitTypes.ACCELGRAYLOG)
				return tmodelUnit == UnitTypes.MMPS || tmodelUnit == UnitTypes.IPS;

			return false;
		}

		/// <summary>
		/// Finds a loaded model by identifier that also fits the unit. A model with the right id
		/// but an unfitting unit counts as absent.
		/// </summary>
		private TransducerModel GetTransducerModel(Guid id, UnitTypes unitTypes)
		{
			if (m_Transducers != null)
			{
				foreach (TransducerModel model in m_Transducers)
				{
					if (model != null && model.Identifier == id &&
						IsTransducerModelFit(unitTypes, model.SensorUnitType))
					{
						return model;
					}
				}
			}

			return null;
		}
		
		/// <summary>
		/// Drop-down items for the model column: every loaded model that fits the unit, wrapped for
		/// display, in catalogue order.
		/// </summary>
		private List<object> GetTransducerModels(UnitTypes unitTypes)
		{
			List<object> list = new List<object>();

			if (m_Transducers != null)
			{
				foreach (TransducerModel model in m_Transducers)
				{
					if (model != null && IsTransducerModelFit(unitTypes, model.SensorUnitType))
					{
						list.Add(new TransducerModelName(model));
					}
				}
			}

			return list;
		}

		/// <summary>
		/// Expects every list item to be a TransducerModelName. The "-" item is skipped because its
		/// Model is null.
		/// </summary>
		private object GetTransducerModelName(List<object> list, Guid identifier)
		{
			if (list != null)
			{
				foreach (TransducerModelName tmName in list)
				{
					if (tmName.Model != null && tmName.Identifier == identifier)
					{
						return tmName;
					}
				}
			}

			return null; ;
		}

		private void ReloadTransducerModels(List<REPointDO> points)
		{
			if (points == null) return;

			foreach(REPointDO point in points)
			{
				ReloadTransducerModels(point);
			}
		}

		/// <summary>
		/// Looks up each logical channel in turn, including the sync half through its wrapper,
		/// which writes through to the sync channel.
		/// </summary>
		private void ReloadTransducerModels(REPointDO point)
		{
			if (point == null || point.PointChannels == null) return;
			int countChannels = GetPointChannelsCount(point);

			for (int i = 0; i < countChannels; i++)
			{
				ReloadTransducerModels(GetPointChannel(point, i));
			}
		}

		/// <summary>
		/// Binds a channel's transducer to the catalogue instance with the same id and a fitting
		/// unit. A transducer without a model is removed first. For channels with wave or envelope
		/// data, a match replaces the Model reference and no match removes the transducer, so with
		/// no catalogue loaded every such transducer is removed. Channels without signal data are
		/// left as they are.
		/// </summary>
		private void ReloadTransducerModels(REChannelDO channel)
		{
			if (channel == null) return;

			if (channel.TransducerProps != null)
			{
				if (channel.TransducerProps.Model == null)
				{
					channel.TransducerProps = null;
					return;
				}
			}

			SignalProps signalProps = new SignalProps(channel);
			if (!SignalProps.IsNullOrEmpty(signalProps))
			{
				TransducerModel trModel = null;
				if (channel.TransducerProps != null &&
					channel.TransducerProps.Model != null)
				{
					// Обращаем внимание на тот факт, что тип датчика соотв.
					// Перекрестно. напр. если измерение было виброскорости,
					// то данный параметр имеет смысл (сравнения с моделью датчика только) 
					// виброускорения.
					trModel = GetTransducerModel(channel.TransducerProps.Model.Identifier,
						signalProps.Signal.UnitType);
				}

				if (trModel != null)
				{
					if (channel.TransducerProps == null)
					{
						channel.TransducerProps = new Transducer();
					}

					channel.TransducerProps.Model = trModel;
				}
				else
				{
					channel.TransducerProps = null;
				}		
			}
		}

		/// <summary>
		/// A rotation is identified by the pair of rotation id and machine id.
		/// </summary>
		private RERotationDO GetRotation(Guid rotationID, Guid machineID)
		{
			if (m_Rotations == null) return null;

			foreach (RERotationDO rotation in m_Rotations)
			{
				if (rotation != null && rotation.RotationID == rotationID &&
					rotation.ParentMachineID == machineID)
				{
					return rotation;
				}
			}

			return null;
		}

		/// <summary>
		/// Drop-down items for the rotation column, limited to the rotations of one machine.
		/// </summary>
		private List<object> GetRotations(Guid machineID)
		{
			List<object> list = new List<object>();

			if (m_Rotations != null)
			{
				foreach (RERotationDO rotation in m_Rotations)
				{
					if (rotation != null && 
						rotation.ParentMachineID == machineID)
					{
						list.Add(new RotationName(rotation));
					}
				}
			}

			return list;
		}

		private object GetRotationName(List<object> list, Guid identifier)
		{
			if (list != null)
			{
				foreach (RotationName rotationName in list)
				{
					if (rotationName.Rotation != null && 
						rotationName.Identifier == identifier)
					{
						return rotationName;
					}
				}
			}

			return null; ;
		}

		/// <summary>
		/// Builds a sync point from the points at pointIndex1 and pointIndex2 through
		/// UndoRedoMakeSyncOp. Each check that fails shows a localized warning and returns false:
		/// both points must be single-channel and not already synced, distinct, on the same
		/// machine, and identical in unit, samples, frequencies and averaging on their first
		/// channels. Indexes out of range return false without a message.
		/// </summary>
		private bool TryMakeSynchroPointInEditor(int pointIndex1, int pointIndex2)
		{
			if (pointIndex1 < 0 || pointIndex1 >= m_Points.Count ||
				pointIndex2 < 0 || pointIndex2 >= m_Points.Count) return false;

			string errKeyMsgRes = null;
			REPointDO prevPoint = m_Points[pointIndex1];
			REPointDO curPoint = m_Points[pointIndex2];

			if (prevPoint == null) 
			{
				errKeyMsgRes = "SelectFirst";
			}
			else if (prevPoint.PointChannels == null ||
				prevPoint.PointChannels.Count != 1 ||
				prevPoint.PointChannels.Count > 0 && prevPoint.PointChannels[0].SyncChannelDO != null)
			{
				errKeyMsgRes = "PrevNotSingleChannel";
			}
			else if (curPoint == null || prevPoint.Equals(curPoint))
			{
				errKeyMsgRes = "SelectAnother";
			}
			else if (curPoint.PointChannels == null ||
				curPoint.PointChannels.Count != 1 ||
				curPoint.PointChannels.Count > 0 && curPoint.PointChannels[0].SyncChannelDO != null)
			{
				errKeyMsgRes = "SelectSingleChannel";
			}

			// The message key is "MakeSync_" followed by the reason suffix chosen above.
			if (errKeyMsgRes != null)
			{
				MessageBox.Show(this,
					ResourceLoaderStr.GetString("MakeSync_" + errKeyMsgRes),
					ResourceLoaderStr.GetString("MakeSync_Title"),
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}


			// Both points must belong to the same machine, and a missing machine on either side
			// also refuses.
			if (prevPoint.ParentMachine == null || curPoint.ParentMachine == null || 
				prevPoint.ParentMachine.Identifier != curPoint.ParentMachine.Identifier)
			{
				MessageBox.Show(this,
					ResourceLoaderStr.GetString("MakeSync_DiffMachines"),
					ResourceLoaderStr.GetString("MakeSync_Title"),
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

			// The signal settings on both first channels must be present and identical; any
			// difference, or missing wave/envelope data, refuses.
			SignalProps sp1 = new SignalProps(prevPoint.PointChannels[0]);
			SignalProps sp2 = new SignalProps(curPoint.PointChannels[0]);

			if (SignalProps.IsNullOrEmpty(sp1) || SignalProps.IsNullOrEmpty(sp2) || 
				sp1.Signal.UnitType != sp2.Signal.UnitType || sp1.Samples != sp2.Samples || 
				sp1.HighFrequency != sp2.HighFrequency || sp1.LowFrequency != sp2.LowFrequency || 
				sp1.AverageType != sp2.AverageType || sp1.AverageSyncType != sp2.AverageSyncType ||
				sp1.AverageNumber != sp2.AverageNumber)
			{
				MessageBox.Show(this,
					ResourceLoaderStr.GetString("MakeSync_DiffSettings"),
					ResourceLoaderStr.GetString("MakeSync_Title"),
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

			// The operation receives the current same-transducer state. After it runs, it is
			// recorded, DataChangedEvent is raised, and true tells the mouse handler the rows
			// changed.
			UndoRedoMakeSyncOp op = new UndoRedoMakeSyncOp(dataGridView, m_Points,
				pointIndex1, pointIndex2, IsSameTransdusersStateOn());

			op.Execute();
			m_UndoRedo.AddUndo(op);

			if (DataChangedEvent != null) DataChangedEvent(this, new EventArgs());

			return true;
		}

		private float ConvertToFloat(object val, int decimals)
		{
			try
			{
				return (float)Math.Round(Convert.ToDouble(val), decimals);
			}
			catch (Exception)
			{
				throw new Exception(string.Format(
					ResourceLoaderStr.GetString("ValueConvertErr"),
					val));
			}
		}
	
		/// <summary>
		/// Sets the model and resets sensitivity and offset to the model's defaults, leaving the
		/// serial number as it was. Choosing the null model removes the transducer from the channel
		/// altogether.
		/// </summary>
		private void ChangeTransduserModelName(REChannelDO channel, TransducerModelName modelName)
		{
			if (channel.TransducerProps == null)
			{
				channel.TransducerProps = new Transducer();
			}

			channel.TransducerProps.Model = modelName.Model;

			if (modelName.Model != null)
			{
				channel.TransducerProps.Sensitivity = modelName.Model.SensitivityDef;
				channel.TransducerProps.Offset = modelName.Model.OffsetDef;
			}

			if (channel.TransducerProps.Model == null)
			{
				channel.TransducerProps = null;
			}
		}

		/// <summary>
		/// The value is rounded to two decimals, and a negative result is rejected with the
		/// conversion message. Negative values, which the grid shows as plug-and-play, therefore
		/// cannot be entered here.
		/// </summary>
		private void ChangeTransduserSensitivity(REChannelDO channel, object formattedValue)
		{
			float val = ConvertToFloat(formattedValue, 2);

			if (val < 0)
			{
				throw new Exception(string.Format(
					ResourceLoaderStr.GetString("ValueConvertErr"),
					val)); 
			}

			channel.TransducerProps.Sensitivity = val;
		}

		/// <summary>
		/// The offset accepts any number, rounded to two decimals.
		/// </summary>
		private void ChangeTransduserOffset(REChannelDO channel, object formattedValue)
		{
			channel.TransducerProps.Offset = 
				ConvertToFloat(formattedValue, 2);
		}

		private void ChangeTransduserSerialNumber(REChannelDO channel, object formattedValue)
		{
			channel.TransducerProps.SerialNumber = formattedValue.ToString();
		}

		/// <summary>
		/// Applies the change to logical channel channelIndex of every point that has one.
		/// GetChannelOfPoint returns the wrapper for sync halves, so sync channels change too, and
		/// points without that channel are skipped.
		/// </summary>
		private void ChangeTransduserModelNameForAllPoints(int channelIndex, TransducerModelName modelName)
		{
			foreach(REPointDO point in m_Points)
			{
				REChannelDO curChannel = GetChannelOfPoint(point, channelIndex);

				if (curChannel != null)
				{
					ChangeTransduserModelName(curChannel, modelName);
				}
			}
		}

		/// <summary>
		/// Same pattern as the model variant. A conversion error ends the loop and reaches
		/// SubCellValidating, which shows it.
		/// </summary>
		private void ChangeTransduserSensitivityForAllPoints(int channelIndex, object formattedValue)
		{
			foreach(REPointDO point in m_Points)
			{
				REChannelDO curChannel = GetChannelOfPoint(point, channelIndex);

				if (curChannel != null)
				{
					ChangeTransduserSensitivity(curChannel, formattedValue);
				}
			}
		}

		private void ChangeTransduserOffsetForAllPoints(int channelIndex, object formattedValue)
		{
			foreach(REPointDO point in m_Points)
			{
				REChannelDO curChannel = GetChannelOfPoint(point, channelIndex);

				if (curChannel != null)
				{
					ChangeTransduserOffset(curChannel, formattedValue);
				}
			}
		}

		private void ChangeTransduserSerialNumberForAllPoints(
			int channelIndex, object formattedValue)
		{
			foreach(REPointDO point in m_Points)
			{
				REChannelDO curChannel = GetChannelOfPoint(point, channelIndex);

				if (curChannel != null)
				{
					ChangeTransduserSerialNumber(curChannel, formattedValue);
				}
			}
		}
		
		/// <summary>
		/// Moving between sub-cells refreshes the help text the same way as moving between cells.
		/// </summary>
		private void dataGridView_CurrentSubCellChanged(object sender, EventArgs e)
		{
			dataGridView_CurrentCellChanged(sender, e);
		}

		/// <summary>
		/// Shows the localized description of the current column in the bottom label, or clears the
		/// label when no cell is current.
		/// </summary>
		private void dataGridView_CurrentCellChanged(object sender, EventArgs e)
		{
			if (dataGridView.CurrentCell != null)
			{
				string helpText = null;
				switch ((REColumns)dataGridView.CurrentCell.ColumnIndex)
				{
					case REColumns.PointNumber
						: helpText = ResourceLoaderStr.GetString("ColDescNumber"); break;
					case REColumns.MachineName
						: helpText = ResourceLoaderStr.GetString("ColDescMachine"); break;
					case REColumns.PointName
						: helpText = ResourceLoaderStr.GetString("ColDescPoint"); break;
					case REColumns.PointType
						: helpText = ResourceLoaderStr.GetString("ColDescPointType"); break;
					case REColumns.Direction
						: helpText = ResourceLoaderStr.GetString("ColDescDirection"); break;
					case REColumns.UnitType
						: helpText = ResourceLoaderStr.GetString("ColDescUnitType"); break;
					case REColumns.MeasSamples
						: helpText = ResourceLoaderStr.GetString("ColDescMeasSamples"); break;
					case REColumns.MeasLowFreq
						: helpText = ResourceLoaderStr.GetString("ColDescMeasLowFreq"); break;
					case REColumns.MeasHighFreq
						: helpText = ResourceLoaderStr.GetString("ColDescMeasHighFreq"); break;
					case REColumns.MeasSyncType
						: helpText = ResourceLoaderStr.GetString("ColDescMeasSyncType"); break;
					case REColumns.MeasAdd
						: helpText = ResourceLoaderStr.GetString("ColDescMeasAdd"); break;
					case REColumns.TrnModel
						: helpText = ResourceLoaderStr.GetString("ColDescTrnModel"); break;
					case REColumns.TrnSensitivity
						: helpText = ResourceLoaderStr.GetString("ColDescTrnSensitivity"); break;
					case REColumns.TrnOffset
						: helpText = ResourceLoaderStr.GetString("ColDescTrnOffset"); break;
					case REColumns.TrnSN
						: helpText = ResourceLoaderStr.GetString("ColDescTrnSN"); break;
					case REColumns.Rotation
						: helpText = ResourceLoaderStr.GetString("ColDescRotation"); break;
				}

				labelColumnHelpText.Text = helpText;
			}
			else
			{
				labelColumnHelpText.Text = null;
			}
		}

		/// <summary>
		/// Ctrl+click while editing and sync creation are allowed tries to build a sync point from
		/// the current row and the clicked row. A plain right click makes the clicked cell current.
		/// </summary>
		private void dataGridView_CellMouseDown(
			object sender, DataGridViewCellMouseEventArgs e)
		{
			if (m_EnableEditing && m_EnableSyncMaking && 
				dataGridView.CurrentCell != null && 
				(Control.ModifierKeys == Keys.Control))
			{
				bool cellChanged = TryMakeSynchroPointInEditor(
					dataGridView.CurrentCell.RowIndex, e.RowIndex);
				dataGridView.NotifyCurrentCellDirty(false);
				// The dirty flag is cleared so the current-cell change gets past
				// dataGridView_CellValidating. If no sync was made, the clicked row's first cell
				// becomes current. The flag is set again afterwards.
				if (!cellChanged && e.ColumnIndex >= 0 && e.RowIndex >= 0)
				{
					dataGridView.CurrentCell = dataGridView[0, e.RowIndex];
				}
				dataGridView.NotifyCurrentCellDirty(true);
			}
			else if (e.Button == MouseButtons.Right && 
				e.ColumnIndex >= 0 && e.RowIndex >= 0)
			{
				// The clicked cell becomes current first, so the context-menu commands act on that
				// row.
				dataGridView.Focus();
				dataGridView.NotifyCurrentCellDirty(false);
				dataGridView.CurrentCell = dataGridView[e.ColumnIndex, e.RowIndex];
			}
		}

		/// <summary>
		/// Only horizontal scrolling matters, because the header and tab strip are positioned from
		/// the grid's horizontal scroll offset.
		/// </summary>
		private void dataGridView_Scroll(object sender, ScrollEventArgs e)
		{
			if(e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
			{
				AjustControls();
			}
		}

		/// <summary>
		/// Carries column widths across tab switches and reapplies column visibility. When the tab
		/// really changed, the new tab's columns are scaled to the old tab's total width and the
		/// current cell position is remembered.
		/// </summary>
		private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (m_DisableSelectTabPageEvent) return;
			bool HScrollIsVisible = dataGridView.HorizontalScrollBar.Visible;
			int rowIndex = -1;
			int columnIndex = -1;
			if (m_SelectedTabPage != null && tabControl.SelectedTab != null &&
				m_SelectedTabPage != tabControl.SelectedTab)
			{
				AjustColumnsWidth(m_SelectedTabPage, tabControl.SelectedTab);
				if (dataGridView.CurrentCell != null)
				{
					rowIndex = dataGridView.CurrentCell.RowIndex;
					columnIndex = dataGridView.CurrentCell.ColumnIndex;
				}
			}
			m_SelectedTabPage = tabControl.SelectedTab;

			// The fixed columns are applied first. The selected tab's columns are shown before the
			// other tabs' columns are hidden when the horizontal scroll bar was visible, and after
			// them otherwise.
			ShowHideColumns(null);
			if (HScrollIsVisible) ShowHideColumns(tabControl.SelectedTab);
			for (int i = 0; i < m_TabPages.Length; i++)
			{
				if (tabControl.SelectedTab != m_TabPages[i].Page)
				{
					ShowHideColumns(m_TabPages[i].Page);
				}
			}
			if (!HScrollIsVisible) ShowHideColumns(tabControl.SelectedTab);
			AjustControls();

			// If the current cell was in a tab column (past UnitType), it moves to the first
			// visible column after UnitType in the same row, which lands it in the newly shown
			// tab.
			dataGridView.NotifyCurrentCellDirty(false);
			if (rowIndex >= 0 && columnIndex > (int)REColumns.UnitType)
			{
				for (int i = (int)REColumns.UnitType + 1; i < dataGridView.ColumnCount; i++)
				{
					if (dataGridView.Columns[i].Visible)
					{
						dataGridView.CurrentCell = dataGridView[i, rowIndex];
						break;
					}
				}
			}
		}

		/// <summary>
		/// Lays out the header strip, tab strip and grid by hand. The header grid shifts left by
		/// the grid's horizontal scroll offset, and its single column spans the visible fixed
		/// columns 0 to UnitType. The tab control starts right after it and is as wide as the
		/// visible tab columns plus 3. Each tab gets an equal share of that width; for example, 456
		/// pixels over 3 tabs gives 152 each.
		/// </summary>
		private void AjustControls()
		{
			if (dataGridView.Columns.Count == 0) return;

			dataGridViewHeader.Left = -dataGridView.HorizontalScrollingOffset;
			dataGridViewHeader.Top = 0;
			CtrlAjust.FitHeightByContent(dataGridViewHeader);
			// The grid starts one pixel above the header's bottom edge, overlapping it, and takes
			// the rest of the panel's height.
			dataGridView.Top = dataGridViewHeader.Bottom - 1;
			dataGridView.Left = 0;
			dataGridView.Height = dataGridView.Parent.ClientSize.Height - dataGridView.Top;

			int val1 = 0;
			for (int i = 0; i <= (int) REColumns.UnitType; i++)
			{
				if (dataGridView.Columns[i].Visible)
				{
					val1 += dataGridView.Columns[i].Width;
				}
			}

			dataGridView.Width = dataGridView.Parent.ClientSize.Width;
			dataGridViewHeader.Columns[(int)REHeaderColumns.RoutePoints].Width = val1;
			dataGridViewHeader.Width = val1;

			int val2 = 0;
			for (int i = (int) REColumns.UnitType + 1; 
				i <= (int) REColumns.Rotation; i++)
			{
				if (dataGridView.Columns[i].Visible)
				{
					val2 += dataGridView.Columns[i].Width;
				}
			}
			int remainWidth = val2;
			tabControl.Left = dataGridViewHeader.Left + 
				dataGridViewHeader.Columns[(int)REHeaderColumns.RoutePoints].Width;
			tabControl.Top = dataGridViewHeader.Top;
			tabControl.Height = dataGridViewHeader.Height - 1;
			tabControl.Width = remainWidth + 3;
			if (remainWidth >= 0 && tabControl.TabCount > 0)
			{
				tabControl.ItemSize = new Size(remainWidth / tabControl.TabCount,
					tabControl.Height);
			}
		}

		/// <summary>
		/// Maps a page to its inclusive column range. Any other page, including null, maps to the
		/// fixed range MachineName to UnitType.
		/// </summary>
		private void GetColumnsRange(TabPage tabPage, 
			out REColumns stColumn, out REColumns endColumn)
		{
			if (tabPage == tabPage1) 
			{
				stColumn = REColumns.MeasSamples;
				endColumn = REColumns.MeasAdd;
			}
			else if (tabPage == tabPage2)
			{
				stColumn = REColumns.TrnModel;
				endColumn = REColumns.TrnSN;
			}
			else if (tabPage == tabPage3)
			{
				stColumn = REColumns.Rotation;
				endColumn = REColumns.Rotation;
			}
			else
			{
				stColumn = REColumns.MachineName;
				endColumn = REColumns.UnitType;
			}
		}

		/// <summary>
		/// A right click inside a cell makes it current and opens the cell menu at the click point.
		/// e.X and e.Y are relative to the cell, so the corner of the cell rectangle is added to
		/// them.
		/// </summary>
		private void dataGridView_CellMouseUp(object sender,
			DataGridViewCellMouseEventArgs e)
		{
			if (!m_EnableEditing) return; 

			if (e.Button == MouseButtons.Right)
			{
				if (e.ColumnIndex == -1 || e.RowIndex == -1)
				{
					return;
				}

				dataGridView.Focus();
				dataGridView.NotifyCurrentCellDirty(false);
				dataGridView.CurrentCell = dataGridView[e.ColumnIndex, e.RowIndex];
				Rectangle rectregion = dataGridView.GetCellDisplayRectangle(
					e.ColumnIndex, e.RowIndex, true);

				cmnuCell.Show(dataGridView, rectregion.Left + e.X, rectregion.Top + e.Y);
			}
		}

		/// <summary>
		/// A right click on an empty part of the grid, where the hit type is None, opens the menu
		/// that holds only undo and redo.
		/// </summary>
		private void dataGridView_MouseUp(object sender, MouseEventArgs e)
		{
			if (!m_EnableEditing) return;

			if (e.Button == MouseButtons.Right)
			{
				DataGridView.HitTestInfo hitInfo = dataGridView.HitTest(e.X, e.Y);
				if (hitInfo.Type == DataGridViewHitTestType.None)
				{
					cmnuGrid.Show(dataGridView, e.X, e.Y);
				}
			}
		}

		/// <summary>
		/// Handles shortcut keys here by refreshing Enabled through ProcessUpdates before executing
		/// the command. A matching key is marked handled even when its command is disabled, so the
		/// grid does not act on it as well.
		/// </summary>
		private void dataGridView_KeyDown(object sender, KeyEventArgs e)
		{
			Command cmd = null;
			
			if (deletePointMenuItem.ShortcutKeys == e.KeyData)
			{
				cmd = m_CmdController.Commands[REUserAction.EditDelete.ToString()];
			}

			if (moveDownMenuItem.ShortcutKeys == e.KeyData)
			{
				cmd = m_CmdController.Commands[REUserAction.EditMoveDown.ToString()];
			}

			if (moveUpMenuItem.ShortcutKeys == e.KeyData)
			{
				cmd = m_CmdController.Commands[REUserAction.EditMoveUp.ToString()];
			}

			if (undoMenuItem.ShortcutKeys == e.KeyData)
			{
				cmd = m_CmdController.Commands[REUserAction.EditUndo.ToString()];
			}

			if (redoMenuItem.ShortcutKeys == e.KeyData)
			{
				cmd = m_CmdController.Commands[REUserAction.EditRedo.ToString()];
			}

			if (cmd != null)
			{
				cmd.ProcessUpdates();
				if (cmd.Enabled) cmd.Execute();
				e.Handled = true;
			}
		}

		/// <summary>
		/// Delete on a transducer model sub-cell is turned into a validation with the "-" entry,
		/// which removes that channel's transducer through the usual undo-recorded path.
		/// </summary>
		private void dataGridView_SubCellKeyDown(object sender,
			DataGridViewSubCellKeyEventArgs e)
		{
			if (e.KeyData == Keys.Delete &&
				dataGridView.CurrentCell != null)
			{
				int colIndex = dataGridView.CurrentCell.ColumnIndex;
				int rowIndex = dataGridView.CurrentCell.RowIndex;

				switch ((REColumns)colIndex)
				{
					case REColumns.TrnModel:
						DataGridViewSubCellValidatingEventArgs args =
							new DataGridViewSubCellValidatingEventArgs(colIndex, 
							rowIndex, e.SubRowIndex, new TransducerModelName(null));

						dataGridView_SubCellValidating(sender, args);
						break;
				}
			}
		}
		#endregion
		public bool IsSameTransdusersStateOn()
		{
			return m_SameTransdusersStateOn;
		}

		/// <summary>
		/// True when every point's transducers equal those of the first point, compared position by
		/// position.
		/// </summary>
		public bool IsSameTransdusers()
		{
			return IsSameTransdusers(m_Points);
		}

		/// <summary>
		/// Returns clones of the current point's transducers, or an empty list when no row is
		/// current.
		/// </summary>
		public List<Transducer> GetTransdusersFromCurrentPoint()
		{
			if (dataGridView != null && dataGridView.CurrentCell != null &&
				m_Points.Count > dataGridView.CurrentCell.RowIndex)
			{
				return GetTransdusersFrom(m_Points[dataGridView.CurrentCell.RowIndex]);
			}

			return new List<Transducer>();
		}

		/// <summary>
		/// Turns on same-transducer mode as an undoable step after checking the route; an empty
		/// route only switches the flag. Otherwise every point must fit sampleTrs and every other
		/// point. On a failure the mode is set to different and an InvalidOperationException lists
		/// the offending 1-based rows. If both checks pass, the operation runs and is recorded,
		/// with undo and redo switching the mode.
		/// </summary>
		public void SetSameTransdusersModeWithUndoRedo(List<Transducer> sampleTrs)
		{
			if (m_Points == null || m_Points.Count == 0)
			{
				SetSameTransdusersMode();
				return;
			}

			List<int> mismatchIndexes = GetMismatchIndexesInRoute(m_Points, sampleTrs);
			if (mismatchIndexes.Count > 0)
			{
				SetDifferentTransdusersMode();

				throw new InvalidOperationException(GetMismatchMessageForSet(mismatchIndexes,
					"MismatchPointsForSetTransdusersText"));
			}

			mismatchIndexes = GetMismatchIndexesInRoute(m_Points, m_Points);
			if (mismatchIndexes.Count > 0)
			{
				SetDifferentTransdusersMode();

				throw new InvalidOperationException(GetMismatchMessageForSet(mismatchIndexes,
					"MismatchPointsForSetTransdusersRouteText"));
			}

			UndoRedoSetSameTransduserOp op = new UndoRedoSetSameTransduserOp(dataGridView,
				m_Points, sampleTrs);
			op.UndoEvent = new REUndoHandler(OnSetDifferentTransdusersModeEventHandler);
			op.RedoEvent = new RERedoHandler(OnSetSameTransdusersModeEventHandler);
			op.Execute();

			m_UndoRedo.AddUndo(op);

			if (DataChangedEvent != null) DataChangedEvent(this, new EventArgs());
		}

		/// <summary>
		/// Sets the flag and notifies listeners without recording anything in the history; undo and
		/// redo of mode operations call it as well.
		/// </summary>
		public void SetSameTransdusersMode()
		{
			m_SameTransdusersStateOn = true;

			if (SameTransduserStateChangedEvent != null)
			{
				SameTransduserStateChangedEvent(this, new EventArgs());
			}
		}

		/// <summary>
		/// Records the switch back to different transducers as an undoable step; an empty route
		/// only flips the flag. Unlike the same-mode variant, it raises no DataChangedEvent.
		/// </summary>
		public void SetDifferentTransdusersModeWithUndoRedo()
		{
			if (m_Points == null || m_Points.Count == 0)
			{
				SetDifferentTransdusersMode();
				return;
			}

			UndoRedoSetDifferentTransduserOp op = new UndoRedoSetDifferentTransduserOp();
			op.UndoEvent = new REUndoHandler(OnSetSameTransdusersModeEventHandler);
			op.RedoEvent = new RERedoHandler(OnSetDifferentTransdusersModeEventHandler);
			op.Execute();

			m_UndoRedo.AddUndo(op);
		}

		/// <summary>
		/// Clears the flag and notifies listeners without touching any point data.
		/// </summary>
		public void SetDifferentTransdusersMode()
		{
			m_SameTransdusersStateOn = false;

			if (SameTransduserStateChangedEvent != null)
			{
				SameTransduserStateChangedEvent(this, new EventArgs());
			}
		}
	}
	#endregion
}
