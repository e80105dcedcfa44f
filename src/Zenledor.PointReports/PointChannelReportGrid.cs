/*
 * Shows a read-only, virtual-mode grid of a machine, element, point and signal hierarchy, fetching
 * each row's object from the shared GridViewData by row index whenever the grid asks for a cell
 * value. Each row type has its own CellValueNeeded overload. A click on an expand button, or a
 * double click elsewhere in a cell, goes through ExpandRow, which asks the data object to expand
 * or collapse and then grows or shrinks RowCount by the returned delta. Layout can be captured
 * with GetLayout and applied with SetLayout, and column widths are written to and read from XML
 * with GetConfig and SetConfig. The m_DisableChangeLayout flag is raised around changes made
 * through those methods, so they do not fire ChangeLayout, while user width changes, horizontal
 * scrolls and expansions do. A bottom label shows help for the current cell, and a tooltip shows
 * multiline point comments.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Zenledor.DomainObjects;

namespace Zenledor.PointReports
{
    internal partial class PointChannelReportGrid : UserControl
    {

        /// <summary>
        /// A snapshot of the grid's layout that GetLayout fills and SetLayout applies. The
        /// constructor keeps the arrays it is given rather than copying them, so later changes to
        /// those arrays by the caller show through the getters.
        /// </summary>
        internal class LayoutData : EventArgs
        {
            /// <summary>
            /// Indexed by grid column position, which is the Columns enum value. GetLayout sizes it
            /// to dataGridView.ColumnCount.
            /// </summary>
            private bool[] m_ColumnsVisible;
            public bool[] ColumnsVisible
            {
                get { return m_ColumnsVisible; }
            }

            /// <summary>
            /// Column widths in pixels, indexed the same way as ColumnsVisible.
            /// </summary>
            private int[] m_ColumnsWitdh;
            public int[] ColumnsWitdh
            {
                get { return m_ColumnsWitdh; }
            }

            /// <summary>
            /// The grid's HorizontalScrollingOffset in pixels at capture time.
            /// </summary>
            private int m_HorizontalScrollOffset;
            public int HorizontalScrollOffset
            {
                get { return m_HorizontalScrollOffset; }
            }

            /// <summary>
            /// SetLayout assigns this straight to the grid's RowCount, so it only makes sense
            /// against data whose rows are expanded the same way.
            /// </summary>
            private int m_RowCount;
            public int RowCount
            {
                get { return m_RowCount; }
            }

            public LayoutData(bool[] columnsVisible, int[] columnsWitdh, int horizontalScrollOffset, int rowCount)
            {
                m_ColumnsVisible = columnsVisible;
                m_ColumnsWitdh = columnsWitdh;
                m_HorizontalScrollOffset = horizontalScrollOffset;
                m_RowCount = rowCount;
            }
        }


        /// <summary>
        /// Enum values are used directly as grid column indexes, because the constructor adds the
        /// columns in exactly this order. Member names are written to XML by GetConfig, parsed back
        /// by SetConfig and used to build resource keys, so renaming or reordering members changes
        /// saved configs and string lookups. The loops from EnvelopePeak to Synchronization rely on
        /// these members being contiguous and last.
        /// </summary>
        private enum Columns
        {
            /// <summary>
            /// Column 0 holds the tree column; it gets MinimumWidth 2 in the constructor and has no
            /// PRColumns counterpart, so it cannot be resized or hidden through SetColumnsWidh or
            /// ShowHideColumns.
            /// </summary>
            ExpandLevel = 0,
            MeasureType,
            Channels,
            UnitType,
            Samples,
            LowFreq,
            HighFreq,
            Additional,
            SyncType,
            SpectrumProps,
            EnvelopePeak,
            EnvelopePeakNumber,
            EnvelopeRMS,
            Tacho,
            Direct,
            EnvelopeWaveformBuffering,
            EnvelopeWindowing,
            WaveWindowing,
            Synchronization,
        }

        //**************************************************************************

        private GridViewData m_Data;
        /// <summary>
        /// Set to true around code-driven layout changes so that ColumnWidthChanged, Scroll and
        /// ExpandRow do not raise ChangeLayout. It is a plain flag, not a count: every method that
        /// sets it puts it back to false on exit.
        /// </summary>
        private bool m_DisableChangeLayout;

        //**************************************************************************

        public event EventHandler ChangeLayout;

        //**************************************************************************

        public PointChannelReportGrid(GridViewData data)
        {
            // m_Data is stored before InitializeComponent wires the grid handlers, so it is
            // already in place if any of them run.
            m_Data = data;
            InitializeComponent();

            // After InitializeComponent the grid's Parent is this control, so the empty area below
            // the rows takes the control's own back color.
            dataGridView.BackgroundColor = dataGridView.Parent.BackColor;
            dataGridView.DefaultCellStyle.BackColor = GridViewData.CellDefaultBackColor;

            // Columns are appended in Columns enum order with widths in pixels; position 0 is the
            // tree column, and its minimum of 2 lets it be narrowed almost completely.
            DataGridViewTextBoxExtColumn textColExpandLev = dataGridView.AddTextColumn(60);
            textColExpandLev.MinimumWidth = 2;
            dataGridView.AddTextColumn(90);
            dataGridView.AddTextColumn(100);
            dataGridView.AddTextColumn(60);
            dataGridView.AddTextColumn(60);
            dataGridView.AddTextColumn(55);
            dataGridView.AddTextColumn(55);
            dataGridView.AddTextColumn(180);
            dataGridView.AddTextColumn(130);
            dataGridView.AddTextColumn(180);
            // Adds the nine columns EnvelopePeak (10) through Synchronization (18) at 60 pixels
            // each, giving 19 columns in total.
            for (int i = (int)Columns.EnvelopePeak; i <= (int)Columns.Synchronization; i++)
                dataGridView.AddTextColumn(60);

            dataGridView.BackgroundColor = dataGridView.Parent.BackColor;

            // Must run after all columns exist, because it indexes them by Columns value.
            UpdateLanguageStrings();

            //----------------------------------------
            labelColumnHelpText.Text = null;
        }

        //**************************************************************************

        private void UpdateLanguageStrings()
        {
            // The ExpandLevel column gets no name from resources; the others each read a
            // "ColChName" key.
            dataGridView.Columns[(int)Columns.MeasureType].Name = ResourceLoaderStr.GetString("ColChNameMeasureType");
            dataGridView.Columns[(int)Columns.Channels].Name = ResourceLoaderStr.GetString("ColChNameChannels");
            dataGridView.Columns[(int)Columns.UnitType].Name = ResourceLoaderStr.GetString("ColChNameUnitType");
            dataGridView.Columns[(int)Columns.Samples].Name = ResourceLoaderStr.GetString("ColChNameSamples");
            dataGridView.Columns[(int)Columns.LowFreq].Name = ResourceLoaderStr.GetString("ColChNameLowFreq");
            dataGridView.Columns[(int)Columns.HighFreq].Name = ResourceLoaderStr.GetString("ColChNameHighFreq");
            dataGridView.Columns[(int)Columns.Additional].Name = ResourceLoaderStr.GetString("ColChNameAdd");
            dataGridView.Columns[(int)Columns.SyncType].Name = ResourceLoaderStr.GetString("ColChNameSyncType");
            dataGridView.Columns[(int)Columns.SpectrumProps].Name = ResourceLoaderStr.GetString("ColChNameSpectrumProps");
            // The key is built from the enum member name, so for example i = 13 gives
            // "ColChNameTacho".
            for (int i = (int)Columns.EnvelopePeak; i <= (int)Columns.Synchronization; i++)
                dataGridView.Columns[i].Name = ResourceLoaderStr.GetString("ColChName" + ((Columns)i).ToString());
        }

        //**************************************************************************

        public void SetColumnsWidh(PRColumns columns, int width)
        {
            // Keeps the resulting ColumnWidthChanged event from raising ChangeLayout.
            m_DisableChangeLayout = true;
            // ExtColumnToIntColumn throws InvalidEnumArgumentException for any PRColumns value it
            // does not map.
            dataGridView.Columns[(int)ExtColumnToIntColumn(columns)].Width = width;
            m_DisableChangeLayout = false;
        }

        //**************************************************************************

        public void ShowHideColumns(PRColumns columns, bool show)
        {
            // Same suppression as SetColumnsWidh, here for a visibility change.
            m_DisableChangeLayout = true;
            dataGridView.Columns[(int)ExtColumnToIntColumn(columns)].Visible = show;
            m_DisableChangeLayout = false;
        }

        //**************************************************************************

        public void SetDescriptionHeight(int height)
        {
            // Zero or a negative height hides the description panel entirely, and the grid, docked
            // Fill, takes over the freed space.
            if (height <= 0)
            {
                panelDesc.Visible = false;
            }
            else
            {
                panelDesc.Height = height;
                panelDesc.Visible = true;
            }

            // Passes false so only the grid's own Refresh overload runs, and this control itself
            // is not repainted.
            Refresh(false);
        }

        //**************************************************************************

        public LayoutData GetLayout()
        {
            // Both arrays cover every column, including hidden ones, so SetLayout can restore all
            // of them by index.
            bool[] columnsVisible = new bool[dataGridView.ColumnCount];
            int[] columnsWitdh = new int[dataGridView.ColumnCount];
            for (int i = 0; i < dataGridView.ColumnCount; i++)
            {
                columnsVisible[i] = dataGridView.Columns[i].Visible;
                columnsWitdh[i] = dataGridView.Columns[i].Width;
            }
            // The scroll offset and row count are captured alongside the columns, so a paired grid
            // can be brought to the same position.
            return new LayoutData(columnsVisible, columnsWitdh, dataGridView.HorizontalScrollingOffset, dataGridView.RowCount);
        }

        //**************************************************************************

        public void SetLayout(LayoutData data)
        {
            // The incoming arrays must hold at least ColumnCount entries, or the loop below throws
            // IndexOutOfRangeException.
            m_DisableChangeLayout = true;
            for (int i = 0; i < dataGridView.ColumnCount; i++)
            {
                // Assigns only on a difference, avoiding needless column relayout and repaint.
                if (dataGridView.Columns[i].Visible != data.ColumnsVisible[i])
                {
                    dataGridView.Columns[i].Visible = data.ColumnsVisible[i];
                }

                if (dataGridView.Columns[i].Width != data.ColumnsWitdh[i])
                {
                    dataGridView.Columns[i].Width = data.ColumnsWitdh[i];
                }
            }

            // Applied after widths and visibility and before the offset, since columns decide the
            // horizontal scroll range that the offset must fit into.
            dataGridView.RowCount = data.RowCount;

            if (dataGridView.HorizontalScrollingOffset != data.HorizontalScrollOffset)
            {
                dataGridView.HorizontalScrollingOffset = data.HorizontalScrollOffset;
                // Update paints the invalidated area immediately rather than waiting for the
                // message loop, so the scrolled view shows at once.
                dataGridView.Update();
            }

            m_DisableChangeLayout = false;
        }

        //**************************************************************************

        public void Refresh(bool paint)
        {
            // With paint true, Control.Refresh repaints this control and its children before the
            // grid's own Refresh(bool) overload runs; with false, only the grid overload is
            // called.
            if (paint)
            {
                base.Refresh();
            }
            dataGridView.Refresh(paint);
        }

        //**************************************************************************

        public int RowCount
        {
            get
            {
                return dataGridView.RowCount;
            }
            set
            {
                // In virtual mode this only changes how many rows the grid asks values for; the
                // data itself lives in m_Data.
                dataGridView.RowCount = value;
                if (dataGridView.RowCount > 0)
                {
                    // Moving the current cell to the first cell raises CurrentCellChanged, which
                    // refreshes the help label for the new first row.
                    dataGridView.CurrentCell = dataGridView[0, 0];
                }
                this.Invalidate();
            }
        }

        //**************************************************************************

        public void SetConfig(XMLConfigHelper cfg)
        {
            // Only widths are restored; visibility is not saved by GetConfig and not read here.
            // Changes are made with ChangeLayout suppressed.
            m_DisableChangeLayout = true;

            XmlNode node = cfg.GetNodeByName(cfg.DocumentElement.ChildNodes, "Columns", 0);
            if (node != null)
            {
                for (int i = 0; i < node.ChildNodes.Count; i++)
                {
                    // Fetches the i-th "Column" child. The loop bound is the count of all child
                    // nodes under "Columns", which matches what GetConfig writes.
                    XmlNode node2 = cfg.GetNodeByName(node.ChildNodes, "Column", i);
                    string name;
                    if (cfg.GetNodeValue(node2, "Name", out name))
                    {
                        try
                        {
                            // Enum.Parse here is case-sensitive: "Tacho" gives 13, while "tacho"
                            // throws and is skipped by the catch. A numeric string such as "25"
                            // parses but then fails on the column index, which is also caught, so
                            // one bad entry never stops the rest.
                            Columns column = (Columns)Enum.Parse(typeof(Columns), name);

                            int width;
                            if (cfg.GetNodeValue(node2, "Width", out width))
                            {
                                dataGridView.Columns[(int)column].Width = width;
                            }
                        }
                        catch (Exception)
                        {
                            //do nothing - invalid column but ignore.
                        }
                    }
                }
            }

            m_DisableChangeLayout = false;
        }

        //**************************************************************************

        public void GetConfig(XMLConfigHelper cfg)
        {
            // Writes one Column node per Columns member, using the member index as the grid column
            // and the member name as Name, which is exactly what SetConfig parses back.
            XmlNode node = cfg.AppendNode(cfg.DocumentElement, "Columns");
            int columnCount = Enum.GetValues(typeof(Columns)).Length;
            for (int i = 0; i < columnCount; i++)
            {
                XmlNode node2 = cfg.AppendNode(node, "Column");
                cfg.SetNodeValue(node2, "Name", ((Columns)i).ToString());
                cfg.SetNodeValue(node2, "Width", dataGridView.Columns[i].Width);

            }

        }

        //**************************************************************************

        private void dataGridView_Scroll(object sender, ScrollEventArgs e)
        {
            // Only horizontal scrolling changes shared layout; vertical scrolling never raises
            // ChangeLayout.
            if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
            {
                if (ChangeLayout != null && !m_DisableChangeLayout)
                {
                    if (dataGridView.CurrentRow != null)
                    {
                        dataGridView.InvalidateRow(dataGridView.CurrentRow.Index); //header refresh
                    }

                    // Paints the invalidated row before listeners react to the event.
                    dataGridView.Update();
                    // The event carries empty args, so listeners must call GetLayout to read the
                    // new state.
                    ChangeLayout(this, new EventArgs());
                }
            }
        }

        //**************************************************************************

        private void dataGridView_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells report index -1, and such positions, along with anything out of range,
            // just hide the tooltip.
            int rowIndex = e.RowIndex;
            int columnIndex = e.ColumnIndex;

            if (rowIndex < 0 || rowIndex >= dataGridView.Rows.Count ||
                columnIndex < 0 || columnIndex >= dataGridView.Columns.Count)
            {
                toolTip.Hide(dataGridView);
                return;
            }

            object dataItem = m_Data.GetDataItem(IndexerDO.PRDataType.Channels, e.RowIndex, false);

            string descr = null;

            PRPointDO pointDO = dataItem as PRPointDO;
            if (pointDO != null)
            {
                // Only points whose comments IsMultiline accepts get a tooltip; for any point with
                // comments, the cell text already shows one line from them (see the PRPointDO
                // overload).
                if (pointDO != null &&
                    pointDO.Properties != null &&
                    DataHelper.IsMultiline(pointDO.Properties.Comments))
                {
                    descr = pointDO.Properties.Comments;
                }
            }

            if (!string.IsNullOrEmpty(descr))
            {
                // The tooltip is anchored to the row's column 0 cell whatever column is hovered.
                // Offsetting the rectangle by the cell size moves its Location to the cell's
                // bottom-right corner; for example, a cell at (0, 40) sized 60x22 gives (60, 62).
                DataGridViewCell cell = dataGridView.Rows[rowIndex].Cells[0];
                Rectangle displayRect = dataGridView.GetCellDisplayRectangle(cell.ColumnIndex, cell.RowIndex, false);
                Size cellSize = cell.Size;
                displayRect.Offset(new Point(cellSize.Width, cell.Size.Height));

                // Tag records the item shown, so CellMouseLeave can tell whether the pointer is
                // only moving between cells of the same row.
                toolTip.Tag = dataItem;
                toolTip.Show(descr, dataGridView, displayRect.Location);
            }
            else
            {
                toolTip.Hide(dataGridView);
            }
        }

        //**************************************************************************

        private void dataGridView_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            object dataItem = m_Data.GetDataItem(IndexerDO.PRDataType.Channels, e.RowIndex, false);
            // Compares references. Leaving a cell of the row whose comment is shown keeps the
            // tooltip; leaving any other row hides it, and the next CellMouseEnter shows a new one
            // if needed.
            if (toolTip.Tag != dataItem)
            {
                toolTip.Hide(dataGridView);
            }
        }

        //**************************************************************************

        private void dataGridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            // Dispatches on the row object's runtime type. Any other type, or null, leaves e.Value
            // unset, so the cell shows nothing.
            object dataItem = m_Data.GetDataItem(IndexerDO.PRDataType.Channels, e.RowIndex, false);

            if (dataItem is PRMachineDO)
            {
                dataGridView_CellValueNeeded(dataItem as PRMachineDO, e);
            }
            else if (dataItem is PRElementDO)
            {
                dataGridView_CellValueNeeded(dataItem as PRElementDO, e);
            }
            else if (dataItem is PRPointDO)
            {
                dataGridView_CellValueNeeded(dataItem as PRPointDO, e);
            }
            else if (dataItem is PRSignalDO)
            {
                dataGridView_CellValueNeeded(dataItem as PRSignalDO, e);
            }
        }

        //**************************************************************************

        private void dataGridView_CellValueNeeded(PRMachineDO dataObject, DataGridViewCellValueEventArgs e)
        {
            // The column index is not consulted, so every column of a machine row receives a value
            // built the same way. e.Value is assigned first and then the same object is filled in.
            DataGridViewExtValue value = new DataGridViewExtValue();
            e.Value = value;
            value.BackColor = GridViewData.ExpandedRowBackColor;

            if (dataObject != null)
            {
                // Expand levels are relative to BaseExpandableLevel: machine 0, element 1, point
                // 2, minus the base. With a base of 1, these give -1, 0 and 1.
                value.ExpandLevel = -m_Data.BaseExpandableLevel;
                value.Expanded = dataObject.Expanded;
                value.ViewValue = dataObject.VisibleName;
                // Image slots used by this grid are 0 for machines, 1 for elements, 2 for points,
                // 4 for waves and 5 for envelopes.
                value.Picture = m_Data.Images[0];
            }
        }

        //**************************************************************************

        private void dataGridView_CellValueNeeded(PRElementDO dataObject, DataGridViewCellValueEventArgs e)
        {
            DataGridViewExtValue value = new DataGridViewExtValue();
            e.Value = value;
            value.BackColor = GridViewData.ExpandedRowBackColor;

            if (dataObject != null)
            {
                value.ExpandLevel = 1 - m_Data.BaseExpandableLevel;
                value.Expanded = dataObject.Expanded;

                string descr = null;
                // descr starts as null, and += with null yields just the loaded string, so descr
                // is either null or that one text.
                if (dataObject.ModelProperties != null && dataObject.ModelProperties.IsSameMeasures)
                {
                    descr += ResourceLoaderStr.GetString("ElementModelIsSameMeasures");
                }

                if (!string.IsNullOrEmpty(descr))
                {
                    // For example, a VisibleName of "Pump" becomes "Pump [text]", where text is
                    // the loaded resource string.
                    value.ViewValue = string.Format("{0} [{1}]", dataObject.VisibleName, descr);
                }
                else
                {
                    value.ViewValue = dataObject.VisibleName;
                }
                value.Picture = m_Data.Images[1];
            }
        }

        //**************************************************************************

        private void dataGridView_CellValueNeeded(PRPointDO dataObject, DataGridViewCellValueEventArgs e)
        {
            DataGridViewExtValue value = new DataGridViewExtValue();
            e.Value = value;
            // The back color is set even when Properties is null; in that case ViewValue and
            // Picture stay unset.
            value.BackColor = GridViewData.ExpandedRowBackColor;

            if (dataObject != null)
            {
                value.ExpandLevel = 2 - m_Data.BaseExpandableLevel;
                value.Expanded = dataObject.Expanded;
                if (dataObject.Properties != null)
                {
                    string name = null;
                    // The name is built by appending to null, which C# treats as empty. With
                    // Number 3, Name "Fan", Suffix "A" and non-empty comments, the result is "3.
                    // Fan [A] {line}", where line is whatever GetFirstFormattedLine returns; the
                    // doubled braces in the format produce literal braces.
                    if (dataObject.MachinePointProps != null)
                    {
                        name += string.Format("{0}. ", dataObject.MachinePointProps.Number);
                    }
                    name += dataObject.Properties.Name;
                    // The suffix bracket is always appended, so an empty Suffix shows as " []".
                    name += string.Format(" [{0}]", dataObject.Properties.Suffix);
                    if (!string.IsNullOrEmpty(dataObject.Properties.Comments))
                    {
                        name += string.Format(" {{{0}}}", DataHelper.GetFirstFormattedLine(dataObject.Properties.Comments));
                    }

                    value.ViewValue = name;
                    value.Picture = m_Data.Images[2];
                }
            }
        }

        //**************************************************************************

        private void dataGridView_CellValueNeeded(PRSignalDO dataObject, DataGridViewCellValueEventArgs e)
        {
            // Unlike the other row types, signal rows vary by column. No back color, expand level
            // or expanded state is set, so these rows keep the default cell look.
            DataGridViewExtValue value = new DataGridViewExtValue();
            e.Value = value;

            // Built once per call; the columns that need it check it with
            // SignalProps.IsNullOrEmpty before reading it.
            SignalProps signalProps = new SignalProps(dataObject);

            // ExpandLevel and the columns from EnvelopePeak onward have no case, so their cells
            // get an empty value object.
            switch ((Columns)e.ColumnIndex)
            {
                case Columns.MeasureType:
                    // Signal types other than waves and envelopes leave this cell empty.
                    if (dataObject is PRWaveDO)
                    {
                        value.ViewValue = ResourceLoaderStr.GetString("Waves");
                        value.Picture = m_Data.Images[4];
                    }
                    else if (dataObject is PREnvelopeDO)
                    {
                        value.ViewValue = ResourceLoaderStr.GetString("Envelopes");
                        value.Picture = m_Data.Images[5];
                    }
                    break;

                case Columns.Channels:
                    value.ViewValue = GetSignalChannelsStr(dataObject);
                    break;

                case Columns.UnitType:
                    if (!SignalProps.IsNullOrEmpty(signalProps))
                    {
                        value.ViewValue = DataHelper.GetShortNameFromDictionary(m_Data.UnitsDictionary, (int)signalProps.Signal.UnitType);
                    }
                    break;

                case Columns.Samples:
                    if (!SignalProps.IsNullOrEmpty(signalProps))
                    {
                        value.ViewValue = signalProps.Samples.ToString();
                    }
                    break;

                case Columns.LowFreq:
                    if (!SignalProps.IsNullOrEmpty(signalProps))
                    {
                        value.ViewValue = signalProps.LowFrequency.ToString();
                    }
                    break;

                case Columns.HighFreq:
                    if (!SignalProps.IsNullOrEmpty(signalProps))
                    {
                        value.ViewValue = signalProps.HighFrequency.ToString();
                    }
                    break;

                case Columns.Additional:
                    // Waves show their averaging only when more than one average is taken; with
                    // AverageNumber 1 the cell stays empty.
                    PRWaveDO waveDO = dataObject as PRWaveDO;
                    if (waveDO != null &&
                        waveDO.Properties != null &&
                        waveDO.Properties.AverageNumber > 1)
                    {
                        value.ViewValue = string.Format(ResourceLoaderStr.GetString("WaveAverageTemplate"),
                            waveDO.Properties.AverageNumber, DataHelper.GetShortNameFromDictionary(m_Data.AverageTypesDictionary, (int)waveDO.Properties.AverageType));
                    }

                    // This check is independent of the wave check above, and since it runs second,
                    // its text would be the one kept if both matched.
                    PREnvelopeDO envelopeDO = dataObject as PREnvelopeDO;
                    if(envelopeDO != null &&
                        envelopeDO.Properties != null &&
                        envelopeDO.Properties.FiltersCount >0)
                    {
                        // Only the first filter's band is shown, even when FiltersCount is greater
                        // than 1.
                        PassBand passBand = envelopeDO.Properties.GetFilter(0);
                        value.ViewValue = string.Format(ResourceLoaderStr.GetString("EnvelopeFilterTemplate"),
                             passBand.LowFrequency,passBand.HighFrequency);
                    }


                    break;

                case Columns.SyncType:
                    if (!SignalProps.IsNullOrEmpty(signalProps))
                    {
                        value.ViewValue = DataHelper.GetShortNameFromDictionary(m_Data.SyncTypesDictionary, (int)signalProps.AverageSyncType);
                    }
                    break;

                case Columns.SpectrumProps:
                    if (!SignalProps.IsNullOrEmpty(signalProps))
                    {
                        // The main template always carries the window type and line count; the
                        // averaging part is added after ", " only when AverageNumber is above 1.
                        SpectrumProps spectrumProps = new SpectrumProps(signalProps.Spectrum);
                        if (!SpectrumProps.IsNullOrEmpty(spectrumProps))
                        {
                            string windowTypeString = DataHelper.GetShortNameFromDictionary(m_Data.WindowTypesDictionary, (int)spectrumProps.WindowType);
                            string propsString = string.Format(ResourceLoaderStr.GetString("SpectrumPropsTemplateMain"), windowTypeString, spectrumProps.Lines);
                            if (spectrumProps.AverageNumber > 1)
                            {
                                string averageTypeString = DataHelper.GetShortNameFromDictionary(m_Data.AverageTypesDictionary, (int)spectrumProps.AverageType);
                                propsString += ", " + string.Format(ResourceLoaderStr.GetString("SpectrumPropsTemplateAdd"), averageTypeString, spectrumProps.AverageNumber, spectrumProps.OverlapValue);
                            }

                            value.ViewValue = propsString;
                        }
                    }
                    break;
            }
        }

        //**************************************************************************

        private void dataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Negative indexes mean a header cell, which has no expand button.
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
            {
                return;
            }

            DataGridViewTextBoxExtCell extCell = dataGridView[e.ColumnIndex, e.RowIndex] as DataGridViewTextBoxExtCell;
            if (extCell == null)
            {
                return;
            }

            // A single left press expands only on the expand button itself; presses elsewhere wait
            // for a double click.
            if (e.Button == MouseButtons.Left && extCell.PointIsOnExpandButton(e.Location))
            {
                ExpandRow(e.ColumnIndex, e.RowIndex);
            }
        }

        //**************************************************************************

        private void dataGridView_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
            {
                return;
            }

            DataGridViewTextBoxExtCell extCell = dataGridView[e.ColumnIndex, e.RowIndex] as DataGridViewTextBoxExtCell;
            if (extCell == null)
            {
                return;
            }

            // Moves the last expand time back by one double-click interval so the throttle in
            // ExpandRow lets the next call through. A double click on the button toggles once: the
            // first press expands, the second falls inside the throttle window and is ignored, and
            // this handler skips button hits.
            m_LastExpandRowTime = DateTime.Now.AddMilliseconds(-SystemInformation.DoubleClickTime);
            if (!extCell.PointIsOnExpandButton(e.Location))
            {
                ExpandRow(e.ColumnIndex, e.RowIndex);
            }
        }

        //**************************************************************************

        DateTime m_LastExpandRowTime = DateTime.Now;

        //**************************************************************************

        private void dataGridView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            // Only width changes made outside SetColumnsWidh, SetLayout and SetConfig reach
            // listeners.
            if (ChangeLayout != null && !m_DisableChangeLayout)
            {
                ChangeLayout(this, new EventArgs());
            }
        }

        //**************************************************************************

        private void dataGridView_CurrentCellChanged(object sender, EventArgs e)
        {
            // Machine, element and point rows get one text per row type whatever the column;
            // signal and other rows get a text per column. Columns past SpectrumProps leave descr
            // null, which clears the label.
            if (dataGridView.CurrentCell != null)
            {
                string descr = null;
                object dataItem = m_Data.GetDataItem(IndexerDO.PRDataType.Channels, dataGridView.CurrentCell.RowIndex, false);

                if (dataItem is PRMachineDO)
                {
                    descr = ResourceLoaderStr.GetString("RowChDescMachine");
                }
                else if (dataItem is PRElementDO)
                {
                    descr = ResourceLoaderStr.GetString("RowChDescElement");
                }
                else if (dataItem is PRPointDO)
                {
                    descr = ResourceLoaderStr.GetString("RowChDescPoint");
                }
                else
                {
                    switch ((Columns)dataGridView.CurrentCell.ColumnIndex)
                    {
                        case Columns.MeasureType:
                            descr = ResourceLoaderStr.GetString("ColChDescMeasureType");
                            break;

                        case Columns.Channels:
                            descr = ResourceLoaderStr.GetString("ColChDescChannels");
                            break;

                        case Columns.UnitType:
                            descr = ResourceLoaderStr.GetString("ColChDescUnitType");
                            break;

                        case Columns.Samples:
                            descr = ResourceLoaderStr.GetString("ColChDescSamples");
                            break;

                        case Columns.LowFreq:
                            descr = ResourceLoaderStr.GetString("ColChDescLowFreq");
                            break;

                        case Columns.HighFreq:
                            descr = ResourceLoaderStr.GetString("ColChDescHighFreq");
                            break;

                        case Columns.Additional:
                            descr = ResourceLoaderStr.GetString("ColChDescAdd");
                            break;

                        case Columns.SyncType:
                            descr = ResourceLoaderStr.GetString("ColChDescSyncType");
                            break;

                        case Columns.SpectrumProps:
                            // This case is the only one that also adds the cell's own content.
                            descr = GetSpectrumPropsCellDescription(dataItem, dataGridView.CurrentCell);
                            break;
                    }
                }

                labelColumnHelpText.Text = descr;
            }
            else
            {
                labelColumnHelpText.Text = null;
            }
        }

        //**************************************************************************

        private string GetSignalChannelsStr(PRSignalDO signalDO)
        {
            // The two strings are filled by AddChannelStr and formatted as "directions [angles]";
            // with no usable channels, both stay null and the result is " []".
            if (signalDO == null || signalDO.Channels == null)
            {
                return null;
            }

            int i = 0;

            string dirStr = null;
            string angleStr = null;

            // The first two channels are treated as a synchronized pair only when both share the
            // same SyncroId other than -1; they are joined by "-" and skipped by the loop below.
            if (signalDO.Channels.Count >= 2)
            {
                PRChannelDO channelDO1 = signalDO.Channels[0];
                PRChannelDO channelDO2 = signalDO.Channels[1];
                if (channelDO1 != null && channelDO1.Properties != null && channelDO1.Properties.SyncroId != -1 &&
                    channelDO2 != null && channelDO2.Properties != null && channelDO1.Properties.SyncroId == channelDO2.Properties.SyncroId)
                {
                    AddChannelStr(channelDO1.Properties, "-", ref dirStr, ref angleStr);
                    AddChannelStr(channelDO2.Properties, "-", ref dirStr, ref angleStr);
                    i += 2;
                }
            }

            // Only unsynchronized channels (SyncroId -1) are added after the pair, joined by ",".
            // With a pair of short names X and Y at angles 0 and 90, then a third channel Z whose
            // direction is None, the result is "X-Y,Z [0°-90°,-]".
            for (; i < signalDO.Channels.Count; i++)
            {
                PRChannelDO channelDO = signalDO.Channels[i];
                if (channelDO != null && channelDO.Properties != null && channelDO.Properties.SyncroId == -1)
                {
                    AddChannelStr(channelDO.Properties, ",", ref dirStr, ref angleStr);
                }
            }

            return string.Format("{0} [{1}]", dirStr, angleStr);
        }

        //**************************************************************************

        private void AddChannelStr(ChannelProperties properties, string separator, ref string dirStr, ref string angleStr)
        {
            // A separator is added only when the string already has content, so the first entry
            // has none.
            if (!string.IsNullOrEmpty(dirStr))
            {
                dirStr = dirStr + separator;
            }

            if (!string.IsNullOrEmpty(angleStr))
            {
                angleStr = angleStr + separator;
            }


            // The separators are appended before this check, so a null properties leaves a
            // trailing separator and no entry.
            if (properties == null)
            {
                return;
            }

            dirStr = dirStr + DataHelper.GetShortNameFromDictionary(m_Data.DirectionsDictionary, (int)properties.Direction);

            // A channel with no direction shows "-" as its angle, keeping angle positions aligned
            // with direction positions.
            if (properties.Direction != Zenledor.DomainObjects.DirectionTypes.None)
            {
                angleStr = angleStr + properties.Angle.ToString() + "°";
            }
            else
            {
                angleStr = angleStr + "-";
            }
        }

        //**************************************************************************

        private void ExpandRow(int columnIndex, int rowIndex)
        {
            // The current cell moves even when the throttle below returns early.
            dataGridView.CurrentCell = dataGridView[columnIndex, rowIndex];

            // Ignores a second expand within the system double-click time. With a 500 ms setting,
            // an expand at 0 ms blocks one at 300 ms and allows one at 600 ms. Because
            // m_LastExpandRowTime starts at construction time, an expand right after creation is
            // also ignored.
            TimeSpan elapsedTime = DateTime.Now - m_LastExpandRowTime;
            if (elapsedTime.TotalMilliseconds < SystemInformation.DoubleClickTime)
            {
                return;
            }
            m_LastExpandRowTime = DateTime.Now;

            // The returned delta is added to the row count: for example, expanding a point with
            // three visible signals and a delta of +3 takes RowCount from 10 to 13. A negative
            // delta removes rows, and zero changes nothing and raises no event.
            int deltaRowCount = m_Data.ExpandDataItem(IndexerDO.PRDataType.Channels, rowIndex);
            if (deltaRowCount != 0)
            {
                dataGridView.RowCount = dataGridView.RowCount + deltaRowCount;
                dataGridView.Invalidate();

                if (ChangeLayout != null && !m_DisableChangeLayout)
                {
                    ChangeLayout(this, new EventArgs());
                }
            }
        }

        //**************************************************************************

        private Columns ExtColumnToIntColumn(PRColumns column)
        {
            // Maps the public PRColumns values to grid positions. Unmapped values, including any
            // that would point at ExpandLevel, fall to the default and throw.
            switch (column)
            {
                case PRColumns.MeasType:
                    return Columns.MeasureType;

                case PRColumns.MeasChannels:
                    return Columns.Channels;

                case PRColumns.MeasUnitType:
                    return Columns.UnitType;

                case PRColumns.MeasSamples:
                    return Columns.Samples;

                case PRColumns.MeasLowFreq:
                    return Columns.LowFreq;

                case PRColumns.MeasHighFreq:
                    return Columns.HighFreq;

                case PRColumns.MeasAdd:
                    return Columns.Additional;

                case PRColumns.MeasSyncType:
                    return Columns.SyncType;

                case PRColumns.SpectrumProps:
                    return Columns.SpectrumProps;

                case PRColumns.EnvelopePeak:
                    return Columns.EnvelopePeak;

                case PRColumns.EnvelopePeakNumber:
                    return Columns.EnvelopePeakNumber;

                case PRColumns.EnvelopeRMS:
                    return Columns.EnvelopeRMS;

                case PRColumns.Tacho:
                    return Columns.Tacho;

                case PRColumns.Direct:
                    return Columns.Direct;

                case PRColumns.EnvelopeWaveformBuffering:
                    return Columns.EnvelopeWaveformBuffering;

                case PRColumns.EnvelopeWindowing:
                    return Columns.EnvelopeWindowing;

                case PRColumns.WaveWindowing:
                    return Columns.WaveWindowing;

                case PRColumns.Synchronization:
                    return Columns.Synchronization;

                default:
                    throw new InvalidEnumArgumentException();
            }
        }

        //**************************************************************************

        private string GetSpectrumPropsCellDescription(object rowObject, DataGridViewCell cell)
        {
            // Starts from the general column help and, for signal rows, appends the cell's own
            // text on a new line by running the signal CellValueNeeded overload against a fresh
            // event for this cell. Any other row object, including null, gets only the general
            // help.
            string descr = ResourceLoaderStr.GetString("ColChDescSpectrumProps");
            PRSignalDO signalDO = rowObject as PRSignalDO;
            if (signalDO == null)
            {
                return descr;
            }

            DataGridViewCellValueEventArgs e = new DataGridViewCellValueEventArgs(cell.ColumnIndex, cell.RowIndex);
            dataGridView_CellValueNeeded(signalDO, e);

            if(e.Value is DataGridViewExtValue)
            {
                DataGridViewExtValue value = (DataGridViewExtValue)e.Value;
                if (value.ViewValue != null)
                {
                    descr += "\r\n" + value.ViewValue.ToString();
                }
            }

            return descr;
        }
    }
}
