/*
 * Owner-drawn list box that paints through an off-screen memory picture. Invalidate records which
 * part needs redrawing in m_DrawPart. OnPaint draws the background and items into the picture's
 * device context, then blits the clipped area to the screen and resets the part to All. Ending a
 * vertical scroll, focus changes, selection changes and ActiveIndex changes each request a full
 * repaint. printTo reuses the same item painting on a printer context: it may swap in another
 * renderer, and it can reserve an extra row at the top and bottom of the page.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Astd_TndVO
{
    internal partial class ListBoxExt : System.Windows.Forms.ListBox
    {
        private const int WM_VSCROLL = 0x0115;
        private const int SB_ENDSCROLL = 8;
        private const uint SRCCOPY = 0x00CC0020u;

        public DrawItemExtEventHandler DrawItemExt;

        /// <summary>
        /// Part to draw on the next paint. OnPaint resets it to All after every paint, so a partial
        /// value lasts for one paint only.
        /// </summary>
        private TListBoxDrawPart m_DrawPart;

        /// <summary>
        /// Native picture that OnPaint draws into and copies from. FreeMemoryPict sets it back to
        /// null.
        /// </summary>
        private unsafe CMemoryPict* m_pMemoryPict;

        /// <summary>
        /// True once a full paint has filled the memory picture at the current clip size. While it
        /// is false, both Invalidate and OnPaint widen any request to All.
        /// </summary>
        private bool m_bMemoryPictIsValid;

        /// <summary>
        /// Active item index, kept apart from the selection. Negative or out-of-range values make
        /// ActiveItem return null.
        /// </summary>
        private int m_iActiveIndex;

        private unsafe CTndVO_ListBox* m_pRendererObject;

        private bool m_ShowCheckBoxes;

        /// <summary>
        /// The pointer is cleared even when it was already null, so a second call passes nothing to
        /// Module1.lpp.
        /// </summary>
        private unsafe void FreeMemoryPict()
        {
            if (m_pMemoryPict != null)
            {
                Module1.lpp(m_pMemoryPict, 1u);
            }
            m_pMemoryPict = null;
        }

        private void ReleaseMemoryPict()
        {
            FreeMemoryPict();
        }

        /// <summary>
        /// Partial redraws are honoured only while the memory picture holds a full image. Example:
        /// Invalidate(Name) before any full paint becomes All. Requesting All marks the picture
        /// stale, so OnPaint repaints the background too.
        /// </summary>
        public void Invalidate(TListBoxDrawPart drawPart)
        {
            m_DrawPart = drawPart;
            if (!m_bMemoryPictIsValid)
            {
                m_DrawPart = TListBoxDrawPart.All;
            }
            else if (drawPart == TListBoxDrawPart.All)
            {
                m_bMemoryPictIsValid = false;
            }
            base.Invalidate();
        }

        /// <summary>
        /// Unlike Invalidate, this always discards the memory picture and paints synchronously
        /// through the base Refresh.
        /// </summary>
        public override void Refresh()
        {
            m_DrawPart = TListBoxDrawPart.All;
            m_bMemoryPictIsValid = false;
            base.Refresh();
        }

        public override int SelectedIndex
        {
            get
            {
                return base.SelectedIndex;
            }
            set
            {
                // Only a different value reaches the base, so assigning the current index raises
                // no selection change and no repaint.
                if (base.SelectedIndex != value)
                {
                    base.SelectedIndex = value;
                }
            }
        }

        public int ActiveIndex
        {
            get
            {
                return m_iActiveIndex;
            }
            set
            {
                // The repaint is requested only on a real change.
                if (m_iActiveIndex != value)
                {
                    m_iActiveIndex = value;
                    Invalidate(TListBoxDrawPart.All);
                }
            }
        }

        public object ActiveItem
        {
            get
            {
                if (m_iActiveIndex >= 0 && m_iActiveIndex < Items.Count)
                {
                    return Items[m_iActiveIndex];
                }
                return null;
            }
            set
            {
                // IndexOf gives -1 for an item not in Items, so both null and an unknown item
                // leave no active item.
                if (value == null)
                {
                    m_iActiveIndex = -1;
                }
                else
                {
                    m_iActiveIndex = Items.IndexOf(value);
                }
            }
        }

        public unsafe CTndVO_ListBox* RendererObject
        {
            get
            {
                return m_pRendererObject;
            }
            set
            {
                m_pRendererObject = value;
            }
        }

        public bool ShowCheckBoxes
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_ShowCheckBoxes;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                m_ShowCheckBoxes = value;
            }
        }

        /// <summary>
        /// Prints the list into rcOut on a printer context. The item height comes from the renderer
        /// for that context, so it can differ from the on-screen ItemHeight. A given
        /// pRendererObject first receives the current renderer's layout and is used only for this
        /// call; the saved renderer is restored at the end.
        /// </summary>
        public unsafe void printTo(DeviceContext* hPrnDC, WTL.CRect* rcOut, CLogPen* pFramePen, CTndVO_ListBox* pRendererObject)
        {
            int itemHeight;
            int topIndex;
            int visibleCount;
            int frameWidth;
            Rectangle rect;
            CTndVO_ListBox* savedRenderer = m_pRendererObject;
            if (pRendererObject != null)
            {
                Module1.SetLayout(pRendererObject, Module1.GetLayout(savedRenderer));
                m_pRendererObject = pRendererObject;
            }
            itemHeight = Module1.nhs(RendererObject, hPrnDC);
            // Left and top are read from the first two ints of rcOut; the width and height come
            // from Module1.lpv and Module1.lpw.
            rect = new Rectangle(*(int*)rcOut, *(int*)((byte*)rcOut + 4), Module1.lpv(rcOut), Module1.lpw(rcOut));
            PaintBackground(hPrnDC, rect, pFramePen);
            if (pFramePen != null)
            {
                // Each side shrinks by the pen width. Example: a 100×200 rectangle at (0,0) with
                // width 2 becomes 96×196 at (2,2).
                frameWidth = Module1.lof(pFramePen);
                rect.X = rect.X + frameWidth;
                rect.Y = rect.Y + frameWidth;
                rect.Width = rect.Width - frameWidth * 2;
                rect.Height = rect.Height - frameWidth * 2;
            }
            // Whole rows only. Example: a height of 196 with 20-pixel items gives 9 rows.
            visibleCount = rect.Height / itemHeight;
            topIndex = TopIndex;
            // Extra rows are reserved only when the items overflow the page and at least one row
            // fits.
            if (Items.Count > visibleCount && rect.Height >= itemHeight)
            {
                Rectangle client = this.ClientRectangle;
                // True when the on-screen view already reaches the last item. Example: 30 items,
                // TopIndex 22, client height 200 and ItemHeight 20 give 30 <= 32.
                bool alignToEnd = Items.Count <= TopIndex + client.Height / ItemHeight;
                // The top row is painted with index -1 and removed from the item area.
                // visibleCount is then recomputed for the smaller area.
                if (topIndex > 0 || alignToEnd)
                {
                    Rectangle topRect = rect;
                    topRect.Height = itemHeight;
                    PaintItem(hPrnDC, topRect, TListBoxDrawPart.Name, -1);
                    rect.Y = rect.Y + itemHeight;
                    rect.Height = rect.Height - itemHeight;
                    visibleCount = rect.Height / itemHeight;
                }
                if (alignToEnd)
                {
                    // Puts the last item on the last page row. Example: 30 items and 8 rows give a
                    // start of 22.
                    topIndex = Items.Count - visibleCount;
                }
                // A bottom row is reserved, again with index -1, only if items remain below the
                // printed range.
                if (Items.Count > topIndex + visibleCount && rect.Height >= itemHeight)
                {
                    Rectangle bottomRect = rect;
                    bottomRect.Y = rect.Bottom - itemHeight;
                    bottomRect.Height = itemHeight;
                    PaintItem(hPrnDC, bottomRect, TListBoxDrawPart.Name, -1);
                    rect.Height = rect.Height - itemHeight;
                }
            }
            PrintItems(hPrnDC, rect, topIndex, itemHeight);
            // Restored last, so the swapped renderer never outlives the print call.
            m_pRendererObject = savedRenderer;
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            // Base handling runs first. Only the end of a vertical scroll triggers a full repaint;
            // intermediate scroll messages are left to the base.
            if (m.Msg == WM_VSCROLL)
            {
                if ((ushort)(m.WParam.ToInt32() & 0xFFFF) == SB_ENDSCROLL)
                {
                    Invalidate(TListBoxDrawPart.All);
                }
            }
        }

        protected override unsafe void OnPaint(PaintEventArgs e)
        {
            Rectangle clip = e.ClipRectangle;
            // The first two ints at Module1.lpm are compared with the clip's width and height. Any
            // mismatch forces a full draw.
            bool sizeMatches = *(int*)Module1.lpm(m_pMemoryPict) == clip.Width
                               && *(int*)((byte*)Module1.lpm(m_pMemoryPict) + 4) == clip.Height;
            // A full draw at the matching size makes the picture valid from now on. Later
            // Invalidate calls may then request partial parts.
            if (m_DrawPart == TListBoxDrawPart.All && sizeMatches)
            {
                m_bMemoryPictIsValid = true;
            }
            if (!m_bMemoryPictIsValid || !sizeMatches)
            {
                m_DrawPart = TListBoxDrawPart.All;
            }
            // The background is redrawn only for full draws. Partial draws paint item parts over
            // the existing picture.
            if (m_DrawPart == TListBoxDrawPart.All)
            {
                PaintBackground(Module1.lpl(m_pMemoryPict), clip, null);
            }
            PaintItems(Module1.lpl(m_pMemoryPict), clip, m_DrawPart);
            IntPtr hdc = e.Graphics.GetHdc();
            DeviceContext* hDC = (DeviceContext*)hdc.ToPointer();
            // The same offsets are used in both contexts, so the memory picture shares the
            // control's client coordinates.
            Module1.BitBlt(hDC, clip.Left, clip.Top, clip.Width, clip.Height, Module1.lpl(m_pMemoryPict), clip.Left, clip.Top, SRCCOPY);
            // The HDC must be released before the Graphics is used again by base.OnPaint.
            e.Graphics.ReleaseHdc();
            m_DrawPart = TListBoxDrawPart.All;
            base.OnPaint(e);
        }

        protected unsafe void PaintItems(DeviceContext* hDC, Rectangle ClipRectangle, TListBoxDrawPart drawPart)
        {
            if (Items.Count > 0)
            {
                // Covers one index past the rows that fit, which includes a partly visible last
                // row. Example: Height 100, ItemHeight 16 and TopIndex 10 give indices 10 to 16,
                // clamped to the last item.
                int lastIndex = TopIndex + (int)Math.Ceiling((double)(this.Height / ItemHeight));
                if (lastIndex >= Items.Count)
                {
                    lastIndex = Items.Count - 1;
                }
                for (int index = TopIndex; index <= lastIndex; index++)
                {
                    Rectangle itemRect = GetItemRectangle(index);
                    // Only items that overlap the clip are painted.
                    if (ClipRectangle.IntersectsWith(itemRect))
                    {
                        PaintItem(hDC, itemRect, drawPart, index);
                    }
                }
            }
        }

        /// <summary>
        /// Stacks rows of nItemHeight downward from the top of the area, starting at nTopIndex. It
        /// stops at the first row whose bottom passes the area's bottom, so no partial row is
        /// printed.
        /// </summary>
        protected unsafe void PrintItems(DeviceContext* hDC, Rectangle ClipRectangle, int nTopIndex, int nItemHeight)
        {
            if (Items.Count > 0)
            {
                int lastIndex = Items.Count - 1;
                Rectangle itemRect = ClipRectangle;
                itemRect.Height = nItemHeight;
                for (int index = nTopIndex; index <= lastIndex; index++)
                {
                    if (itemRect.Bottom > ClipRectangle.Bottom)
                    {
                        break;
                    }
                    PaintItem(hDC, itemRect, TListBoxDrawPart.All, index);
                    itemRect.Y = itemRect.Y + nItemHeight;
                }
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            // Entering, leaving and a selection change each request a full repaint.
            Invalidate(TListBoxDrawPart.All);
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            Invalidate(TListBoxDrawPart.All);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            Invalidate(TListBoxDrawPart.All);
        }

        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // In both paths the finally block makes sure the base dispose runs even if freeing
                // the picture throws.
                try
                {
                    ReleaseMemoryPict();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    FreeMemoryPict();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }

        /// <summary>
        /// Read-only set of drawing parameters for DrawItemExt handlers. The DC and bounds are
        /// stored as the given pointers; this class does not copy or free them.
        /// </summary>
        public class DrawItemEventArgsExt
        {
            private unsafe DeviceContext* m_hDC;
            private Font m_Font;
            private unsafe WTL.CRect* m_Bounds;
            private int m_Index;
            private DrawItemState m_State;
            private Color m_ForeColor;
            private Color m_BackColor;
            private TListBoxDrawPart m_drawPart;

            public unsafe DrawItemEventArgsExt(DeviceContext* hDC, Font font, WTL.CRect* bounds, int index, DrawItemState state, Color foreColor, Color backColor, TListBoxDrawPart drawPart)
            {
                m_hDC = hDC;
                m_Font = font;
                m_Bounds = bounds;
                m_Index = index;
                m_State = state;
                m_ForeColor = foreColor;
                m_BackColor = backColor;
                m_drawPart = drawPart;
            }

            public unsafe DeviceContext* hDC
            {
                get { return m_hDC; }
            }

            public Font Font
            {
                get { return m_Font; }
            }

            public unsafe WTL.CRect* Bounds
            {
                get { return m_Bounds; }
            }

            public int Index
            {
                get { return m_Index; }
            }

            public DrawItemState State
            {
                get { return m_State; }
            }

            public Color ForeColor
            {
                get { return m_ForeColor; }
            }

            public Color BackColor
            {
                get { return m_BackColor; }
            }

            public TListBoxDrawPart DrawPart
            {
                get { return m_drawPart; }
            }
        }

        public delegate void DrawItemExtEventHandler(object sender, DrawItemEventArgsExt e);
    }
}
