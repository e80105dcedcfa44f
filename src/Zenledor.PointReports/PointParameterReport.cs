/*
 * Hosts one report grid, and optionally a second one behind a splitter. Both grids read the same
 * GridViewData, so reference tables, images, data and event handlers loaded once serve both. Each
 * interface call goes to the first grid, and to the second when it exists. While split, each
 * grid's ChangeLayout event copies its layout to the other. Configuration XML holds a
 * CommonProperties node for split type and description height, followed by grid settings that are
 * written from the first grid and applied to both on load.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Xml;

namespace Zenledor.PointReports
{
    public class PointParameterReport : UserControl, IPRUISetup, IPRConfig, IPRRefTables, IPRData, IPREvents
    {
        PointParameterReportGrid m_Grid1;
        PointParameterReportGrid m_Grid2;
        Splitter m_GridSplitter;

        PRSplitType m_Split;
        /// <summary>
        /// Kept here so a second grid created later starts with the same description height; 50
        /// until set.
        /// </summary>
        int m_DescriptionHeight = 50;

        /// <summary>
        /// Shared by both grids; replacing its members affects both at once.
        /// </summary>
        GridViewData m_Data = new GridViewData();

        public PointParameterReport()
            : base()
        {
            m_Grid1 = new PointParameterReportGrid(m_Data);
            m_Grid1.Dock = DockStyle.Fill;
            m_Grid1.Parent = this;
            m_Grid1.SetDescriptionHeight(m_DescriptionHeight);
        }

        #region IPRUISetup Members

        public void LoadImage(PRImage ImageID, Image Img)
        {
            // Stores the image in the shared table at the slot given by the enum's numeric value.
            m_Data.Images[(int)ImageID] = Img;
        }

        public void SetColumnsWidh(PRColumns columns, int width)
        {
            m_Grid1.SetColumnsWidh(columns, width);
            if (m_Grid2 != null)
                m_Grid2.SetColumnsWidh(columns, width);
        }

        public void ShowHideColumns(PRColumns columns, bool show)
        {
            m_Grid1.ShowHideColumns(columns, show);
            if (m_Grid2 != null)
                m_Grid2.ShowHideColumns(columns, show);
        }

        public void SetDescriptionHeight(int height)
        {
            m_DescriptionHeight = height;
            m_Grid1.SetDescriptionHeight(height);
            if (m_Grid2 != null)
                m_Grid2.SetDescriptionHeight(height);
        }

        /// <summary>
        /// None disposes the second grid and the splitter and unhooks all layout handlers. Any
        /// other type creates them on first use, then docks the second grid at the bottom for
        /// Horizontal, or at the right otherwise.
        /// </summary>
        public void DoSplit(PRSplitType split)
        {
            if (split == PRSplitType.None)
            {
                if (m_Grid2 != null)
                {
                    m_Grid2.ChangeLayout -= GridChangeLayout;
                    m_Grid2.Dispose();
                }
                m_Grid2 = null;

                if (m_GridSplitter != null)
                {
                    m_GridSplitter.SplitterMoved -= GridSplitter_SplitterMoved;
                    m_GridSplitter.Dispose();
                }
                m_GridSplitter = null;

                m_Grid1.ChangeLayout -= GridChangeLayout;
            }
            else
            {
                if (m_GridSplitter == null)
                {
                    m_GridSplitter = new Splitter();
                    m_GridSplitter.BackColor = Color.LightGray;
                    m_GridSplitter.SplitterMoved += new SplitterEventHandler(GridSplitter_SplitterMoved);
                }

                if (m_Grid2 == null)
                {
                    m_Grid2 = new PointParameterReportGrid(m_Data);
                    // A newly created grid does not yet have the current row count and description
                    // height, so both are copied here.
                    m_Grid2.RowCount = m_Grid1.RowCount;
                    m_Grid2.SetDescriptionHeight(m_DescriptionHeight);
                    m_Grid2.ChangeLayout += new EventHandler(GridChangeLayout);
                    // Both grids are hooked only when the second one is created, so repeated
                    // splits do not add handlers twice.
                    m_Grid1.ChangeLayout += new EventHandler(GridChangeLayout);
                }

                if (split == PRSplitType.Horizontal)
                {
                    m_GridSplitter.Dock = DockStyle.Bottom;
                    m_Grid2.Dock = DockStyle.Bottom;
                    // Takes half the client area, e.g. 200 of a 400-pixel height; the first grid
                    // fills the rest.
                    m_Grid2.Height = ClientSize.Height / 2;
                }
                else
                {
                    m_GridSplitter.Dock = DockStyle.Right;
                    m_Grid2.Dock = DockStyle.Right;
                    m_Grid2.Width = ClientSize.Width / 2;
                }

                // The second grid starts as a copy of the first grid's layout.
                m_Grid2.SetLayout(m_Grid1.GetLayout());
                // Parenting the splitter before the second grid keeps the splitter docked between
                // the two grids.
                m_GridSplitter.Parent = this;
                m_Grid2.Parent = this;
            }
            m_Split = split;
            if (m_Grid1 != null)
                m_Grid1.Refresh(false);
            if (m_Grid2 != null)
                m_Grid2.Refresh(false);
        }

        #endregion

        void GridSplitter_SplitterMoved(object sender, SplitterEventArgs e)
        {
            if (m_Grid1 != null)
                m_Grid1.Refresh(true);
            if (m_Grid2 != null)
                m_Grid2.Refresh(true);
        }

        void GridChangeLayout(object sender, EventArgs e)
        {
            // Mirrors a layout change to the other grid; this handler is hooked only while both
            // grids exist.
            if (sender == m_Grid1)
                m_Grid2.SetLayout(m_Grid1.GetLayout());
            if (sender == m_Grid2)
                m_Grid1.SetLayout(m_Grid2.GetLayout());
        }

        #region IPRConfig Members

        /// <summary>
        /// CommonProperties is applied first, so a split described there exists before the grid
        /// settings are applied. A missing node keeps the current split and height. Any exception
        /// while reading these two values is swallowed: an unknown split name leaves the split as
        /// it was, and the height is then not read.
        /// </summary>
        public void SetConfig(string configXML)
        {
            XMLConfigHelper xh = new XMLConfigHelper();
            xh.SetConfig(configXML);

            int val;
            string strVal;

            XmlNode node = xh.GetNodeByName(xh.DocumentElement.ChildNodes, "CommonProperties", 0);
            if (node != null)
            {
                try
                {
                    if (xh.GetNodeValue(node, "SplitType", out strVal))
                        DoSplit((PRSplitType)Enum.Parse(typeof(PRSplitType), strVal));
                    if (xh.GetNodeValue(node, "DescriptionHeight", out val))
                        SetDescriptionHeight(val);
                }
                catch (Exception) { }
            }
            m_Grid1.SetConfig(xh);
            if (m_Grid2 != null)
                m_Grid2.SetConfig(xh);
        }

        public string GetConfig()
        {
            XMLConfigHelper xh = new XMLConfigHelper();
            xh.CreateConfig();
            XmlNode node = xh.AppendNode(xh.DocumentElement, "CommonProperties");
            xh.SetNodeValue(node, "SplitType", m_Split.ToString());
            xh.SetNodeValue(node, "DescriptionHeight", m_DescriptionHeight);

            // Only the first grid's settings are saved; on load, the second grid receives the same
            // settings.
            m_Grid1.GetConfig(xh);
            return xh.GetConfig();
        }

        #endregion

        #region IPRRefTables Members

        public void LoadUnits(PRRefTItem[] Items)
        {
            m_Data.UnitsDictionary = Items;
        }

        public void LoadDirections(PRRefTItem[] Items)
        {
            m_Data.DirectionsDictionary = Items;
        }

        public void LoadSyncTypes(PRRefTItem[] Items)
        {
            m_Data.SyncTypesDictionary = Items;
        }

        public void LoadAverageTypes(PRRefTItem[] Items)
        {
            m_Data.AverageTypesDictionary = Items;
        }

        public void LoadWindowTypes(PRRefTItem[] Items)
        {
            m_Data.WindowTypesDictionary = Items;
        }

        #endregion

        #region IPRData Members

        /// <summary>
        /// Each load sets the shared data and the base expandable level: 0 for machines, 1 for
        /// elements, 2 for points. The row count comes from IndexerDO and is copied to the second
        /// grid.
        /// </summary>
        public void LoadMachines(List<PRMachineDO> items)
        {
            m_Data.Data = items;
            m_Data.BaseExpandableLevel = 0;
            IndexerDO indexer = new IndexerDO(IndexerDO.PRDataType.Parameters);
            m_Grid1.RowCount = indexer.InitCalcRowsCount(items);
            if (m_Grid2 != null)
                m_Grid2.RowCount = m_Grid1.RowCount;
        }

        public void LoadElements(List<PRElementDO> items)
        {
            m_Data.Data = items;
            m_Data.BaseExpandableLevel = 1;
            IndexerDO indexer = new IndexerDO(IndexerDO.PRDataType.Parameters);
            // Elements and points are passed as the second argument, with null as the first.
            m_Grid1.RowCount = indexer.InitCalcRowsCount(null, items);
            if (m_Grid2 != null)
                m_Grid2.RowCount = m_Grid1.RowCount;
        }

        public void LoadPoints(List<PRPointDO> items)
        {
            m_Data.Data = items;
            m_Data.BaseExpandableLevel = 2;
            IndexerDO indexer = new IndexerDO(IndexerDO.PRDataType.Parameters);
            m_Grid1.RowCount = indexer.InitCalcRowsCount(null, items);
            if (m_Grid2 != null)
                m_Grid2.RowCount = m_Grid1.RowCount;
        }

        #endregion

        #region IPREvents Members

        /// <summary>
        /// Handlers are stored in the shared data, so both grids see the same delegate.
        /// </summary>
        public PRExceptionHandler UnhandledExceptionEvent
        {
            get { return m_Data.UnhandledExceptionEvent; }
            set { m_Data.UnhandledExceptionEvent = value; }
        }

        public PRShowFormulaEventHandler ShowFormulaEvent
        {
            get { return m_Data.ShowFormulaEvent; }
            set { m_Data.ShowFormulaEvent = value; }
        }

        #endregion

        /// <summary>
        /// Repaints both grids with Refresh(true), as a splitter move does, while DoSplit uses
        /// Refresh(false).
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            if (m_Grid1 != null)
                m_Grid1.Refresh(true);
            if (m_Grid2 != null)
                m_Grid2.Refresh(true);
        }
    }
}
