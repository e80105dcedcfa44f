/*
 * A WinForms control that shows machine, element and point data in one grid, or in two grids split
 * horizontally or vertically. Both grids read one shared GridViewData, so images, reference tables
 * and loaded items set once are seen by each. UI setup calls go to the first grid and also to the
 * second when it exists. While split, a layout change in either grid is copied to the other
 * through their ChangeLayout events. Settings round-trip as XML: a CommonProperties node holds the
 * split type and description height, and grid settings follow.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;


namespace Zenledor.PointReports
{
    public enum PRColumns
    {
        MeasPoint = 0,
        MeasPointCode,
        MeasType,
        MeasChannels,
        MeasUnitType,
        MeasSamples,
        MeasLowFreq,
        MeasHighFreq,
        MeasSyncType,
        MeasAdd,
        SpectrumProps,
        ParamCtrlParameter,
        ParamCalcFormula,
        ParamCalculated,
        ParamThrsLA,
        ParamThrsLW,
        ParamThrsHW,
        ParamThrsHA,
        ParamThrsD,
        ParamThrsS,
        ParamThrsT,
        EnvelopePeak,
        EnvelopePeakNumber,
        EnvelopeRMS,
        Tacho,
        Direct,
        EnvelopeWaveformBuffering,
        EnvelopeWindowing,
        WaveWindowing,
        Synchronization
    }

    /// <summary>
    /// LoadImage uses the value as an index into the shared image array, so an alias such as
    /// VibroAcc fills the same slot as Point1C and replaces its image.
    /// </summary>
    public enum PRImage
    {
        Machine = 0,
        Element,
        Point1C,
        Point2C,
        Wave,
        Envelope,
        Parameter,
        Formula,
        MachineElement = Element,
        VibroAcc = Point1C,
        VibroSVel = Point2C,
        WaveChannel = Wave,
        MonitoringFormula = Formula,
    }

    /// <summary>
    /// SetConfig reads the SplitType name back with Enum.Parse, and GetConfig writes it with
    /// ToString, so renaming a member breaks saved configs.
    /// </summary>
    public enum PRSplitType
    {
        None = 0,
        Horizontal,
        Vertical
    }

    public delegate void PRExceptionHandler(object sender, Exception e);
    public delegate void PRShowFormulaEventHandler(object sender, PRShowFormulaEventArgs e);

    public interface IPRUISetup
    {
        void LoadImage(PRImage ImageID, Image Img);
        void SetColumnsWidh(PRColumns columns, int width);
        void ShowHideColumns(PRColumns columns, bool show);
        void SetDescriptionHeight(int height);
        void DoSplit(PRSplitType split);
    }

    public interface IPRConfig
    {
        void SetConfig(string configXML);
        string GetConfig();
    }

    public interface IPREvents
    {
        PRExceptionHandler UnhandledExceptionEvent { get; set; }
        PRShowFormulaEventHandler ShowFormulaEvent { get; set; }
    }

    public interface IPRRefTables
    {
        void LoadUnits(PRRefTItem[] Items);
        void LoadDirections(PRRefTItem[] Items);
        void LoadSyncTypes(PRRefTItem[] Items);
        void LoadAverageTypes(PRRefTItem[] Items);
        void LoadWindowTypes(PRRefTItem[] Items);
    }

    public interface IPRData
    {
        void LoadMachines(List<PRMachineDO> items);
        void LoadElements(List<PRElementDO> items);
        void LoadPoints(List<PRPointDO> items);
    }

    public class PointChannelReport : UserControl
        , IPRUISetup
        , IPRConfig
        , IPRRefTables
        , IPRData
        , IPREvents
    {
        private PointChannelReportGrid m_Grid1;
        private PointChannelReportGrid m_Grid2;
        private System.Windows.Forms.Splitter m_GridSplitter;

        private PRSplitType m_Split;
        /// <summary>
        /// Kept so that a second grid created later by DoSplit gets the same height as the first.
        /// </summary>
        private int m_DescriptionHeight = 50;

        private PRExceptionHandler m_UnhandledExceptionEvent;
        private PRShowFormulaEventHandler m_ShowFormulaEvent;

        private GridViewData m_Data = new GridViewData();

        /// <summary>
        /// Only the first grid is created here, filling the control; the second exists only while
        /// split.
        /// </summary>
        public PointChannelReport()
            : base()
        {
            m_Grid1 = new PointChannelReportGrid(m_Data);
            m_Grid1.Dock = DockStyle.Fill;
            m_Grid1.Parent = this;
            m_Grid1.SetDescriptionHeight(m_DescriptionHeight);
        }

        public void LoadImage(PRImage ImageID, Image Img)
        {
            m_Data.Images[(int)ImageID] = Img;
        }

        public void SetColumnsWidh(PRColumns columns, int width)
        {
            m_Grid1.SetColumnsWidh(columns, width);
            if (m_Grid2 != null)
            {
                m_Grid2.SetColumnsWidh(columns, width);
            }
        }

        public void ShowHideColumns(PRColumns columns, bool show)
        {
            m_Grid1.ShowHideColumns(columns, show);
            if (m_Grid2 != null)
            {
                m_Grid2.ShowHideColumns(columns, show);
            }
        }

        public void SetDescriptionHeight(int height)
        {
            m_DescriptionHeight = height;
            m_Grid1.SetDescriptionHeight(height);
            if (m_Grid2 != null)
            {
                m_Grid2.SetDescriptionHeight(height);
            }
        }

        /// <summary>
        /// Switching between Horizontal and Vertical reuses the existing splitter and second grid
        /// and changes only their dock and size.
        /// </summary>
        public void DoSplit(PRSplitType split)
        {
            if (split == PRSplitType.None)
            {
                // Handlers are removed before Dispose so the disposed grid and splitter no longer
                // call back into this control.
                if (m_Grid2 != null)
                {
                    m_Grid2.ChangeLayout -= new EventHandler(GridChangeLayout);
                    m_Grid2.Dispose();
                }
                m_Grid2 = null;

                if (m_GridSplitter != null)
                {
                    m_GridSplitter.SplitterMoved -= new SplitterEventHandler(GridSplitter_SplitterMoved);
                    m_GridSplitter.Dispose();
                }
                m_GridSplitter = null;

                // Without this, a layout change in the lone grid would call GridChangeLayout,
                // which calls SetLayout on the now null second grid.
                m_Grid1.ChangeLayout -= new EventHandler(GridChangeLayout);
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
                    // The new grid copies the first grid's row count and description height so
                    // both show the same rows.
                    m_Grid2 = new PointChannelReportGrid(m_Data);
                    m_Grid2.RowCount = m_Grid1.RowCount;
                    m_Grid2.SetDescriptionHeight(m_DescriptionHeight);
                    m_Grid2.ChangeLayout += new EventHandler(GridChangeLayout);

                    // The first grid subscribes only when the second is created, so repeated
                    // DoSplit calls do not add the handler twice.
                    m_Grid1.ChangeLayout += new EventHandler(GridChangeLayout);
                }

                if (split == PRSplitType.Horizontal)
                {
                    m_GridSplitter.Dock = DockStyle.Bottom;

                    m_Grid2.Dock = DockStyle.Bottom;
                    // The second grid takes half the current client height, e.g. 400 px gives 200
                    // px; the first grid fills the rest.
                    m_Grid2.Height = this.ClientSize.Height / 2;
                }
                else
                {
                    m_GridSplitter.Dock = DockStyle.Right;

                    m_Grid2.Dock = DockStyle.Right;
                    m_Grid2.Width = this.ClientSize.Width / 2;
                }

                // The second grid starts with the first grid's layout.
                m_Grid2.SetLayout(m_Grid1.GetLayout());

                // The splitter is parented before the second grid; the order in which docked
                // siblings are added decides where the splitter sits between them.
                m_GridSplitter.Parent = this;
                m_Grid2.Parent = this;
            }
            m_Split = split;

            if (m_Grid1 != null) m_Grid1.Refresh(false);
            if (m_Grid2 != null) m_Grid2.Refresh(false);
        }

        /// <summary>
        /// DoSplit runs before the height and grid settings are applied, so a second grid it
        /// creates also receives them.
        /// </summary>
        public void SetConfig(string configXML)
        {
            XMLConfigHelper h = new XMLConfigHelper();
            h.SetConfig(configXML);

            int n; string o;
            XmlNode part = h.GetNodeByName(h.DocumentElement.ChildNodes, "CommonProperties", 0);
            if (part != null)
            {
                // An unknown SplitType text makes Enum.Parse throw; the catch swallows it, and
                // DescriptionHeight is then skipped because it shares the try block.
                try
                {
                    // split type
                    if (h.GetNodeValue(part, "SplitType", out o))
                        DoSplit((PRSplitType)Enum.Parse(typeof(PRSplitType), o));

                    // description height
                    if (h.GetNodeValue(part, "DescriptionHeight", out n))
                        SetDescriptionHeight(n);
                }
                catch (Exception)
                {
                    // do not allow exceptions
                }
            }

            // Grid settings are applied after the split, so a second grid created above gets them
            // too.
            m_Grid1.SetConfig(h);
            if (m_Grid2 != null) m_Grid2.SetConfig(h);
        }

        /// <summary>
        /// Only the first grid writes its settings; SetConfig applies that one set to both grids.
        /// </summary>
        public string GetConfig()
        {
            XMLConfigHelper h = new XMLConfigHelper();
            h.CreateConfig();

            XmlNode part = h.AppendNode(h.DocumentElement, "CommonProperties");
            h.SetNodeValue(part, "SplitType", m_Split.ToString());
            h.SetNodeValue(part, "DescriptionHeight", m_DescriptionHeight);
            m_Grid1.GetConfig(h);

            return h.GetConfig();
        }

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

        /// <summary>
        /// BaseExpandableLevel records the level of the loaded list: 0 for machines, 1 for
        /// elements, 2 for points. IndexerDO in Channels mode computes the number of rows for the
        /// list, and that count is copied to the second grid.
        /// </summary>
        public void LoadMachines(List<PRMachineDO> items)
        {
            m_Data.Data = items;
            m_Data.BaseExpandableLevel = 0;

            IndexerDO indexer = new IndexerDO(IndexerDO.PRDataType.Channels);
            m_Grid1.RowCount = indexer.InitCalcRowsCount(items);
            if (m_Grid2 != null) m_Grid2.RowCount = m_Grid1.RowCount;
        }

        public void LoadElements(List<PRElementDO> items)
        {
            m_Data.Data = items;
            m_Data.BaseExpandableLevel = 1;

            IndexerDO indexer = new IndexerDO(IndexerDO.PRDataType.Channels);
            // The typed null selects the overload for an element list that has no parent machine.
            m_Grid1.RowCount = indexer.InitCalcRowsCount((PRMachineDO)null, items);
            if (m_Grid2 != null) m_Grid2.RowCount = m_Grid1.RowCount;
        }

        public void LoadPoints(List<PRPointDO> items)
        {
            m_Data.Data = items;
            m_Data.BaseExpandableLevel = 2;

            IndexerDO indexer = new IndexerDO(IndexerDO.PRDataType.Channels);
            // Same as LoadElements, with a null element parent for a point list.
            m_Grid1.RowCount = indexer.InitCalcRowsCount((PRElementDO)null, items);
            if (m_Grid2 != null) m_Grid2.RowCount = m_Grid1.RowCount;
        }

        /// <summary>
        /// The delegate is stored and returned as is; assigning replaces any earlier handler rather
        /// than adding to it.
        /// </summary>
        public PRExceptionHandler UnhandledExceptionEvent
        {
            get { return m_UnhandledExceptionEvent; }
            set { m_UnhandledExceptionEvent = value; }
        }

        public PRShowFormulaEventHandler ShowFormulaEvent
        {
            get { return m_ShowFormulaEvent; }
            set { m_ShowFormulaEvent = value; }
        }

        /// <summary>
        /// Moving the splitter resizes both grids, so the whole control and both grids are
        /// refreshed.
        /// </summary>
        private void GridSplitter_SplitterMoved(object sender, SplitterEventArgs e)
        {
            Refresh();
        }

        /// <summary>
        /// This runs only while split, because the handlers are attached in DoSplit; the grid that
        /// did not raise the event takes the other grid's layout.
        /// </summary>
        private void GridChangeLayout(object sender, EventArgs e)
        {
            if (sender == m_Grid1)
                m_Grid2.SetLayout(m_Grid1.GetLayout());
            if (sender == m_Grid2)
                m_Grid1.SetLayout(m_Grid2.GetLayout());
        }

        /// <summary>
        /// Refreshes the control itself, then each existing grid with Refresh(true), unlike
        /// DoSplit, which passes false.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
            if (m_Grid1 != null) m_Grid1.Refresh(true);
            if (m_Grid2 != null) m_Grid2.Refresh(true);
        }
    }
}
