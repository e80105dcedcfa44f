/*
 * Shows a read-only, virtual-mode grid of machine, element, point and parameter rows drawn from a
 * GridViewData source, with a help panel below that describes the current cell. The grid asks for
 * every cell through CellValueNeeded. That handler looks up the row's object in m_Data and fills a
 * DataGridViewExtValue according to the object's runtime type and the column. Expanding a row asks
 * m_Data for the change in row count and resizes the grid by it. Column widths, column visibility
 * and horizontal scroll can be captured and restored as a LayoutData snapshot, or saved to and
 * loaded from XML config. User changes to them raise ChangeLayout unless m_DisableChangeLayout is
 * set for the length of a programmatic change.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.ComponentModel;

using Zenledor.DomainObjects;
using System.Drawing;

namespace Zenledor.PointReports
{
    /// <summary>
    /// Hosts the grid docked to fill and a description panel docked at the bottom, and translates
    /// grid events into help text, tooltips, row expansion and layout notifications.
    /// </summary>
    internal class PointParameterReportGrid : UserControl
    {
        #region Inner types

        /// <summary>
        /// Snapshot of the grid layout returned by GetLayout and consumed by SetLayout; it derives
        /// from EventArgs but ChangeLayout is raised with a plain EventArgs, so listeners read the
        /// layout by calling GetLayout.
        /// </summary>
        internal class LayoutData : EventArgs
        {
            private bool[] m_ColumnsVisible;
            /// <summary>
            /// Both arrays are indexed by grid column index, so element 5 describes the ThrsLA
            /// column.
            /// </summary>
            private int[] m_ColumnsWitdh;
            private int m_HorizontalScrollOffset;
            private int m_RowCount;
            
            /// <summary>
            /// Keeps the caller's arrays by reference, so later changes to those arrays show
            /// through this snapshot.
            /// </summary>
            public LayoutData(bool[] columnsVisible, int[] columnsWitdh, int horizontalScrollOffset, int rowCount)
            {
                m_ColumnsVisible = columnsVisible;
                m_ColumnsWitdh = columnsWitdh;
                m_HorizontalScrollOffset = horizontalScrollOffset;
                m_RowCount = rowCount;
            }
            public bool[] ColumnsVisible { get { return m_ColumnsVisible; } }
            public int[] ColumnsWitdh { get { return m_ColumnsWitdh; } }
            public int HorizontalScrollOffset { get { return m_HorizontalScrollOffset; } }
            public int RowCount { get { return m_RowCount; } }
        }

        /// <summary>
        /// Internal Columns Indexes
        /// </summary>
        private enum Columns
        {
            /// <summary>
            /// The numeric values are used directly as grid column indexes, so the enum order must
            /// match the order in which the constructor adds columns.
            /// </summary>
            ExpandLevel = 0,
            CtrlParameter,
            UnitType,
            CalcFormula,
            Calculated,
            ThrsLA,
            ThrsLW,
            ThrsHW,
            ThrsHA,
            ThrsD,
            ThrsS,
            ThrsT
        }
        #endregion

        #region Variables and properties
        /// <summary>
        /// Shown in a threshold column when the row has no matching region or the region has no
        /// level of that kind.
        /// </summary>
        private const string cEmptyThrsStr = "-";

        /// <summary>
        /// Layout Changed Event
        /// </summary>
        public event EventHandler ChangeLayout;

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Runs in virtual mode, so it stores no cell values; every value comes from
        /// CellValueNeeded on demand.
        /// </summary>
        PRDataGridView dataGridView;
        private Panel panelDesc;
        private Label label1;
        private Label labelColumnHelpText;
        private ToolTip toolTip;

        /// <summary>
        /// Source of every row object, the images, the units dictionary and the expand and collapse
        /// logic; the grid's row indexes are passed straight to it.
        /// </summary>
        GridViewData m_Data = null;
        /// <summary>
        /// Raised around programmatic width, visibility, scroll and row-count changes so that the
        /// grid events they cause do not fire ChangeLayout.
        /// </summary>
        bool m_DisableChangeLayout = false;

        /// <summary>
        /// Time of the last accepted expand. Because it starts at construction time, an expand
        /// within one double-click interval of creation is ignored.
        /// </summary>
        DateTime m_LastExpandRowTime = DateTime.Now;

        /// <summary>
        /// The setter also moves the current cell to the top-left cell, which triggers
        /// CurrentCellChanged and refreshes the help text.
        /// </summary>
        public int RowCount
        {
            get { return dataGridView.RowCount; }
            set
            {
                dataGridView.RowCount = value;
                // Skipped for zero rows, because indexing cell [0, 0] on an empty grid would
                // throw.
                if (dataGridView.RowCount > 0)
                    dataGridView.CurrentCell = dataGridView[0, 0];
                Invalidate();
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public PointParameterReportGrid(GridViewData data)
        {
            // Assigned before InitializeComponent, because the grid events wired there read
            // m_Data.
            m_Data = data;
            InitializeComponent();
            // Parent is available here because InitializeComponent has already added the grid to
            // this control.
            dataGridView.BackgroundColor = dataGridView.Parent.BackColor;
            this.dataGridView.DefaultCellStyle.BackColor = GridViewData.CellDefaultBackColor;

            // Inizializate Columns
            DataGridViewTextBoxExtColumn col = dataGridView.AddTextColumn(60);
            // Lets the tree column, which shows the expand glyph, be dragged almost to nothing.
            col.MinimumWidth = 2;
            // Columns are added in Columns enum order: tree 60, parameter 160, unit 60, formula
            // 190, then eight 40-pixel centred columns for Calculated and the seven thresholds,
            // twelve in all to match the enum's twelve members.
            dataGridView.AddTextColumn(160);
            dataGridView.AddTextColumn(60);
            dataGridView.AddTextColumn(190);
            dataGridView.AddTextColumn(40).DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridView.AddTextColumn(40).DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridView.AddTextColumn(40).DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridView.AddTextColumn(40).DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridView.AddTextColumn(40).DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridView.AddTextColumn(40).DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridView.AddTextColumn(40).DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridView.AddTextColumn(40).DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridView.BackgroundColor = dataGridView.Parent.BackColor;
            // Needs every column to exist already, because it indexes Columns by the enum values.
            UpdateLanguageStrings();
            // Clears the designer placeholder so that the panel is blank until a cell becomes
            // current.
            labelColumnHelpText.Text = null;
        }

        /// <summary>
        /// Disposes the designer container, which owns the tooltip, and then lets the base class
        /// dispose the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Designer-style layout code. The grid is added before the panel; WinForms docks
        /// later-added controls first, so the panel takes the bottom strip and the grid fills what
        /// is left. The grid is read-only, selects whole rows, has no row headers and runs in
        /// virtual mode, and every grid event this class handles is wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dataGridView = new Zenledor.PointReports.PRDataGridView();
            this.panelDesc = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.labelColumnHelpText = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.panelDesc.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGridView.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.Location = new System.Drawing.Point(0, 0);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.ReadOnly = true;
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.ShowCellErrors = false;
            this.dataGridView.ShowCellToolTips = false;
            this.dataGridView.ShowEditingIcon = false;
            this.dataGridView.ShowRowErrors = false;
            this.dataGridView.Size = new System.Drawing.Size(483, 224);
            this.dataGridView.TabIndex = 8;
            this.dataGridView.TabStop = false;
            this.dataGridView.VirtualMode = true;
            this.dataGridView.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellMouseLeave);
            this.dataGridView.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView_CellMouseDown);
            this.dataGridView.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dataGridView_CellValueNeeded);
            this.dataGridView.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_CellMouseEnter);
            this.dataGridView.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView_CellMouseDoubleClick);
            this.dataGridView.Scroll += new System.Windows.Forms.ScrollEventHandler(this.dataGridView_Scroll);
            this.dataGridView.CurrentCellChanged += new System.EventHandler(this.dataGridView_CurrentCellChanged);
            this.dataGridView.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dataGridView_ColumnWidthChanged);
            // 
            // panelDesc
            // 
            this.panelDesc.Controls.Add(this.label1);
            this.panelDesc.Controls.Add(this.labelColumnHelpText);
            this.panelDesc.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelDesc.Location = new System.Drawing.Point(0, 224);
            this.panelDesc.Name = "panelDesc";
            this.panelDesc.Size = new System.Drawing.Size(483, 100);
            this.panelDesc.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(483, 2);
            this.label1.TabIndex = 1;
            // 
            // labelColumnHelpText
            // 
            this.labelColumnHelpText.AutoEllipsis = true;
            this.labelColumnHelpText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelColumnHelpText.Location = new System.Drawing.Point(0, 0);
            this.labelColumnHelpText.Name = "labelColumnHelpText";
            this.labelColumnHelpText.Padding = new System.Windows.Forms.Padding(4, 6, 4, 4);
            this.labelColumnHelpText.Size = new System.Drawing.Size(483, 100);
            this.labelColumnHelpText.TabIndex = 0;
            this.labelColumnHelpText.Text = "labelColumnHelpText";
            // 
            // PointParameterReportGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.panelDesc);
            this.Name = "PointParameterReportGrid";
            this.Size = new System.Drawing.Size(483, 324);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.panelDesc.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Assigns each column's Name from localized resources; the ExpandLevel column keeps its
        /// unnamed default.
        /// </summary>
        private void UpdateLanguageStrings()
        {
            dataGridView.Columns[(int)Columns.CtrlParameter].Name = ResourceLoaderStr.GetString("ColParNameCtrlParameter");
            dataGridView.Columns[(int)Columns.UnitType].Name = ResourceLoaderStr.GetString("ColChNameUnitType");
            dataGridView.Columns[(int)Columns.CalcFormula].Name = ResourceLoaderStr.GetString("ColParNameCalcFormula");
            dataGridView.Columns[(int)Columns.Calculated].Name = ResourceLoaderStr.GetString("ColParNameCalculated");
            dataGridView.Columns[(int)Columns.ThrsLA].Name = ResourceLoaderStr.GetString("ColParNameThrsLA");
            dataGridView.Columns[(int)Columns.ThrsLW].Name = ResourceLoaderStr.GetString("ColParNameThrsLW");
            dataGridView.Columns[(int)Columns.ThrsHW].Name = ResourceLoaderStr.GetString("ColParNameThrsHW");
            dataGridView.Columns[(int)Columns.ThrsHA].Name = ResourceLoaderStr.GetString("ColParNameThrsHA");
            dataGridView.Columns[(int)Columns.ThrsD].Name = ResourceLoaderStr.GetString("ColParNameThrsD");
            dataGridView.Columns[(int)Columns.ThrsS].Name = ResourceLoaderStr.GetString("ColParNameThrsS");
            dataGridView.Columns[(int)Columns.ThrsT].Name = ResourceLoaderStr.GetString("ColParNameThrsT");
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Sets the width of one externally named column; a PRColumns value without a mapping makes
        /// ExtColumnToIntColumn throw.
        /// </summary>
        public void SetColumnsWidh(PRColumns columns, int width)
        {
            // Suppresses the ChangeLayout that the resulting ColumnWidthChanged would otherwise
            // raise.
            m_DisableChangeLayout = true;
            dataGridView.Columns[(int)ExtColumnToIntColumn(columns)].Width = width;
            m_DisableChangeLayout = false;
        }

        /// <summary>
        /// Shows or hides one externally named column without raising ChangeLayout.
        /// </summary>
        public void ShowHideColumns(PRColumns columns, bool show)
        {
            m_DisableChangeLayout = true;
            dataGridView.Columns[(int)ExtColumnToIntColumn(columns)].Visible = show;
            m_DisableChangeLayout = false;
        }

        /// <summary>
        /// A height of zero or less hides the description panel so the grid fills the whole
        /// control; any positive height shows the panel at that height.
        /// </summary>
        public void SetDescriptionHeight(int height)
        {
            if (height <= 0)
                panelDesc.Visible = false;
            else
            {
                panelDesc.Height = height;
                panelDesc.Visible = true;
            }
            // Refresh(false) skips repainting this control and hands false on to the grid's own
            // Refresh overload.
            Refresh(false);
        }

        /// <summary>
        /// Captures visibility and width for every grid column, plus the horizontal scroll offset
        /// and the row count, into a new LayoutData.
        /// </summary>
        public LayoutData GetLayout()
        {
            bool[] columnsVisible = new bool[dataGridView.ColumnCount];
            int[] columnsWitdh = new int[dataGridView.ColumnCount];
            for (int i = 0; i < dataGridView.ColumnCount; i++)
            {
                columnsVisible[i] = dataGridView.Columns[i].Visible;
                columnsWitdh[i] = dataGridView.Columns[i].Width;
            }

            // RowCount is included so that a second grid given this snapshot gets the same number
            // of rows.
            return new LayoutData(columnsVisible, columnsWitdh, dataGridView.HorizontalScrollingOffset, dataGridView.RowCount);
        }

        /// <summary>
        /// Applies a snapshot from GetLayout. Its arrays must hold at least ColumnCount entries, or
        /// indexing them throws.
        /// </summary>
        public void SetLayout(LayoutData data)
        {
            m_DisableChangeLayout = true;
            for (int i = 0; i < dataGridView.ColumnCount; i++)
            {
                // Writes only the values that differ, so columns that already match cause no
                // relayout and no width-changed event.
                if (dataGridView.Columns[i].Visible != data.ColumnsVisible[i])
                    dataGridView.Columns[i].Visible = data.ColumnsVisible[i];
                if (dataGridView.Columns[i].Width != data.ColumnsWitdh[i])
                    dataGridView.Columns[i].Width = data.ColumnsWitdh[i];
            }
            // Restored before the scroll offset, so the rows exist when the grid scrolls.
            dataGridView.RowCount = data.RowCount;
            // Update forces an immediate repaint at the new offset instead of waiting for the next
            // paint message.
            if (dataGridView.HorizontalScrollingOffset != data.HorizontalScrollOffset)
            {
                dataGridView.HorizontalScrollingOffset = data.HorizontalScrollOffset;
                dataGridView.Update();
            }
            m_DisableChangeLayout = false;
        }

        /// <summary>
        /// With paint true the whole control is refreshed first, then the grid's Refresh(bool)
        /// overload is called with the same flag.
        /// </summary>
        public void Refresh(bool paint)
        {
            if (paint)
                Refresh();
            dataGridView.Refresh(paint);
        }

        /// <summary>
        /// Loads column widths from the "Columns" section written by GetConfig; a missing section
        /// leaves every width unchanged.
        /// </summary>
        public void SetConfig(XMLConfigHelper cfg)
        {
            m_DisableChangeLayout = true;
            // The root's children are searched for the first "Columns" node through the helper.
            XmlNode nnodeColumns = cfg.GetNodeByName(cfg.DocumentElement.ChildNodes, "Columns", 0);
            if (nnodeColumns != null)
            {
                for (int i = 0; i < nnodeColumns.ChildNodes.Count; i++)
                {
                    // Asks the helper for the i-th "Column" entry under the section.
                    XmlNode nnodeColumn = cfg.GetNodeByName(nnodeColumns.ChildNodes, "Column", i);

                    string colNameStr;
                    if (cfg.GetNodeValue(nnodeColumn, "Name", out colNameStr))
                    {
                        try
                        {
                            // Enum.Parse is case-sensitive and matches enum identifiers, not
                            // localized names. For example, Name "ThrsLA" with Width 55 sets grid
                            // column 5 to 55 pixels, while an unknown name throws and the catch
                            // skips that entry.
                            Columns column = (Columns)Enum.Parse(typeof(Columns), colNameStr);
                            int colWidth;
                            // A Width value that cannot be read leaves the column's current width
                            // unchanged.
                            if (cfg.GetNodeValue(nnodeColumn, "Width", out colWidth))
                                dataGridView.Columns[(int)column].Width = colWidth;
                        }
                        catch (Exception) { }
                    }
                }
            }
            m_DisableChangeLayout = false;
        }

        /// <summary>
        /// Appends a "Columns" section holding one entry per enum member, the ExpandLevel column
        /// included, each with the enum identifier as Name and the current width.
        /// </summary>
        public void GetConfig(XMLConfigHelper cfg)
        {
            XmlNode nnodeColumns = cfg.AppendNode(cfg.DocumentElement, "Columns");
            // Relies on the grid having exactly as many columns as the enum has members, in the
            // same order.
            int count = Enum.GetValues(typeof(Columns)).Length;
            for (int i = 0; i < count; i++)
            {
                XmlNode nnodeColumn = cfg.AppendNode(nnodeColumns, "Column");
                cfg.SetNodeValue(nnodeColumn, "Name", ((Columns)i).ToString());
                cfg.SetNodeValue(nnodeColumn, "Width", dataGridView.Columns[i].Width);
            }
        }

        #endregion

        #region Grid event handlers

        /// <summary>
        /// Shows a point's full comment as a tooltip while the pointer is over any cell of that
        /// point's row; rows of any other kind and comments of a single line hide it.
        /// </summary>
        private void dataGridView_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            int rowIndex = e.RowIndex;
            int colIndex = e.ColumnIndex;
            // Negative indexes mean the header area, so the tooltip is hidden instead of looking
            // up a row object.
            if (rowIndex < 0 || rowIndex >= dataGridView.Rows.Count || colIndex < 0 || colIndex >= dataGridView.Columns.Count)
            {
                toolTip.Hide(dataGridView);
                return;
            }

            // Looks the row up with PRDataType.Channels, unlike the cell-value and help handlers,
            // which use PRDataType.Parameters.
            object dataObject = m_Data.GetDataItem(IndexerDO.PRDataType.Channels, e.RowIndex, false);
            string showingToolTipText = null;

            if (dataObject is PRPointDO)
            {
                PRPointDO PointDO = (PRPointDO)dataObject;
                // Only multiline comments get a tooltip, because the point's cell already shows
                // the first line of the comment inside braces.
                if (PointDO != null && PointDO.Properties != null && DataHelper.IsMultiline(PointDO.Properties.Comments))
                    showingToolTipText = PointDO.Properties.Comments;
            }

            if (!string.IsNullOrEmpty(showingToolTipText))
            {
                // The tooltip is anchored to the row's first cell, whatever column the pointer is
                // in.
                DataGridViewCell curCell = dataGridView.Rows[rowIndex].Cells[0];
                Rectangle rect = dataGridView.GetCellDisplayRectangle(curCell.ColumnIndex, curCell.RowIndex, false);
                Size cellSize = curCell.Size;
                // Moving the rectangle by the cell's own size puts the anchor at the bottom-right
                // corner of that first cell; for a 60 by 22 cell at (0, 44), the tooltip appears
                // at (60, 66).
                rect.Offset(new Point(cellSize.Width, curCell.Size.Height));
                // Records which row object the tooltip belongs to, so CellMouseLeave can tell
                // whether it is leaving that same row.
                toolTip.Tag = dataObject;
                toolTip.Show(showingToolTipText, dataGridView, rect.Location);
            }
            else
                toolTip.Hide(dataGridView);
        }

        /// <summary>
        /// Keeps the tooltip when the cell being left belongs to the object the tooltip was shown
        /// for; otherwise hides it. The next CellMouseEnter then hides or replaces it.
        /// </summary>
        private void dataGridView_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            object dataObject = m_Data.GetDataItem(IndexerDO.PRDataType.Channels, e.RowIndex, false);
            if (toolTip.Tag != dataObject) toolTip.Hide(dataGridView);
        }

        /// <summary>
        /// Get content of cell at specified position
        /// </summary>
        private void dataGridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // Dispatches on the row object's runtime type to one of the typed overloads; any other
            // type, or null, leaves e.Value unset so the cell shows nothing.
            object dataObject = m_Data.GetDataItem(IndexerDO.PRDataType.Parameters, e.RowIndex, false);
            if (dataObject is PRMachineDO)
                dataGridView_CellValueNeeded((PRMachineDO)dataObject, e);
            else if (dataObject is PRElementDO)
                dataGridView_CellValueNeeded((PRElementDO)dataObject, e);
            else if (dataObject is PRPointDO)
                dataGridView_CellValueNeeded((PRPointDO)dataObject, e);
            else if (dataObject is PRParameterDO)
                dataGridView_CellValueNeeded((PRParameterDO)dataObject, e);
        }

        /// <summary>
        /// Machine rows ignore the column index, so every cell in the row gets an equal value: the
        /// expanded-row colour, the tree level, the expanded state, the name and image 0.
        /// </summary>
        private void dataGridView_CellValueNeeded(PRMachineDO dataObject, DataGridViewCellValueEventArgs e)
        {
            DataGridViewExtValue cellValue = new DataGridViewExtValue();            
            e.Value = cellValue;
            cellValue.BackColor = GridViewData.ExpandedRowBackColor;
            if (dataObject != null)
            {
                // Levels are relative to m_Data.BaseExpandableLevel. With a base of 0, machine,
                // element and point rows get levels 0, 1 and 2; with a base of 1 they get -1, 0
                // and 1.
                cellValue.ExpandLevel = -m_Data.BaseExpandableLevel;
                cellValue.Expanded = dataObject.Expanded;
                cellValue.ViewValue = dataObject.VisibleName;
                cellValue.Picture = m_Data.Images[0];
            }
        }

        /// <summary>
        /// Element rows, the same for every column, show the visible name, followed in brackets by
        /// a localized note when the model properties report the same bands.
        /// </summary>
        private void dataGridView_CellValueNeeded(PRElementDO dataObject, DataGridViewCellValueEventArgs e)
        {
            DataGridViewExtValue cellValue = new DataGridViewExtValue();
            e.Value = cellValue;
            cellValue.BackColor = GridViewData.ExpandedRowBackColor;
            if (dataObject != null)
            {
                cellValue.ExpandLevel = 1 - m_Data.BaseExpandableLevel;
                cellValue.Expanded = dataObject.Expanded;

                string modelPropsDescr = null;
                // Appending to a null string in C# yields just the appended text, so this is the
                // only source of the bracketed note.
                if (dataObject.ModelProperties != null && dataObject.ModelProperties.IsSameBands)
                    modelPropsDescr += ResourceLoaderStr.GetString("ElementModelIsSameBands");

                // When the note is empty the name is shown alone, for example "E1" instead of "E1
                // [note]".
                if (!string.IsNullOrEmpty(modelPropsDescr))
                    cellValue.ViewValue = string.Format("{0} [{1}]", dataObject.VisibleName, modelPropsDescr);
                else
                    cellValue.ViewValue = dataObject.VisibleName;

                cellValue.Picture = m_Data.Images[1];
            }
        }

        /// <summary>
        /// Point rows, the same for every column, show a composed label; without Properties the
        /// value keeps its colour, level and expanded state but gets no text or image.
        /// </summary>
        private void dataGridView_CellValueNeeded(PRPointDO dataObject, DataGridViewCellValueEventArgs e)
        {
            DataGridViewExtValue cellValue = new DataGridViewExtValue();
            e.Value = cellValue;
            cellValue.BackColor = GridViewData.ExpandedRowBackColor;
            if (dataObject != null)
            {
                cellValue.ExpandLevel = 2 - m_Data.BaseExpandableLevel;
                cellValue.Expanded = dataObject.Expanded;
                if (dataObject.Properties != null)
                {
                    // The label is built in parts: "3. " from the machine point number when
                    // present, then the name, the suffix in brackets and the first formatted
                    // comment line in braces, for example "3. Bearing [V] {first line}".
                    string namestr = null;
                    if (dataObject.MachinePointProps != null)
                        namestr += string.Format("{0}. ", dataObject.MachinePointProps.Number);
                    namestr += dataObject.Properties.Name;
                    namestr += string.Format(" [{0}]", dataObject.Properties.Suffix);
                    // The doubled braces in the format string produce literal braces around the
                    // comment line.
                    if (!string.IsNullOrEmpty(dataObject.Properties.Comments))
                        namestr += string.Format(" {{{0}}}", DataHelper.GetFirstFormattedLine(dataObject.Properties.Comments));

                    cellValue.ViewValue = namestr;
                    cellValue.Picture = m_Data.Images[2];
                }
            }
        }

        /// <summary>
        /// Parameter rows are the only rows whose content depends on the column; the ExpandLevel
        /// column matches no case and stays empty apart from the fresh value object.
        /// </summary>
        private void dataGridView_CellValueNeeded(PRParameterDO dataObject, DataGridViewCellValueEventArgs e)
        {
            DataGridViewExtValue cellValue = new DataGridViewExtValue();
            e.Value = cellValue;

            // A null parameter still gets an empty value object, so the cell renders nothing
            // instead of a raw null.
            if (dataObject == null)
                return;

            switch ((Columns)e.ColumnIndex)
            {
                // Calculated parameters and bands share image 6, monitoring formulas use image 7,
                // and other parameter kinds get no image.
                case Columns.CtrlParameter:
                    if (dataObject.ParameterProps != null)
                        cellValue.ViewValue = dataObject.ParameterProps.Name;
                    if (dataObject is PRCalcParameterDO)
                        cellValue.Picture = m_Data.Images[6];
                    else if (dataObject is PRBandDO)
                        cellValue.Picture = m_Data.Images[6];
                    else if (dataObject is PRMonitoringFormulaDO)
                        cellValue.Picture = m_Data.Images[7];
                    break;
                case Columns.UnitType:
                    // The unit enum is passed as an int key into the units dictionary to get its
                    // short name.
                    if (dataObject.ParameterProps != null)
                        cellValue.ViewValue = DataHelper.GetShortNameFromDictionary(m_Data.UnitsDictionary, (int)dataObject.ParameterProps.UnitType);
                    break;
                // Needs the owning signal object, fetched with the third argument set to true.
                // GetParameterFormulaStr may also set the cell's background to the error colour.
                case Columns.CalcFormula:
                    // A result that is not a PRParametersDO leaves the formula cell empty.
                    object dataSignalDO = m_Data.GetDataItem(IndexerDO.PRDataType.Parameters, e.RowIndex, true);
                    if (dataSignalDO is PRParametersDO)
                        cellValue.ViewValue = GetParameterFormulaStr((PRParametersDO)dataSignalDO, dataObject, cellValue);
                    break;
                // Stores the raw IsCalculated value, not a formatted string.
                case Columns.Calculated:
                    if (dataObject.ParameterProps != null)
                        cellValue.ViewValue = dataObject.ParameterProps.IsCalculated;
                    break;
                // The four alarm and warning columns all read the first Absolute region; each
                // shows its own level when that level is present, and the dash otherwise.
                case Columns.ThrsLA:
                    // GetThrsByType returns only the first region of the requested type, so any
                    // later region of the same type is never shown.
                    ParamRegionProperties AThrsLA = GetThrsByType(dataObject.ParamRegions, ParamRegionTypes.Absolute);
                    if (AThrsLA != null && AThrsLA.HaveLowAlarmLevel)
                        cellValue.ViewValue = AThrsLA.LowAlarmLevel.ToString();
                    else
                        cellValue.ViewValue = cEmptyThrsStr;
                    break;
                case Columns.ThrsLW:
                    ParamRegionProperties AThrsLW = GetThrsByType(dataObject.ParamRegions, ParamRegionTypes.Absolute);
                    if (AThrsLW != null && AThrsLW.HaveLowWarningLevel)
                        cellValue.ViewValue = AThrsLW.LowWarningLevel.ToString();
                    else
                        cellValue.ViewValue = cEmptyThrsStr;
                    break;
                case Columns.ThrsHW:
                    ParamRegionProperties AThrsHW = GetThrsByType(dataObject.ParamRegions, ParamRegionTypes.Absolute);
                    if (AThrsHW != null && AThrsHW.HaveHighWarningLevel)
                        cellValue.ViewValue = AThrsHW.HighWarningLevel.ToString();
                    else
                        cellValue.ViewValue = cEmptyThrsStr;
                    break;
                case Columns.ThrsHA:
                    ParamRegionProperties AThrsHA = GetThrsByType(dataObject.ParamRegions, ParamRegionTypes.Absolute);
                    if (AThrsHA != null && AThrsHA.HaveHighAlarmLevel)
                        cellValue.ViewValue = AThrsHA.HighAlarmLevel.ToString();
                    else
                        cellValue.ViewValue = cEmptyThrsStr;
                    break;
                case Columns.ThrsD:
                    // The D column shows the high warning level of the first Difference region.
                    ParamRegionProperties DThrsHW = GetThrsByType(dataObject.ParamRegions, ParamRegionTypes.Difference);
                    if (DThrsHW != null && DThrsHW.HaveHighWarningLevel)
                        cellValue.ViewValue = DThrsHW.HighWarningLevel.ToString();
                    else
                        cellValue.ViewValue = cEmptyThrsStr;
                    break;
                case Columns.ThrsS:
                    // The S column shows the high warning level of the first Relative region.
                    ParamRegionProperties RThrsHW = GetThrsByType(dataObject.ParamRegions, ParamRegionTypes.Relative);
                    if (RThrsHW != null && RThrsHW.HaveHighWarningLevel)
                        cellValue.ViewValue = RThrsHW.HighWarningLevel.ToString();
                    else
                        cellValue.ViewValue = cEmptyThrsStr;
                    break;
                // The T column shows a time interval in whole days, taken from the Difference
                // region when it carries AbsDiffParamRegionProperties, and otherwise from the
                // Relative region when it carries RelDiffParamRegionProperties.
                case Columns.ThrsT:
                    ParamRegionProperties DThrsT = GetThrsByType(dataObject.ParamRegions, ParamRegionTypes.Difference);
                    // The interval is held in seconds and converted to days, then rounded with
                    // Math.Round's default to-even rule: 172800 s gives 2, and 216000 s, which is
                    // 2.5 days, also gives 2.
                    if (DThrsT != null && DThrsT is AbsDiffParamRegionProperties)
                        cellValue.ViewValue = Math.Round(TimeSpan.FromSeconds(((AbsDiffParamRegionProperties)DThrsT).TimeInterval).TotalDays);
                    else
                    {
                        // Reached also when a Difference region exists but is not of the
                        // absolute-difference kind.
                        ParamRegionProperties RThrsT = GetThrsByType(dataObject.ParamRegions, ParamRegionTypes.Relative);
                        if (RThrsT != null && RThrsT is RelDiffParamRegionProperties)
                            cellValue.ViewValue = Math.Round(TimeSpan.FromSeconds(((RelDiffParamRegionProperties)RThrsT).TimeInterval).TotalDays);
                    }
                    // Falls back to the dash when neither branch assigned a value.
                    if (cellValue.ViewValue == null)
                        cellValue.ViewValue = cEmptyThrsStr;
                    break;
            }
        }

        /// <summary>
        /// A left press on a cell's expand glyph expands or collapses that row; presses anywhere
        /// else are left to the grid's normal selection.
        /// </summary>
        private void dataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Negative indexes are header presses, which have no data cell.
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
                return;
            DataGridViewTextBoxExtCell cell = dataGridView[e.ColumnIndex, e.RowIndex] as DataGridViewTextBoxExtCell;
            if (cell == null)
                return;

            // Only the custom text-box cell type can report whether a point lies on the glyph;
            // other cell types were already rejected above.
            if (e.Button == MouseButtons.Left && cell.PointIsOnExpandButton(e.Location))
                ExpandRow(e.ColumnIndex, e.RowIndex);
        }

        /// <summary>
        /// A double-click anywhere except the glyph toggles the row, and on the formula column of a
        /// monitoring formula it also asks the host to show the full formula.
        /// </summary>
        private void dataGridView_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
                return;
            DataGridViewTextBoxExtCell cell = dataGridView[e.ColumnIndex, e.RowIndex] as DataGridViewTextBoxExtCell;
            if (cell == null)
                return;

            // Backdates the last-expand time by one double-click interval, so the throttle in
            // ExpandRow lets this double-click's own expand through.
            m_LastExpandRowTime = DateTime.Now.AddMilliseconds(-SystemInformation.DoubleClickTime);

            // On the glyph the first press of the double-click has already toggled the row and the
            // second press was throttled, so toggling again here would undo the user's single
            // intended change.
            if (!cell.PointIsOnExpandButton(e.Location))
                ExpandRow(e.ColumnIndex, e.RowIndex);

            // Reached even when ExpandRow has just run for this row.
            if (e.ColumnIndex == (int)Columns.CalcFormula)
            {
                object dataParameterDO = m_Data.GetDataItem(IndexerDO.PRDataType.Parameters, e.RowIndex, false);

                // Raised only for monitoring formulas and only when a handler is attached to
                // m_Data.ShowFormulaEvent.
                if (dataParameterDO is PRMonitoringFormulaDO && m_Data.ShowFormulaEvent != null)
                {
                    PRMonitoringFormulaDO MonitoringFormulaDO = (PRMonitoringFormulaDO)dataParameterDO;
                    PRShowFormulaEventArgs args = new PRShowFormulaEventArgs();
                    if (MonitoringFormulaDO.Properties != null)
                        args.Text = MonitoringFormulaDO.Properties.Formula;
                    object dataSignalDO = m_Data.GetDataItem(IndexerDO.PRDataType.Parameters, e.RowIndex, true);
                    // SignalType keeps its default when the signal is neither a wave nor an
                    // envelope signal.
                    if (dataSignalDO is PRWaveParametersDO)
                        args.SignalType = SignalTypes.Wave;
                    if (dataSignalDO is PREnvelopeParametersDO)
                        args.SignalType = SignalTypes.Envelope;
                    // The args carry the full formula text, whereas the grid cell shows only its
                    // first formatted line.
                    m_Data.ShowFormulaEvent(this, args);
                }
            }
        }

        private void dataGridView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            // Every width change made by the user reports a layout change; programmatic changes
            // are silenced through m_DisableChangeLayout.
            if (ChangeLayout != null && !m_DisableChangeLayout) ChangeLayout(this, new EventArgs());
        }

        private void dataGridView_Scroll(object sender, ScrollEventArgs e)
        {
            // Vertical scrolling is not part of the layout, so only horizontal scrolling reaches
            // listeners.
            if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
                if (ChangeLayout != null && !m_DisableChangeLayout)
                {
                    // The current row is invalidated and the grid painted at once, so it shows the
                    // new offset before listeners call GetLayout and possibly scroll a second
                    // grid.
                    if (dataGridView.CurrentRow != null)
                        dataGridView.InvalidateRow(dataGridView.CurrentRow.Index);
                    dataGridView.Update();
                    ChangeLayout(this, new EventArgs());
                }
        }

        /// <summary>
        /// Fills the description panel for the new current cell: machine, element and point rows
        /// get one row-level text whatever the column, and parameter rows get a text for the
        /// column.
        /// </summary>
        private void dataGridView_CurrentCellChanged(object sender, EventArgs e)
        {
            if (dataGridView.CurrentCell != null)
            {
                string strHelp = null;

                object dataObject = m_Data.GetDataItem(IndexerDO.PRDataType.Parameters, dataGridView.CurrentCell.RowIndex, false);
                if (dataObject is PRMachineDO)
                    strHelp = ResourceLoaderStr.GetString("RowParDescMachine");
                else if (dataObject is PRElementDO)
                    strHelp = ResourceLoaderStr.GetString("RowParDescElement");
                else if (dataObject is PRPointDO)
                    strHelp = ResourceLoaderStr.GetString("RowParDescPoint");
                else
                    switch ((Columns)dataGridView.CurrentCell.ColumnIndex)
                    {
                        case Columns.CtrlParameter:
                            strHelp = ResourceLoaderStr.GetString("ColParDescCtrlParameter");
                            break;
                        case Columns.UnitType:
                            strHelp = ResourceLoaderStr.GetString("ColParDescUnitType");
                            break;
                        // The formula column's help is built from the row itself rather than taken
                        // as a fixed string.
                        case Columns.CalcFormula:
                            strHelp = GetFormulaCellDescription(dataObject, dataGridView.CurrentCell);
                            break;
                        case Columns.Calculated:
                            strHelp = ResourceLoaderStr.GetString("ColParDescCalculated");
                            break;
                        case Columns.ThrsLA:
                            strHelp = ResourceLoaderStr.GetString("ColParDescThrsLA");
                            break;
                        case Columns.ThrsLW:
                            strHelp = ResourceLoaderStr.GetString("ColParDescThrsLW");
                            break;
                        case Columns.ThrsHW:
                            strHelp = ResourceLoaderStr.GetString("ColParDescThrsHW");
                            break;
                        case Columns.ThrsHA:
                            strHelp = ResourceLoaderStr.GetString("ColParDescThrsHA");
                            break;
                        case Columns.ThrsD:
                            strHelp = ResourceLoaderStr.GetString("ColParDescThrsD");
                            break;
                        case Columns.ThrsS:
                            strHelp = ResourceLoaderStr.GetString("ColParDescThrsS");
                            break;
                        case Columns.ThrsT:
                            strHelp = ResourceLoaderStr.GetString("ColParDescThrsT");
                            break;
                    }

                // A parameter row's ExpandLevel column matches no case, so strHelp stays null and
                // the panel is cleared.
                labelColumnHelpText.Text = strHelp;
            }
            else
                labelColumnHelpText.Text = null;
        }
        #endregion

        #region private helpers

        /// <summary>
        /// Builds the formula cell text for a parameter from its value type and, for bands, its
        /// band range; a null parameter or null ParameterProps yields null.
        /// </summary>
        private string GetParameterFormulaStr(PRParametersDO signalDO, PRParameterDO parameterDO, DataGridViewExtValue extValue)
        {
            if (parameterDO == null || parameterDO.ParameterProps == null)
                return null;

            // Envelope signals select the resource patterns with the "Env" suffix wherever the
            // code offers one.
            bool isEnvelope = signalDO is PREnvelopeParametersDO;
            // Band patterns take the band range text from GetBandValuesStr as argument {0}.
            if (parameterDO is PRBandDO)
            {
                PRBandDO bandDO = (PRBandDO)parameterDO;
                switch (((ParameterProperties)bandDO.Properties).ParameterValueType)
                {
                    case ValueTypes.RMS:
                        // RMS bands are the only ones whose pattern depends on the band type.
                        switch (bandDO.Properties.BandType)
                        {
                            case BandTypes.Absolute:
                                return string.Format(ResourceLoaderStr.GetString("BandTypeRMS"), GetBandValuesStr(bandDO, extValue));
                            case BandTypes.Relative:
                            case BandTypes.RelPercent:
                                // Relative bands use the phase pattern only when a phase is
                                // attached.
                                string str = (bandDO.Phase == null ? ResourceLoaderStr.GetString("BandTypeRMS") : ResourceLoaderStr.GetString("BandTypeRMSPhase"));
                                return string.Format(str, GetBandValuesStr(bandDO, extValue));
                            case BandTypes.Remainder:
                                // A remainder band with no related order numbers gets the error
                                // background, but its remainder text is still returned.
                                if (bandDO.RelBandOrderNumbers == null || bandDO.RelBandOrderNumbers.Count == 0)
                                    extValue.BackColor = GridViewData.CellErrorBackColor;
                                return string.Format(ResourceLoaderStr.GetString("BandTypeRemainder"));
                        }
                        break;
                    case ValueTypes.Peak:
                        return string.Format(isEnvelope ? ResourceLoaderStr.GetString("BandTypePeakEnv") : ResourceLoaderStr.GetString("BandTypePeak"), GetBandValuesStr(bandDO, extValue));
                    case ValueTypes.PeakPeak:
                        return string.Format(isEnvelope ? ResourceLoaderStr.GetString("BandTypePeakPeakEnv") : ResourceLoaderStr.GetString("BandTypePeakPeak"), GetBandValuesStr(bandDO, extValue));
                    case ValueTypes.Average:
                        return string.Format(isEnvelope ? ResourceLoaderStr.GetString("BandTypeAverageEnv") : ResourceLoaderStr.GetString("BandTypeAverage"), GetBandValuesStr(bandDO, extValue));
                    case ValueTypes.Crest:
                        return string.Format(isEnvelope ? ResourceLoaderStr.GetString("BandTypeCrestEnv") : ResourceLoaderStr.GetString("BandTypeCrest"), GetBandValuesStr(bandDO, extValue));
                    case ValueTypes.Kurtosis:
                        return string.Format(isEnvelope ? ResourceLoaderStr.GetString("BandTypeKurtosisEnv") : ResourceLoaderStr.GetString("BandTypeKurtosis"), GetBandValuesStr(bandDO, extValue));
                    case ValueTypes.Skewness:
                        return string.Format(isEnvelope ? ResourceLoaderStr.GetString("BandTypeSkewnessEnv") : ResourceLoaderStr.GetString("BandTypeSkewness"), GetBandValuesStr(bandDO, extValue));
                    // The modulation-factor band pattern has no envelope variant.
                    case ValueTypes.ModulationFactor:
                        return string.Format(ResourceLoaderStr.GetString("BandTypeModulationFactor"), GetBandValuesStr(bandDO, extValue));
                    case ValueTypes.EquivalentPeak:
                        return string.Format(isEnvelope ? ResourceLoaderStr.GetString("BandTypeEqPeakEnv") : ResourceLoaderStr.GetString("BandTypeEqPeak"), GetBandValuesStr(bandDO, extValue));
                    case ValueTypes.EquivalentPeakPeak:
                        return string.Format(isEnvelope ? ResourceLoaderStr.GetString("BandTypeEqPeakPeak") : ResourceLoaderStr.GetString("BandTypeEqPeakPeak"), GetBandValuesStr(bandDO, extValue));
                    case ValueTypes.WaveRms:
                        return string.Format(isEnvelope ? ResourceLoaderStr.GetString("BandTypeWaveRms") : ResourceLoaderStr.GetString("BandTypeWaveRms"), GetBandValuesStr(bandDO, extValue));
                }
            }
            else if (parameterDO is PRCalcParameterDO)
            {
                PRCalcParameterDO calcParameterDO = (PRCalcParameterDO)parameterDO;
                // Calculated parameters show only a value-type name, with no range arguments;
                // ModulationFactor and any value type not listed fall through to the null at the
                // end.
                switch (calcParameterDO.Properties.ParameterValueType)
                {
                    case ValueTypes.ModulationFactor:
                        break;
                    case ValueTypes.Peak:
                        return string.Format(isEnvelope ? ResourceLoaderStr.GetString("ValueTypePeakEnv") : ResourceLoaderStr.GetString("ValueTypePeak"));
                    case ValueTypes.PeakPeak:
                        return string.Format(isEnvelope ? ResourceLoaderStr.GetString("ValueTypePeakPeakEnv") : ResourceLoaderStr.GetString("ValueTypePeakPeak"));
                    case ValueTypes.Average:
                        return string.Format(isEnvelope ? ResourceLoaderStr.GetString("ValueTypeAverageEnv") : ResourceLoaderStr.GetString("ValueTypeAverage"));
                    case ValueTypes.Crest:
                        return string.Format(isEnvelope ? ResourceLoaderStr.GetString("ValueTypeCrestEnv") : ResourceLoaderStr.GetString("ValueTypeCrest"));
                    case ValueTypes.Kurtosis:
                        return string.Format(isEnvelope ? ResourceLoaderStr.GetString("ValueTypeKurtosisEnv") : ResourceLoaderStr.GetString("ValueTypeKurtosis"));
                    case ValueTypes.Skewness:
                        return string.Format(isEnvelope ? ResourceLoaderStr.GetString("ValueTypeSkewnessEnv") : ResourceLoaderStr.GetString("ValueTypeSkewness"));
                    case ValueTypes.EquivalentPeak:
                        return string.Format(isEnvelope ? ResourceLoaderStr.GetString("ValueTypeEqPeakEnv") : ResourceLoaderStr.GetString("ValueTypeEqPeak"));
                    case ValueTypes.EquivalentPeakPeak:
                        return string.Format(isEnvelope ? ResourceLoaderStr.GetString("ValueTypeEqPeakPeakEnv") : ResourceLoaderStr.GetString("ValueTypeEqPeakPeak"));
                    case ValueTypes.WaveRms:
                        return string.Format(isEnvelope ? ResourceLoaderStr.GetString("ValueTypeWaveRmsEnv") : ResourceLoaderStr.GetString("ValueTypeWaveRms"));
                }
            }
            else if (parameterDO is PRMonitoringFormulaDO)
            {
                // Monitoring formulas show the first formatted line of their formula.
                PRMonitoringFormulaDO formulaDO = (PRMonitoringFormulaDO)parameterDO;
                return DataHelper.GetFirstFormattedLine(formulaDO.Properties.Formula);
            }
            // Reached for unlisted value types and band types, and for parameter kinds other than
            // the three handled above; the cell then stays empty.
            return null;
        }

        /// <summary>
        /// Formats a band's frequency range for the formula patterns, returning an empty string
        /// when the band, its properties or the band type do not fit.
        /// </summary>
        private string GetBandValuesStr(PRBandDO bandDO, DataGridViewExtValue extValue)
        {
            // An empty string, rather than null, keeps string.Format in the callers from placing a
            // null argument.
            if (bandDO == null || bandDO.Properties == null)
                return "";

            BandProperties bandProperties = bandDO.Properties;
            // Remainder and any other band types return an empty string from the end of the
            // method.
            switch (bandProperties.BandType)
            {
                case BandTypes.Absolute:
                    return string.Format(ResourceLoaderStr.GetString("AbsBandValues"),
                        Math.Round(bandProperties.LowBandRange, 2), Math.Round(bandProperties.HighBandRange, 2));
                case BandTypes.Relative:
                    RelBandProperties relBandProperties;
                    if (bandProperties is RelBandProperties)
                    {
                        // A relative band with no rotation source is flagged with the error
                        // background, but its text is still formatted using RotationFormatted.
                        if (string.IsNullOrEmpty(bandDO.Rotation))
                            extValue.BackColor = GridViewData.CellErrorBackColor;
                        // The pattern receives the multiplier, the formatted rotation and the low
                        // and high range, each rounded to two decimals: 10.456 becomes 10.46 and
                        // 1000 stays 1000.
                        relBandProperties = (RelBandProperties)bandProperties;
                        return string.Format(ResourceLoaderStr.GetString("RelBandValues"),
                            Math.Round(relBandProperties.Multiplier, 2), bandDO.RotationFormatted,
                            Math.Round(bandProperties.LowBandRange, 2), Math.Round(bandProperties.HighBandRange, 2));
                    }
                    break;
                // Follows the same steps as Relative, with a percent pattern and explicit double
                // casts before rounding.
                case BandTypes.RelPercent:
                    RelBandProperties relBandProperties1;
                    if (bandProperties is RelBandProperties)
                    {
                        if (string.IsNullOrEmpty(bandDO.Rotation))
                            extValue.BackColor = GridViewData.CellErrorBackColor;
                        relBandProperties1 = (RelBandProperties)bandProperties;
                        return string.Format(ResourceLoaderStr.GetString("RelBandValuesPercent"),
                            Math.Round((double)relBandProperties1.Multiplier, 2), bandDO.RotationFormatted,
                            Math.Round((double)bandProperties.LowBandRange, 2), Math.Round((double)bandProperties.HighBandRange, 2));
                    }   
                    break;
            }
            // Also reached when a relative band's properties are not RelBandProperties.
            return "";
        }

        /// <summary>
        /// Builds the formula column's help: the fixed description, an extra hint for monitoring
        /// formulas, the cell's own displayed text on a new line, and for remainder bands the count
        /// and names of the excluded bands.
        /// </summary>
        private string GetFormulaCellDescription(object rowObject, DataGridViewCell cell)
        {
            string desc = ResourceLoaderStr.GetString("ColParDescCalcFormula");
            PRParameterDO parameterDO = rowObject as PRParameterDO;
            // Rows that are not parameters get only the fixed description.
            if (parameterDO == null)
                return desc;

            if (parameterDO is PRMonitoringFormulaDO)
                desc += " " + ResourceLoaderStr.GetString("ColParNameCalcFormulaAddHelp");

            // Runs the parameter cell-value overload on fresh args to get exactly the text the
            // cell displays; any error colour it sets lands on a throwaway value.
            DataGridViewCellValueEventArgs args = new DataGridViewCellValueEventArgs(cell.ColumnIndex, cell.RowIndex);
            dataGridView_CellValueNeeded(parameterDO, args);
            if (args.Value is DataGridViewExtValue)
            {
                DataGridViewExtValue extValue = (DataGridViewExtValue)args.Value;
                if (extValue.ViewValue != null)
                desc += "\r\n" + extValue.ViewValue.ToString();
            }

            if (parameterDO is PRBandDO)
            {
                PRBandDO bandDO = (PRBandDO)parameterDO;
                if (bandDO.Properties != null && bandDO.Properties.BandType == BandTypes.Remainder)
                {
                    // The excluded bands are looked up among the siblings of the owning signal,
                    // which is fetched with the third argument set to true.
                    PRParametersDO signalDO = m_Data.GetDataItem(IndexerDO.PRDataType.Parameters, cell.RowIndex, true) as PRParametersDO;
                    int count = 0;
                    string excludedBandsList = "";
                    // A missing signal, item list or order-number list leaves the count at 0, and
                    // "0" is still reported.
                    if (signalDO != null && signalDO.Items != null && bandDO.RelBandOrderNumbers != null)
                    {
                        List<PRParameterDO> excludedBandsArr = new List<PRParameterDO>();
                        foreach (PRParameterDO parameterDO1 in signalDO.Items)
                        {
                            if (parameterDO1 != null && parameterDO1.ParameterProps != null)
                            {
                                // Each sibling is matched against every related order number, so
                                // an order number listed twice adds and counts that band twice;
                                // the names follow the signal's item order, not the order-number
                                // list.
                                foreach (int orderNumber in bandDO.RelBandOrderNumbers)
                                    if (parameterDO1.ParameterProps.OrderNumer == orderNumber)
                                        excludedBandsArr.Add(parameterDO1);
                            }
                        }
                        foreach (PRParameterDO parameterDO1 in excludedBandsArr)
                        {
                            if (!string.IsNullOrEmpty(excludedBandsList)) excludedBandsList += "; ";
                            excludedBandsList += "\"" + parameterDO1.ParameterProps.Name + "\"";
                        }
                        // For example, related numbers {2, 5} and siblings "B" with number 2 and
                        // "C" with number 5 give a count of 2 and the list "B"; "C" with each name
                        // in quotes.
                        count = excludedBandsArr.Count;
                    }
                    // The localized pattern receives the count; the list of names is appended only
                    // when the count is above zero.
                    desc += "\r\n" + string.Format(ResourceLoaderStr.GetString("RemBandExludedBands"), count);
                    if (count > 0)
                        desc += ": " + excludedBandsList;
                }
            }
            return desc;
        }

        /// <summary>
        /// Toggles a row through m_Data and resizes the grid by the returned difference in row
        /// count, refusing a second toggle within one system double-click interval.
        /// </summary>
        private void ExpandRow(int columnIndex, int rowIndex)
        {
            // The current cell moves even when the throttle below rejects the toggle, so the help
            // text still follows the click.
            dataGridView.CurrentCell = dataGridView[columnIndex, rowIndex];
            // With a double-click time of 500 ms, a second toggle 300 ms after the first is
            // ignored, and one 600 ms later is accepted.
            TimeSpan deltaTime = DateTime.Now - m_LastExpandRowTime;
            if (deltaTime.TotalMilliseconds < SystemInformation.DoubleClickTime)
                return;
            m_LastExpandRowTime = DateTime.Now;
            // The returned delta is signed and is added to RowCount: 4 turns 10 rows into 14, and
            // -4 turns them back into 10.
            int deltaRows = m_Data.ExpandDataItem(IndexerDO.PRDataType.Parameters, rowIndex);
            if (deltaRows != 0)
            {
                // The grid is virtual, so changing RowCount only resizes it; the invalidation then
                // asks for every visible cell again, because rows below the toggled one now map to
                // other objects.
                dataGridView.RowCount += deltaRows;
                dataGridView.Invalidate();
                // A change in row count counts as a layout change, so listeners that copy the
                // layout can follow it.
                if (ChangeLayout != null && !m_DisableChangeLayout)
                    ChangeLayout(this, new EventArgs());
            }
        }
        #endregion

        #region Convert helpers        
        /// <summary>
        /// Maps the public column identifiers to internal indexes; ExpandLevel and UnitType have no
        /// public counterpart.
        /// </summary>
        private Columns ExtColumnToIntColumn(PRColumns column)
        {
            switch (column)
            {
                case PRColumns.ParamCtrlParameter:
                    return Columns.CtrlParameter;
                case PRColumns.ParamCalcFormula:
                    return Columns.CalcFormula;
                case PRColumns.ParamCalculated:
                    return Columns.Calculated;
                case PRColumns.ParamThrsLA:
                    return Columns.ThrsLA;
                case PRColumns.ParamThrsLW:
                    return Columns.ThrsLW;
                case PRColumns.ParamThrsHW:
                    return Columns.ThrsHW;
                case PRColumns.ParamThrsHA:
                    return Columns.ThrsHA;
                case PRColumns.ParamThrsD:
                    return Columns.ThrsD;
                case PRColumns.ParamThrsS:
                    return Columns.ThrsS;
                case PRColumns.ParamThrsT:
                    return Columns.ThrsT;
                // Any PRColumns value not mapped above throws, so callers can only size or hide
                // the ten mapped columns.
                default:
                    throw new InvalidEnumArgumentException();
            }
        }

        /// <summary>
        /// Returns the Properties of the first region in list order whose type matches, skipping
        /// null regions and regions without properties; a null list or no match gives null.
        /// </summary>
        public static ParamRegionProperties GetThrsByType(List<PRParamRegionDO> paramRegions, ParamRegionTypes type)
        {
            if (paramRegions != null)
                foreach (PRParamRegionDO paramRegionDO in paramRegions)
                    if (paramRegionDO != null && paramRegionDO.Properties != null && paramRegionDO.Properties.ParamRegionType == type)
                        return paramRegionDO.Properties;
            return null;
        }
        #endregion
    }
}
