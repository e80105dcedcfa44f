/*
 * A DataGridView that can suspend painting of itself and its scroll bars during bulk row changes,
 * and that adjusts double buffering around resizes. BeginUpdate and EndUpdate keep a nesting
 * counter; while it is above zero, the grid drops paint and erase messages, and NativeWindow
 * wrappers on each scroll bar handle also drop scroll-info updates. The RowCount setter shrinks
 * rows inside such an update, then restores the scroll position and current cell. OnPaint records
 * size, screen position and scroll value, which OnResize compares to decide whether to turn double
 * buffering off and publish clip offsets.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Zenledor.PointReports
{
    internal class PRDataGridView : DataGridView
    {
        private const int WM_ERASEBKGND = 0x0014;
        private const int WM_PAINT = 0x000F;
        private const int SBM_SETSCROLLINFO = 0x00E9;

        /// <summary>
        /// Subclasses a scroll bar's native handle so its messages pass through this WndProc first;
        /// while LockUpdate is set, the three listed messages never reach the scroll bar.
        /// </summary>
        class ControlNativeWindow : NativeWindow
        {
            public Boolean LockUpdate;

            protected override void WndProc(ref Message m)
            {
                if (LockUpdate)
                {
                    switch (m.Msg)
                    {
                        case WM_PAINT:
                        case WM_ERASEBKGND:
                        case SBM_SETSCROLLINFO:
                            return;
                    }
                }
                base.WndProc(ref m);
            }
        }

        #region Public members

        public PRDataGridView()
        {
            DoubleBuffered = true;
            // A scroll bar handle can be destroyed and recreated, so wrappers follow the handle
            // events rather than being attached once here.
            HorizontalScrollBar.HandleCreated += HorizontalScrollBar_HandleCreated;
            HorizontalScrollBar.HandleDestroyed += HorizontalScrollBar_HandleDestroyed;
            VerticalScrollBar.HandleCreated += VerticalScrollBar_HandleCreated;
            VerticalScrollBar.HandleDestroyed += VerticalScrollBar_HandleDestroyed;
        }

        [Browsable(false)]
        new public ScrollBar VerticalScrollBar
        {
            get { return base.VerticalScrollBar; }
        }

        [Browsable(false)]
        new public ScrollBar HorizontalScrollBar
        {
            get { return base.HorizontalScrollBar; }
        }

        /// <summary>
        /// Read-only view of the protected DoubleBuffered flag, which OnResize, OnPaint and the
        /// cursor handlers toggle.
        /// </summary>
        public Boolean DoubleBufferedMode
        {
            get { return DoubleBuffered; }
        }

        /// <summary>
        /// Nonzero only after OnResize takes the optimized path; painting, a visibility change and
        /// Refresh reset it to 0.
        /// </summary>
        public Int32 ClipBoundsLeftOffset
        {
            get { return m_ClipBoundsLeftOffset; }
        }

        public Int32 ClipBoundsTopOffset
        {
            get { return m_ClipBoundsTopOffset; }
        }

        public DataGridViewTextBoxExtColumn AddTextColumn(Int32 Width)
        {
            DataGridViewTextBoxExtColumn column = new DataGridViewTextBoxExtColumn();
            column.DefaultCellStyle = new DataGridViewCellStyle();
            column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            column.DefaultCellStyle.NullValue = null;
            column.SortMode = DataGridViewColumnSortMode.NotSortable;
            column.Width = Width;
            column.MinimumWidth = WM_ERASEBKGND;
            Columns.Add(column);
            return column;
        }

        /// <summary>
        /// Because of "new", only calls made through a PRDataGridView reference get the
        /// position-preserving logic below.
        /// </summary>
        new public Int32 RowCount
        {
            get
            {
                return base.RowCount;
            }
            set
            {
                if (base.RowCount == value)
                    return;

                // Scroll offsets, the first displayed row and the current cell are captured before
                // any rows change, because adding or removing rows can move them.
                Int32 horizontalScrollingOffset = HorizontalScrollingOffset;
                Int32 horizontalScrollBarValue = HorizontalScrollBar.Value;

                Int32 firstDisplayedRowIndex = -1;
                if (FirstDisplayedCell != null)
                    firstDisplayedRowIndex = FirstDisplayedCell.RowIndex;

                Int32 currentCellRowIndex = -1;
                Int32 currentCellColumnIndex = -1;
                if (CurrentCell != null)
                {
                    currentCellRowIndex = CurrentCell.RowIndex;
                    currentCellColumnIndex = CurrentCell.ColumnIndex;
                    // The current cell is cleared before removal so that the base class holds no
                    // current cell in a row that is about to be removed.
                    CurrentCell = null;
                }

                // Shrinking runs inside BeginUpdate/EndUpdate, so intermediate states are not
                // painted. A target of 0 or 1 clears every row; for example, going from 100 rows
                // to 1 clears all rows, and the assignment below then adds one back.
                if (value < RowCount)
                {
                    BeginUpdate();

                    if (value > 1)
                    {
                        // Lets the base class remove the trailing rows while the batch update
                        // holds painting back, so its row bookkeeping stays consistent.
                        base.RowCount = value;
                    }
                    else
                        Rows.Clear();

                    EndUpdate();
                }

                // Applying the count after the batch removal means the base class only adds rows
                // or has nothing left to remove.
                base.RowCount = value;

                // The old first row is clamped to the new last row: with row 80 shown and the
                // count cut to 50, row 49 becomes first displayed. With no remembered row, the
                // grid scrolls to the top.
                if (firstDisplayedRowIndex != -1)
                {
                    if (firstDisplayedRowIndex < RowCount)
                        FirstDisplayedCell = this[0, firstDisplayedRowIndex];
                    else if (RowCount > 0)
                        FirstDisplayedCell = this[0, RowCount - 1];
                }
                else
                    VerticalScrollBar.Value = 0;

                // A hidden horizontal bar means every column fits, so the bar goes back to 0
                // instead of the saved offset.
                if (HorizontalScrollBar.Visible)
                {
                    HorizontalScrollingOffset = horizontalScrollingOffset;
                    HorizontalScrollBar.Value = horizontalScrollBarValue;
                }
                else
                    HorizontalScrollBar.Value = 0;

                // The current cell returns to its old column, with its row clamped the same way;
                // when no rows remain, the index becomes -1 and no cell is set.
                if (currentCellRowIndex >= 0 && currentCellColumnIndex >= 0)
                {
                    if (currentCellRowIndex >= RowCount)
                        currentCellRowIndex = RowCount - 1;
                    if (currentCellRowIndex >= 0)
                        CurrentCell = this[currentCellColumnIndex, currentCellRowIndex];
                }
            }
        }

        protected override void WndProc(ref Message m)
        {
            if (m_UpdateCounter > 0)
            {
                switch (m.Msg)
                {
                    case WM_PAINT:
                    case WM_ERASEBKGND:
                        return;
                }
            }
            base.WndProc(ref m);
        }
        #endregion

        #region Private members

        /// <summary>
        /// A sentinel that no real PointToScreen result is expected to match, so OnResize's
        /// position test fails until a paint records a real position.
        /// </summary>
        private static Point cEmptyScreenPosition = new System.Drawing.Point(Int32.MinValue, Int32.MinValue);

        private ControlNativeWindow m_HorizontalScrollBar;
        private ControlNativeWindow m_VerticalScrollBar;

        /// <summary>
        /// The nesting depth of BeginUpdate calls. Locks turn on at the first Begin and off when
        /// the last End brings the depth back to 0; an EndUpdate with no pending Begin throws
        /// InvalidOperationException.
        /// </summary>
        private Int32 m_UpdateCounter;

        private void BeginUpdate()
        {
            m_UpdateCounter++;
            if (m_UpdateCounter == 1)
            {
                if (m_HorizontalScrollBar != null)
                    m_HorizontalScrollBar.LockUpdate = true;
                if (m_VerticalScrollBar != null)
                    m_VerticalScrollBar.LockUpdate = true;
            }
        }

        private void EndUpdate()
        {
            if (m_UpdateCounter == 0)
                throw new InvalidOperationException();
            m_UpdateCounter--;
            if (m_UpdateCounter == 0)
            {
                if (m_HorizontalScrollBar != null)
                    m_HorizontalScrollBar.LockUpdate = false;
                if (m_VerticalScrollBar != null)
                    m_VerticalScrollBar.LockUpdate = false;
            }
        }

        void HorizontalScrollBar_HandleCreated(System.Object sender, System.EventArgs e)
        {
            // Any wrapper from an earlier handle is released first, so at most one wrapper per bar
            // holds a handle.
            if (m_HorizontalScrollBar != null)
                m_HorizontalScrollBar.ReleaseHandle();

            this.m_HorizontalScrollBar = new ControlNativeWindow();
            this.m_HorizontalScrollBar.AssignHandle(this.HorizontalScrollBar.Handle);
        }

        void HorizontalScrollBar_HandleDestroyed(System.Object sender, System.EventArgs e)
        {
            if (m_HorizontalScrollBar != null)
                m_HorizontalScrollBar.ReleaseHandle();

            m_HorizontalScrollBar = null;
        }

        void VerticalScrollBar_HandleCreated(System.Object sender, System.EventArgs e)
        {
            if (m_VerticalScrollBar != null)
                m_VerticalScrollBar.ReleaseHandle();

            this.m_VerticalScrollBar = new ControlNativeWindow();
            this.m_VerticalScrollBar.AssignHandle(this.VerticalScrollBar.Handle);
        }

        void VerticalScrollBar_HandleDestroyed(System.Object sender, System.EventArgs e)
        {
            if (m_VerticalScrollBar != null)
                m_VerticalScrollBar.ReleaseHandle();

            m_VerticalScrollBar = null;
        }


        private Point   m_ScreenPosition = cEmptyScreenPosition;

        private Boolean m_FirstPaint;
        private Int32   m_PrevWidth;
        private Int32   m_PrevHeight;
        private Int32   m_PrevHorizontalScrollBarValue;
        private Int32   m_ClipBoundsLeftOffset;
        private Int32   m_ClipBoundsTopOffset;


        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // A zero-size grid forgets its screen position, which forces the non-optimized branch
            // below.
            if (this.Width == 0 || this.Height == 0)
                m_ScreenPosition = cEmptyScreenPosition;

            // Optimizing requires a previous paint, visibility and an unchanged screen origin,
            // meaning only the size changed since the last paint.
            Boolean optimizeScroll = m_FirstPaint
                && Visible
                && m_ScreenPosition == this.PointToScreen(Point.Empty);

            // If the content was scrolled horizontally and the bar has now disappeared, the view
            // has shifted, so the optimization is dropped.
            if (optimizeScroll && m_PrevHorizontalScrollBarValue > 0 && !HorizontalScrollBar.Visible)
                optimizeScroll = false;

            // After a width change with a visible bar, the optimization is kept only if the view
            // is short of the right end. For example, Value 300, LargeChange 200 and Maximum 600
            // give 500 < 600, so it stays on. The vertical test below works the same way.
            if (optimizeScroll && HorizontalScrollBar.Visible && m_PrevWidth != Width)
                optimizeScroll = HorizontalScrollBar.Value + HorizontalScrollBar.LargeChange < HorizontalScrollBar.Maximum;

            if (optimizeScroll && VerticalScrollBar.Visible && m_PrevHeight != Height)
                optimizeScroll = VerticalScrollBar.Value + VerticalScrollBar.LargeChange < VerticalScrollBar.Maximum;

            if (optimizeScroll)
            {
                // The offsets are the old client edges minus the scroll bar thickness, published
                // through ClipBoundsTopOffset and ClipBoundsLeftOffset while double buffering is
                // off.
                m_ClipBoundsTopOffset = m_PrevHeight - HorizontalScrollBar.Height;
                m_ClipBoundsLeftOffset = m_PrevWidth - VerticalScrollBar.Width;
                DoubleBuffered = false;
                return;
            }

            m_ClipBoundsLeftOffset = 0;
            m_ClipBoundsTopOffset = 0;

            DoubleBuffered = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // A suppressed paint leaves the recorded state untouched, so OnResize still compares
            // against the last real paint.
            if (m_UpdateCounter > 0)
                return;

            base.OnPaint(e);

            // Double buffering stays off while the cursor is SizeWE, the cursor DataGridView shows
            // during column resizing; OnColumnWidthChanged turns it back on.
            DoubleBuffered = Cursor != Cursors.SizeWE;
            m_FirstPaint = true;
            m_ClipBoundsLeftOffset = 0;
            m_ClipBoundsTopOffset = 0;
            m_ScreenPosition = this.PointToScreen(Point.Empty);
            m_PrevWidth = Width;
            m_PrevHeight = Height;
            m_PrevHorizontalScrollBarValue = HorizontalScrollBar.Value;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // A visibility change discards the baseline, so no resize can take the optimized path
            // before a fresh paint.
            m_FirstPaint = false;
            m_ClipBoundsLeftOffset = 0;
            m_ClipBoundsTopOffset = 0;
            m_ScreenPosition = cEmptyScreenPosition;
        }

        protected override void OnCursorChanged(EventArgs e)
        {
            DoubleBuffered = Cursor != Cursors.SizeWE;
            base.OnCursorChanged(e);
        }

        protected override void OnColumnWidthChanged(DataGridViewColumnEventArgs e)
        {
            DoubleBuffered = true;
            base.OnColumnWidthChanged(e);
        }

        /// <summary>
        /// Resets all resize state and restores double buffering; with paint false, the reset
        /// happens without an immediate repaint.
        /// </summary>
        new public void Refresh(Boolean paint)
        {
            DoubleBuffered = true;
            m_FirstPaint = false;
            m_ClipBoundsLeftOffset = 0;
            m_ClipBoundsTopOffset = 0;
            m_ScreenPosition = cEmptyScreenPosition;
            if (paint)
                base.Refresh();
        }
        #endregion
    }
    
}
